/*
 * Runs jobs 10 to 18 against the host's main scene: each test starts a fresh scene through Begin
 * or GameScene.Start, then drives it with host commands and checks UI texts, PlayerPrefs values
 * and the printed log. Begin writes the save before the scene is built, so the game loads those
 * values at start. Of and Owners find an object by its name and the name of any ancestor, because
 * panels reuse names. Scene objects and PlayerPrefs are shared static state, so each test reads
 * them right after the commands that change them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 10 to 18 of the jobs list, played on the host's main scene from the tutorial's last step
/// (43) and saved values of the kind the game writes.
/// </summary>
public class JobTests2
{
	// Saved buildings after the first two: coffee shop (one flag), gym, pizza, burger, ice cream,
	// donut (+5 happiness), video shop.
	static readonly EntityID[] street = { EntityID.BuildingCoffeeShop, EntityID.BuildingGym, EntityID.BuildingPizza, EntityID.BuildingBurger, EntityID.BuildingIceCream, EntityID.BuildingDonut, EntityID.BuildingVideoShop };

	// Starts past the tutorial on the first two buildings and that many saved ones more, with the
	// saved values given as name, value pairs, and waits out the start's offline check.
	static void Begin(int buildings, params object[] saved)
	{
		// The callback runs after EngineHost.Reset and before MainScene.Build, so the game reads
		// these values at start.
		GameScene.Start(() =>
		{
			PlayerPrefs.SetInt("TutorialStep", 43);
			// Slots 1 and 2 hold the town hall and the initial building, so saved buildings start
			// at Building3ID; Begin(7) writes Building3ID to Building9ID, and a count above 7 runs
			// past the array.
			for (int i = 0; i < buildings; i++)
				PlayerPrefs.SetInt("Building" + (i + 3) + "ID", (int)street[i]);
			// Values come as name, value pairs, so saved must have an even length. The value's
			// type picks the setter: an int goes to SetInt, a float such as 45f goes to SetFloat,
			// and anything else is cast to string, as the game stores dollars ("1E+13").
			for (int i = 0; i < saved.Length; i += 2)
			{
				if (saved[i + 1] is int number)
					PlayerPrefs.SetInt((string)saved[i], number);
				else if (saved[i + 1] is float time)
					PlayerPrefs.SetFloat((string)saved[i], time);
				else
					PlayerPrefs.SetString((string)saved[i], (string)saved[i + 1]);
			}
		});
		GameScene.Press("wait 0.5");
	}

	// The buildings' stored income already counts every bonus in force.
	static void AssertIncomeIsCurrent()
	{
		// The total is read before UpdateAllBuildings recomputes every building from the bonuses
		// now in force. The exact equality that follows holds only if the cached values were
		// already current.
		BuildingManager buildings = GameScene.Find<BuildingManager>();
		double income = buildings.GetTotalSecondValue();
		Press("BuildingManager.UpdateAllBuildings");
		Assert.Equal(buildings.GetTotalSecondValue(), income);
	}

	static string Press(params string[] commands)
	{
		// Runs the commands in order and joins what each printed, so a test can search the log of
		// a whole sequence.
		return string.Concat(commands.Select(GameScene.Press));
	}

	// The object of that name inside the object named owner (names repeat across panels).
	static GameObject Of(string owner, string name)
	{
		// Unlike GameScene.Text, this ignores whether the object is active. It takes the first
		// match in EngineHost.Objects and throws if there is none.
		return EngineHost.Objects.First(o => o.name == name && Owners(o).Contains(owner));
	}

	static IEnumerable<string> Owners(GameObject o)
	{
		// Starts at the parent, so the object's own name never counts as its owner; any ancestor
		// up to the root matches.
		for (Transform t = o.transform.parent; t != null; t = t.parent)
			yield return t.name;
	}

	static string TextOf(string owner, string name)
	{
		return Of(owner, name).GetComponent<Text>().text;
	}

	static bool Usable(string owner, string button)
	{
		return Of(owner, button).GetComponent<Button>().interactable;
	}

	static string Green(string text)
	{
		return "<color=#00ff00ff>" + text + "</color>";
	}

	[Fact]
	public void Job10_NewStreet()
	{
		Begin(7, "GCash", 5, "Person1ID", (int)EntityID.PersonRunner);
		// Entering confirm mode shows the reset reward before anything is reset.
		Press("BuildingManager.ReturnToTownHall", "ConfirmUI.ShowPanel", "GameManager.EnterConfirmMode");
		Assert.Equal("28", GameScene.Text("cashAmount"));
		Assert.Equal("1", GameScene.Text("flagAmount"));
		string log = Press("GameManager.ResetStreet");
		Assert.Contains("Analytics event: StreetNumber2", log);
		// The 5 saved GCash plus the 28 just shown.
		Assert.Equal("33", GameScene.Text("gcashText"));
		Assert.Equal("1", GameScene.Text("flagText"));
		Assert.Equal(1028f, PlayerPrefs.GetFloat("Score"));
		// The new street earns without the old street's people.
		AssertIncomeIsCurrent();
		// The old street is gone: the new one starts with the town hall, a civil service at 13 and
		// the house at 23.
		string screen = Press("wait 0.1", "show");
		Assert.DoesNotContain("BuildingCoffeeShop", screen);
		Assert.Contains("entity CivilService(Clone) x 13", screen);
		Assert.Contains("entity BuildingLittleBlueHouse(Clone) x 23", screen);
		Press("GameManager.ExitConfirmMode", "ConfirmUI.HidePanel", "BuildingManager.MoveButtonDown 1", "BuildingManager.MoveButtonUp");
		Assert.Equal("No 1, 2nd Street", GameScene.Text("streetNumber"));
		// A restart brings back the new street as it was saved.
		GameScene.Restart();
		// Keeps the first three cloned entity lines that are not backgrounds, trimmed, and
		// compares them in order.
		string[] street = GameScene.Screen().Split('\n').Where(l => l.StartsWith("entity ") && l.Contains("(Clone)") && !l.Contains("Background")).Take(3).Select(l => l.TrimEnd()).ToArray();
		Assert.Equal(new[] { "entity TownHall(Clone) x 0", "entity CivilService(Clone) x 13", "entity BuildingLittleBlueHouse(Clone) x 23" }, street);
	}

	[Fact]
	public void Job11_TownHall()
	{
		Begin(0, "GCash", 150, "TapLevel", 19);
		Press("BuildingManager.ReturnToTownHall", "TownHallUI.ToggleOverviewPanel");
		Assert.True(GameScene.Shown("mayorFeedback"));
		Press("TownHallUI.ToggleBonusPanel");
		Assert.False(GameScene.Shown("mayorFeedback"));
		Assert.True(GameScene.Shown("bonusPanel"));
		Assert.Equal("10", GameScene.Text("happinessStat"));
		Press("TownHallUI.ToggleUnlockPanel");
		Assert.False(GameScene.Shown("bonusPanel"));
		Assert.Equal("16/21", GameScene.Text("numberOfBuildingsUnlocked"));
		Assert.Equal("2/4", GameScene.Text("numberOfMayorsUnlocked"));
		Assert.Equal("Score: 53,300", GameScene.Text("score"));

		string[] costs = { "maxModifierCost", "tapModifierCost", "perSecModifierCost", "maxHousesCost" };
		Press("TownHallUI.ToggleUpgradePanel");
		Assert.True(GameScene.Shown("upgradePanel"));
		Assert.Equal(new[] { "25", "105", "15", "10" }, costs.Select(GameScene.Text));
		// The three costs shown were 25 + 105 + 15 = 145, so 150 GCash leaves 5. UpdatePanel
		// refreshes the texts for the new levels.
		Press("LevelManager.IncreaseTapLevel", "LevelManager.IncreasePerSecLevel", "LevelManager.IncreaseMaxModifierLevel", "TownHallUI.UpdatePanel");
		Assert.Equal("5", GameScene.Text("gcashText"));
		// The tap level went from 19 to 20: its cost reads NA and its button is disabled.
		Assert.Equal(new[] { "50", "NA", "20", "10" }, costs.Select(GameScene.Text));
		Assert.False(Usable("TownHallUI", "tapModifierButton"));
		Assert.Equal("Current: " + Green("x2.4"), GameScene.Text("currentMaxModifier"));
		Assert.Equal("Current: " + Green("10%"), GameScene.Text("currentPerSecModifier"));

		// The houses upgrade costs 10 and only 5 GCash is left, so the game offers the store's
		// small cash pack and changes nothing.
		Press("BuildingManager.IncreaseMaxLevel");
		Assert.True(GameScene.Shown("smallCashButton"));
		Assert.Equal("5", GameScene.Text("gcashText"));
		Assert.Equal(0, PlayerPrefs.GetInt("BuildingMaxLevel"));
	}

	[Fact]
	public void Job12_Mayors()
	{
		Begin(6, "Dollars", "1E+13");
		Press("BuildingManager.ReturnToTownHall", "TownHallUI.ToggleOverviewPanel");
		Assert.Equal("<color=#ff0000>Req 8 buildings</color>", GameScene.Text("mayorFeedback"));
		Assert.False(Usable("MayorUI", "startButton"));
		// Buying one more building meets the requirement shown above.
		Press("EntitySelectUI.BuildEntitySelectPanels 1", "EntityBuildPanel1.PlaceEntity", "BuildingManager.ReturnToTownHall");
		Assert.Equal(Green("Select Mayor"), GameScene.Text("mayorFeedback"));
		Assert.True(Usable("MayorUI", "startButton"));

		// Each step of -1 moves the selection back one mayor. A locked mayor shows in red what
		// unlocks it and disables the start button.
		Press("MayorManager.UpdateSelectedMayor -1", "MayorUI.UpdatePanel");
		Assert.Equal("Big Tony", TextOf("MayorUI", "mayorName"));
		Assert.Equal("<color=#ff0000>Investor Reward</color>", GameScene.Text("mayorFeedback"));
		Assert.False(Usable("MayorUI", "startButton"));
		Press("MayorManager.UpdateSelectedMayor -1", "MayorUI.UpdatePanel");
		Assert.Equal("<color=#ff0000>Patriots Reward</color>", GameScene.Text("mayorFeedback"));
		// Two steps back and three forward leave the selection one past where it started.
		Press("MayorManager.UpdateSelectedMayor 1", "MayorManager.UpdateSelectedMayor 1", "MayorManager.UpdateSelectedMayor 1", "MayorUI.UpdatePanel");
		Assert.Equal("Grandma", TextOf("MayorUI", "mayorName"));

		Press("MayorManager.SelectNewMayor", "TownHallUI.ToggleBonusPanel");
		Assert.Equal((int)EntityID.GrandmaMayor, PlayerPrefs.GetInt("ActiveMayor"));
		Assert.Equal("Grandma", TextOf("TownHallUI", "mayorName"));
		Assert.Equal(Green("10%"), GameScene.Text("residentStat"));
		Assert.Equal("10", GameScene.Text("happinessStat"));
		AssertIncomeIsCurrent();

		// The message shows within 16 s, is gone 5 s later, and is back within 15 s more.
		Press("wait 16");
		Assert.StartsWith("Grandma says: ", GameScene.Text("mayorMessageText"));
		Press("wait 5");
		Assert.False(GameScene.Shown("mayorMessageText"));
		Press("wait 15");
		Assert.True(GameScene.Shown("mayorMessageText"));
	}

	[Fact]
	public void Job13_PrizeDraw()
	{
		// Each draw costs 100 GCash and claiming is free: 250 falls to 150, then to 50, and a
		// third draw cannot be paid.
		Begin(0, "GCash", 250, "BusinessLVL", 1);
		Press("BuildingManager.ReturnToTownHall", "TownHallUI.ToggleUnlockPanel");
		Assert.Equal("Win Prizes", GameScene.Text("entityName"));
		// The prize comes from the scene's seeded random draw, so with the same seed the Alien Van
		// comes first.
		Press("PrizeManager.GetNewPrize");
		Assert.Equal("150", GameScene.Text("gcashText"));
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleAlienVan"));
		// During the 2.5 s reveal the name stays hidden and the button is disabled.
		Assert.NotEqual("Alien Van", GameScene.Text("entityName"));
		Assert.Equal("???", GameScene.Text("again"));
		Assert.False(Usable("PrizeUI", "prizeButton"));
		Press("wait 2.5");
		Assert.Equal("Alien Van", GameScene.Text("entityName"));
		Assert.Equal("<color=#87CEEB>Uncommon</color>", GameScene.Text("rarity"));
		Assert.Equal("claim", GameScene.Text("again"));
		Assert.Equal("6/7", GameScene.Text("numberOfVehiclesUnlocked"));
		Assert.Contains(EntityID.VehicleAlienVan, GameScene.Find<VehicleManager>().possibleEntities.Select(e => e.entityID));
		Assert.DoesNotContain(EntityID.VehicleAlienVan, GameScene.Find<PrizeManager>().prizeList.Select(e => e.entityID));
		Press("PrizeManager.GetNewPrize");
		Assert.Equal("Win Prizes", GameScene.Text("entityName"));

		// A stat prize levels its stat up.
		Press("PrizeManager.GetNewPrize", "wait 2.5", "PrizeManager.GetNewPrize");
		Assert.Equal(2, PlayerPrefs.GetInt("BusinessLVL"));
		Press("PrizeManager.GetNewPrize");
		Assert.True(GameScene.Shown("smallCashButton"));
		Assert.Equal("50", GameScene.Text("gcashText"));
	}

	[Fact]
	public void Job14_Patriots()
	{
		// Slots cost 1, 2 and 3 flags.
		Begin(0, "Flags", 3);
		Press("BuildingManager.ReturnToTownHall", "TownHallUI.TogglePatriotismPanel");
		Assert.Equal(new[] { "Police Station", "Militia", "Tank" }, Patriots("entityName"));
		Assert.Equal(new[] { "1", "2", "3" }, Patriots("entityCost"));
		Press("PatriotismPanel1.PurchasePanel");
		Assert.Equal("2", GameScene.Text("flagText"));
		Assert.Equal(1, PlayerPrefs.GetInt("BuildingPoliceStation"));
		// The bought entry leaves the list, the rest move one slot left, and the next one fills
		// slot 3.
		Assert.Equal(new[] { "Militia", "Tank", "The General" }, Patriots("entityName"));

		Text tankCost = Of("PatriotismPanel2", "entityCost").GetComponent<Text>();
		// Slot 2 now holds the Tank, which costs 3 with 2 flags left. Its cost turns red for about
		// a second and nothing is bought.
		Press("PatriotismPanel2.PurchasePanel");
		Assert.Equal(Color.red, tankCost.color);
		Assert.Equal("2", GameScene.Text("flagText"));
		Assert.Equal(0, PlayerPrefs.GetInt("VehicleTank"));
		Press("wait 1.1");
		Assert.Equal(Color.white, tankCost.color);

		// The Militia, now in slot 1, costs the last 2 flags.
		Press("PatriotismPanel1.PurchasePanel");
		Assert.Equal("0", GameScene.Text("flagText"));
		// Once the list runs out, an empty slot shows this placeholder.
		Assert.Equal(new[] { "Tank", "The General", "More Prizes\ncoming soon" }, Patriots("entityName"));
	}

	static string[] Patriots(string text)
	{
		// Reads the named text from the three panels in slot order.
		return new[] { 1, 2, 3 }.Select(slot => TextOf("PatriotismPanel" + slot, text)).ToArray();
	}

	[Fact]
	public void Job15_Store()
	{
		// Calls GameScene.Start directly so the store price can be set before the scene reads it.
		// No buildings are saved.
		GameScene.Start(() =>
		{
			PlayerPrefs.SetInt("TutorialStep", 43);
			Prime31.GoogleIAB.SetPriceForTest(InApp.smallCashID, "$0.99");
		});
		// Argument 0 opens the cash panel; 1, used below, opens the dollars panel instead.
		Press("wait 0.5", "UIManager.OpenMTXUI 0");
		Assert.True(Of("MtxUI", "cashPanel").activeInHierarchy);
		Assert.False(GameScene.Shown("dollarsPanel"));
		Assert.Equal("$0.99", GameScene.Text("smallCash"));

		// An unpaid purchase logs a failure, grants nothing and leaves the button usable.
		string log = Press("InApp.PurchasePackage 5");
		Assert.Contains("Analytics event: PurchaseFailed_unpaid", log);
		Assert.Equal("0", GameScene.Text("gcashText"));
		Assert.True(Usable("MtxUI", "smallCashButton"));

		Prime31.GoogleIAB.MarkPaidForTest(InApp.smallCashID);
		log = Press("InApp.PurchasePackage 5");
		Assert.Contains("Analytics event: PurchaseCompleted_5", log);
		Assert.Equal("500", GameScene.Text("gcashText"));
		Assert.True(Usable("MtxUI", "smallCashButton"));

		Press("UIManager.OpenMTXUI 1");
		Assert.True(GameScene.Shown("dollarsPanel"));
		Assert.False(Of("MtxUI", "cashPanel").activeInHierarchy);
	}

	[Fact]
	public void Job16_OfflineEarnings()
	{
		// The game saved its clock an hour ago when it quit.
		Begin(0, "sysString", DateTime.Now.AddHours(-1).ToBinary().ToString());
		// 3,600 s at 2,376 per second is 8,553,600, shown rounded as 8.6 Mill. The pool's upper
		// bound allows ten seconds of clock drift.
		Assert.Equal(Green("$ ") + "8.6 Mill", GameScene.Text("offlineGoldAmount"));
		Assert.InRange(Convert.ToDouble(PlayerPrefs.GetString("IdleGoldPool")), 3600 * 2376.0, 3610 * 2376.0);
		Press("GameManager.CollectOfflineGold");
		Assert.False(GameScene.Shown("offlineGoldAmount"));
		// Collecting adds the pool as it is, with no multiplier, and clears it to "0".
		Assert.Equal(Green("$ ") + "8.6 Mill", GameScene.Text("dollarText"));
		Assert.Equal("0", PlayerPrefs.GetString("IdleGoldPool"));
	}

	[Fact]
	public void Job17_CheerleaderAd()
	{
		Begin(0, "CurrentTime", 45f);
		// The cheerleader shows between 3 and 5 seconds after a start at a saved CurrentTime of
		// 45.
		Assert.DoesNotContain("PressedCheerleader", Press("wait 3"));
		Assert.Contains("Analytics event: PressedCheerleader", Press("wait 2"));
		Assert.True(GameScene.Shown("cheerleaderPanel"));
		Assert.Equal("15 sec", GameScene.Text("cheerleaderCountdown"));

		Press("GameManager.ShowCheerleaderPanel", "VideoAdUI.ShowInitialPanel");
		Assert.Equal("watch an ad", GameScene.Text("titleText"));
		Assert.True(GameScene.Shown("watchVideoButton"));
		LevelManager level = GameScene.Find<LevelManager>();
		double before = level.GetDollars();
		Assert.Contains("Advertisement shown", Press("GameManager.ShowCheerleaderAd"));
		// The ad adds exactly the bonus the game reports, shown as 2.0 Mill.
		Assert.Equal(GameScene.Find<GameManager>().GetCheerleaderBonus(), level.GetDollars() - before, 3);
		Assert.Equal(Green("$ ") + "2.0 Mill", GameScene.Text("prizeText"));
		Assert.Equal("woo", GameScene.Text("titleText"));
		Assert.True(GameScene.Shown("backButton"));

		Press("GameManager.ReturnFromCheerleader");
		Assert.False(GameScene.Shown("cheerleaderPanel"));
		Assert.True(GameScene.Shown("multiplierPanel"));
		// Returning from the cheerleader does not bring it back within 20 s.
		Assert.DoesNotContain("PressedCheerleader", Press("wait 20"));
	}

	[Fact]
	public void Job18_RatePrompt()
	{
		Begin(0, "RateStep", 13, "Dollars", "1E+13");
		string[] buy = { "EntitySelectUI.BuildEntitySelectPanels 1", "EntityBuildPanel1.PlaceEntity" };
		// At RateStep 13 the first purchase does not prompt but the second does; after the prompt,
		// RateStep is back to 0.
		Assert.DoesNotContain("ShowRatingPanel", Press(buy));
		Assert.False(Of("RateUI", "panel").activeInHierarchy);
		Assert.Contains("Analytics event: ShowRatingPanel", Press(buy));
		Assert.True(Of("RateUI", "panel").activeInHierarchy);
		Assert.Equal(0, PlayerPrefs.GetInt("RateStep"));
		string log = Press("GameManager.RateGame");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log);
		Assert.Contains("Analytics event: PressedRate", log);
		// Rating saves the version as rated.
		Assert.Equal(1, PlayerPrefs.GetInt("VersionNumberRate"));

		// A rated version is not asked again.
		Begin(0, "RateStep", 14, "Dollars", "1E+13", "VersionNumberRate", 1);
		// The second Begin gets a fresh settings file. At RateStep 14 the purchase would prompt,
		// but the saved VersionNumberRate stops it.
		Assert.DoesNotContain("ShowRatingPanel", Press(buy));
		Assert.False(Of("RateUI", "panel").activeInHierarchy);
	}
}
