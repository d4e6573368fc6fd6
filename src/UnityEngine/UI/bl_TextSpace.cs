/*
 * A UI mesh effect that adds letter spacing to a Text component. ModifyMesh reads the triangle
 * stream and shifts each character's six vertices right by spacing times its index in the line. It
 * then offsets the whole line back according to the horizontal alignment.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class bl_TextSpace : BaseMeshEffect
	{
		/// <summary>
		/// The percentage of the font size added between characters, from 0 to 100.
		/// </summary>
		[SerializeField][Range(0, 100)]
		private float m_spacing = 0;

		protected bl_TextSpace()
		{
		}

		/// <summary>
		/// Looks the component up again on every access.
		/// </summary>
		private Text text { get { return this.gameObject.GetComponent<Text>(); } }

		private string[] GetLines()
		{
			IList<UILineInfo> lines = this.text.cachedTextGenerator.lines;
			string[] arrayLines = new string[lines.Count];
			for(int i = 0; i < lines.Count; i++)
			{
				if (i + 1 < lines.Count)
				{
					// The length stops one character before the next line's start, leaving that
					// character out of the line.
					int length = lines[i + 1].startCharIdx - 1 - lines[i].startCharIdx;
					arrayLines[i] = text.text.Substring(lines[i].startCharIdx, length);
				}
				else
				{
					arrayLines[i] = text.text.Substring(lines[i].startCharIdx);
				}
			}
			return arrayLines;
		}

		public float spacing
		{
			get { return this.m_spacing; }
			set
			{
				// Skips the redraw when the value is unchanged; otherwise marks the vertices dirty
				// so ModifyMesh runs again.
				if (m_spacing == value)
					return;
				
				this.m_spacing = value; 
				
				if (base.graphic != null)
					base.graphic.SetVerticesDirty();
			}
		}

		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			Text text = this.GetComponent<Text>();

			if (text == null)
				return;

			string[] lines = this.GetLines();

			Vector3 offset;
			// Example: a spacing of 50 on a 20-point font gives 10 units per character.
			float space = this.spacing * text.fontSize / 100f;
			float alignmentFactor = 0f;
			int vertexIndex = 0;

			switch (text.alignment)
			{
				case TextAnchor.LowerLeft:
				case TextAnchor.MiddleLeft:
				case TextAnchor.UpperLeft:
					alignmentFactor = 0f;
					break;
				case TextAnchor.LowerCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.UpperCenter:
					alignmentFactor = 0.5f;
					break;
				case TextAnchor.LowerRight:
				case TextAnchor.MiddleRight:
				case TextAnchor.UpperRight:
					alignmentFactor = 1f;
					break;
			}

			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				// For a centred "abc" with 10-unit spacing, this is (3-1)·10·0.5 = 10, so the
				// offsets are -10, 0 and +10 and the line stays centred.
				float lineOffset = ((line.Length - 1) * space) * alignmentFactor;
				for (int j = 0; j < line.Length; j++)
				{
					// Each character takes six vertices (two triangles) in the stream from
					// GetUIVertexStream.
					int s0 = (vertexIndex * 6);
					int s1 = (vertexIndex * 6) + 1;
					int s2 = (vertexIndex * 6) + 2;
					int s3 = (vertexIndex * 6) + 3;
					int s4 = (vertexIndex * 6) + 4;
					int s5 = (vertexIndex * 6) + 5;

					// Stops once the stream holds no more characters to shift.
					if (s3 > verts.Count - 1) return;

					UIVertex uIVertex0 = verts[s0];
					UIVertex uIVertex1 = verts[s1];
					UIVertex uIVertex2 = verts[s2];
					UIVertex uIVertex3 = verts[s3];
					UIVertex uIVertex4 = verts[s4];
					UIVertex uIVertex5 = verts[s5];

					offset = Vector3.right * ((space * j) - lineOffset);
						
					uIVertex0.position += offset;
					uIVertex1.position += offset;
					uIVertex2.position += offset;
					uIVertex3.position += offset;
					uIVertex4.position += offset;
					uIVertex5.position += offset;
					
					verts[s0] = uIVertex0;
					verts[s1] = uIVertex1;
					verts[s2] = uIVertex2;
					verts[s3] = uIVertex3;
					verts[s4] = uIVertex4;
					verts[s5] = uIVertex5;

					vertexIndex++;
				}
				// The extra step skips the six vertices of the character that GetLines leaves out
				// between lines.
				vertexIndex++;
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;

			List<UIVertex> verts = new List<UIVertex>();
			// The mesh is read into a flat list, changed in place, then rebuilt from it as
			// triangles.
			vh.GetUIVertexStream(verts);
			
			this.ModifyVertices(verts);
			
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
