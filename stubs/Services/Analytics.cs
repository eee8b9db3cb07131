// Stand-in for the analytics SDK: events are recorded in memory and dropped.
using System.Collections.Generic;

public static class AnalyticsManager
{
    public static readonly List<string> events = new List<string>();

    public static void Initialize(string apiKey) { }
    public static void LogEvent(string eventName) => events.Add(eventName);
    public static void LogEvent(string eventName, Dictionary<string, string> parameters) => events.Add(eventName);
    public static void LogEvent(string eventName, string paramName, string paramValue) => events.Add(eventName + " " + paramName + "=" + paramValue);

    /// <summary>The value rounded down to a multiple of step, so that reported amounts fall into bands.</summary>
    public static int RoundDown(int value, int step) => value - value % step;
}
