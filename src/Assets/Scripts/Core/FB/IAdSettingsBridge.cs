/*
 * Internal contract for ad settings: registering test devices, the URL prefix, the child-directed
 * flag, and reading a bidder token.
 */
using UnityEngine;

namespace AudienceNetwork
{
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);

        void setUrlPrefix(string urlPrefix);

        void setIsChildDirected(bool childDirected);

        string getBidderToken();
    }
}
