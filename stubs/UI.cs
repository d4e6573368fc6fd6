// Stand-in for Unity UI: a Text builds a plain quad mesh per character, which mesh effects then modify.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => gameObject.activeInHierarchy;
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public class TextGenerator
    {
        public IList<UILineInfo> lines = new List<UILineInfo>();
    }

    public class VertexHelper
    {
        List<UIVertex> stream = new List<UIVertex>();
        public void GetUIVertexStream(List<UIVertex> output) => output.AddRange(stream);
        public void Clear() => stream.Clear();
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => stream.AddRange(verts);
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Graphic : UIBehaviour
    {
        public Color color = new Color(1, 1, 1);
        // Stand-in only: the vertices of the last rebuild, after every mesh effect.
        public List<UIVertex> vertices = new List<UIVertex>();

        public void SetVerticesDirty()
        {
            VertexHelper vh = new VertexHelper();
            populateMesh(vh);
            foreach (BaseMeshEffect effect in gameObject.components.FindAll(c => c is BaseMeshEffect)) effect.ModifyMesh(vh);
            vertices.Clear();
            vh.GetUIVertexStream(vertices);
        }

        internal virtual void populateMesh(VertexHelper vh)
        {
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        const float characterWidth = 10;
        string content = "";
        int size = 14;
        public TextAnchor alignment;
        public TextGenerator cachedTextGenerator = new TextGenerator();

        public string text { get => content; set { content = value; SetVerticesDirty(); } }
        public int fontSize { get => size; set { size = value; SetVerticesDirty(); } }

        // One quad (two triangles) per character, line breaks included; each line fontSize below the last.
        internal override void populateMesh(VertexHelper vh)
        {
            List<UIVertex> quads = new List<UIVertex>();
            cachedTextGenerator.lines = new List<UILineInfo> { new UILineInfo() };
            float x = 0, y = 0;
            for (int i = 0; i < content.Length; i++)
            {
                Vector3 a = new Vector3(x, y, 0), b = new Vector3(x, y + size, 0);
                Vector3 c = new Vector3(x + characterWidth, y + size, 0), d = new Vector3(x + characterWidth, y, 0);
                foreach (Vector3 p in new[] { a, b, c, c, d, a }) quads.Add(new UIVertex { position = p });
                x += characterWidth;
                if (content[i] != '\n') continue;
                x = 0;
                y -= size;
                cachedTextGenerator.lines.Add(new UILineInfo { startCharIdx = i + 1 });
            }
            vh.AddUIVertexTriangleStream(quads);
        }
    }
}
