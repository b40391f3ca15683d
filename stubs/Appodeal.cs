// Stand-in for the Appodeal ad service: it shows no ad and logs each call.
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1, BANNER = 2, BANNER_TOP = 4, REWARDED_VIDEO = 8;

        public static void initialize(string appKey, int adTypes) { Debug.Log("Appodeal.initialize(" + appKey + ", " + adTypes + ")"); }
        public static void show(int adTypes) { Debug.Log("Appodeal.show(" + adTypes + ")"); }
        public static void hide(int adTypes) { Debug.Log("Appodeal.hide(" + adTypes + ")"); }
    }
}

namespace AppodealAds.Unity.Common { }
