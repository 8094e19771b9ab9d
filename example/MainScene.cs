/*
 * Builds the main game scene in code for the host to run. Build makes one object per listed script
 * under a static root, then wires the camera, tutorial prompts and props, and puts entity, text
 * and multiplier prefabs under an inactive Prefabs holder. Data gives the managers their game
 * data, and FillAll gives every still-empty public field a default. FillAll runs once before the
 * slot panels exist, because they are parented to panels that the first pass creates, and once
 * more to fill the new panels' own fields. Get, Fill and Entity read the static root and prefabs
 * fields, so they work only after Build has set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static EntityClass;
using static EntityID;
using static BonusType;

/// <summary>
/// The main scene, built in code as a scene file would hold it: one object per manager and UI
/// script, the camera, props and the game's data. Everything is made under one inactive root and
/// wired; Build then activates the root, so every Awake runs in hierarchy order, GameManager's
/// first. Entity prefabs sit under an inactive holder and run only as copies.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// Each type gets its own object named after the type, directly under the root, in this order.
	/// Fill matches a script field to an object by its name, ignoring case, so a field named
	/// soundManager receives the object SoundManager; renaming a type changes what same-named
	/// fields receive.
	/// </summary>
	static readonly Type[] scripts =
	{
		typeof(GameManager), typeof(SaveManager), typeof(UIManager), typeof(CameraManager), typeof(BuildingManager),
		typeof(PersonManager), typeof(VehicleManager), typeof(BackgroundManager), typeof(LevelManager),
		typeof(PrizeManager), typeof(PatriotismManager), typeof(MayorManager), typeof(SoundManager),
		typeof(TutorialManager), typeof(Flurry), typeof(GameCenter), typeof(InApp), typeof(MtxManager),
		typeof(CoreUI), typeof(BuildUI), typeof(EntitySelectUI), typeof(PrizeUI), typeof(MtxUI), typeof(PatriotismUI),
		typeof(TownHallUI), typeof(OfflineUI), typeof(VideoAdUI), typeof(RateUI), typeof(MayorUI), typeof(OptionsUI),
		typeof(ConfirmUI),
	};

	// Engine types that a script's empty public field gets as a child object named after the field.
	static readonly Type[] parts =
	{
		typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Button), typeof(RawImage), typeof(Image),
		typeof(Camera), typeof(Canvas), typeof(Outline), typeof(Animator), typeof(AudioSource),
	};

	/// <summary>
	/// Shared by every helper: root is what Get and FillAll search, and prefabs is where Entity and
	/// the text and multiplier prefabs are made. Build sets root first and prefabs before Data.
	/// </summary>
	static Transform root, prefabs;

	public static GameObject Build()
	{
		root = Make("MainScene", null).transform;
		// From here on, components added anywhere under the root stay dormant until the root is
		// reactivated at the end of Build.
		root.gameObject.SetActive(false);
		foreach (Type type in scripts)
			Make(type.Name, root, type);
		// The AudioSource sits on the manager's own object, not on a child as Fill would make for
		// an AudioSource field.
		Get<SoundManager>().gameObject.AddComponent<AudioSource>();

		GameObject holder = Make("CameraHolder", root);
		GameObject camera = Make("Camera", holder.transform, typeof(Camera), typeof(CameraMove), typeof(ColorCorrectionEffect), typeof(EdgeDetectEffect));
		CameraManager cameraManager = Get<CameraManager>();
		// The holder and the Camera component go to CameraManager, and CameraMove is given the
		// same Camera, so both scripts move one camera.
		cameraManager.cameraHolder = holder.transform;
		cameraManager.mainCamera = camera.GetComponent<Camera>();
		camera.GetComponent<CameraMove>().cameraToMove = cameraManager.mainCamera;
		// The view starts on the initial building: town hall and initial building half-widths, 8 + 5.
		cameraManager.targetDestination = holder.transform.position = new Vector3(13, 9, -35);

		// Each triple feeds one prompt, in order, as tutorialNumberToShow, tutorialNumberToShow2
		// and minimumCash. The first two numbers index the tutorial table, where steps 12 and 14
		// are the building pick and the five-building step.
		int[][] prompts = { new[] { 0, 1, 0 }, new[] { 2, 2, 2980 }, new[] { 12, 14, 0 } };
		foreach (int[] prompt in prompts)
		{
			// All three prompts share the name TutorialTapHere, so Fill's lookup by object name
			// can only ever match the first of them.
			TutorialTapHere tapHere = Make("TutorialTapHere", root, typeof(TutorialTapHere)).GetComponent<TutorialTapHere>();
			tapHere.tutorialNumberToShow = prompt[0];
			tapHere.tutorialNumberToShow2 = prompt[1];
			tapHere.minimumCash = prompt[2];
		}
		// These props sit directly under root, not under Prefabs, so they become active with the
		// scene.
		Make("RotateObject", root, typeof(RotateObject));
		TextOnSpotScript spot = Make("TextOnSpotScript", root, typeof(TextOnSpotScript)).GetComponent<TextOnSpotScript>();
		spot.DisplayText = "Welcome to 1st Street!";
		spot.Speed = 1;
		spot.DestroyAfter = 10;

		prefabs = Make("Prefabs", root).transform;
		// Anything under this holder stays inactive after root is activated, since
		// activeInHierarchy needs every parent active. This also keeps Host's Press and Show,
		// which filter on activeInHierarchy, from seeing the prefabs.
		prefabs.gameObject.SetActive(false);
		string[] moveTexts = { "tapText", "secText", "secTextLarge", "tapTextLarge", "peopleText" };
		foreach (string name in moveTexts)
		{
			MoveText text = Make(name, prefabs, typeof(MoveText)).GetComponent<MoveText>();
			// peopleText stands still and lasts 4; every other popup moves at speed 3 and lasts
			// 1.5.
			text.speed = name == "peopleText" ? 0 : 3;
			text.destroyAfter = name == "peopleText" ? 4 : 1.5f;
		}
		// Data runs before FillAll, so every reference and array it sets is non-null and is left
		// alone by Fill.
		Data();

		// The first pass fills every script under root, prefabs included, and gives EntitySelectUI
		// its threePanels and PatriotismUI its mainPanel, which the slot panels below need as
		// parents.
		FillAll();
		for (int slot = 1; slot <= 3; slot++)
		{
			// Slot numbers run from 1 to 3. Each slot panel object is named with its slot, e.g.
			// EntityBuildPanel2.
			Make("EntityBuildPanel" + slot, Get<EntitySelectUI>().threePanels, typeof(EntityBuildPanel)).GetComponent<EntityBuildPanel>().slotNumber = slot;
			Make("PatriotismPanel" + slot, Get<PatriotismUI>().mainPanel, typeof(PatriotismPanel)).GetComponent<PatriotismPanel>().slotNumber = slot;
		}
		// The second pass fills the six slot panels' own fields. Fields that the first pass filled
		// are now non-null and are skipped, so nothing is made twice; references left null in the
		// first pass get another try.
		FillAll();

		// The root object is returned, although Host.Start does not use it.
		root.gameObject.SetActive(true);
		return root.gameObject;
	}

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject gameObject = new GameObject(name);
		// With worldPositionStays false, the new object keeps its local position under the parent.
		gameObject.transform.SetParent(parent, false);
		foreach (Type type in components)
			gameObject.AddComponent(type);
		return gameObject;
	}

	static T Get<T>() where T : Component
	{
		// Searches root and everything under it, inactive objects included, and returns the first
		// match found. First throws InvalidOperationException if none exists, so Get only works
		// for types that have already been made.
		return root.GetComponentsInChildren<T>(true).First();
	}

	static void FillAll()
	{
		// The script array is taken before any filling begins, so objects Fill creates during this
		// pass are only visited by the next call.
		foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
			Fill(script);
	}

	/// <summary>
	/// What the scene file gives a script's public fields that Build leaves empty: strings and
	/// arrays are empty, as the engine deserializes them; an engine part is a child object named
	/// after the field (panels start hidden, rect transforms have a width); an asset is a named
	/// placeholder; a script reference is the object of the field's name, or the only one of its
	/// type. Entity references are data and are set by Data.
	/// </summary>
	static void Fill(MonoBehaviour script)
	{
		// A popup's parts sit in its panel, so that they hide with it; CoreUI's main panel is the
		// building panel, and the HUD stays outside it.
		FieldInfo[] fields = script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
			.OrderBy(f => f.Name == "mainPanel" || f.Name == "panel" ? 0 : 1).ToArray();
		// Because mainPanel or panel is sorted first, parent switches to that panel before any
		// other part is made. For CoreUI it stays on the script's object.
		Transform parent = script.transform;
		foreach (FieldInfo field in fields)
		{
			Type type = field.FieldType;
			// A field that already holds a value is skipped. Value-type fields box to non-null and
			// are therefore never touched; an engine object that compares equal to null counts as
			// empty.
			if (field.GetValue(script) is object value && !(value is UnityEngine.Object unityObject && unityObject == null))
				continue;
			if (type == typeof(string))
				field.SetValue(script, "");
			else if (type.IsArray)
				field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
			else if (parts.Contains(type))
			{
				// The max panel's texts sit in it.
				Transform under = script is EntitySelectUI select && (field.Name == "maxName" || field.Name == "maxDesc") ? select.maxPanel : parent;
				GameObject child = Make(field.Name, under);
				// The test is a case-insensitive substring match, so threePanels and maxPanel
				// start hidden as well as mainPanel.
				if (field.Name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0)
					child.SetActive(false);
				if (type == typeof(RectTransform))
					child.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 20);
				// A Transform or RectTransform field gets the child's transform; for any other
				// part type, the component is added to the child and that component is stored.
				field.SetValue(script, type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : child.AddComponent(type));
				// The switch can happen at most once, because afterwards parent no longer equals
				// the script's transform.
				if (parent == script.transform && (field.Name == "mainPanel" || field.Name == "panel") && !(script is CoreUI))
					parent = child.transform;
			}
			else if (type == typeof(RenderTexture))
				field.SetValue(script, new RenderTexture(64, 64, 24) { name = field.Name });
			else if (type == typeof(Texture) || type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Shader))
			{
				// A Texture field gets a concrete 256 by 1 Texture2D. Sprite, AudioClip and Shader
				// fields get parameterless instances.
				object asset = type == typeof(Texture) ? new Texture2D(256, 1) : Activator.CreateInstance(type);
				((UnityEngine.Object)asset).name = field.Name;
				field.SetValue(script, asset);
			}
			else if (typeof(MonoBehaviour).IsAssignableFrom(type) && !typeof(GameEntity).IsAssignableFrom(type))
			{
				// Candidates are all scripts of the field's type under root, inactive ones
				// included. A same-named object wins, otherwise a lone candidate is used,
				// otherwise the field stays null. For example, a TutorialTapHere field named
				// tapHere finds three candidates and no name match, so it stays null.
				Component[] all = root.GetComponentsInChildren<MonoBehaviour>(true).Where(type.IsInstanceOfType).ToArray();
				Component named = all.FirstOrDefault(c => string.Equals(c.gameObject.name, field.Name, StringComparison.OrdinalIgnoreCase));
				field.SetValue(script, named ?? (all.Length == 1 ? all[0] : null));
			}
		}
	}

	/// <summary>
	/// An entity prefab: the model child first (icons copy GetChild(0), and it is the holder that
	/// a building scales), the entity's fields, and its bonuses given as a bonus type followed by
	/// its amount and its class, entity or entity type.
	/// </summary>
	static T Entity<T>(EntityID id, string name, EntityClass entityClass, float cost, params object[] bonuses) where T : GameEntity
	{
		// The prefab object is named after the EntityID, e.g. BuildingPizza, and is placed under
		// the inactive holder.
		GameObject gameObject = Make(id.ToString(), prefabs);
		// Model is made before the component is added, so GetChild(0) below is this model.
		Make("Model", gameObject.transform);
		T entity = gameObject.AddComponent<T>();
		entity.entityID = id;
		entity.entityName = name;
		// The plural and description come from the name, e.g. Taxi gives Taxis and "Taxi.".
		entity.entityNamePlural = name + "s";
		entity.entityDesc = name + ".";
		entity.entityClass = entityClass;
		entity.entityCostModifier = cost;
		entity.holder = gameObject.transform.GetChild(0);
		// Any entity not of the five listed kinds gets EntityType.Stats.
		entity.entityType = entity switch
		{
			BuildingEntity => EntityType.Building,
			PersonEntity => EntityType.Person,
			VehicleEntity => EntityType.Vehicle,
			BackgroundEntity => EntityType.Background,
			MayorEntity => EntityType.Mayor,
			_ => EntityType.Stats,
		};
		// These are five parallel lists with one slot per bonus. Each BonusType opens a new slot
		// with default values, and each following value overwrites a field of the newest slot,
		// chosen by its runtime type. For example, (StatBonus, 10, Restaurant) gives type
		// StatBonus, amount 10, class Restaurant, entity None and entity type None.
		var types = new List<BonusType>();
		var amounts = new List<float>();
		var classes = new List<EntityClass>();
		var ids = new List<EntityID>();
		var entityTypes = new List<EntityType>();
		foreach (object item in bonuses)
		{
			switch (item)
			{
			case BonusType bonus:
				types.Add(bonus);
				amounts.Add(0);
				classes.Add(EntityClass.None);
				ids.Add(EntityID.None);
				entityTypes.Add(EntityType.None);
				break;
			// A value that comes before any BonusType would index an empty list and throw, so
			// every bonus list must start with a BonusType.
			case EntityClass bonusClass: classes[^1] = bonusClass; break;
			case EntityID bonusEntity: ids[^1] = bonusEntity; break;
			case EntityType bonusEntityType: entityTypes[^1] = bonusEntityType; break;
			// Any other value, whether int or float, is the amount; Convert.ToSingle turns 10 into
			// 10f.
			default: amounts[^1] = Convert.ToSingle(item); break;
			}
		}
		entity.bonusType = types.ToArray();
		entity.bonusAmount = amounts.ToArray();
		entity.bonusClass = classes.ToArray();
		entity.bonusEntity = ids.ToArray();
		entity.bonusEntityType = entityTypes.ToArray();
		return entity;
	}

	// A building that neither taps nor earns per second is not tappable.
	static BuildingEntity Building(EntityID id, string name, EntityClass entityClass, double tap, double perSec, float cost, params object[] bonuses)
	{
		BuildingEntity building = Entity<BuildingEntity>(id, name, entityClass, cost, bonuses);
		building.tapAmount = tap;
		building.perSecAmount = perSec;
		// For example, Park, with 0 and 0, is not tappable, while Pizza Place, with 20000 and
		// 200000, is.
		building.tappable = tap > 0 || perSec > 0;
		// Every building starts at size 5; Data raises only the town hall, to 8.
		building.buildingSize = 5;
		return building;
	}

	// Flag prizes cost their order in flags.
	static T Patriot<T>(T entity, int order) where T : GameEntity
	{
		entity.patriotism = true;
		entity.patriotismOrder = order;
		// For example, Militia, with order 2, costs 2 flags.
		entity.patriotismCost = order;
		return entity;
	}

	static T Prize<T>(T entity, int weighting) where T : GameEntity
	{
		entity.prize = true;
		// Weightings used here range from 1 for Helipad to 8 for stat prizes.
		entity.prizeWeighting = weighting;
		return entity;
	}

	/// <summary>
	/// Each tutorial step: its type, how it completes, its quantity (count, seconds or dollars) and
	/// its message. Dialogue steps wait for the dialogue's button, TutorialManager.AdvanceTutorial
	/// with the step, and pause taps and income.
	/// </summary>
	static readonly string[] tutorial =
	{
		"DialogueLow SubStep 1 Welcome, Mayor! Tap your building to earn dollars.",
		"DialogueSmallLow AmountOfDollars 3000 Keep going until you have $ 3,000.",
		"DialogueSmallLow SubStep 1 Open the building's panel and upgrade it.",
		"DialogueMed None 0 Upgrades raise what a building earns per tap and per second.",
		"DialogueSmallLow TimeToCheck 5 Your building earns every second. Watch it for a moment.",
		"DialogueMed None 0 A street needs people. Let's bring someone in.",
		"DialogueSmallLow SubStep 1 Open the people panel and pick a person.",
		"DialogueMed None 0 People walk your street and bring bonuses.",
		"DialogueSmallLow AmountOfDollars 100000 Save up $ 100,000 for a vehicle.",
		"DialogueMed None 0 Vehicles drive along your street.",
		"DialogueSmallLow SubStep 1 Open the vehicle panel and buy a vehicle.",
		"DialogueMed None 0 Time for a new building. Head right to the building site.",
		"DialogueSmallLow SubStep 1 Pick a building from the offers.",
		"DialogueMed None 0 Tap quickly to raise your multiplier.",
		"DialogueSmallLow SubStep 1 Build until your street has 5 buildings.",
		"DialogueMed None 0 Street value is what your street pays when you cash it in.",
		"DialogueSmallLow AmountOfDollars 1000000 Earn $ 1 Million.",
		"DialogueSmallLow SubStep 1 Build until your street has 7 buildings.",
		"DialogueMed None 0 This is your town hall.",
		"DialogueMed None 0 From here you run the whole town.",
		"DialogueMed None 0 The town hall is open to you from now on.",
		"DialogueSmallLow TimeToCheck 3 Your street keeps earning while you look around.",
		"DialogueMed None 0 Let's build some more.",
		"DialogueSmallLow SubStep 1 Build until your street has 9 buildings.",
		"DialogueMed None 0 A street can be cashed in for a new one at the town hall.",
		"DialogueSmallLow TimeToCheck 3 Let the street earn for a moment.",
		"DialogueMed None 0 A fuller street pays more.",
		"DialogueSmallLow SubStep 1 Build until your street has 11 buildings.",
		"DialogueMed None 0 Your street is full.",
		"DialogueMed None 0 Cash it in: a new street pays its value in GCash.",
		"None None 0 Start a new street from the town hall.",
		"DialogueMed None 0 A fresh street! GCash buys town hall upgrades.",
		"DialogueMed None 0 Your upgrades stay with you on every street.",
		"DialogueMed None 0 Each street you finish adds to your score.",
		"DialogueMed None 0 The town hall's upgrades are open now.",
		"DialogueMed None 0 Raise your multiplier ceiling, tap and per second income, and your street limits.",
		"DialogueSmallLow TimeToCheck 3 Have a look around the town hall.",
		"DialogueMed None 0 Mayors bring bonuses of their own.",
		"DialogueMed None 0 Some mayors are prizes or patriots' rewards.",
		"CashDialogue None 0 Here are 200 GCash to get you going.",
		"DialogueMed None 0 Try the prize draw in the town hall's rewards.",
		"None SubStep 1 Draw a prize.",
		"None SubStep 1 Earn flags: build a big street or one that brings flags.",
		"None None 0 ",
	};

	static void Data()
	{
		Get<GameManager>().versionNumber = 1;

		TutorialManager tutorialManager = Get<TutorialManager>();
		// Each line splits at no more than the first three spaces, so the message keeps its own
		// spaces. "DialogueMed None 0 This is your town hall." gives type DialogueMed, completion
		// None, quantity 0 and the whole message. Index 41 is the "Draw a prize." step that
		// TutorialSubSteps.PrizeDraw names.
		string[][] steps = tutorial.Select(step => step.Split(' ', 4)).ToArray();
		tutorialManager.tutorialType = steps.Select(step => Enum.Parse<TutorialType>(step[0])).ToArray();
		tutorialManager.tutorialCompletion = steps.Select(step => Enum.Parse<TutorialCompletion>(step[1])).ToArray();
		// The quantities are whole numbers, so no decimal separator has to be parsed.
		tutorialManager.tutorialQuantity = steps.Select(step => float.Parse(step[2])).ToArray();
		tutorialManager.tutorialMessage = steps.Select(step => step[3]).ToArray();
		// Taps are allowed on every step except DialogueMed and CashDialogue: step 0, a
		// DialogueLow step, allows them, and step 3, a DialogueMed step, does not.
		tutorialManager.canTap = tutorialManager.tutorialType.Select(type => type != TutorialType.DialogueMed && type != TutorialType.CashDialogue).ToArray();

		BuildingManager buildings = Get<BuildingManager>();
		buildings.townHall = Building(TownHall, "Town Hall", Services, 0, 0, 1);
		buildings.townHall.buildingSize = 8;
		buildings.civilService = Building(CivilService, "Civil Service", Services, 0, 0, 1, Happiness, 5);
		buildings.initialBuilding = Building(BuildingLittleBlueHouse, "Little Blue House", Resident, 1000, 2000, 1);
		// Both buildings stay in allEntities but are marked as not possible entities.
		buildings.civilService.possibleEntity = buildings.initialBuilding.possibleEntity = false;
		buildings.buildingSite = Building(BuildingSite, "Building Site", EntityClass.None, 0, 0, 1);
		// The building site is moved out of the inactive Prefabs holder to directly under root, so
		// it is live in the scene rather than a prefab.
		buildings.buildingSite.transform.SetParent(root, false);
		// Indices 2, 3 and 4 are Pizza Place, Burger Bar and Gym, the tutorial's first building
		// offers set at the end of Data. Inserting an entry before them changes those offers.
		buildings.allEntities = new GameEntity[]
		{
			buildings.civilService, buildings.initialBuilding,
			Building(BuildingPizza, "Pizza Place", Restaurant, 20000, 200000, 0.8f, StatBonus, 10, Restaurant),
			Building(BuildingBurger, "Burger Bar", Restaurant, 20000, 200000, 0.85f, BuildingBonus, 20, BuildingPizza),
			Building(BuildingGym, "Gym", Business, 20000, 200000, 0.9f, TapBonus, 10),
			Building(BuildingIceCream, "Ice Cream Parlour", Restaurant, 20000, 200000, 0.95f, BonusStreetValue, 10),
			Building(BuildingDonut, "Donut Shop", Restaurant, 20000, 200000, 1, Happiness, 5),
			Building(BuildingCoffeeShop, "Coffee Shop", Restaurant, 20000, 200000, 1.05f, BonusFlags, 1),
			Building(BuildingVideoShop, "Video Shop", Business, 20000, 200000, 1.1f, PerSecBonus, 10),
			Building(BuildingDuplex, "Duplex", Resident, 20000, 200000, 1.15f, DoubleNextBuilding, 1),
			Building(BuildingApartment, "Apartment", Resident, 20000, 200000, 1.2f, IncreaseChance, 20, Resident),
			Building(BuildingOffices, "Offices", Business, 20000, 200000, 1.25f, ReduceCostType, 10, EntityType.Building),
			Building(BuildingMall, "Mall", Business, 20000, 200000, 1.3f, AddCash, 5),
			Building(BuildingMansion, "Mansion", Resident, 20000, 200000, 1.35f, IncreaseMax, 2, EntityType.Building),
			Building(BuildingDrugStore, "Drug Store", Services, 20000, 200000, 1.4f, ReduceCostClass, 10, Services),
			Building(BuildingBarbers, "Barbers", Business, 20000, 200000, 1.45f),
			Building(BuildingFireStation, "Fire Station", Services, 20000, 200000, 1.5f),
			Building(BuildingPark, "Park", Services, 0, 0, 1, Happiness, 10),
			Patriot(Building(BuildingPoliceStation, "Police Station", Services, 40000, 400000, 1, PerSecBonus, 20), 1),
			Prize(Building(BuildingHelipad, "Helipad", Business, 40000, 400000, 1, TapBonus, 25), 1),
			Building(BuildingChurch, "Church", Services, 40000, 400000, 1, Happiness, 20),
		};
		// Only the last entry, Church, costs cash (100), so moving another building to the end
		// moves this cost onto it.
		buildings.allEntities[^1].costsCash = true;
		buildings.allEntities[^1].cashCost = 100;

		PersonManager people = Get<PersonManager>();
		people.allEntities = new GameEntity[]
		{
			Entity<PersonEntity>(PersonTourist, "Tourist", Business, 0.5f, Happiness, 2),
			Entity<PersonEntity>(PersonDoctor, "Doctor", Services, 0.5f, StatBonus, 5, Services),
			Entity<PersonEntity>(PersonRunner, "Runner", Resident, 0.5f, PerSecBonus, 5),
			Entity<PersonEntity>(PersonPizza, "Pizza Chef", Restaurant, 0.5f, BuildingBonus, 10, BuildingPizza),
			Entity<PersonEntity>(PersonBusinessMan, "Business Man", Business, 0.5f, TapBonus, 5),
			Patriot(Entity<PersonEntity>(PersonMilitia, "Militia", Services, 0.5f, Happiness, 5), 2),
			Prize(Entity<PersonEntity>(PersonClown, "Clown", Business, 0.5f, Happiness, 8), 3),
		};
		people.personChatter = new[] { "What a lovely street!", "I could live here.", "Is that a new building?", "Nice day for a walk." };

		VehicleManager vehicles = Get<VehicleManager>();
		vehicles.allEntities = new GameEntity[]
		{
			Entity<VehicleEntity>(VehicleTaxi, "Taxi", Business, 0.5f, Happiness, 2),
			Entity<VehicleEntity>(VehicleMilkTruck, "Milk Truck", Restaurant, 0.5f, StatBonus, 5, Restaurant),
			Entity<VehicleEntity>(VehicleBus, "Bus", Services, 0.5f, PerSecBonus, 5),
			Entity<VehicleEntity>(VehicleMail, "Mail Van", Services, 0.5f, TapBonus, 5),
			Entity<VehicleEntity>(VehicleIcecreamVan, "Ice Cream Van", Restaurant, 0.5f, IncreaseChance, 10, Restaurant),
			Patriot(Entity<VehicleEntity>(VehicleTank, "Tank", Services, 0.5f, BonusStreetValue, 10), 3),
			Prize(Entity<VehicleEntity>(VehicleAlienVan, "Alien Van", Business, 0.5f, Happiness, 10), 5),
		};

		BackgroundManager backgrounds = Get<BackgroundManager>();
		backgrounds.useProposed = false;
		// The array's own order decides which backgrounds start: its first three, Background1,
		// StartBackground2 and Background3, become the start backgrounds below.
		backgrounds.allEntities = new EntityID[] { Background1, StartBackground2, Background3, Background2, Background4 }
			.Select(id => (GameEntity)Entity<BackgroundEntity>(id, id.ToString(), EntityClass.None, 0)).ToArray();
		foreach (GameEntity background in backgrounds.allEntities)
			background.maxAmount = 10;
		backgrounds.startBackGround1 = backgrounds.allEntities[0];
		backgrounds.startBackGround2 = backgrounds.allEntities[1];
		backgrounds.startBackGround3 = backgrounds.allEntities[2];

		MayorManager mayors = Get<MayorManager>();
		mayors.allEntities = new GameEntity[]
		{
			Entity<MayorEntity>(NormalMayor, "Mayor Norm", EntityClass.None, 0, Happiness, 5),
			Entity<MayorEntity>(GrandmaMayor, "Grandma", EntityClass.None, 0, StatBonus, 10, Resident),
			Patriot(Entity<MayorEntity>(MilitaryMayor, "The General", EntityClass.None, 0, BonusStreetValue, 10), 4),
			Prize(Entity<MayorEntity>(GangsterMayor, "Big Tony", EntityClass.None, 0, BuildingBonus, 25, BuildingPizza), 2),
		};
		// Every entry above is made by Entity<MayorEntity>, so the cast in this loop holds.
		// Phrases read, for example, "Grandma says: what a street!".
		foreach (MayorEntity mayor in mayors.allEntities)
			mayor.randomMayorPhrases = new[] { mayor.entityName + " says: what a street!", mayor.entityName + " says: build, build, build!" };

		LevelManager levels = Get<LevelManager>();
		float[] multipliers = { 1, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 2, 2.2f, 2.4f, 2.6f, 2.8f, 3, 3.2f, 3.4f, 3.6f, 3.8f, 3.9f };
		levels.gameModifiers = multipliers.Select(multiplier =>
		{
			// There are twenty GameModifier prefabs, each named x followed by its multiplier, e.g.
			// x2.
			GameModifier modifier = Make("x" + multiplier, prefabs, typeof(GameModifier)).GetComponent<GameModifier>();
			modifier.currentMultiplier = multiplier;
			return modifier;
		}).ToArray();
		// The ceiling starts at index 10 and the array ends at 19: levels 0 to 8 can be bought.
		levels.maxModifierCost = Enumerable.Range(1, 9).Select(i => i * 25).ToArray();
		// Each has 21 levels: tap upgrades cost 10, 15, up to 110, and per-second upgrades cost
		// 15, 20, up to 115.
		levels.tapModifierCost = Enumerable.Range(0, 21).Select(i => 10 + i * 5).ToArray();
		levels.perSecModifierCost = Enumerable.Range(0, 21).Select(i => 15 + i * 5).ToArray();
		levels.businessStat = Stat(BusinessStat, "Business Boost", Business);
		levels.residentStat = Stat(ResidentStat, "Resident Boost", Resident);
		levels.restaurantStat = Stat(RestaurantStat, "Restaurant Boost", Restaurant);
		levels.servicesStat = Stat(ServicesStat, "Services Boost", Services);

		// Each bought level adds 2 to the limit of (level + 5) * 2: buildings reach 40, people and
		// vehicles 20.
		buildings.entityType = EntityType.Building;
		people.entityType = EntityType.Person;
		vehicles.entityType = EntityType.Vehicle;
		backgrounds.entityType = EntityType.Background;
		buildings.identifier = "Building";
		// Fifteen costs, from 10 up to 80.
		buildings.maxCost = Enumerable.Range(0, 15).Select(i => 10 + i * 5).ToArray();
		buildings.maxNumber = 40;
		people.identifier = "Person";
		vehicles.identifier = "Vehicle";
		// People and vehicles share one array instance, so a change to either one's costs changes
		// both.
		people.maxCost = vehicles.maxCost = new[] { 10, 20, 30, 40, 50 };
		people.maxNumber = vehicles.maxNumber = 20;
		backgrounds.identifier = "Background";
		backgrounds.maxNumber = 10;

		// These are the first offers by index: buildings Pizza Place, Burger Bar and Gym; people
		// Tourist, Doctor and Runner; vehicles Taxi, Milk Truck and Bus.
		tutorialManager.firstProposedBuilding1 = buildings.allEntities[2];
		tutorialManager.firstProposedBuilding2 = buildings.allEntities[3];
		tutorialManager.firstProposedBuilding3 = buildings.allEntities[4];
		tutorialManager.firstProposedPerson1 = people.allEntities[0];
		tutorialManager.firstProposedPerson2 = people.allEntities[1];
		tutorialManager.firstProposedPerson3 = people.allEntities[2];
		tutorialManager.firstProposedVehicle1 = vehicles.allEntities[0];
		tutorialManager.firstProposedVehicle2 = vehicles.allEntities[1];
		tutorialManager.firstProposedVehicle3 = vehicles.allEntities[2];
	}

	// Stat prizes stay common: a weighting above 5 shows no rarity.
	static StatEntity Stat(EntityID id, string name, EntityClass entityClass)
	{
		StatEntity stat = Prize(Entity<StatEntity>(id, name, entityClass, 0), 8);
		// The first word of the name, lowercased, gives the description, e.g. Business Boost gives
		// "+5% to every business for good.".
		stat.entityDesc = "+5% to every " + name.Split(' ')[0].ToLowerInvariant() + " for good.";
		return stat;
	}
}
