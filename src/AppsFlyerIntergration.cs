/*
 * Sends game analytics events to the AppsFlyer SDK. Initialize sets up the SDK with a dev key, the
 * application identifier and IMEI collection turned off. Every tracking method then ends in
 * AppsFlyer.trackRichEvent, behind the ShouldTrackEvent gate. Single-value events share one
 * dictionary, and purchases become an af_purchase event with af_* keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerIntergration : ISDKIntergration, ISDKGameEvent
{
	public event Action onFinishInitialization;

    /// <summary>
    /// Shared by TrackEventNameOnly and TrackEvent: each call overwrites its single "value" entry
    /// before passing the dictionary on.
    /// </summary>
    Dictionary<string, string> singleValueEventParam = new Dictionary<string, string>();

	public void Initialize()
	{
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        AppsFlyer.setAppID(Application.identifier);
        AppsFlyer.setCollectIMEI(false);
	}

	public bool ShouldTrackEvent(string eventName)
	{
		return true;
	}

	public void TrackEventNameOnly(string eventName)
	{
		if (ShouldTrackEvent (eventName)) {
            // Name-only events still send a "value" entry, holding a single space.
            singleValueEventParam["value"] = " ";
            AppsFlyer.trackRichEvent(eventName, singleValueEventParam);
        }
	}

	public void TrackEvent(string eventName, string eventValue)
	{
		if (ShouldTrackEvent (eventName)) {
            singleValueEventParam["value"] = eventValue;
            AppsFlyer.trackRichEvent(eventName, singleValueEventParam);
        }
	}

	public void TrackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		if (ShouldTrackEvent (eventName)) {
			AppsFlyer.trackRichEvent (eventName, eventValues);
		}
	}

    /// <summary>
    /// Goes through TrackRichEvent, so the ShouldTrackEvent check applies to purchases too.
    /// </summary>
    public void TrackPurchaseEvent(string transactionID, string contentID, decimal price, string currencyType, string contentType)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues["af_content_id"] = contentID;
        eventValues["af_currency"] = currencyType;
        // Three decimals with a point whatever the device's locale, so 4.99m becomes "4.990".
        eventValues["af_revenue"] = price.ToString("#0.000", System.Globalization.CultureInfo.InvariantCulture);
        eventValues["af_content_type"] = contentType;
        TrackRichEvent("af_purchase", eventValues);
    }
}
