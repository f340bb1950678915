using System;
using GoogleMobileAds.Api;

/// <summary>
/// The rewarded video. showAd reports 1 when the video was watched to its end, 0 when none could be
/// loaded and -1 when it was closed early.
/// </summary>
public static class OpenTrain
{
    public static string rewardedUnitId = string.Empty;

    public static void showAd(Action<int> result)
    {
        RewardedAd.Load(rewardedUnitId, new AdRequest(), (ad, error) =>
        {
            if (error != null)
            {
                result(0);
                return;
            }
            bool rewarded = false;
            ad.OnAdFullScreenContentClosed += () => result(rewarded ? 1 : -1);
            ad.Show(reward => rewarded = true);
        });
    }
}
