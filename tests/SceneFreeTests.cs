/*
 * Checks the text spacing, UI rotation and epoch clock scripts on bare objects rather than through
 * the game. The constructor loads the Empty scene and sets the time scale to 1, so objects or a
 * paused clock left by other tests don't reach these.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Unity's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneFreeTests
{
    public SceneFreeTests()
    {
        SceneManager.LoadScene("Empty");
        Time.timeScale = 1;
    }

    [Fact]
    public void letterSpacingShiftsEachCharacterAndPullsLinesBackByAlignment()
    {
        Text text = new GameObject("title").AddComponent<Text>();
        text.fontSize = 40;
        text.gameObject.AddComponent<bl_TextSpace>().spacing = 10;
        // The e is place 2 on its line, so its unspaced left of 20 becomes 20 + 2 × 4 = 28.
        text.text = "ab\ncde";
        // 4 units a place; the line break's quad is left where it was.
        Assert.Equal(new float[] { 0, 14, 20, 0, 14, 28 }, characterLefts(text));

        text.alignment = TextAnchor.MiddleCenter;
        text.SetVerticesDirty();
        // Centred lines are pulled back by half the width they gained: ab gains 4 and shifts −2,
        // cde gains 8 and shifts −4. SetVerticesDirty rebuilds the mesh after the alignment
        // change.
        Assert.Equal(new float[] { -2, 12, 20, -4, 10, 24 }, characterLefts(text));
    }

    static float[] characterLefts(Text text)
    {
        // Vertices come six to a character, so i * 6 is the first vertex of character i.
        return Enumerable.Range(0, text.text.Length).Select(i => text.vertices[i * 6].position.x).ToArray();
    }

    [Fact]
    public void rotateUITurnsDegreesPerSecondBothWays()
    {
        RotateUI anticlockwise = new GameObject().AddComponent<RotateUI>();
        anticlockwise.rotationVector = RotateUI.dir.anticlockwise;
        anticlockwise.rotationSpeed = 90;
        RotateUI clockwise = new GameObject().AddComponent<RotateUI>();
        clockwise.rotationVector = RotateUI.dir.clockwise;
        clockwise.rotationSpeed = 90;

        // Sixty frames of 1/60 s make one second, so at 90 degrees a second each object turns 90
        // degrees, one each way.
        for (int i = 0; i < 60; i++)
        {
            Host.frame(1 / 60f);
        }

        Assert.Equal(90, anticlockwise.transform.eulerAngles.z, 2);
        Assert.Equal(-90, clockwise.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void epochCountsSecondsSince2016AndElapsedIsAbsolute()
    {
        // Whole seconds since the epoch's fixed start, worked out separately here; the range
        // allows for a second ticking over between the two reads.
        int now = (int)(DateTime.UtcNow - new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        Assert.InRange(Epoch.Current(), now, now + 1);
        // The two-argument form gives the absolute difference, so the order of its arguments does
        // not matter.
        Assert.Equal(15, Epoch.SecondsElapsed(10, 25));
        Assert.Equal(15, Epoch.SecondsElapsed(25, 10));
        // The one-argument form measures from now: a time 100 seconds ahead gives 100, or 99 if
        // the clock ticks over between the calls.
        Assert.InRange(Epoch.SecondsElapsed(Epoch.Current() + 100), 99, 100);
    }
}
