/*
 * Sends a named Unity Analytics custom event with its parameter dictionary, and logs an
 * explanation when the result is one of three limit failures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    public void SendCustomEvent(string eventName, Dictionary<string, object> parameterTable)
    {
        AnalyticsResult analyticsResult = Analytics.CustomEvent(eventName, parameterTable);

        // Only these three results are logged. Success and every other result pass silently, and
        // nothing is returned to the caller.
        switch (analyticsResult)
        {
            case AnalyticsResult.TooManyItems:
                Debug.Log("Default limit of 10 parameters per custom event.\nIf there are more parameters passed, the call will fail with a return value of AnalyticsResult.TooManyItems");
                break;

            case AnalyticsResult.TooManyRequests:
                Debug.Log("Default limit of 100 custom events per hour, per user.\nIf more than 100 events per hour are called, the call will fail with return value of AnalyticsResult.TooManyRequests");
                break;

            case AnalyticsResult.SizeLimitReached:
                Debug.Log("Default limit of 500 characters for the dictionary content.\nIf more than 500 characters are passed, the call will fail with return value of AnalyticsResult.SizeLimitReached");
                break;
        }
    }
};
