// Stand-in for the OneSignal Unity SDK, written for Crazy Escape: only the members the game calls.
// Keeps the handler; receives nothing.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static string appId, googleProjectNumber;
    public static NotificationReceived notificationDelegate;

    public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate = null)
    {
        OneSignal.appId = appId;
        OneSignal.googleProjectNumber = googleProjectNumber;
        notificationDelegate = inNotificationDelegate;
        Debug.Log("OneSignal Init " + appId);
    }
}
