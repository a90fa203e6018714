// Stands in for the analytics plug-in (AnalyticsWrapper): calls are recorded, nothing is sent.
using System.Collections.Generic;

public static class AnalyticsWrapper
{
	public static bool running;
	public static readonly List<string> views = new List<string>();
	public static readonly List<string> events = new List<string>();

	public static void init() { running = true; }

	public static void stop() { running = false; }

	public static void analyticsTrackView(string screen) { views.Add(screen); }

	public static void analyticsTrackEvent(string category, string action, string label, int value)
	{
		events.Add(category + "/" + action + "/" + label + "/" + value);
	}
}
