// Stand-in for Audience Network's AdView and InterstitialAd: no ad service; loading answers through the
// DidLoad callback and showing prints which ad shows where. The enums and delegates are the game's (Core/FB).
namespace AudienceNetwork
{
    public sealed class AdView
    {
        readonly string placementId;
        readonly AdSize size;

        public FBAdViewBridgeCallback AdViewDidLoad;

        public AdView(string placementId, AdSize size) { this.placementId = placementId; this.size = size; }

        public void LoadAd() { AdViewDidLoad?.Invoke(); }

        public bool Show(AdPosition position)
        {
            UnityEngine.Debug.Log("[AudienceNetwork] banner " + placementId + " " + size + " shows at " + position);
            return true;
        }
    }

    public sealed class InterstitialAd
    {
        readonly string placementId;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void LoadAd() { InterstitialAdDidLoad?.Invoke(); }

        public bool Show()
        {
            UnityEngine.Debug.Log("[AudienceNetwork] interstitial " + placementId + " shows");
            return true;
        }
    }
}
