using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EntityID;

/// <summary>
/// Jobs 1 to 9 of the main scene: start, tapping, idle income, multiplier, double mode, browsing,
/// upgrading, buying and street life.
/// </summary>
public class JobTests1
{
	const string Dollar = "<color=#00ff00ff>$ </color>";

	// The buildings a saved street holds after the town hall and the initial building, as the game
	// saves them (Building3ID on).
	static readonly EntityID[] street = { BuildingPizza, BuildingBurger, BuildingGym, BuildingIceCream, BuildingDonut, BuildingCoffeeShop, BuildingVideoShop, BuildingApartment, BuildingOffices };

	// Past the tutorial, with The General as mayor: his bonus is street value only, so tap and
	// per-second values are the same whether or not the buildings cached them before the mayor was
	// restored. Waits out the start's offline-earnings check, which hides the HUD meanwhile.
	static void Play(Action before = null)
	{
		GameScene.Start(() =>
		{
			PlayerPrefs.SetInt("TutorialStep", 43);
			PlayerPrefs.SetInt("MilitaryMayor", 1);
			PlayerPrefs.SetInt("ActiveMayor", (int)MilitaryMayor);
			before?.Invoke();
		});
		GameScene.Press("wait 0.1");
	}

	static void Street(int buildings)
	{
		for (int i = 0; i < buildings; i++)
			PlayerPrefs.SetInt("Building" + (i + 3) + "ID", (int)street[i]);
	}

	static void Tap(int times)
	{
		for (int i = 0; i < times; i++)
			GameScene.Press("BuildingManager.TapBuilding");
	}

	static double Dollars()
	{
		return GameScene.Find<LevelManager>().GetDollars();
	}

	// The x of an entity on the screen, NaN when it is not shown.
	static float X(string entity)
	{
		string line = GameScene.Screen().Split('\n').FirstOrDefault(l => l.StartsWith("entity " + entity + " x "));
		return line == null ? float.NaN : float.Parse(line.Substring(line.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture);
	}

	// Where the camera holder is; the camera sways around it.
	static float View()
	{
		return GameScene.Find<CameraManager>().cameraHolder.position.x;
	}

	static void Buy(int type)
	{
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels " + type);
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
	}

	static string Offer(int slot, string part)
	{
		return EngineHost.Objects.First(o => o.name == part && o.transform.parent.name == "EntityBuildPanel" + slot).GetComponent<Text>().text;
	}

	[Fact]
	public void Job01_Start()
	{
		GameScene.Start();
		string screen = GameScene.Screen();
		Assert.Equal(1, PlayerPrefs.GetInt("StreetNo"));
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		AudioSource music = GameScene.Find<SoundManager>().GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.volume == 0.6f);
		foreach (string entity in new[] { "TownHall(Clone) x 0", "BuildingLittleBlueHouse(Clone) x 13", "BuildingSite x 23", "Background1(Clone) x 0", "StartBackground2(Clone) x 160", "Background3(Clone) x 320" })
			Assert.Contains("entity " + entity + "\n", screen);
		string[] offers = { "Building", "Person", "Vehicle" };
		Assert.Equal(new[] { BuildingPizza, BuildingBurger, BuildingGym, PersonTourist, PersonDoctor, PersonRunner, VehicleTaxi, VehicleMilkTruck, VehicleBus },
			offers.SelectMany(type => Enumerable.Range(1, 3).Select(i => (EntityID)PlayerPrefs.GetInt("Proposed" + type + i))));
		Assert.Equal((int)NormalMayor, PlayerPrefs.GetInt("ActiveMayor"));
		Assert.Equal(new[] { BusinessStat, ResidentStat, RestaurantStat, ServicesStat, BuildingHelipad, PersonClown, VehicleAlienVan, GangsterMayor },
			GameScene.Find<PrizeManager>().prizeList.Select(e => e.entityID));
		Assert.Equal(new[] { BuildingPoliceStation, PersonMilitia, VehicleTank, MilitaryMayor },
			GameScene.Find<PatriotismManager>().patriotismList.Select(e => e.entityID));
		Assert.Equal(Dollar + "0", GameScene.Text("dollarText"));
		Assert.Equal("0", GameScene.Text("gcashText"));
		Assert.Equal("0", GameScene.Text("flagText"));
		Assert.Equal("0", GameScene.Text("streetValueCash"));
		Assert.Equal("x1.6", GameScene.Text("currentModifier"));
		Assert.Equal("No 1, 1st Street", GameScene.Text("streetNumber"));
	}

	[Fact]
	public void Job02_TapTheActiveBuilding()
	{
		Play();
		GameScene.Press("BuildingManager.TapBuilding");
		// The house's tap value, (1000 x 10 + 1000 x 10) / 100 x 1.05 happiness = 210, times x1.6.
		Assert.Equal(Dollar + "336", GameScene.Text("dollarText"));
		Assert.Contains("text textPrefab(Clone): 336\n", GameScene.Screen());
		Assert.Equal("tapSound", GameScene.Find<SoundManager>().mainSoundAudioSource.lastPlayed.name);
	}

	[Fact]
	public void Job03_IdleIncome()
	{
		// A fresh save is at tutorial step 0, which earns nothing per second.
		GameScene.Start();
		GameScene.Press("wait 3");
		Assert.Equal(Dollar + "0", GameScene.Text("dollarText"));

		Play(() => Street(1));
		GameScene.Press("wait 1");
		// The house's 2,268 and the pizza place's 2,273,040 per second, times x1.6.
		Assert.Equal(3640492.8, Dollars(), 1);
		GameScene.Press("wait 1");
		Assert.Equal(Dollar + "3.6 Mill p/s", GameScene.Text("dollarsPerSec"));
	}

	[Fact]
	public void Job04_Multiplier()
	{
		Play(() => PlayerPrefs.SetInt("GCash", 25));
		RectTransform bar = GameScene.Find<CoreUI>().progressBar;
		// A fresh save starts at x1.6 with 30 %; a tap adds (4 - 1.6) / 3 x 2.
		Tap(1);
		Assert.Equal(31.6, bar.sizeDelta.x, 3);
		// Each fifth of a second takes 1.6 cubed / 10 x (1 + value / 100).
		GameScene.Press("wait 1");
		Assert.Equal(28.927, bar.sizeDelta.x, 3);
		Tap(400);
		Assert.Equal("x2.2", GameScene.Text("currentModifier"));
		Assert.Equal("Max", GameScene.Text("nextModifier"));
		Assert.Equal(100, bar.sizeDelta.x, 3);
		GameScene.Press("LevelManager.IncreaseMaxModifierLevel");
		Tap(100);
		Assert.Equal("x2.4", GameScene.Text("currentModifier"));
	}

	[Fact]
	public void Job05_DoubleMode()
	{
		Play();
		string doubled = "";
		for (int window = 0; window < 18; window++)
		{
			Tap(window == 0 || window == 17 ? 11 : 12);
			GameScene.Press("wait 2");
			doubled += GameScene.Shown("builderPanel") ? "1" : "0";
			if (window == 1)
			{
				double before = Dollars();
				Tap(1);
				Assert.Equal(672, Dollars() - before, 3);
			}
		}
		// 11 taps do not start it; on for four ticks, then 15 ticks of cooldown from the first; 11
		// taps end it at once.
		Assert.Equal("01111" + new string('0', 11) + "10", doubled);
	}

	[Fact]
	public void Job06_BrowseTheStreet()
	{
		Play(() => Street(9));
		GameScene.Press("BuildingManager.MoveButtonDown 1");
		GameScene.Press("BuildingManager.MoveButtonUp");
		GameScene.Press("wait 1");
		Assert.Equal("No 2, 1st Street", GameScene.Text("streetNumber"));
		Assert.Equal("Pizza Place", GameScene.Text("buildingNameText"));
		Assert.Equal(23, View(), 0);
		// Held for a second: a step at once, then after 0.2 s, 0.18 s and each wait 0.9 of the last.
		GameScene.Press("BuildingManager.MoveButtonDown 1");
		GameScene.Press("wait 1");
		GameScene.Press("BuildingManager.MoveButtonUp");
		GameScene.Press("wait 1");
		Assert.Equal("No 9, 1st Street", GameScene.Text("streetNumber"));
		GameScene.Press("BuildingManager.MoveButtonDown 1");
		GameScene.Press("wait 2");
		GameScene.Press("BuildingManager.MoveButtonUp");
		Assert.Equal("Building Site", GameScene.Text("streetNumber"));
		Assert.Equal(113, View(), 0);
		GameScene.Press("BuildingManager.MoveButtonDown -1");
		GameScene.Press("BuildingManager.MoveButtonUp");
		Assert.Equal("No 10, 1st Street", GameScene.Text("streetNumber"));
		GameScene.Press("BuildingManager.ReturnToTownHall");
		GameScene.Press("BuildingManager.MoveButtonDown -1");
		GameScene.Press("BuildingManager.MoveButtonUp");
		GameScene.Press("wait 2");
		Assert.Equal("Town Hall", GameScene.Text("streetNumber"));
		Assert.Equal(0, View(), 0);
	}

	[Fact]
	public void Job07_UpgradeTheActiveBuilding()
	{
		Play(() => PlayerPrefs.SetString("Dollars", "1000"));
		Assert.Equal(Dollar + "386 tap", GameScene.Text("text1"));
		GameScene.Press("CoreUI.ToggleUpgradePanel");
		Assert.True(GameScene.Shown("upgradePanel"));
		GameScene.Press("BuildingManager.UpgradeBuilding");
		// 20 x 10 x 2.3 = 460 for the level and a twentieth of the house's cost, 5,040: 712.
		Assert.Equal(Dollar + "288", GameScene.Text("dollarText"));
		Assert.Contains("<color=#00ff00ff>+1 lvl</color>", GameScene.Screen());
		GameScene.Press("BuildingManager.UpgradeBuilding");
		Assert.Equal(Dollar + "288", GameScene.Text("dollarText"));
		Assert.Equal(1, PlayerPrefs.GetInt("Building2LVL"));
		GameScene.Press("wait 2");
		Assert.Equal("2", GameScene.Text("levelText2"));
		Assert.Equal(Dollar + "452 tap", GameScene.Text("text1"));
		// Level 3 per second: (2000 x 10 x 1.25^2 + 2000 x 8) x 6 x 1.05 / 100, times x1.6.
		Assert.Equal(Dollar + "4,763 sec", GameScene.Text("text2"));
	}

	[Fact]
	public void Job08_BuyFromTheOffers()
	{
		Play(() => PlayerPrefs.SetString("Dollars", "6000"));
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		Assert.Equal(new[] { "Duplex", "Mall", "Drug Store" }, Enumerable.Range(1, 3).Select(i => Offer(i, "entityName")));
		Assert.False(GameScene.Shown("maxName"));
		Assert.EndsWith("Double surrounding building's <color=#00ff00ff>$</color>", Offer(1, "entityText"));
		Assert.Equal(Dollar + "5,796", Offer(1, "entityCost"));
		Assert.Equal("<color=#00ff00ff>Purchase</color>", Offer(1, "entityAvailable"));
		Assert.Equal("<color=#ff0000>Can't afford</color>", Offer(2, "entityAvailable"));
		Assert.Equal("0/5", Offer(1, "entityAmount"));
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		Assert.Equal(Dollar + "204", GameScene.Text("dollarText"));
		Assert.Equal(23, X("BuildingDuplex(Clone)"));
		Assert.Equal(33, X("BuildingSite"));
		Assert.Equal("3", GameScene.Text("streetValueCash"));
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		Assert.DoesNotContain("Duplex", Enumerable.Range(1, 3).Select(i => Offer(i, "entityName")));
		GameObject store = GameScene.Find<MtxUI>().mainPanel.gameObject;
		Assert.False(store.activeInHierarchy);
		GameScene.Press("EntityBuildPanel1.PlaceEntity");
		Assert.True(store.activeInHierarchy);
		Assert.Equal(Dollar + "204", GameScene.Text("dollarText"));

		// Ten buildings besides the town hall fill a street.
		Play(() => Street(9));
		GameScene.Press("EntitySelectUI.BuildEntitySelectPanels 1");
		Assert.True(GameScene.Shown("maxPanel"));
		Assert.False(GameScene.Shown("threePanels"));
		Assert.Equal("10/10", GameScene.Text("currentAmountAmount"));
		Assert.Equal("MAX BUILDINGS", GameScene.Text("maxName"));
	}

	[Fact]
	public void Job09_StreetLife()
	{
		Play(() => PlayerPrefs.SetString("Dollars", "100000"));
		Buy(2);
		Buy(3);
		const string person = "PersonBusinessMan(Clone)", vehicle = "VehicleMilkTruck(Clone)";
		Assert.True(float.IsNaN(X(person)) && float.IsNaN(X(vehicle)));
		// The person comes in 50 past the last building (x 13) and walks left at 2 a second, the
		// vehicle a second later at 10 a second.
		GameScene.Press("wait 4");
		Assert.Equal(62.75, X(person), 2);
		GameScene.Press("wait 1");
		Assert.Equal(60.75, X(person), 2);
		Assert.Equal(61.75, X(vehicle), 2);
		// Each hides at its first check (a vehicle's every 3 s, a person's every 5 s) past x 50.
		GameScene.Press("wait 3");
		Assert.True(float.IsNaN(X(vehicle)));
		GameScene.Press("wait 6");
		Assert.True(float.IsNaN(X(person)));
		// Now and then a person says a chatter line, which stays above them.
		GameObject said = null;
		for (int second = 0; second < 120 && said == null; second++)
		{
			GameScene.Press("wait 1");
			said = EngineHost.Objects.FirstOrDefault(o => o.name == "peopleText(Clone)");
		}
		Assert.NotNull(said);
		Assert.Contains(said.GetComponent<MoveText>().textPrefab.text, GameScene.Find<PersonManager>().personChatter);
		Assert.Equal(X(person), said.transform.position.x, 2);
	}
}
