/*
 * Callback delegates for banner ad views: public ones take nothing or an error string, and
 * internal ones also take an int uniqueId.
 */
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();

    public delegate void FBAdViewBridgeErrorCallback(string error);

    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
