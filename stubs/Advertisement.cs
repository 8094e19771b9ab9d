// Stand-in for the video ad service (not rebuilt): an ad is always ready, and showing one
// finishes it at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string zone)
		{
			return true;
		}

		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("Advertisement shown: " + zone);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
