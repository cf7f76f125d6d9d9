/*
 * Facts that probe the edges of the rules the jobs depend on: buying at exactly the price,
 * two-digit level names, the earning tiers at 150 and 50, a time left that only ends the level
 * below zero, unlocking after a finish, the drop timer cap, and when the rate prompt appears.
 */
using UnityEngine;
using Xunit;
using static Play;

// The rules that the jobs rest on, at their edges.
public class Rules
{
	[Fact]
	public void TheBuyDialogNeedsCashAboveThePriceWhileYesBuysAtThePrice()
	{
		// With cash equal to the price of 200, the dialog needs more than the price, yet Yes
		// called directly still buys and leaves 0.
		Load("Bus Selection", ("TotalEarning", 200));
		var picker = Script<CarChange>("Main Camera");
		picker.RightFun();
		Engine.Frame();
		picker.BuyFun();
		Assert.True(Shown("Insufficient Cash") && !Shown("Unlock Dialog"));
		picker.UnlockYesFun();
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("TotalEarning"), PlayerPrefs.GetInt("Vehicle2")));
	}

	[Fact]
	public void ALevelButtonsNameGivesOneDigitUpToNineAndTwoFromTen()
	{
		Load("Level Selection", ("UnlockedLevel", 20));
		var levels = Script<LevelSelection>("Main Camera");
		Engine.Frame();
		// The level number comes from the button name, so Level9 gives 9 and Level10 gives 10.
		levels.LoadLevel("Level9");
		Assert.Equal(9, PlayerPrefs.GetInt("Level"));
		levels.LoadLevel("Level10");
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void TheEarningTierFollowsTheTimeLeftAndOnlyANegativeTimeIsUp()
	{
		Load("Level1", ("Level", 1), ("Vehicle", 1));
		var hud = Script<HudCameraScript>("Game Manager");
		// Setting isPause stops frames from changing the levelTime that the loop sets by hand.
		hud.isPause = true;
		// Above 150 earns 150, above 50 up to 150 earns 100, and from 50 down to 0 earns 75.
		foreach (var (left, tier) in new[] { (150.5f, 150), (150f, 100), (50.5f, 100), (50f, 75), (0f, 75) })
		{
			hud.levelTime = left;
			hud.gameCalculation();
			Assert.Equal(tier, hud.earning);
		}
		Engine.Frame();
		Assert.Equal("Level1", Engine.SceneName);
		// A time left of 0 kept the level running, but -0.01 ends it as TimeUp.
		hud.levelTime = -0.01f;
		hud.gameCalculation();
		Engine.Frame();
		Assert.Equal(("Game Over", "TimeUp"), (Engine.SceneName, PlayerPrefs.GetString("GameOver")));
	}

	[Fact]
	public void GameOverUnlocksTheNextLevelOnlyWhenTheHighestUnlockedOneWasFinished()
	{
		// Finishing level 3 below the unlocked level 5 leaves the unlocked level unchanged.
		Load("Game Over", ("GameOver", "LevelComplete"), ("Level", 3), ("UnlockedLevel", 5));
		Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevel"));
		// At level 20 a skip unlocks nothing and shows no next button.
		Load("Game Over", ("GameOver", "LevelSkipped"), ("Level", 20), ("UnlockedLevel", 20));
		Assert.Equal(20, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.False(Shown("Next Skip") || Shown("Next"));
	}

	[Fact]
	public void ADropCapsThePassengerTimerAtEightySeconds()
	{
		Load("Level1", ("Level", 1), ("Vehicle", 1));
		var hud = Script<HudCameraScript>("Game Manager");
		// passengerTime takes the smaller of levelTime and 80, so 80.5 gives 80 and 45 gives 45.
		hud.levelTime = 80.5f;
		hud.passengerDroped();
		Assert.Equal(80, hud.passengerTime);
		hud.levelTime = 45;
		hud.passengerDroped();
		Assert.Equal(45, hud.passengerTime);
	}

	[Fact]
	public void RateUsIsOfferedOnlyOnEveryThirdLevelToFifteenUntilRated()
	{
		// Level 15 is a third level within fifteen, level 4 is not a multiple of three, level 18
		// lies past fifteen, and Rateus 1 stops the offer.
		foreach (var (level, rated, offered) in new[] { (15, 0, true), (4, 0, false), (18, 0, false), (3, 1, false) })
		{
			Load("Game Over", ("GameOver", "LevelComplete"), ("Level", level), ("Rateus", rated));
			Assert.Equal(offered, Shown("Rate Us"));
		}
	}
}
