// Stands in for the analytics plug-in (AnalyticsWrapper): nothing is sent.
public static class AnalyticsWrapper
{
	public static void init() { }

	public static void stop() { }

	public static void analyticsTrackView(string screen) { }

	public static void analyticsTrackEvent(string category, string action, string label, int value) { }
}
