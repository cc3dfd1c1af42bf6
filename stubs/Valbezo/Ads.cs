// Stand-in for the ad service: records and logs each interstitial it is asked to show; no ad is shown.
using System.Collections.Generic;
using UnityEngine;

namespace Valbezo
{
    public class Ads
    {
        private static Ads _instance = null;
        public static Ads Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Ads();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The analytics event of each interstitial asked for.
        /// </summary>
        public List<string> ShownInterstitials { get; } = new List<string>();

        public void ShowInterstitial(string placement, string analyticsEvent)
        {
            ShownInterstitials.Add(analyticsEvent);
            Debug.Log("[Ads] Interstitial asked for, placement '" + placement + "', event " + analyticsEvent);
        }
    }
}
