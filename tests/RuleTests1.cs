using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static EntityID;

/// <summary>
/// The rules the jobs rest on: number texts, costs, building values, street value, the multiplier,
/// offers and limits, restoring, and three mended faults.
/// </summary>
public class RuleTests1
{
	static LevelManager Level => GameScene.Find<LevelManager>();

	// Starts past the tutorial; the first 0.1 s lets the offline check finish and the HUD fill.
	static void Play(Action before = null)
	{
		GameScene.Start(() =>
		{
			PlayerPrefs.SetInt("TutorialStep", 43);
			before?.Invoke();
		});
		GameScene.Press("wait 0.1");
	}

	// Saves entities into the numbered slots, as the game saves what is placed.
	static void Slots(string kind, int first, params EntityID[] ids)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			PlayerPrefs.SetInt(kind + (first + i) + "ID", (int)ids[i]);
		}
	}

	static void Near(double expected, double actual)
	{
		Assert.True(Math.Abs(expected - actual) <= Math.Abs(expected) * 1e-6, "expected " + expected + ", got " + actual);
	}

	static void Tap(int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			GameScene.Press("BuildingManager.TapBuilding");
		}
	}

	[Fact]
	public void NiceNumbersAndOrdinals()
	{
		GameScene.Start();
		GameClass game = Level;
		Assert.Equal("999,999", game.ConvertNumberToNiceNumber(999999));
		Assert.Equal("1.0 Million", game.ConvertNumberToNiceNumber(1e6));
		Assert.Equal("-45 Billion", game.ConvertNumberToNiceNumber(-45e9));
		Assert.Equal("12 Quat", game.ConvertNumberToNiceNumber(12e45, false));
		int[] numbers = { 0, 1, 2, 3, 4, 11, 12, 13, 21, 22, 23, 111, 112 };
		Assert.Equal("0 1st 2nd 3rd 4th 11th 12th 13th 21st 22nd 23rd 111th 112th", string.Join(" ", numbers.Select(game.AddOrdinal)));
	}

	[Fact]
	public void CostFallsByClassAndTypeReductions()
	{
		// Offices: buildings 10% cheaper; Drug Store: services 10% cheaper, people and vehicles too.
		Play(() => Slots("Building", 3, BuildingOffices, BuildingDrugStore));
		Func<EntityManager, EntityID, int, double> cost = (manager, id, count) => manager.GetSpecificEntityFromID(id).GetCost(count);
		BuildingManager buildings = GameScene.Find<BuildingManager>();
		// 420 x modifier x 10^3 x (1 + 16/20), less 20% (type and class).
		Near(420 * 1.5 * 1000 * 1.8 * 0.8, cost(buildings, BuildingFireStation, 4));
		// People start at 320 and vehicles at 360, two powers of ten up; no type reduction here.
		Near(320 * 0.5 * 10 * 0.9, cost(GameScene.Find<PersonManager>(), PersonDoctor, 0));
		Near(360 * 0.5 * 100 * 1.05, cost(GameScene.Find<VehicleManager>(), VehicleTaxi, 1));
	}

	[Fact]
	public void DoubleNextBuildingDoublesBothNeighboursOnly()
	{
		Play(() => Slots("Building", 3, BuildingBarbers, BuildingDuplex, BuildingFireStation, BuildingBarbers));
		// Too few dollars to upgrade, but every building's values are worked out again.
		GameScene.Press("BuildingManager.UpgradeBuilding");
		double[] taps = GameScene.Find<BuildingManager>().placedEntities.Select(b => ((BuildingEntity)b).GetTapAmount()).ToArray();
		// tap x 10^(n-1) x 2 x 1.1 / 100, doubled next to the Duplex (No 4).
		double[] expected = { 0, 220, 2 * 44000, 440000, 2 * 4.4e6, 4.4e7 };
		Assert.Equal(expected.Length, taps.Length);
		for (int i = 0; i < taps.Length; i++)
		{
			Near(expected[i], taps[i]);
		}
		BuildingEntity fireStation = (BuildingEntity)GameScene.Find<BuildingManager>().placedEntities[4];
		Near(2 * (2e9 + 200000 * Math.Pow(8, 4)) * 6 * 1.1 / 100, fireStation.GetPerSecAmount());
	}

	[Fact]
	public void StreetCashAndFlagValues()
	{
		// 5 buildings, 7 people, 6 vehicles; Mall adds 5 cash, Ice Cream Parlour 10% street value:
		// ((5/15 + 14 + 12 + 10) x (1 + 125/30000) + 5) x 1.1 - 2 = 43.6.
		Play(() =>
		{
			Slots("Building", 3, BuildingMall, BuildingIceCream, BuildingBarbers);
			Slots("Person", 1, Enumerable.Repeat(PersonTourist, 7).ToArray());
			Slots("Vehicle", 1, Enumerable.Repeat(VehicleTaxi, 6).ToArray());
		});
		Assert.Equal("43", GameScene.Text("streetValueCash"));
		// 26 buildings: one flag, and the Coffee Shop adds one.
		Play(() => Slots("Building", 3, Enumerable.Repeat(BuildingBarbers, 23).Append(BuildingCoffeeShop).ToArray()));
		Assert.Equal("2", GameScene.Text("streetValueFlags"));
		// 35 buildings, doubled street value: (1 + 9/5 + 1) x 2 flags; cash
		// ((35/15 + 35 + 1225/5) x (1 + 42875/30000)) x 2 - 2 = 1369.6.
		Play(() =>
		{
			Slots("Building", 3, Enumerable.Repeat(BuildingBarbers, 32).Append(BuildingCoffeeShop).ToArray());
			PlayerPrefs.SetInt("DoubleStreetValue", 1);
		});
		Assert.Equal("6", GameScene.Text("streetValueFlags"));
		Assert.Equal("1,369", GameScene.Text("streetValueCash"));
	}

	[Fact]
	public void MultiplierDropsALevelAndStopsAtTheBottom()
	{
		Play();
		// Below 0 it goes a level down at 99, and at level 0 it stays at 0.
		Level.SetModifierLevel(1);
		Level.SetModifierValue(0.1f);
		GameScene.Press("wait 0.2");
		Assert.Equal((0, 99f), (Level.GetModifierLevel(), Level.GetModifierValue()));
		Assert.Equal("x1", GameScene.Text("currentModifier"));
		Level.SetModifierValue(0.05f);
		GameScene.Press("wait 0.2");
		Assert.Equal((0, 0f), (Level.GetModifierLevel(), Level.GetModifierValue()));
	}

	[Fact]
	public void OffersAreThreeDistinctElse999()
	{
		Play(() =>
		{
			PlayerPrefs.SetString("Dollars", "1e19");
			PlayerPrefs.SetInt("PersonMaxLevel", 3);
			Slots("Building", 3, BuildingDrugStore);
			Slots("Person", 1, new[] { PersonTourist, PersonRunner, PersonDoctor }.SelectMany(id => Enumerable.Repeat(id, id == PersonTourist ? 5 : 4)).ToArray());
			PlayerPrefs.SetInt("ProposedPerson1", (int)PersonRunner);
			PlayerPrefs.SetInt("ProposedPerson2", (int)PersonDoctor);
			PlayerPrefs.SetInt("ProposedPerson3", (int)PersonPizza);
		});
		Func<string> offers = () => string.Join(" ", Enumerable.Range(1, 3).Select(i => PlayerPrefs.GetInt("ProposedPerson" + i)));
		// The fifth Runner leaves Doctor, Pizza Chef and Business Man, all three offered.
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 2");
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		Assert.Equal(new[] { PersonDoctor, PersonPizza, PersonBusinessMan }.Select(id => (int)id).OrderBy(i => i), offers().Split(' ').Select(int.Parse).OrderBy(i => i));
		// The fifth Doctor (a service, cheapest under the Drug Store) leaves two: the 999 marker is saved.
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 2");
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		Assert.Equal("999 999 999", offers());
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 2");
		Assert.True(GameScene.Shown("maxPanel"));
		Assert.Equal("No PEOPLE", GameScene.Text("maxName"));
		// A third candidate won since: the next start draws three offers again.
		PlayerPrefs.SetInt(PersonClown.ToString(), 1);
		GameScene.Restart();
		Assert.Equal(3, offers().Split(' ').Where(id => id != "999").Distinct().Count());
	}

	[Fact]
	public void PlacingStopsAtTheLimitUntilTheTownHallRaisesIt()
	{
		Play(() =>
		{
			PlayerPrefs.SetString("Dollars", "1e15");
			PlayerPrefs.SetInt("GCash", 10);
			Slots("Building", 3, Enumerable.Repeat(BuildingBarbers, 8).ToArray());
			Slots("Person", 1, Enumerable.Repeat(PersonTourist, 9).ToArray());
		});
		// Buildings are counted without the town hall: 9 of 10, one more fills the street.
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		Assert.Equal("9/10", GameScene.Text("currentAmountAmount"));
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		Assert.True(GameScene.Shown("maxPanel"));
		Assert.Equal("10/10", GameScene.Text("currentAmountAmount"));
		// People: 9 of 10, the tenth fills it; a second press on the open panel buys nothing.
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 2");
		Assert.False(GameScene.Shown("maxPanel"));
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		double dollars = Level.GetDollars();
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		Assert.Equal(dollars, Level.GetDollars());
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 2");
		Assert.True(GameScene.Shown("maxPanel"));
		Assert.Equal("10/10", GameScene.Text("currentAmountAmount"));
		// The town hall's upgrade (10 GCash) adds two buildings.
		GameScene.Press("BuildingManager.IncreaseMaxLevel");
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		Assert.False(GameScene.Shown("maxPanel"));
		Assert.Equal("10/12 0", GameScene.Text("currentAmountAmount") + " " + PlayerPrefs.GetInt("GCash"));
	}

	[Fact]
	public void RestoringStopsAtTheFirstEmptySlot()
	{
		Play(() =>
		{
			Slots("Building", 3, BuildingBarbers, None, BuildingPizza);
			Slots("Person", 2, PersonTourist);
		});
		string screen = GameScene.Screen();
		Assert.Contains("entity BuildingBarbers(Clone) x 23", screen);
		Assert.DoesNotContain("BuildingPizza", screen);
		Assert.Equal(0, GameScene.Find<PersonManager>().GetTotalPlacedCount());
	}

	// Mended: the per-second upgrade was priced from the tap upgrade's table (10, not 15).
	[Fact]
	public void PerSecondUpgradeUsesItsOwnPriceTable()
	{
		Play(() => PlayerPrefs.SetInt("GCash", 15));
		GameScene.Press("LevelManager.IncreasePerSecLevel");
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("GCash"), PlayerPrefs.GetInt("PerSecLevel")));
	}

	// Mended: the multiplier stopped one level below the ceiling.
	[Fact]
	public void MultiplierReachesTheCeilingLevel()
	{
		Play();
		Level.SetModifierLevel(9);
		Level.SetModifierValue(99.5f);
		// Past 100 the level goes up and starts again at 1.
		Tap();
		Assert.Equal((10, 1f), (Level.GetModifierLevel(), Level.GetModifierValue()));
		Assert.Equal("x2.2 Max", GameScene.Text("currentModifier") + " " + GameScene.Text("nextModifier"));
	}

	// Mended: the starting backgrounds were checked under the wrong key and overwrote saved slots.
	[Fact]
	public void SavedBackgroundKeepsItsSlotOnRestart()
	{
		GameScene.Start(() => Slots("Background", 1, Background4));
		Assert.Contains("entity Background4(Clone) x 0", GameScene.Screen());
		GameScene.Restart();
		Assert.Contains("entity Background4(Clone) x 0", GameScene.Screen());
		Assert.Equal((int)Background4, PlayerPrefs.GetInt("Background1ID"));
	}
}
