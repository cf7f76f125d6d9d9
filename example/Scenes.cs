// The host's part of the engine: it builds each scene that the scripts load, by the name they load it
// with, as GameObjects with the tags, children and inspector values that the scripts need.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Each builder below runs inside Engine.Load while its building flag is set, so every inspector
/// field is filled before any script gets Awake. Every object built here joins Engine.Objects in
/// creation order.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Call this before the first Engine.Load, since Load finds a scene only by these keys. A name
	/// that a script loads but that is missing here prints an error and leaves the old scene in
	/// place.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Splash"] = () => Make("Splash").AddComponent<Splash>();
		Engine.Scenes["Main Menu"] = () => Make("Main Menu").AddComponent<MainMenuScript>().loading = Hidden("Loading");
		Engine.Scenes["Bus Selection"] = Picker;
		Engine.Scenes["Level Selection"] = Levels;
		Engine.Scenes["Level1"] = Level;
		Engine.Scenes["Game Over"] = Results;
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are local to the parent; the parent
	/// setter's kept world position is then overwritten. For example, a child at (6, 1, -1) under
	/// an object at (100, 0, 0) ends up at (106, 1, -1). SetActive comes last; while a scene is
	/// building it triggers no Awake.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		var obj = new GameObject(name) { tag = tag };
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, z);
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// Inactive objects are skipped by Find and by the tag searches, and their scripts run neither
	/// Update nor Start until something activates them.
	/// </summary>
	static GameObject Hidden(string name, Transform parent = null) => Make(name, parent, active: false);
	/// <summary>
	/// A root object at the origin whose text stays null until a script writes it.
	/// </summary>
	static Text Label(string name) => Make(name).AddComponent<Text>();

	/// <summary>
	/// The box keeps a zero center, so it is centred on the object. The trigger flag decides
	/// whether Engine.Touch sends OnTriggerEnter or OnCollisionEnter.
	/// </summary>
	static void Box(GameObject obj, float x, float y, float z, bool trigger = false)
	{
		var box = obj.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
	}

	static void Picker()
	{
		var camera = Make("Main Camera", null, 0, 4, -15, "MainCamera");
		camera.AddComponent<Camera>();
		var picker = camera.AddComponent<CarChange>();
		// Buses sit 50 m apart: Bus 1 at x 0, Bus 2 at 50, Bus 3 at 100. Only Bus 1 and Spec 1
		// start active.
		picker.vehicleList = Enumerable.Range(1, 3).Select(i => Make("Bus " + i, null, (i - 1) * 50, active: i == 1)).ToArray();
		picker.Car_Specs = Enumerable.Range(1, 3).Select(i => Make("Spec " + i, active: i == 1).transform).ToArray();
		picker.cameraOffset = new Vector3(0, 4, 0);
		picker.leftButton = Make("Left");
		picker.rightButton = Make("Right");
		picker.buyBtn = Make("Buy");
		picker.buyBtn.AddComponent<Image>();
		picker.lockedImage = Make("Locked Image");
		picker.lockeddialouge = Hidden("Locked Dialog");
		picker.unlockDialog = Hidden("Unlock Dialog");
		picker.insuficientCash = Hidden("Insufficient Cash");
		picker.settingpannel = Hidden("Settings");
		picker.loading = Hidden("Loading");
		picker.highimage = Make("High");
		picker.mediumimage = Make("Medium");
		picker.lowimage = Make("Low");
		picker.totalEarningTxt = Label("Total Cash");
		picker.Vehicle2Price = 200;
		picker.Vehicle3Price = 400;
		picker.Vehicle4Price = 600;
	}

	static void Levels()
	{
		var camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<AudioSource>();
		var levels = camera.AddComponent<LevelSelection>();
		// The array index is the level minus one, so index 0 holds Level1. Each button carries an
		// Image and a LevelSelectionButton that points back at this camera.
		levels.levelButton = Enumerable.Range(1, 20).Select(i =>
		{
			var button = Make("Level" + i);
			button.AddComponent<Image>();
			button.AddComponent<LevelSelectionButton>().maincamera = camera;
			return button.AddComponent<Button>();
		}).ToArray();
		levels.skipDlg = Hidden("Skip Dialog");
		levels.inSufficientCashDlg = Hidden("Insufficient Cash");
		levels.loading = Hidden("Loading");
	}

	// Each level's stops and bus spot lie 100 m apart along x; the bus faces +z, its door on its
	// right, behind the "mankill" front, and the passengers wait 6 m to the right of the stop.
	static void Level()
	{
		var hud = Make("Game Manager").AddComponent<HudCameraScript>();
		var camera = Make("Main Camera", null, 0, 5, -10, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<BloomOptimized>();
		camera.AddComponent<SmoothFollowCSharp>();
		// Index i - 1 holds place i at x = i × 100. For example, level 1 gives Bus Spot 1 at (100,
		// 1, 0), Pickup Place 1 at (100, 0, 50) and Drop Place 1 at (100, 0, 150).
		Transform[] Places(string name, float y, float z) => Enumerable.Range(1, 20).Select(i => Make(name + " " + i, null, i * 100, y, z, active: false).transform).ToArray();
		hud.buspos = Places("Bus Spot", 1, 0);
		hud.levestart = Places("Pickup Place", 0, 50);
		hud.levelend = Places("Drop Place", 0, 150);

		var pickup = Make("Pickup");
		hud.startmain = pickup.transform;
		var passenger = pickup.AddComponent<Passenger>();
		Box(Make("Pickup Stop", pickup.transform, tag: "PassengerStart"), 4, 0.2f, 4);
		// Layout n (0 to 4) has Math.Min(n + 2, 5) passengers, which is 2, 3, 4, 5 and 5. They
		// queue at z = -1 - 0.9 i, so the fifth one stands at -4.6.
		hud.passengerslevel = Enumerable.Range(0, 5).Select(layout =>
		{
			var group = Make("Passengers " + (layout + 1), pickup.transform, active: false);
			for (int i = 0; i < Math.Min(layout + 2, 5); i++)
			{
				var one = Make("Passenger " + (i + 1), group.transform, 6, 1, -1 - 0.9f * i, "Passenger");
				Box(one, 0.5f, 2, 0.5f);
				Make("Body", one.transform).AddComponent<Animation>();
				one.AddComponent<PassengerEnterAI>().targetTagName = "Door";
				// While disabled, the exit AI gets neither Start nor Update; only the enter AI
				// runs at first.
				var exit = one.AddComponent<PassengerExitAI>();
				exit.targetTagName = "Enterdoor";
				exit.enabled = false;
			}
			return group;
		}).ToArray();

		var drop = Make("Drop");
		hud.endmain = drop.transform;
		hud.endpos = Make("Drop Stop", drop.transform, tag: "PassengerEnd");
		Box(hud.endpos, 4, 0.2f, 4);
		// This trigger sits at (8, 1, -2), since the drop object stays at the origin.
		Box(Make("Enterdoor", drop.transform, 8, 1, -2, "Enterdoor"), 2, 2, 2, true);

		hud.timeText = Label("Time");
		hud.earningText = Label("Earning");
		hud.loading = Hidden("Loading");
		hud.buttons = Make("Buttons");
		hud.steeringbtn = Make("Steering");
		hud.SkipLevelDialog = Hidden("Skip Dialog");
		hud.pauseMenu = Hidden("Pause Menu");
		hud.skipBtn = Make("Skip");
		// The fill child starts at 0 and is Image-clamped to 0..1. The ring itself stays hidden.
		GameObject Ring(string name)
		{
			var ring = Hidden(name);
			Make(name + " Fill", ring.transform).AddComponent<Image>().fillAmount = 0;
			return ring;
		}
		// These two rings are shared by all three buses' RayCastScript, not one pair per bus.
		GameObject pickRing = Ring("Pickup Ring"), dropRing = Ring("Drop Ring");
		hud.Vehicles = Enumerable.Range(1, 3).Select(i =>
		{
			// All three buses start active at the same spot. A tag search for "Player" returns Bus
			// 1 first, because Objects keeps creation order.
			var bus = Make("Bus " + i, null, 0, 1, 0, "Player");
			bus.AddComponent<Rigidbody>();
			bus.AddComponent<Animation>();
			Box(bus, 2.5f, 2, 10);
			// The door and the front box sit under the bus's Rigidbody, so Engine.Touch never
			// pairs them with the bus's own 2.5 × 2 × 10 box.
			Box(Make("Door", bus.transform, 2, 0, -2, "Door"), 1.5f, 2, 1.5f, true);
			Make("Pickup Marker", bus.transform, 0, 3, 0);
			// Centred 2.6 m ahead and 5 m long, this box covers z 0.1 to 5.1 in the bus's local
			// space.
			Box(Make("Front", bus.transform, 0, 0, 2.6f, "mankill"), 2.4f, 2, 5, true);
			var ray = bus.AddComponent<RayCastScript>();
			ray.picdone = pickRing;
			ray.dropdoneImage = dropRing;
			ray.passengerScript = passenger;
			return bus;
		}).ToArray();
		hud.Vehicle = hud.Vehicles[0];

		var windmill = Make("Windmill").AddComponent<ObjectRotation>();
		windmill.speed = 90;
		windmill.y = true;
		Make("Arrow").AddComponent<ItweenScaling>();
		var walker = Make("Walker");
		walker.AddComponent<Animation>();
		walker.AddComponent<PassangerScript>().animationPlay = true;
	}

	static void Results()
	{
		var screen = Make("Game Over").AddComponent<GameOver>();
		screen.rateus1 = Hidden("Rate Us");
		screen.rateus2 = Hidden("Rate Us Now");
		screen.gameOver = Hidden("Game Over Panel");
		screen.timeUp = Hidden("Time Up Panel");
		screen.levelComplete = Hidden("Level Complete Panel");
		screen.levelSkippedDialog = Hidden("Level Skipped Panel");
		screen.nextButton = Hidden("Next");
		screen.NextButtonSkip = Hidden("Next Skip");
		screen.loading = Hidden("Loading");
		screen.earningTxt = Label("Earning");
		screen.passengerText = Label("Time");
		screen.skippedLevelText = Label("Skipped Level");
	}
}
