// Stand-in for the analytics plugin (not rebuilt): it prints the session start and each event.
namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting)
		{
			UnityEngine.Debug.Log("Analytics session started");
		}

		public static void logEvent(string eventName, bool isTimed)
		{
			UnityEngine.Debug.Log("Analytics event: " + eventName);
		}
	}
}
