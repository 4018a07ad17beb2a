/*
 * Shows ads through Unity Ads when a placement is ready. Show calls do nothing if it is not ready.
 * Finished rewarded or skip-video ads set AddFinished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    /// <summary>
    /// Set to true only on a Finished result and never reset here, so callers must clear it
    /// themselves.
    /// </summary>
    public bool AddFinished = false;

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    public void ShowSkipVedioAd()
    {
        if (Advertisement.IsReady("skipvedio"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("skipvedio", options);
        }
    }

    /// <summary>
    /// Skipped and failed results are only logged and leave AddFinished unchanged.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                AddFinished = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
