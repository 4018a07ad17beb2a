/*
 * On Start, creates a 50-high banner for PlacementId, sets IsLoaded in its load callback and
 * requests the ad; ShowBanner puts it at the bottom.
 */
using UnityEngine;
using AudienceNetwork;

public class AdViewScene : MonoBehaviour
{
    public string PlacementId = "YOUR_PLACEMENT_ID";
    public bool IsLoaded;
    private AdView adView;

    void Start()
    {
        adView = new AdView(PlacementId, AdSize.BANNER_HEIGHT_50);
        adView.AdViewDidLoad = delegate ()
        {
            Debug.Log("Banner loaded.");
            IsLoaded = true;
        };
        adView.LoadAd();
    }

    public void ShowBanner()
    {
        adView.Show(AdPosition.BOTTOM);
    }
}
