// Stand-in for the Google Mobile Ads plug-in: an ad loads while the device is online and fails to
// load when it is offline; a shown interstitial prints that it showed; a shown rewarded video plays
// to its end, pays its reward and closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        /// <summary>An ad loads while the device is online; offline there is no fill.</summary>
        internal static void Fill<T>(T ad, Action<T, LoadAdError> callback) where T : class
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                callback(null, new LoadAdError("No fill: the device is offline"));
            }
            else
            {
                callback(ad, null);
            }
        }
    }

    public class LoadAdError
    {
        readonly string message;

        public LoadAdError(string message)
        {
            this.message = message;
        }

        public string GetMessage()
        {
            return message;
        }
    }

    public class Reward
    {
        public string Type = "coins";
        public double Amount = 1;
    }

    public class InterstitialAd
    {
        public event Action OnAdFullScreenContentClosed;

        public static void Load(string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> callback)
        {
            AdRequest.Fill(new InterstitialAd(), callback);
        }

        public void Show()
        {
            Debug.Log("[ads] interstitial shown");
            OnAdFullScreenContentClosed?.Invoke();
        }
    }

    public class RewardedAd
    {
        /// <summary>When set, the viewer closes the video before its end and earns nothing.</summary>
        public static bool closedEarly;
        public event Action OnAdFullScreenContentClosed;

        public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> callback)
        {
            AdRequest.Fill(new RewardedAd(), callback);
        }

        public void Show(Action<Reward> userRewardEarnedCallback)
        {
            Debug.Log(closedEarly ? "[ads] rewarded video closed early" : "[ads] rewarded video played to its end");
            if (!closedEarly)
            {
                userRewardEarnedCallback(new Reward());
            }
            OnAdFullScreenContentClosed?.Invoke();
        }
    }
}
