/*
 * Declares callback delegate types for ad views: the public ones take nothing or an error string.
 */
using System;
using AudienceNetwork.Utility;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);

    /// <summary>
    /// These internal variants take an int uniqueId first, before any error text.
    /// </summary>
    delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, String error);
	delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
