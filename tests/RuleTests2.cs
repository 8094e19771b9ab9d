/*
 * Checks single game rules through the same scene harness, reading results from components,
 * PlayerPrefs and on-screen texts. Most tests start through At, which writes TutorialStep and
 * optional prefs, waits 0.2 s and returns the TutorialManager so a test can change step data
 * directly. The widget tests instead reset the engine, build WidgetsScene and step once before
 * reading GUI.drawn.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rule tests: the tutorial gates, patriots, offline gold, the store, saved doubles, stat levels and
/// the widgets' slider and button.
/// </summary>
public class RuleTests2
{
	// Starts the main scene at a tutorial step, with further settings the game itself writes.
	static TutorialManager At(int step, Action more = null)
	{
		GameScene.Start(() =>
		{
			PlayerPrefs.SetInt("TutorialStep", step);
			more?.Invoke();
		});
		// From step 42 the start checks for offline gold, which holds the panels for 0.1 s.
		GameScene.Press("wait 0.2");
		return GameScene.Find<TutorialManager>();
	}

	/// <summary>
	/// Takes the first object with that name; First throws if there is none.
	/// </summary>
	static T Part<T>(string objectName) where T : Component
	{
		return EngineHost.Objects.First(o => o.name == objectName).GetComponent<T>();
	}

	[Fact]
	public void TownHallUpgradeShowsFromStep34()
	{
		// Step 33 must hide the town hall upgrade and step 34 show it.
		TutorialManager tutorial = At(33);
		Assert.False(tutorial.CanSeeTownHallUpgrade());
		tutorial.SetTutorialStep(34);
		Assert.True(tutorial.CanSeeTownHallUpgrade());
	}

	[Fact]
	public void PinnedStepsSendTheViewBackToTheTownHall()
	{
		TutorialManager tutorial = At(43);
		// Each case returns to the town hall first, so every move starts from the same place;
		// pinned steps must keep the view there.
		foreach ((int step, bool pinned) in new[] { (17, false), (18, true), (22, true), (23, false), (27, false), (28, true), (29, true), (30, false), (31, true), (41, true), (42, false) })
		{
			tutorial.SetTutorialStep(step);
			GameScene.Press("BuildingManager.ReturnToTownHall");
			GameScene.Press("BuildingManager.MoveButtonDown 1");
			GameScene.Press("BuildingManager.MoveButtonUp");
			GameScene.Press("wait 0");
			Assert.Equal(pinned ? "Town Hall" : "No 1, 1st Street", GameScene.Text("streetNumber"));
		}
	}

	[Fact]
	public void PausedDialogueStopsTapsAndIncome()
	{
		TutorialManager tutorial = At(3);
		// Taps are forced on for step 3, yet while its dialogue is open neither the tap nor 2 s of
		// income may earn anything.
		tutorial.canTap[3] = true;
		LevelManager levels = GameScene.Find<LevelManager>();
		GameScene.Press("BuildingManager.TapBuilding");
		GameScene.Press("wait 2");
		Assert.Equal(0, levels.GetDollars());
		GameScene.Press("TutorialManager.AdvanceTutorial 3");
		GameScene.Press("BuildingManager.TapBuilding");
		Assert.True(levels.GetDollars() > 0);
	}

	[Fact]
	public void SubStepsCountToTheQuantity()
	{
		TutorialManager tutorial = At(41, () => PlayerPrefs.SetInt("GCash", 300));
		// Raising the quantity to 2 means two draws are needed; the step stays 41 before each one.
		tutorial.tutorialQuantity[41] = 2;
		for (int draw = 1; draw <= 2; draw++)
		{
			Assert.Equal(41, tutorial.GetTutorialStep());
			GameScene.Press("PrizeManager.GetNewPrize");
			GameScene.Press("wait 3");
			GameScene.Press("PrizeManager.GetNewPrize");
		}
		Assert.Equal(42, tutorial.GetTutorialStep());
	}

	static string Patriot(int slot)
	{
		return Part<PatriotismPanel>("PatriotismPanel" + slot).entityName.text;
	}

	[Fact]
	public void BuyingTheSecondPatriotMovesOnlyTheOnesAfterItUp()
	{
		At(43, () => PlayerPrefs.SetInt("Flags", 2));
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.TogglePatriotismPanel");
		GameScene.Press("PatriotismPanel2.PurchasePanel");
		Assert.Equal(new[] { "Police Station", "Tank", "The General" }, new[] { Patriot(1), Patriot(2), Patriot(3) });
		Assert.Equal(1, PlayerPrefs.GetInt("PersonMilitia"));
	}

	[Fact]
	public void OfflineGoldAddsTheTimeAwayAtTheStreetsIncomeToThePool()
	{
		At(43, () =>
		{
			// The last-seen time is stored as a DateTime.ToBinary string one hour back; the pool
			// must gain between 3600 and 3610 seconds of income, leaving slack for run time.
			PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-1).ToBinary().ToString());
			PlayerPrefs.SetString("IdleGoldPool", "1000000");
			PlayerPrefs.SetInt("LevelManagerInitialized", 1);
		});
		double perSec = GameScene.Find<BuildingManager>().GetTotalSecondValue();
		double pool = GameScene.Find<GameManager>().GetIdleGoldPool();
		Assert.InRange(pool, 1000000 + 3600 * perSec, 1000000 + 3610 * perSec);

		// Away 20 s from x2 with the bar at half: each level pays the seconds it lasts, about 8 s at
		// x2, then x1.8 for the rest.
		At(43, () =>
		{
			PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-20).ToBinary().ToString());
			PlayerPrefs.SetInt("ModifierLevel", 9);
			PlayerPrefs.SetFloat("ModifierValue", 50);
			PlayerPrefs.SetInt("LevelManagerInitialized", 1);
		});
		perSec = GameScene.Find<BuildingManager>().GetTotalSecondValue();
		// With 8 s at x2 and 12 s at x1.8 the pool is (16 + 21.6) / 20 = 1.88 times 20 s of
		// income, inside the range.
		Assert.InRange(GameScene.Find<GameManager>().GetIdleGoldPool(), 20 * perSec * 1.8, 20 * perSec * 1.95);
	}

	[Fact]
	public void APaidPurchaseOfEachKindPaysWhatTheStoreOffers()
	{
		At(43);
		foreach (string product in new[] { InApp.medCashID, InApp.largeCashID, InApp.hugeCashID, InApp.smallDollarsID, InApp.medDollarsID, InApp.largeDollarsID, InApp.doubleDollarsID, InApp.doubleStreetValueID })
			Prime31.GoogleIAB.MarkPaidForTest(product);
		GameScene.Press("UIManager.OpenMTXUI 0");
		GameManager game = GameScene.Find<GameManager>();
		LevelManager levels = GameScene.Find<LevelManager>();
		// Each tuple gives a bundle, its expected GCash gain and its dollars in cheerleader
		// bonuses; MedDollars, for instance, adds 100 × GetCheerleaderBonus.
		foreach ((MTXBundles bundle, int cash, int bonuses) in new[] { (MTXBundles.MedCashID, 1500, 0), (MTXBundles.LargeCashID, 5000, 0), (MTXBundles.HugeCashID, 15000, 0), (MTXBundles.SmallDollarsID, 0, 5), (MTXBundles.MedDollarsID, 0, 100), (MTXBundles.LargeDollarsID, 0, 2500) })
		{
			int gcash = game.GetGCash();
			double dollars = levels.GetDollars();
			GameScene.Press("InApp.PurchasePackage " + (int)bundle);
			Assert.Equal(gcash + cash, game.GetGCash());
			Assert.Equal(dollars + game.GetCheerleaderBonus() * bonuses, levels.GetDollars(), 6);
		}
		double perSec = GameScene.Find<BuildingManager>().GetTotalSecondValue();
		GameScene.Press("InApp.PurchasePackage " + (int)MTXBundles.DoubleDollarsID);
		GameScene.Press("InApp.PurchasePackage " + (int)MTXBundles.DoubleStreetID);
		// The two doubles together must double per-second income, and the double-dollars button
		// must turn off.
		Assert.Equal(perSec * 2, GameScene.Find<BuildingManager>().GetTotalSecondValue(), 6);
		Assert.True(game.IsDoubleDollarsDoubled());
		Assert.True(game.IsStreetValueDoubled());
		Assert.False(GameScene.Find<MtxUI>().doubleDollarsButton.interactable);
	}

	[Fact]
	public void SavedDoublesReadBackExactlyAndAnUnsetKeyReadsZero()
	{
		At(0);
		SaveManager save = GameScene.Find<SaveManager>();
		// An unset key reads 0. 0.1 + 0.2 is not exactly 0.3, so the equality shows a
		// full-precision round trip.
		Assert.Equal(0.0, save.GetSaveDataDouble("IdleGoldPool"));
		save.SaveDataDouble("IdleGoldPool", 0.1 + 0.2);
		Assert.Equal(0.1 + 0.2, save.GetSaveDataDouble("IdleGoldPool"));
	}

	[Fact]
	public void StatLevelsAddFivePercentEachToTheirClass()
	{
		At(43);
		double tap = GameScene.Find<BuildingManager>().GetHighestTapValue();
		// Resident level 3 must show 15%, leave services at 0% and raise the highest tap value
		// 1.15 times.
		At(43, () => PlayerPrefs.SetInt("ResidentLVL", 3));
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.ToggleBonusPanel");
		Assert.Equal("15%", GameScene.Text("residentStat"));
		Assert.Equal("0%", GameScene.Text("servicesStat"));
		Assert.Equal(tap * 1.15, GameScene.Find<BuildingManager>().GetHighestTapValue(), 0.001);
	}

	static T Widget<T>() where T : Component
	{
		// The exact type match skips subclasses of T.
		return EngineHost.Objects.Select(o => o.GetComponent<T>()).First(c => c != null && c.GetType() == typeof(T));
	}

	static Rect Drawn(string texture)
	{
		return GUI.drawn.First(d => d.texture == texture).rect;
	}

	[Fact]
	public void SliderValueSetsTheThumb()
	{
		EngineHost.Reset(1);
		WidgetsScene.Build();
		EngineHost.Step();
		UA_Slider slider = Widget<UA_Slider>();
		slider.val = 25;
		EngineHost.Step();
		// The thumb x is 200 + value × 2: 25 gives 250, while 150 stops at 400, the track's right
		// end.
		Assert.Equal(250, Drawn("slider").x);
		slider.val = 150;
		EngineHost.Step();
		Assert.Equal(400, Drawn("slider").x);
	}

	[Fact]
	public void AButtonClicksOnlyWhenReleasedInsideAfterAPress()
	{
		EngineHost.Reset(1);
		WidgetsScene.Build();
		EngineHost.Step();
		UA_Button button = Widget<UA_Button>();
		int clicks = 0, ups = 0;
		button.OnClick += () => clicks++;
		button.OnUp += () => ups++;
		// A release with no press fires nothing; a press inside then a release outside fires up
		// but no click.
		GameScene.Press("mouse 150 480 up");
		Assert.Equal((0, 0), (clicks, ups));
		GameScene.Press("mouse 150 480 down");
		GameScene.Press("mouse 150 100 up");
		Assert.Equal((0, 1), (clicks, ups));
	}
}
