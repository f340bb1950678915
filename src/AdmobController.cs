using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The AdMob interstitial. Init switches ads on or off and loads one while they are on; Show shows
/// the loaded one, and a closed ad loads the next.
/// </summary>
public class AdmobController : MonoBehaviour
{
    public string interstitialUnitId = string.Empty;
    public bool isEnabled;
    InterstitialAd interstitial;

    public void Init(bool enabled)
    {
        isEnabled = enabled;
        if (isEnabled)
        {
            Load();
        }
    }

    void Load()
    {
        InterstitialAd.Load(interstitialUnitId, new AdRequest(), (ad, error) =>
        {
            if (error != null)
            {
                Debug.Log("Interstitial failed to load: " + error.GetMessage());
                return;
            }
            interstitial = ad;
            interstitial.OnAdFullScreenContentClosed += Load;
        });
    }

    /// <summary>
    /// With nothing loaded (it failed while offline) it asks for the next one instead.
    /// </summary>
    public void Show(int index)
    {
        if (!isEnabled)
        {
            return;
        }
        if (interstitial == null)
        {
            Load();
            return;
        }
        InterstitialAd ad = interstitial;
        interstitial = null;
        ad.Show();
    }
}
