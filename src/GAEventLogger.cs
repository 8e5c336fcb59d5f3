using UnityEngine;

/// <summary>
/// Analytics funnels: each flow is a ':'-separated list of the events a player went through, logged
/// as it grows.
/// </summary>
public class GAEventLogger
{
    public static string RegistrationFlow = string.Empty;
    public static string EquipCharacterFlow = string.Empty;
    public static string MainGameFlow = string.Empty;
    public static string EquipWeaponTutorialFlow = string.Empty;
    public static string GameplayTutorialFlow = string.Empty;
    public static string OneTimeOfferFlow = string.Empty;

    public static void AppendEvent(ref string flow, string eventName)
    {
        flow = flow.Length == 0 ? eventName : flow + ":" + eventName;
    }

    public static void AppendAndLogEvent(ref string flow, string eventName)
    {
        AppendEvent(ref flow, eventName);
        LogDesignEvent(flow);
    }

    /// <summary>
    /// Only a funnel that this player entered, one that begins with firstEvent, grows.
    /// </summary>
    public static void AppendAndLogEvent(ref string flow, string eventName, string firstEvent)
    {
        if (flow == firstEvent || flow.StartsWith(firstEvent + ":"))
        {
            AppendAndLogEvent(ref flow, eventName);
        }
    }

    public static void ResetEventFlow(ref string flow)
    {
        flow = string.Empty;
    }

    public static void LogDesignEvent(string eventName)
    {
        Debug.Log("[GA] " + eventName);
    }
}
