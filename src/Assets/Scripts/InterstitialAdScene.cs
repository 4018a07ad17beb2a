/*
 * Each LoadInterstitial makes a new interstitial for PlacementId and shows it from its load
 * callback, so it appears only once loaded.
 */
using UnityEngine;
using AudienceNetwork;

public class InterstitialAdScene : MonoBehaviour
{
    public string PlacementId = "YOUR_PLACEMENT_ID";
    private InterstitialAd interstitialAd;

    public void LoadInterstitial()
    {
        interstitialAd = new InterstitialAd(PlacementId);
        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            interstitialAd.Show();
        };
        interstitialAd.LoadAd();
    }
}
