/*
 * Declares native ad callback delegates, including a validation callback that receives a bool
 * success flag.
 */
using System;
using AudienceNetwork;
using AudienceNetwork.Utility;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBNativeAdHandlerValidationCallback(bool success);
	public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    /// <summary>
    /// The internal variants take an int uniqueId, followed by error text in the error form.
    /// </summary>
    delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, String error);
}
