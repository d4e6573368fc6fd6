using UnityEngine;
using System;

public static class Epoch
{
    public static int Current()
    {
        var epoch = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Seconds since 2016-01-01 UTC, truncated to int; Epoch.Current() an hour past start gives
        // 3600.
        int t = (int) (DateTime.UtcNow - epoch).TotalSeconds;

        return t;
    }

    public static int SecondsElapsed(int t1)
    {
        var elapsed = Current() - t1;
        // Absolute value, so argument order never matters.
        return Mathf.Abs(elapsed);
    }

    public static int SecondsElapsed(int t1, int t2)
    {
        var elapsed = t1 - t2;
        return Mathf.Abs(elapsed);
    }
}
