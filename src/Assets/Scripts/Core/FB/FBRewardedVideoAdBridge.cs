/*
 * Callback delegates for rewarded video ads: public ones take nothing or an error string, and
 * internal ones also carry an int uniqueId.
 */
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();

    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
}
