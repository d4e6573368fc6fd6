// Stand-in for Unity Ads: no ad network here, so it prints what it was asked to show.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Console.WriteLine("Ads: interstitial shown");

        public static class Banner
        {
            public static void Show() => Console.WriteLine("Ads: banner shown");
            public static void Hide() => Console.WriteLine("Ads: banner hidden");
        }
    }
}
