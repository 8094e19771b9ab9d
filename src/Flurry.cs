/*
 * Sends fixed-name analytics events through FlurryAnalytics, one event per method. Methods taking
 * an argument append it to the event name: LogTutorialProgress(3) sends Tutorial_3,
 * LogPurchaseFailed appends the error text, and LogNewStreet joins without an underscore, so 3
 * gives StreetNumber3.
 */
using UnityEngine;
using Prime31;

public class Flurry : GameClass 
{
	
	public void LogShowRatingPanel()
	{
		FlurryAnalytics.logEvent("ShowRatingPanel", false);
	}
	
	public void LogClickedToRate()
	{
		FlurryAnalytics.logEvent("PressedRate", false);
	}

	public void LogClickedToMoreGoldNow()
	{
		FlurryAnalytics.logEvent("MoreGoldNow", false);
	}

	public void LogTutorialProgress(int progress)
	{
		FlurryAnalytics.logEvent("Tutorial_" + progress, false);
	}

	public void LogPurchaseStarted(int id)
	{
		FlurryAnalytics.logEvent("PurchaseStarted_" + id, false);
	}

	public void LogPurchaseFailed(string error)
	{
		FlurryAnalytics.logEvent("PurchaseFailed_" + error, false);
	}
	
	public void LogPurchaseComplete(int id)
	{
		FlurryAnalytics.logEvent("PurchaseCompleted_" + id, false);
	}
	
	public void LogNewStreet(int progress)
	{
		FlurryAnalytics.logEvent("StreetNumber" + progress, false);
	}

	public void LogPressedCheerleader()
	{
		FlurryAnalytics.logEvent("PressedCheerleader", false);
	}

	/// <summary>
	/// The event name sent here is PressedAdvert, not the method's name.
	/// </summary>
	public void LogStartedWatchingAdvert()
	{
		FlurryAnalytics.logEvent("PressedAdvert", false);
	}

	public void LogBuildingPlaced(int id)
	{
		FlurryAnalytics.logEvent("BuildingPlaced_" + id, false);
	}

}
