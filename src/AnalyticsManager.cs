/*
 * Forwards a named custom event, with no parameters, to Unity Analytics.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager {

    public static void ReportCustomEvent (string customEvent) {
        Analytics.CustomEvent(customEvent);
    }
}
