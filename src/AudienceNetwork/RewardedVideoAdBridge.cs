/*
 * Declares rewarded video ad callback delegates: the public ones take nothing or an error string,
 * and the internal ones take an int uniqueId first.
 */
using System;
using AudienceNetwork.Utility;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, String error);
	delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
}
