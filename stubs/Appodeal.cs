// Stand-in for the Appodeal ad network's plug-in: no network and no money. The ad types given to
// initialize count as loaded; showing an ad prints which one was shown.
using System.Collections.Generic;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
        {
            { 1, "interstitial" }, { 2, "video" }, { 128, "rewarded video" }
        };

        private static int _adTypes;

        public static void initialize(string appKey, int adTypes)
        {
            _adTypes = adTypes;
        }

        public static bool isLoaded(int adTypes)
        {
            return (_adTypes & adTypes) == adTypes && adTypes != 0;
        }

        public static bool show(int adTypes)
        {
            string name;
            UnityEngine.Host.Print("ad shown: " + (Names.TryGetValue(adTypes, out name) ? name : adTypes.ToString()));
            return true;
        }
    }
}
