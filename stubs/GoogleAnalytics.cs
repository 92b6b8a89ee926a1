// Stand-in for Google Analytics for Unity (v4), written for Crazy Escape: only the members the game calls.
// Keeps and logs the hits; sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class EventHitBuilder
{
    public string category, action;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public List<string> hits = new List<string>();

    public void LogScreen(string title) { Hit("screen: " + title); }
    public void LogEvent(EventHitBuilder builder) { Hit(builder.category + "/" + builder.action); }

    void Hit(string hit)
    {
        hits.Add(hit);
        Debug.Log("GoogleAnalytics " + hit);
    }
}
