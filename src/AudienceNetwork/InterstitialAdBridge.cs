/*
 * Declares interstitial ad callback delegates: the public ones take no arguments or an error
 * string, and the internal ones also take an int uniqueId first.
 */
using System;
using AudienceNetwork.Utility;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, String error);
	delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
