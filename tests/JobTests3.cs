/*
 * Drives the main game scene with scripted command strings and checks what results: the UI, saved
 * PlayerPrefs, analytics output, camera motion, image-effect blits, floating texts and the
 * immediate-mode widget scene. Each test starts a fresh scene through GameScene.Start, with
 * StartAt writing prefs first when needed. It then feeds commands to GameScene.Press and reads
 * state back through Find, Text, Shown and Screen. The tutorial test walks every step from the
 * tutorialRows table and verifies each one with CheckTutorialStep against tutorialShows. Restart
 * is used to show that settings, currency and views survive a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests3
{
	/// <summary>
	/// Runs the commands in order through GameScene.Press and joins the text each returns, so
	/// callers can search the combined output for URL-open or analytics lines.
	/// </summary>
	static string Press(params string[] commands)
	{
		return string.Concat(commands.Select(GameScene.Press));
	}

	/// <summary>
	/// Writes TutorialStep and then the optional extra prefs inside the setup callback
	/// GameScene.Start receives; other tests pass 43 to begin past the tutorial.
	/// </summary>
	static void StartAt(int step, Action more = null)
	{
		GameScene.Start(() =>
		{
			PlayerPrefs.SetInt("TutorialStep", step);
			more?.Invoke();
		});
	}

	[Fact]
	public void Job19_Options()
	{
		GameScene.Start();
		OptionsUI options = GameScene.Find<OptionsUI>();
		AudioSource music = GameScene.Find<SoundManager>().GetComponent<AudioSource>();
		// On a fresh start both options show their on images and the music source plays at 0.6.
		Press("UIManager.OpenOptions");
		Assert.True(options.mainPanel.gameObject.activeSelf);
		Assert.Equal("musicOnImage soundOnImage 0.6", options.musicImage.sprite + " " + options.soundImage.sprite + " " + music.volume);
		Press("SoundManager.ToggleMusic", "SoundManager.ToggleSound");
		// The off state is checked after Restart, so the two toggles must have been persisted, not
		// only applied in memory.
		GameScene.Restart();
		options = GameScene.Find<OptionsUI>();
		music = GameScene.Find<SoundManager>().GetComponent<AudioSource>();
		Assert.Equal("musicOffImage soundOffImage 0", options.musicImage.sprite + " " + options.soundImage.sprite + " " + music.volume);
		Press("BuildingManager.TapBuilding");
		AudioSource sound = GameScene.Find<SoundManager>().mainSoundAudioSource;
		// With sound off a tap still records tapSound as last played, but at volume 0.
		Assert.Equal("tapSound 0", sound.lastPlayed + " " + sound.volume);
		// Turning sound back on gives the next tap volume 1 and the on image.
		Press("SoundManager.ToggleSound", "BuildingManager.TapBuilding");
		Assert.Equal("soundOnImage 1", options.soundImage.sprite + " " + sound.volume);
		Assert.StartsWith("OpenURL: https://", Press("GameManager.OpenFacebook"));
		// This one command's output must hold both a URL open and an analytics event line.
		string more = Press("GameManager.OpenMoreGoldNow");
		Assert.StartsWith("OpenURL: https://", more);
		Assert.Contains("Analytics event: ", more);
	}

	// Commands per tutorial step: A answers the step's dialogue, +T[S] buys offer S (1 if left out)
	// of type T (1 buildings, 2 people, 3 vehicles).
	static readonly string[] tutorialRows =
	{
		"BuildingManager.TapBuilding", "wait 1.1", "BuildingManager.UpgradeBuilding", "A", "wait 5", "A", "+2", "A", "wait 10", "A",
		"+3", "A;BuildingManager.MoveButtonDown 1;BuildingManager.MoveButtonUp", "+1", "A", "+1;wait 2;+1", "A", "wait 0", "+1;wait 2;+1", "A", "A",
		"A", "wait 3", "A", "+1;wait 2;+1", "A", "wait 3", "A", "+1;wait 2;+1", "A", "A",
		"ConfirmUI.ShowPanel;GameManager.EnterConfirmMode;GameManager.ResetStreet;ConfirmUI.HidePanel;GameManager.ExitConfirmMode",
		"A", "A", "A", "A", "A", "wait 3", "A", "A", "A", "A", "UIManager.OpenMTXUI 1;PrizeManager.GetNewPrize",
	};

	// Objects shown exactly from the first step to the second.
	static readonly (string, int, int)[] tutorialShows =
	{
		("personPanel", 5, 43), ("vehiclePanel", 9, 43), ("buildingPanel", 11, 43), ("buildPanel", 12, 12), ("multiplierPanel", 13, 13),
		("cashPanel", 15, 43), ("tutorialCash", 39, 39), ("dollarButton", 42, 43), ("flagPanel", 43, 43), ("dollarsPanel", 99, 99),
	};

	/// <summary>
	/// Reads the step from PlayerPrefs with no default, so an unset key reads 0.
	/// </summary>
	static int Step()
	{
		return PlayerPrefs.GetInt("TutorialStep");
	}

	/// <summary>
	/// Checks one step's whole screen: the saved step, which dialogue panel is open and its
	/// message, the tutorialShows ranges, the town hall panel and the five main buttons.
	/// </summary>
	static void CheckTutorialStep(int step)
	{
		Assert.Equal(step, Step());
		TutorialManager tutorial = GameScene.Find<TutorialManager>();
		TownHallUI townHall = GameScene.Find<TownHallUI>();
		TutorialType type = tutorial.tutorialType[step];
		// The enum value's index picks the panel suffix: values 2 and 3 select the Low and Small
		// variants, the rest the plain panel; exactly one of the three panels may be visible
		// unless the type is None.
		string suffix = new[] { "", "", "Low", "Small", "" }[(int)type];
		foreach (string panel in new[] { "", "Low", "Small" })
			Assert.Equal(type != TutorialType.None && panel == suffix, GameScene.Shown("tutorialDialoguePanel" + panel));
		if (type != TutorialType.None)
			Assert.Equal(tutorial.tutorialMessage[step], GameScene.Text("tutorialDialogueMainMessage" + suffix));
		// Ranges are inclusive: buildPanel must show only at step 12, and dollarsPanel at 99 is
		// never visible during the walk.
		foreach ((string name, int from, int to) in tutorialShows)
			Assert.True(GameScene.Shown(name) == (step >= from && step <= to), name + " at step " + step);
		// The town hall main panel is open exactly on the steps that have no dialogue.
		Assert.Equal(type == TutorialType.None, townHall.mainPanel.gameObject.activeSelf);
		// Builds a five-digit pattern, 1 for each interactable button, for example "11010" when
		// buttons 1, 2 and 4 are enabled.
		string buttons = string.Concat(new[] { townHall.mainButton1, townHall.mainButton2, townHall.mainButton3, townHall.mainButton4, townHall.mainButton5 }.Select(b => b.interactable ? 1 : 0));
		// Only steps 30, 41 and 43 have a required pattern; for any other step GetValueOrDefault
		// returns the pattern itself, so the check passes.
		Assert.Equal(new Dictionary<int, string> { [30] = "11000", [41] = "11010", [43] = "11111" }.GetValueOrDefault(step, buttons), buttons);
	}

	[Fact]
	public void Job20_Tutorial()
	{
		GameScene.Start();
		// Holds the previous step's GCash so a single step's gain can be measured.
		int gcash = 0;
		for (int step = 0; step < tutorialRows.Length; step++)
		{
			CheckTutorialStep(step);
			int before = gcash;
			gcash = PlayerPrefs.GetInt("GCash");
			// Step 39 must have brought exactly 200 GCash, and a restart in mid-tutorial must keep
			// that amount.
			if (step == 39)
			{
				Assert.Equal(before + 200, gcash);
				GameScene.Restart();
				Assert.Equal(gcash, PlayerPrefs.GetInt("GCash"));
			}
			// Each row is split on ';'. "A" advances the dialogue with the current step, and
			// "+T[S]" opens panel type T then places offer S, so "+3" becomes
			// BuildEntitySelectPanels 3 and EntityBuildPanel1.PlaceEntity. Anything else is
			// pressed as it stands; only one-digit types and offers fit this parsing.
			foreach (string command in tutorialRows[step].Split(';'))
			{
				if (command == "A")
					Press("TutorialManager.AdvanceTutorial " + step);
				else if (command[0] == '+')
					Press("EntitySelectUI.BuildEntitySelectPanels " + command[1], "EntityBuildPanel" + (command.Length > 2 ? command[2] : '1') + ".PlaceEntity");
				else
					Press(command);
			}
			// Every row must advance the tutorial by exactly one step.
			Assert.Equal(step + 1, Step());
		}
		// The 42 rows leave the tutorial at step 42, which the loop below finishes.
		CheckTutorialStep(42);
		// Step 42 ends with a street that brings flags: the offers are bought until one does.
		Press("wait 3", "PrizeManager.GetNewPrize");
		// At most eight purchases. Each picks Coffee Shop when offered, otherwise panel 1 (IndexOf
		// gives -1, Max lifts it to 1); offers "Mall, Coffee Shop, Duplex" pick panel 2.
		for (int i = 0; i < 8 && Step() == 42; i++)
		{
			Press("wait 5", "EntitySelectUI.BuildEntitySelectPanels 1");
			List<string> offers = EngineHost.Objects.Where(o => o.name == "entityName" && o.activeInHierarchy).Select(o => o.GetComponent<Text>().text).ToList();
			Press("EntityBuildPanel" + Math.Max(1, offers.IndexOf("Coffee Shop") + 1) + ".PlaceEntity");
		}
		// The 15th building bought asks for a rating; it is declined.
		Assert.True(GameScene.Find<RateUI>().panel.gameObject.activeSelf);
		// Declining the rating and waiting 2 s must leave the tutorial at its final step.
		Press("GameManager.ExitRateMode", "RateUI.HidePanel", "wait 2");
		CheckTutorialStep(43);
		// dollarsPanel is never expected during the walk, but opening the store shows it.
		Press("UIManager.OpenMTXUI 1");
		Assert.True(GameScene.Shown("dollarsPanel"));
	}

	// What the town hall, the HUD, the offers and the street show.
	static string SavedView()
	{
		// Opening the building offers, returning to the town hall and opening the unlock panel
		// puts every marker's field on screen. The screen dump is then cut to the lines containing
		// any marker.
		Press("EntitySelectUI.BuildEntitySelectPanels 1", "BuildingManager.ReturnToTownHall", "TownHallUI.ToggleUnlockPanel");
		string[] shown = { "entity Building", "gcashText", "flagText", "levelText:", "entityName", "mayorName", "Stat:", "TapModifier", "numberOf" };
		return string.Join("\n", GameScene.Screen().Split('\n').Where(line => shown.Any(line.Contains)));
	}

	[Fact]
	public void Job21_SaveAndRestore()
	{
		StartAt(43, () =>
		{
			PlayerPrefs.SetInt("GCash", 500);
			PlayerPrefs.SetInt("Flags", 4);
			PlayerPrefs.SetString("Dollars", "100000");
		});
		// Changes tap level, prizes, mayor, an upgrade, a purchase and a tap, so many saved values
		// differ from their defaults.
		Press("LevelManager.IncreaseTapLevel", "PrizeManager.GetNewPrize", "wait 3", "PrizeManager.GetNewPrize", "MayorManager.UpdateSelectedMayor 1", "MayorManager.SelectNewMayor",
			"BuildingManager.UpgradeBuilding", "EntitySelectUI.BuildEntitySelectPanels 1", "EntityBuildPanel2.PlaceEntity", "BuildingManager.TapBuilding");
		// dollarText is compared straight after Restart, before the wait and CollectOfflineGold;
		// the rest of the view is compared after them.
		string saved = SavedView(), dollars = GameScene.Text("dollarText");
		GameScene.Restart();
		Assert.Equal(dollars, GameScene.Text("dollarText"));
		Press("wait 0.2", "GameManager.CollectOfflineGold");
		Assert.Equal(saved, SavedView());
	}

	[Fact]
	public void Job22_Analytics()
	{
		StartAt(41, () =>
		{
			PlayerPrefs.SetInt("StreetNo", 1);
			PlayerPrefs.SetFloat("TargetTime", 2);
			PlayerPrefs.SetInt("GCash", 100);
			PlayerPrefs.SetInt("RateStep", 14);
			PlayerPrefs.SetString("Dollars", "1000000");
		});
		string output = Press("PrizeManager.GetNewPrize", "wait 3", "PrizeManager.GetNewPrize", "BuildingManager.MoveButtonDown 1", "BuildingManager.MoveButtonUp", "wait 3",
			"GameManager.ShowCheerleaderAd", "GameManager.ReturnFromCheerleader", "EntitySelectUI.BuildEntitySelectPanels 1", "EntityBuildPanel1.PlaceEntity", "GameManager.RateGame",
			"InApp.PurchasePackage 5", "GameManager.ResetStreet");
		// Each name must end in a newline in the output, so "StreetNumber2" cannot be matched by a
		// longer number. No product is marked paid here, hence the expected failed purchase.
		foreach (string name in new[] { "Tutorial_42", "PressedCheerleader", "PressedAdvert", "BuildingPlaced_2", "ShowRatingPanel", "PressedRate", "PurchaseStarted_5", "PurchaseFailed_unpaid", "StreetNumber2" })
			Assert.Contains("Analytics event: " + name + "\n", output);
	}

	[Fact]
	public void Job23_Camera()
	{
		StartAt(43);
		Transform camera = GameScene.Find<Camera>().transform, holder = GameScene.Find<CameraManager>().cameraHolder;
		// The sway drifts right 0.2 a second for 5 s, then left for 10 s, while the view zooms out.
		Press("wait 5");
		// Five seconds at 0.2 per second gives x = 1; ten more seconds leftward give 1 − 2 = −1.
		Assert.Equal(1, camera.localPosition.x, 0.05);
		Assert.Equal(59.5, GameScene.Find<Camera>().fieldOfView, 0.01);
		Press("wait 10");
		Assert.Equal(-1, camera.localPosition.x, 0.05);
		// A press and release on move button 1, then 3 s, must bring the holder to (23, 11),
		// rounded to one decimal.
		Press("BuildingManager.MoveButtonDown 1", "BuildingManager.MoveButtonUp", "wait 3");
		Assert.Equal("Building Site", GameScene.Text("streetNumber"));
		Assert.Equal((23, 11), (Math.Round(holder.position.x, 1), Math.Round(holder.position.y, 1)));
		Press("BuildingManager.ReturnToTownHall", "wait 3");
		Assert.Equal("Town Hall", GameScene.Text("streetNumber"));
		Assert.Equal(0, holder.position.x, 0.05);
	}

	[Fact]
	public void Job24_ImageEffects()
	{
		GameScene.Start();
		Press("wait 1");
		// After 1 s exactly two blits are recorded, both from an 800×600 source. Single requires
		// each key to appear on exactly one of them; "_Treshold" is the key as spelled.
		Assert.Equal(2, Graphics.blits.Count);
		Assert.All(Graphics.blits, blit => Assert.Equal((800, 600), (blit.source.width, blit.source.height)));
		Assert.Equal("textureRamp", ((Texture)Graphics.blits.Single(b => b.values.ContainsKey("_RampTex")).values["_RampTex"]).name);
		Assert.Equal(0.04f, (float)Graphics.blits.Single(b => b.values.ContainsKey("_Treshold")).values["_Treshold"], 0.0001f);
	}

	[Fact]
	public void Job25_FloatingTextsAndProps()
	{
		StartAt(1);
		// The prompts keep object order, which the three-value visibility strings below depend on.
		List<RectTransform> prompts = EngineHost.Objects.Select(o => o.GetComponent<TutorialTapHere>()).Where(t => t != null).Select(t => t.tutorialText).ToList();
		Press("BuildingManager.TapBuilding", "wait 0.5");
		// Single requires exactly one tap text clone after the tap.
		Transform tapText = EngineHost.Objects.Single(o => o.name == "tapText(Clone)").transform;
		Assert.Equal((13, 5.5), (Math.Round(tapText.position.x, 1), Math.Round(tapText.position.y, 1)));
		// The tap prompts show on their steps, pulsing between 1 and 1.2.
		Assert.Equal("True False False", string.Join(" ", prompts.Select(p => p.gameObject.activeSelf)));
		List<float> scales = new List<float>();
		// Thirty samples 0.05 s apart cover 1.5 s; their minimum and maximum, rounded to three
		// decimals, must be 1 and 1.2.
		for (int i = 0; i < 30; i++)
		{
			Press("wait 0.05");
			scales.Add(prompts[0].localScale.x);
		}
		Assert.Equal((1, 1.2), (Math.Round(scales.Min(), 3), Math.Round(scales.Max(), 3)));
		Press("wait 0.5");
		Assert.Equal("False True False", string.Join(" ", prompts.Select(p => p.gameObject.activeSelf)));
		Assert.False(GameScene.Shown("tapText(Clone)"));
		Transform spot = GameScene.Find<TextOnSpotScript>().transform;
		Assert.Equal("Welcome to 1st Street!", GameScene.Text("TextPrefab"));
		// The welcome spot's height tracks Time.time within 0.05, a rise of one unit per second.
		Assert.Equal(Time.time, spot.position.y, 0.05);
		// The rotating prop's forward.x must equal sin of Time.time × 100 degrees, a turn of 100
		// degrees per second.
		double angle = Time.time * 100 * Math.PI / 180;
		Assert.Equal(Math.Sin(angle), GameScene.Find<RotateObject>().transform.forward.x, 0.01);
		// Two people are bought (type 2), and 8 s later the welcome text is gone.
		Press("EntitySelectUI.BuildEntitySelectPanels 2", "EntityBuildPanel1.PlaceEntity", "EntityBuildPanel1.PlaceEntity", "wait 8");
		Assert.False(GameScene.Shown("TextOnSpotScript"));
		// Polls up to 90 seconds until the first people text clone appears.
		for (int i = 0; i < 90 && !GameScene.Shown("peopleText(Clone)"); i++)
			Press("wait 1");
		MoveText chatter = EngineHost.Objects.First(o => o.name == "peopleText(Clone)").GetComponent<MoveText>();
		Press("wait 1");
		// After a second the text sits exactly 5.8 above its entity, and 3.5 s later it is gone.
		Assert.Equal(chatter.attachedEntity.transform.position + new Vector3(0, 5.8f, 0), chatter.transform.position);
		Press("wait 3.5");
		Assert.False(GameScene.Shown("peopleText(Clone)"));
	}

	[Fact]
	public void Job26_Score()
	{
		StartAt(43, () =>
		{
			PlayerPrefs.SetFloat("Score", 50000);
			PlayerPrefs.SetInt("TapLevel", 3);
		});
		Press("wait 0.2", "BuildingManager.ReturnToTownHall", "TownHallUI.ToggleUnlockPanel");
		int[] unlocked = new[] { "Buildings", "People", "Vehicles", "Mayors" }.Select(n => int.Parse(GameScene.Text("numberOf" + n + "Unlocked").Split('/')[0])).ToArray();
		int cash = int.Parse(GameScene.Text("streetValueCash")), flags = int.Parse(GameScene.Text("streetValueFlags"));
		// For unlocked counts 5, 4, 3 and 1 mayor: 100 × (25 + 16 + 9 + 9) + 2500 × 1 = 8400.
		float derived = 100 * (unlocked[0] * unlocked[0] + unlocked[1] * unlocked[1] + unlocked[2] * unlocked[2] + 3 * 3) + 2500 * unlocked[3] * unlocked[3];
		Assert.Equal("Score: " + (50000 + derived + cash + flags * 1000 - 23400).ToString("N0"), GameScene.Text("score"));
		Press("GameManager.ResetStreet");
		// ResetStreet adds only the street's cash and flags × 1000 to the saved score, not the
		// derived part.
		Assert.Equal(50000 + cash + flags * 1000, PlayerPrefs.GetFloat("Score"));
	}

	static string Drawn(string texture)
	{
		// Returns the first draw record of that texture as text; First throws if it was not drawn.
		return GUI.drawn.First(d => d.texture == texture).rect.ToString();
	}

	[Fact]
	public void Job27_ImmediateModeWidgets()
	{
		// The widget scene is built on a reset engine, and one step records the first draws.
		EngineHost.Reset(1);
		WidgetsScene.Build();
		EngineHost.Step();
		Assert.Equal("(x 100, y 100, w 100, h 40) (x 200, y 100, w 100, h 40) (x 300, y 100, w 100, h 40) (x 200, y 300, w 200, h 10)",
			string.Join(" ", new[] { "button", "play", "stop", "slider_line" }.Select(Drawn)));
		string events = "";
		UA_Button button = GameScene.Find<UA_Button>();
		button.OnDown += () => events += "down ";
		button.OnClick += () => events += "click ";
		button.OnUp += () => events += "up ";
		// The hover texture drawn at the button's rect shows this point lies over the button.
		GameScene.Press("mouse 150 480");
		Assert.Equal("(x 100, y 100, w 100, h 40)", Drawn("button_hover"));
		GameScene.Press("mouse 150 480 down");
		Assert.Equal("(x 100, y 100, w 100, h 40)", Drawn("button_pressed"));
		Assert.Equal("down ", events);
		GameScene.Press("mouse 150 480 up");
		// Release inside fires click before up, and down had fired on the press.
		Assert.Equal("down click up ", events);
		// The thumb, dragged from 205 to 305, takes the value 50 and fills half the track.
		UA_Slider slider = GameScene.Find<UA_Slider>();
		GameScene.Press("mouse 205 300 down");
		GameScene.Press("mouse 305 300");
		GameScene.Press("mouse 305 300 up");
		Assert.Equal(50, slider.val);
		// A fill of 100 is half the 200-wide track; the 20-high thumb at y 295 is centred on the
		// track's middle, 305.
		Assert.Equal("(x 200, y 300, w 100, h 10) (x 300, y 295, w 20, h 20)", Drawn("slider_fill") + " " + Drawn("slider"));
		GameScene.Press("mouse 305 300 down");
		// A release far past the right end clamps the value to 100.
		GameScene.Press("mouse 600 300 up");
		Assert.Equal(100, slider.val);
	}
}
