/*
 * Xunit facts drive the game's scenes through the Play helpers, in the order of the job list. Each
 * test starts with Load, which clears PlayerPrefs, resets the time scale and the quit flag, seeds
 * the given prefs and loads a scene. The test then advances Engine by frames or seconds and checks
 * the active scene, the saved prefs, and which named objects GameObject.Find can reach. Printed
 * captures console output, so links, ads and rewarded ads are checked by the text they print.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

// One test a job of shared/jobs.md, in its order.
public class Jobs
{
	/// <summary>
	/// Level 1 with vehicle 1 is the plain level start that several tests share.
	/// </summary>
	static readonly (string, object)[] LevelOne = { ("Level", 1), ("Vehicle", 1) };

	[Fact]
	public void SplashOpensTheVehiclePickerAfterThreeAndAHalfSeconds()
	{
		Load("Splash");
		// 3.4 s falls just short of the switch, and 0.2 s more crosses it, so the two checks
		// bracket the 3.5 s delay.
		Engine.Run(3.4f);
		Assert.Equal("Splash", Engine.SceneName);
		Engine.Run(0.2f);
		Assert.Equal("Bus Selection", Engine.SceneName);
	}

	[Fact]
	public void MainMenuPlayShowsLoadingAndOpensThePickerAndMoreAppsOpensItsLink()
	{
		Load("Main Menu");
		var menu = Script<MainMenuScript>("Main Menu");
		// MoreAppsFun runs first, and its printed OpenURL shows it leaves the scene loaded for
		// PlayFun.
		Assert.Contains("OpenURL", Printed(menu.MoreAppsFun));
		menu.PlayFun();
		Assert.True(Shown("Loading"));
		// Loading appears at once, but the scene switch only lands on the following frame.
		Engine.Frame();
		Assert.Equal("Bus Selection", Engine.SceneName);
	}

	[Fact]
	public void BrowsingShowsOneVehicleAndItsSpecsHidesTheEndButtonsAndMovesTheCamera()
	{
		Load("Bus Selection");
		var picker = Script<CarChange>("Main Camera");
		// One frame lets the picker's start run, and on the first vehicle the Left button is
		// hidden.
		Engine.Frame();
		Assert.False(Shown("Left"));
		picker.RightFun();
		// Three seconds give the camera time to travel, and after one step right the test expects
		// it near x = 50.
		Engine.Run(3);
		Assert.True(Shown("Bus 2") && Shown("Spec 2") && Shown("Left") && Shown("Right"));
		Assert.False(Shown("Bus 1") || Shown("Spec 1"));
		Assert.InRange(picker.transform.position.x, 49.5f, 50.5f);
		// A second step reaches the third vehicle, the last one, where Right is hidden.
		picker.RightFun();
		Engine.Frame();
		Assert.False(Shown("Right"));
		// Two steps left return from the third vehicle to the first one.
		picker.LeftFun();
		picker.LeftFun();
		Engine.Frame();
		Assert.True(Shown("Bus 1") && Shown("Spec 1"));
		Assert.False(Shown("Left"));
	}

	[Fact]
	public void BuyingShowsTheUnlockDialogWithEnoughCashAndYesDeductsThePrice()
	{
		// The second vehicle costs 200, so 250 in cash opens the unlock dialog, and Yes leaves 250
		// - 200 = 50.
		Load("Bus Selection", ("TotalEarning", 250));
		var picker = Script<CarChange>("Main Camera");
		picker.RightFun();
		Engine.Frame();
		picker.BuyFun();
		Assert.True(Shown("Unlock Dialog"));
		// No closes the dialog without buying, so BuyFun must be called again before Yes.
		picker.UnlockNoBtn();
		Assert.False(Shown("Unlock Dialog"));
		picker.BuyFun();
		picker.UnlockYesFun();
		Assert.Equal(50, PlayerPrefs.GetInt("TotalEarning"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
		// With only 50 left, the third vehicle cannot be bought, and its dialog is Insufficient
		// Cash instead.
		picker.RightFun();
		Engine.Frame();
		picker.BuyFun();
		Assert.True(Shown("Insufficient Cash"));
		picker.CashOKBtnFun();
		Assert.False(Shown("Insufficient Cash"));
	}

	[Fact]
	public void NextOnALockedVehicleShowsTheLockedDialogAndOnAnOwnedOneSavesItAndOpensTheLevels()
	{
		// Vehicle2 is preset as owned, while the third vehicle stays locked.
		Load("Bus Selection", ("Vehicle2", 1));
		var picker = Script<CarChange>("Main Camera");
		picker.RightFun();
		picker.RightFun();
		Engine.Frame();
		picker.NextBtnFun();
		Assert.True(Shown("Locked Dialog"));
		picker.buslockfun();
		Assert.False(Shown("Locked Dialog"));
		picker.LeftFun();
		Engine.Frame();
		picker.NextBtnFun();
		// Next saves the owned vehicle's number right away, before the scene changes.
		Assert.Equal(2, PlayerPrefs.GetInt("Vehicle"));
		// The scene switch comes about two seconds later, bracketed by 1.9 s and 2.1 s, and an ad
		// line is printed as it happens.
		Engine.Run(1.9f);
		Assert.Equal("Bus Selection", Engine.SceneName);
		Assert.Contains("Ads:", Printed(() => Engine.Run(0.2f)));
		Assert.Equal("Level Selection", Engine.SceneName);
	}

	[Fact]
	public void SettingsOpenOnTheFirstStartOnlyAndQualityIsSavedAppliedAndRestored()
	{
		// Fresh prefs count as a first start, so Settings opens by itself, and cash is shown with
		// a leading space as " $ 70".
		Load("Bus Selection", ("TotalEarning", 70));
		var picker = Script<CarChange>("Main Camera");
		Engine.Frame();
		Assert.Equal(" $ 70", Script<Text>("Total Cash").text);
		Assert.True(Shown("Settings"));
		picker.settingcross();
		Assert.False(Shown("Settings"));
		picker.settingButton();
		Assert.True(Shown("Settings"));
		// Medium, low and high map to Unity quality levels 3, 2 and 6.
		foreach (var (choice, level, image) in new[] { ("QualityMedium", 3, "Medium"), ("QualityLow", 2, "Low"), ("QualityHigh", 6, "High") })
		{
			GameObject.Find("Main Camera").transform.SendMessage(choice);
			Assert.Equal(level, QualitySettings.GetQualityLevel());
			// Quality is reset to 0 before the reload, so a matching level afterwards proves the
			// saved choice is reapplied on load.
			QualitySettings.SetQualityLevel(0);
			Engine.Load("Bus Selection");
			Assert.Equal(level, QualitySettings.GetQualityLevel());
			// Only the image of the chosen quality is shown among the three.
			Assert.Equal(new[] { image }, new[] { "High", "Medium", "Low" }.Where(Shown));
			Assert.False(Shown("Settings"));
		}
		Script<CarChange>("Main Camera").BackButtonFun();
		Engine.Frame();
		Assert.Equal("Main Menu", Engine.SceneName);
		Load("Bus Selection");
		// Escape on the picker quits the app rather than changing the scene.
		Key(KeyCode.Escape);
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void LevelGridTintsUnlockedLevelsOpensThemSkipsOneAndGoesBack()
	{
		// With UnlockedLevel 2, level 3 stays locked, and Sound 1 mutes the listener, giving
		// volume 0.
		Load("Level Selection", ("UnlockedLevel", 2), ("Sound", 1));
		var levels = Script<LevelSelection>("Main Camera");
		Engine.Frame();
		Assert.Equal(0, AudioListener.volume);
		// The test expects a red channel of 10 for an unlocked button and 1 for a locked one.
		Assert.Equal(10, Script<Image>("Level2").color.r);
		Assert.Equal(1, Script<Image>("Level3").color.r);
		Assert.Contains("OpenURL", Printed(levels.MoreAppsFun));
		Assert.Contains("OpenURL", Printed(levels.RateUsFun));
		// Clicking the locked level 3 leaves the grid in place.
		Script<LevelSelectionButton>("Level3").GetName();
		Engine.Frame();
		Assert.Equal("Level Selection", Engine.SceneName);
		levels.ShowSkipDlg();
		// Yes in the skip dialog raises UnlockedLevel from 2 to 3, which lets the same button open
		// level 3.
		levels.YesFun();
		Engine.Frame();
		Assert.False(Shown("Skip Dialog"));
		Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevel"));
		Script<LevelSelectionButton>("Level3").GetName();
		Assert.True(Shown("Loading"));
		Engine.Frame();
		// Every level plays in the Level1 scene, and the Level pref tells them apart.
		Assert.Equal(("Level1", 3), (Engine.SceneName, PlayerPrefs.GetInt("Level")));
		Load("Level Selection");
		Script<LevelSelection>("Main Camera").BackButton();
		Engine.Frame();
		Assert.Equal("Bus Selection", Engine.SceneName);
		Load("Level Selection");
		// Escape works like the Back button and returns to the picker.
		Key(KeyCode.Escape);
		Assert.Equal("Bus Selection", Engine.SceneName);
	}

	[Fact]
	public void LevelStartPlacesTheLevelsLayoutVehicleStopsAndSettings()
	{
		// Level 7 selects index 6 of the per-level arrays, because the arrays are indexed by level
		// minus one.
		Load("Level1", ("Level", 7), ("Vehicle", 2), ("quality", 0), ("Controls", 1), ("Earning", 30));
		var hud = Script<HudCameraScript>("Game Manager");
		Assert.Equal(new[] { "Passengers 2" }, hud.passengerslevel.Where(l => l.activeSelf).Select(l => l.name));
		Assert.Equal(new[] { "Bus 2" }, hud.Vehicles.Where(v => v.activeSelf).Select(v => v.name));
		Assert.Equal(hud.buspos[6].position, hud.Vehicle.transform.position);
		Assert.Equal(hud.levestart[6].position, hud.startmain.position);
		Assert.Equal(hud.levelend[6].position, hud.endmain.position);
		// The drop stop stays hidden until a pickup has happened.
		Assert.False(Shown("Drop Stop"));
		// Controls 1 shows the buttons, hides the steering wheel UI and sets RCC to wheel
		// steering.
		Assert.True(Shown("Skip") && Shown("Buttons") && !Shown("Steering"));
		Assert.True(RCC_Settings.instance.useSteeringWheelForSteering);
		// Quality 0 enables bloom on the camera, while quality 1 disables it.
		Assert.True(Script<BloomOptimized>("Main Camera").enabled);
		// The preset Earning of 30 is not shown, because the level starts the earning text at " $
		// 0".
		Assert.Equal((200f, " $ 0"), (hud.levelTime, hud.earningText.text));
		// At level 20 the Skip button is hidden.
		Load("Level1", ("Level", 20), ("Vehicle", 1), ("quality", 1));
		Assert.False(Shown("Skip"));
		Assert.False(Script<BloomOptimized>("Main Camera").enabled);
	}

	[Fact]
	public void TimerCountsDownAndEndsTheLevelAsTimeUpBelowZero()
	{
		Load("Level1", LevelOne);
		var hud = Script<HudCameraScript>("Game Manager");
		Engine.Run(30.5f);
		// After 30.5 s the display reads 149, and the earning tier is 100, since the time left
		// lies between 50 and 150.
		Assert.Equal((" 149 sec", 100), (hud.timeText.text, hud.earning));
		Engine.Run(149.4f);
		// The level ends between 179.9 s and 180.1 s, when the time left drops below zero, and a
		// time up saves an Earning of 0.
		Assert.Equal("Level1", Engine.SceneName);
		Engine.Run(0.2f);
		Assert.Equal("Game Over", Engine.SceneName);
		Assert.Equal(("TimeUp", 0), (PlayerPrefs.GetString("GameOver"), PlayerPrefs.GetInt("Earning")));
	}

	[Fact]
	public void ControlsAreSavedAndPauseRestartMenuAndEscapeWork()
	{
		Load("Level1", LevelOne);
		Script<HudCameraScript>("Game Manager").SteeringFun();
		// The control choice survives a reload, which shows it is saved.
		Engine.Load("Level1");
		var hud = Script<HudCameraScript>("Game Manager");
		Assert.True(Shown("Buttons") && !Shown("Steering") && RCC_Settings.instance.useSteeringWheelForSteering);
		// BubttonsFun switches to the steering UI, turns wheel steering off and saves Controls as
		// 0.
		hud.BubttonsFun();
		Assert.True(!Shown("Buttons") && Shown("Steering") && !RCC_Settings.instance.useSteeringWheelForSteering);
		Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
		hud.pauseFunction();
		float time = hud.levelTime;
		Engine.Run(1);
		Assert.True(Shown("Pause Menu"));
		// While paused, levelTime may drop by at most one frame's worth.
		Assert.InRange(hud.levelTime, time - 0.01f, time);
		hud.resumeFunction();
		Engine.Run(1);
		Assert.False(Shown("Pause Menu"));
		// After resuming, one second of play takes one second off the timer.
		Assert.InRange(hud.levelTime, time - 1.01f, time - 0.99f);
		Assert.Contains("Ads:", Printed(() => { hud.RestartFun(); Engine.Frame(); }));
		// Restart prints an ad and reloads the level, which creates a new HUD instance.
		Assert.NotSame(hud, Script<HudCameraScript>("Game Manager"));
		Script<HudCameraScript>("Game Manager").MainMenuFun();
		Engine.Frame();
		Assert.Equal("Bus Selection", Engine.SceneName);
		Load("Level1", LevelOne);
		Script<HudCameraScript>("Game Manager").pauseFunction();
		Key(KeyCode.Escape);
		// Escape while paused leaves for the picker and sets the time scale back to 1, so the
		// pause does not carry over.
		Assert.Equal(("Bus Selection", 1f), (Engine.SceneName, Time.timeScale));
	}

	[Fact]
	public void SkipPausesWithARewardedAdNoResumesAndYesEndsTheLevelAsSkipped()
	{
		Load("Level1", ("Level", 1), ("Vehicle", 1), ("Earning", 150), ("TotalEarning", 150));
		var hud = Script<HudCameraScript>("Game Manager");
		// Skip prints a rewarded ad request and freezes the timer while its dialog is open.
		Assert.Contains("rewarded", Printed(hud.skipLevelButtonClick));
		Assert.True(Shown("Skip Dialog"));
		float time = hud.levelTime;
		Engine.Run(1);
		Assert.Equal(time, hud.levelTime);
		// No closes the dialog, and the timer runs again.
		hud.skipLevelNoButton();
		Engine.Run(1);
		Assert.False(Shown("Skip Dialog"));
		Assert.InRange(hud.levelTime, time - 1.01f, time - 0.99f);
		hud.skipLevelButtonClick();
		hud.skipLevelyesButton();
		Engine.Frame();
		Assert.Equal(("Game Over", "LevelSkipped", 1f), (Engine.SceneName, PlayerPrefs.GetString("GameOver"), Time.timeScale));
		// A skipped level adds nothing to TotalEarning, which stays at 150.
		Assert.Equal(150, PlayerPrefs.GetInt("TotalEarning"));
	}

	// Drives the bus to the pickup stop and waits until the ring has filled.
	static RayCastScript Pickup()
	{
		// Host.Drive moves the bus onto the named object, and 0.3 s then lets the ring fill.
		Load("Level1", LevelOne);
		Host.Drive("Pickup Stop");
		Engine.Run(0.3f);
		return Script<RayCastScript>("Bus 1");
	}

	[Fact]
	public void PickupHoldsTheBusWhileTheRingFillsThenThePassengersBoard()
	{
		var bus = Pickup();
		Assert.True(Shown("Pickup Ring") && Shown("Drop Stop"));
		// While the ring is shown, Host.Drive refuses to move the bus and reports it as held.
		Assert.Equal("Bus 1 is held", Host.Drive("Drop Stop"));
		Engine.Run(0.3f);
		Assert.False(Shown("Pickup Ring") || Shown("Pickup Stop") || Shown("Pickup Marker"));
		// The static isBusParked flag and the HUD's startposition both mark the bus as stopped at
		// the pickup.
		Assert.True(RayCastScript.isBusParked && bus.hudScript.startposition);
		Assert.Equal("Passenger Pick", bus.GetComponent<Animation>().playing);
		Engine.Run(5);
		Assert.False(Shown("Passenger 1") || Shown("Passenger 2"));
		// The test counts the bus's children beyond three as boarded passengers, so it expects
		// two.
		Assert.Equal(2, bus.transform.childCount - 3);
		bus.pickDone();
		// pickDone clears the parked flag and makes the rigidbody non-kinematic again, which lets
		// the bus be driven.
		Assert.False(RayCastScript.isBusParked || bus.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void DropReleasesThePassengersToTheEnterdoorAndCompletesTheLevelFiveSecondsLater()
	{
		var bus = Pickup();
		Engine.Run(5.3f);
		bus.pickDone();
		// Calling passengerDroped directly stands in for the drop that precedes driving to the
		// drop stop.
		bus.hudScript.passengerDroped();
		Host.Drive("Drop Stop");
		Engine.Run(0.7f);
		Assert.False(Shown("Drop Stop") || Shown("Door"));
		Assert.Equal("Passenger Drop", bus.GetComponent<Animation>().playing);
		Assert.Equal("Bus 1 is held", Host.Drive("Pickup"));
		Engine.Run(0.1f);
		// After 0.1 s only the first passenger is out, so they leave the bus one at a time.
		Assert.True(Shown("Passenger 1") && !Shown("Passenger 2"));
		Engine.Run(4.4f);
		// By now every passenger object has a parent again.
		Assert.DoesNotContain(Engine.Objects, o => o.tag == "Passenger" && o.transform.parent == null);
		Assert.Equal("Level1", Engine.SceneName);
		Engine.Run(0.5f);
		// The level completes about five seconds after the drop, with an Earning of 250 saved.
		Assert.Equal(("Game Over", "LevelComplete", 250), (Engine.SceneName, PlayerPrefs.GetString("GameOver"), PlayerPrefs.GetInt("Earning")));
	}

	[Fact]
	public void APassengerHitByTheBusFrontEndsTheLevelAsGameOver()
	{
		Load("Level1", LevelOne);
		Script<HudCameraScript>("Game Manager").passengerDroped();
		// Hitting a passenger wipes the 100 already earned, which leaves an Earning of 0.
		Host.Drive("Passenger 2");
		Engine.Frame();
		Assert.Equal(("Game Over", "GameOver", 0), (Engine.SceneName, PlayerPrefs.GetString("GameOver"), PlayerPrefs.GetInt("Earning")));
	}

	[Fact]
	public void ADroppedPassengerEarnsAHundredAndALostOneMarksTheGroupReached()
	{
		Load("Level1", LevelOne);
		var hud = Script<HudCameraScript>("Game Manager");
		hud.passengerDroped();
		// A drop adds 100 and caps passengerTime at 80, since levelTime starts at 200.
		Assert.Equal((100, " $ 100", 80f), (PlayerPrefs.GetInt("Earning"), hud.earningText.text, hud.passengerTime));
		hud.passengerLost();
		Assert.True(Script<Passenger>("Pickup").isReached);
	}

	[Fact]
	public void GameOverShowsTheOutcomeUnlocksTheNextLevelAndBanksTheEarning()
	{
		// Finishing level 4 while UnlockedLevel is 4 unlocks level 5 and banks 100 + 75 = 175.
		Load("Game Over", ("GameOver", "LevelComplete"), ("Level", 4), ("UnlockedLevel", 4), ("TotalEarning", 100), ("Earning", 75), ("Time", 60));
		Assert.True(Shown("Level Complete Panel") && Shown("Next"));
		Assert.Equal((5, 175), (PlayerPrefs.GetInt("UnlockedLevel"), PlayerPrefs.GetInt("TotalEarning")));
		Assert.Equal((" $ 75", " 60 "), (Script<Text>("Earning").text, Script<Text>("Time").text));
		// Time up and game over both hide Next.
		Load("Game Over", ("GameOver", "TimeUp"), ("Level", 4));
		Assert.True(Shown("Time Up Panel") && !Shown("Next"));
		Load("Game Over", ("GameOver", "GameOver"), ("Level", 4));
		Assert.True(Shown("Game Over Panel") && !Shown("Next"));
		// Skipping level 5 shows its number and unlocks level 6.
		Load("Game Over", ("GameOver", "LevelSkipped"), ("Level", 5), ("UnlockedLevel", 5));
		Assert.True(Shown("Level Skipped Panel") && Shown("Next Skip"));
		Assert.Equal(("5", 6), (Script<Text>("Skipped Level").text, PlayerPrefs.GetInt("UnlockedLevel")));
	}

	[Fact]
	public void RateUsLeadsToTheStoreAndStopsAskingOrCloses()
	{
		// Level 3 is a multiple of three, so the rate prompt appears.
		Load("Game Over", ("GameOver", "LevelComplete"), ("Level", 3));
		var screen = Script<GameOver>("Game Over");
		Assert.True(Shown("Rate Us"));
		screen.rateus1no();
		Assert.False(Shown("Rate Us"));
		screen.rateus1yes();
		Assert.True(Shown("Rate Us Now"));
		screen.rateus2later();
		Assert.False(Shown("Rate Us Now"));
		Assert.Contains("OpenURL", Printed(screen.rateus2now));
		// Rate now opens the store link and saves Rateus as 1, which stops later offers.
		Assert.Equal(1, PlayerPrefs.GetInt("Rateus"));
	}

	[Fact]
	public void NextAndRestartOpenTheirLevelAfterASecondAndAnAdAndMainMenuThePicker()
	{
		Load("Game Over", ("GameOver", "LevelComplete"), ("Level", 4));
		Script<GameOver>("Game Over").NextFun();
		Assert.True(Shown("Loading"));
		// Next waits about one second, between 0.9 s and 1.1 s, then prints an ad and opens level
		// 4 + 1 = 5.
		Engine.Run(0.9f);
		Assert.Equal("Game Over", Engine.SceneName);
		Assert.Contains("Ads:", Printed(() => Engine.Run(0.2f)));
		Assert.Equal(("Level1", 5), (Engine.SceneName, PlayerPrefs.GetInt("Level")));
		Load("Game Over", ("GameOver", "TimeUp"), ("Level", 4));
		// Restart follows the same delay but keeps the Level at 4.
		Script<GameOver>("Game Over").RestartFun();
		Assert.Contains("Ads:", Printed(() => Engine.Run(1.1f)));
		Assert.Equal(("Level1", 4), (Engine.SceneName, PlayerPrefs.GetInt("Level")));
		Load("Game Over", ("GameOver", "TimeUp"), ("Level", 4));
		Script<GameOver>("Game Over").MainMenuFun();
		Engine.Frame();
		Assert.Equal("Bus Selection", Engine.SceneName);
	}

	[Fact]
	public void SceneryTurnsPulsesFollowsTheBusAndWalks()
	{
		Load("Level1", LevelOne);
		Engine.Run(1.25f);
		// After 1.25 s the windmill's yaw and the arrow's pulsing scale must fall within the
		// expected ranges.
		Assert.InRange(GameObject.Find("Windmill").transform.eulerAngles.y, 112, 113);
		Assert.InRange(GameObject.Find("Arrow").transform.localScale.x, 1.45f, 1.55f);
		Engine.Run(0.25f);
		Assert.InRange(GameObject.Find("Arrow").transform.localScale.y, 1.95f, 2);
		Vector3 bus = GameObject.Find("Bus 1").transform.position, camera = GameObject.Find("Main Camera").transform.position;
		// The camera follows the bus, sharing its x and trailing about 6 units behind it in z.
		Assert.Equal(bus.x, camera.x, 0.01f);
		Assert.InRange(bus.z - camera.z, 5.9f, 6.1f);
		Assert.Equal("Walk Animation", Script<Animation>("Walker").playing);
		// The walker plays its walk animation at three times normal speed.
		Assert.Equal(3, Script<Animation>("Walker")["Walk Animation"].speed);
	}
}
