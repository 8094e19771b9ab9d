using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rule tests: the tutorial gates, mayor browsing, the prize draw, patriots, offline gold, the rate
/// prompt, the store, saved doubles, stat levels and the widgets' slider and button.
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

	// A street restored with the initial building and eight more.
	static void TenBuildings()
	{
		EntityID[] ids = { EntityID.BuildingPizza, EntityID.BuildingBurger, EntityID.BuildingGym, EntityID.BuildingDonut, EntityID.BuildingMall, EntityID.BuildingDuplex, EntityID.BuildingPark, EntityID.BuildingBarbers };
		for (int i = 0; i < ids.Length; i++)
			PlayerPrefs.SetInt("Building" + (i + 3) + "ID", (int)ids[i]);
	}

	static T Part<T>(string objectName) where T : Component
	{
		return EngineHost.Objects.First(o => o.name == objectName).GetComponent<T>();
	}

	static bool StoreOpen()
	{
		return GameScene.Find<MtxUI>().cashPanel.gameObject.activeInHierarchy;
	}

	static bool Interactable(string button)
	{
		return EngineHost.Objects.First(o => o.name == button && o.activeInHierarchy).GetComponent<UnityEngine.UI.Button>().interactable;
	}

	[Fact]
	public void UpgradeButtonAndStoreFollowTheTutorialGates()
	{
		TutorialManager tutorial = At(41);
		GameScene.Press("BuildingManager.ReturnToTownHall");
		Assert.False(Interactable("mainButton5"));
		GameScene.Press("UIManager.OpenMTXUI 0");
		Assert.False(StoreOpen());
		GameScene.Press("TutorialManager.AdvanceTutorial 41");
		Assert.True(Interactable("mainButton5"));
		GameScene.Press("UIManager.OpenMTXUI 0");
		Assert.True(StoreOpen());
		foreach ((int step, bool upgrade) in new[] { (33, false), (34, true), (40, true) })
		{
			tutorial.SetTutorialStep(step);
			Assert.Equal(upgrade, tutorial.CanSeeTownHallUpgrade());
		}
	}

	[Fact]
	public void PinnedStepsSendTheViewBackToTheTownHall()
	{
		TutorialManager tutorial = At(43);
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
	public void SubStepsCountToTheQuantityAndOnlyTheCurrentStepAdvances()
	{
		TutorialManager tutorial = At(41, () => PlayerPrefs.SetInt("GCash", 300));
		tutorial.tutorialQuantity[41] = 2;
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TutorialManager.AdvanceTutorial 40");
		for (int draw = 1; draw <= 2; draw++)
		{
			Assert.Equal(41, tutorial.GetTutorialStep());
			GameScene.Press("PrizeManager.GetNewPrize");
			GameScene.Press("wait 3");
			GameScene.Press("PrizeManager.GetNewPrize");
		}
		Assert.Equal(42, tutorial.GetTutorialStep());
		Assert.Contains("Analytics event: Tutorial_42", GameScene.Output.ToString());
		GameScene.Press("TutorialManager.AdvanceTutorial 41");
		Assert.Equal(42, tutorial.GetTutorialStep());
	}

	[Fact]
	public void Step39GrantsTwoHundredGCashOnlyOnce()
	{
		At(38);
		GameScene.Press("TutorialManager.AdvanceTutorial 38");
		Assert.Equal("200", GameScene.Text("gcashText"));
		GameScene.Restart();
		Assert.Equal(39, PlayerPrefs.GetInt("TutorialStep"));
		Assert.Equal("200", GameScene.Text("gcashText"));
	}

	[Fact]
	public void MayorBrowsingWrapsAndALockedMayorCannotBeSelected()
	{
		At(43, TenBuildings);
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.ToggleOverviewPanel");
		MayorUI mayors = GameScene.Find<MayorUI>();
		Assert.Equal("Mayor Norm", mayors.mayorName.text);
		Assert.True(Interactable("startButton"));
		GameScene.Press("MayorManager.UpdateSelectedMayor -1");
		GameScene.Press("MayorUI.UpdatePanel");
		Assert.Equal("Big Tony", mayors.mayorName.text);
		Assert.Equal("<color=#ff0000>Investor Reward</color>", mayors.mayorFeedback.text);
		Assert.False(Interactable("startButton"));
		GameScene.Press("MayorManager.UpdateSelectedMayor 1");
		GameScene.Press("MayorUI.UpdatePanel");
		Assert.Equal("Mayor Norm", mayors.mayorName.text);
	}

	// Draws a prize, lets the decoy animation run and claims it; returns the name shown.
	static string Draw()
	{
		GameScene.Press("PrizeManager.GetNewPrize");
		GameScene.Press("wait 3");
		string won = Part<PrizeUI>("PrizeUI").entityName.text;
		GameScene.Press("PrizeManager.GetNewPrize");
		return won;
	}

	[Fact]
	public void PrizeDrawFavoursAHeavyWeightingAndUnlocksThePrize()
	{
		At(43, () => PlayerPrefs.SetInt("GCash", 250));
		PrizeManager prizes = GameScene.Find<PrizeManager>();
		GameEntity van = prizes.prizeList.First(p => p.entityID == EntityID.VehicleAlienVan);
		van.prizeWeighting = 1000;
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.ToggleUnlockPanel");
		Assert.Equal("Alien Van", Draw());
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleAlienVan"));
		Assert.Contains(van, GameScene.Find<VehicleManager>().possibleEntities);
		Assert.DoesNotContain(van, prizes.prizeList);
		Assert.Equal("150", GameScene.Text("gcashText"));
	}

	[Fact]
	public void StatPrizeLevelsUpAndTooLittleGCashOpensTheStore()
	{
		At(43, () => PlayerPrefs.SetInt("GCash", 150));
		PrizeManager prizes = GameScene.Find<PrizeManager>();
		GameScene.Find<LevelManager>().servicesStat.prizeWeighting = 1000;
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.ToggleUnlockPanel");
		Assert.Equal("Services Boost", Draw());
		Assert.Equal(1, PlayerPrefs.GetInt("ServicesLVL"));
		Assert.Equal(0, PlayerPrefs.GetInt("ServicesStat"));
		Assert.Contains(GameScene.Find<LevelManager>().servicesStat, prizes.prizeList);
		Assert.False(StoreOpen());
		GameScene.Press("PrizeManager.GetNewPrize");
		Assert.True(StoreOpen());
		Assert.Equal(50, PlayerPrefs.GetInt("GCash"));
	}

	static string Patriot(int slot)
	{
		return Part<PatriotismPanel>("PatriotismPanel" + slot).entityName.text;
	}

	[Fact]
	public void BuyingAPatriotMovesTheNextOnesUpAndTooFewFlagsFlashRed()
	{
		At(43, () => PlayerPrefs.SetInt("Flags", 2));
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.TogglePatriotismPanel");
		Assert.Equal(new[] { "Police Station", "Militia", "Tank" }, new[] { Patriot(1), Patriot(2), Patriot(3) });
		GameScene.Press("PatriotismPanel2.PurchasePanel");
		Assert.Equal(new[] { "Police Station", "Tank", "The General" }, new[] { Patriot(1), Patriot(2), Patriot(3) });
		Assert.Equal(1, PlayerPrefs.GetInt("PersonMilitia"));
		Assert.Equal("0", GameScene.Text("flagText"));
		GameScene.Press("PatriotismPanel2.PurchasePanel");
		UnityEngine.UI.Text cost = Part<PatriotismPanel>("PatriotismPanel2").entityCost;
		Assert.Equal(Color.red, cost.color);
		Assert.Equal("Tank", Patriot(2));
		Assert.Equal(0, PlayerPrefs.GetInt("VehicleTank"));
		Assert.Equal(0, PlayerPrefs.GetInt("Flags"));
		GameScene.Press("wait 1.1");
		Assert.Equal(Color.white, cost.color);
	}

	[Fact]
	public void OfflineGoldAddsTheTimeAwayAtTheStreetsIncomeToThePool()
	{
		At(43);
		Assert.Equal(0, GameScene.Find<GameManager>().GetIdleGoldPool());
		Assert.False(GameScene.Find<OfflineUI>().panel.gameObject.activeSelf);
		At(43, () =>
		{
			PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-1).ToBinary().ToString());
			PlayerPrefs.SetString("IdleGoldPool", "1000000");
			PlayerPrefs.SetInt("LevelManagerInitialized", 1);
		});
		double perSec = GameScene.Find<BuildingManager>().GetTotalSecondValue();
		double pool = GameScene.Find<GameManager>().GetIdleGoldPool();
		Assert.InRange(pool, 1000000 + 3600 * perSec, 1000000 + 3610 * perSec);
		OfflineUI offline = GameScene.Find<OfflineUI>();
		Assert.True(offline.panel.gameObject.activeSelf);
		Assert.EndsWith(offline.ConvertNumberToNiceNumber(pool, false), offline.offlineGoldAmount.text);

		// Away 20 s from x2 with the bar at half: each level pays the seconds it lasts, at most x2.
		At(43, () =>
		{
			PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-20).ToBinary().ToString());
			PlayerPrefs.SetInt("ModifierLevel", 9);
			PlayerPrefs.SetFloat("ModifierValue", 50);
			PlayerPrefs.SetInt("LevelManagerInitialized", 1);
		});
		perSec = GameScene.Find<BuildingManager>().GetTotalSecondValue();
		Assert.InRange(GameScene.Find<GameManager>().GetIdleGoldPool(), 20 * perSec, 21 * perSec * 2);
	}

	static bool Buy()
	{
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		return GameScene.Find<RateUI>().panel.gameObject.activeSelf;
	}

	[Fact]
	public void EveryFifteenthBuildingAsksForARatingUnlessThisVersionWasRated()
	{
		At(43, () =>
		{
			PlayerPrefs.SetInt("RateStep", 13);
			PlayerPrefs.SetString("Dollars", "1000000000000");
		});
		Assert.False(Buy());
		Assert.True(Buy());
		Assert.Equal(0, PlayerPrefs.GetInt("RateStep"));
		Assert.Contains("Analytics event: ShowRatingPanel", GameScene.Output.ToString());
		At(43, () =>
		{
			PlayerPrefs.SetInt("RateStep", 14);
			PlayerPrefs.SetInt("VersionNumberRate", 1);
			PlayerPrefs.SetString("Dollars", "1000000000000");
		});
		Assert.False(Buy());
		Assert.Equal(3, GameScene.Find<BuildingManager>().GetTotalPlacedCount());
	}

	static UnityEngine.UI.Button[] StoreButtons()
	{
		MtxUI store = GameScene.Find<MtxUI>();
		return new[] { store.smallDollarsButton, store.medDollarsButton, store.largeDollarsButton, store.smallCashButton, store.medCashButton, store.largeCashButton, store.hugeCashButton, store.doubleDollarsButton, store.doubleStreetValueButton };
	}

	[Fact]
	public void AnUnpaidPurchaseFailsAndTheButtonsComeBack()
	{
		At(43);
		GameScene.Press("UIManager.OpenMTXUI 0");
		string printed = GameScene.Press("InApp.PurchasePackage " + (int)MTXBundles.SmallCashID);
		Assert.Contains("Analytics event: PurchaseFailed_unpaid", printed);
		Assert.All(StoreButtons(), button => Assert.True(button.interactable));
		Assert.Equal(0, PlayerPrefs.GetInt("GCash"));
	}

	[Fact]
	public void APaidPurchaseOfEachKindPaysWhatTheStoreOffers()
	{
		At(43);
		foreach (string product in new[] { InApp.smallCashID, InApp.medCashID, InApp.largeCashID, InApp.hugeCashID, InApp.smallDollarsID, InApp.medDollarsID, InApp.largeDollarsID, InApp.doubleDollarsID, InApp.doubleStreetValueID })
			Prime31.GoogleIAB.MarkPaidForTest(product);
		GameScene.Press("UIManager.OpenMTXUI 0");
		GameManager game = GameScene.Find<GameManager>();
		LevelManager levels = GameScene.Find<LevelManager>();
		foreach ((MTXBundles bundle, int cash, int bonuses) in new[] { (MTXBundles.SmallCashID, 500, 0), (MTXBundles.MedCashID, 1500, 0), (MTXBundles.LargeCashID, 5000, 0), (MTXBundles.HugeCashID, 15000, 0), (MTXBundles.SmallDollarsID, 0, 5), (MTXBundles.MedDollarsID, 0, 100), (MTXBundles.LargeDollarsID, 0, 2500) })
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
		Assert.Equal(0.0, save.GetSaveDataDouble("IdleGoldPool"));
		foreach (double value in new[] { -1234567.891, 1.5e300, 0.1 + 0.2 })
		{
			save.SaveDataDouble("IdleGoldPool", value);
			Assert.Equal(value, save.GetSaveDataDouble("IdleGoldPool"));
		}
		GameScene.Restart();
		Assert.Equal(0.1 + 0.2, GameScene.Find<SaveManager>().GetSaveDataDouble("IdleGoldPool"));
	}

	[Fact]
	public void StatLevelsAddFivePercentEachToTheirClass()
	{
		At(43);
		double tap = GameScene.Find<BuildingManager>().GetHighestTapValue();
		At(43, () => PlayerPrefs.SetInt("ResidentLVL", 3));
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("TownHallUI.ToggleBonusPanel");
		Assert.Equal("15%", GameScene.Text("residentStat"));
		Assert.Equal("0%", GameScene.Text("servicesStat"));
		Assert.Equal(tap * 1.15, GameScene.Find<BuildingManager>().GetHighestTapValue(), 0.001);
	}

	static T Widget<T>() where T : Component
	{
		return EngineHost.Objects.Select(o => o.GetComponent<T>()).First(c => c != null && c.GetType() == typeof(T));
	}

	static Rect Drawn(string texture)
	{
		return GUI.drawn.First(d => d.texture == texture).rect;
	}

	[Fact]
	public void SliderValueSetsTheThumbAndADragSetsTheValue()
	{
		EngineHost.Reset(1);
		WidgetsScene.Build();
		EngineHost.Step();
		UA_Slider slider = Widget<UA_Slider>();
		slider.val = 25;
		EngineHost.Step();
		Assert.Equal(new Rect(250, 295, 20, 20), Drawn("slider"));
		Assert.Equal(50, Drawn("slider_fill").width);
		slider.val = 150;
		EngineHost.Step();
		Assert.Equal(400, Drawn("slider").x);
		GameScene.Press("mouse 405 300 down");
		GameScene.Press("mouse 305 300");
		GameScene.Press("mouse 305 300 up");
		Assert.Equal(300, Drawn("slider").x);
		Assert.Equal(50, slider.val);
		GameScene.Press("mouse 305 300 down");
		GameScene.Press("mouse 800 300 up");
		Assert.Equal(100, slider.val);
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
		GameScene.Press("mouse 150 480 up");
		Assert.Equal((0, 0), (clicks, ups));
		GameScene.Press("mouse 150 480 down");
		GameScene.Press("mouse 150 100 up");
		Assert.Equal((0, 1), (clicks, ups));
		GameScene.Press("mouse 150 480 down");
		GameScene.Press("mouse 190 465 up");
		Assert.Equal((1, 2), (clicks, ups));
	}
}
