// Stand-in for the analytics service (AnalyticsManager): prints the session start and each event it is given.
using UnityEngine;

public static class AnalyticsManager
{
    public static void StartSession() { EngineHost.Print("[analytics] session started"); }

    public static void LogEvent(string category, string action, string label)
    {
        EngineHost.Print("[analytics] " + category + " / " + action + " / " + label);
    }
}
