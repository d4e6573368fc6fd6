/*
 * Produces integer timestamps as seconds since a fixed UTC epoch, plus unsigned gaps between them.
 */
using UnityEngine;
using System;

public static class Epoch
{
    public static int Current()
    {
        var epoch = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Casting truncates partial seconds.
        return (int) (DateTime.UtcNow - epoch).TotalSeconds;
    }

    public static int SecondsElapsed(int t1)
    {
        return Mathf.Abs(Current() - t1);
    }

    public static int SecondsElapsed(int t1, int t2)
    {
        return Mathf.Abs(t1 - t2);
    }
}
