/*
 * Shows the end-of-level result screen by reading the stored "GameOver" outcome string and
 * "Level". Start picks the panels to show, advances "UnlockedLevel" on completion or skip, and
 * adds the run's "Earning" to "TotalEarning". The restart, next and menu buttons load scenes, with
 * a 1-second delay and an ad request unless "Purchasing" is 1. A two-step rate prompt appears on
 * some completed levels until the player chooses to rate.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	
	public GameObject rateus1;
	public GameObject rateus2;
	
	
	public GameObject gameOver;
	public GameObject timeUp;
	public GameObject levelComplete;
	public GameObject nextButton;
	public GameObject loading;
	public Text earningTxt;
	public Text passengerText;


	public GameObject levelSkippedDialog;
	public Text skippedLevelText;
	public GameObject NextButtonSkip;
	
	private int totalEarning;

	void Awake () 
	{
		
	}

	void Start () 
	{
		// Level 20 is treated as the last, so it gets no next button.
		if(PlayerPrefs.GetInt("Level")==20)
		{
			nextButton.SetActive(false);
		}
		
		if (PlayerPrefs.GetString ("GameOver") == "TimeUp") {
			timeUp.SetActive(true);
			nextButton.SetActive(false);
			GoogleAnalytics.instance.LogScreen ("Time Up = "+PlayerPrefs.GetInt("Level"));
		}
		if (PlayerPrefs.GetString ("GameOver") == "LevelSkipped") {
			GoogleAnalytics.instance.LogScreen ("LevelSkipped = "+PlayerPrefs.GetInt("Level"));
			if(PlayerPrefs.GetInt("Level")<20)
			{
				skippedLevelText.text = string.Empty+PlayerPrefs.GetInt("Level");
				// A skip always raises the unlock count by one, for example from 5 to 6.
				PlayerPrefs.SetInt("UnlockedLevel",PlayerPrefs.GetInt("UnlockedLevel")+1);
				levelSkippedDialog.SetActive(true);
				NextButtonSkip.SetActive(true);
			}
		}
		
		// Only this branch and LevelComplete are exclusive; the TimeUp and LevelSkipped checks
		// above run independently.
		if (PlayerPrefs.GetString ("GameOver") == "GameOver") {
			gameOver.SetActive(true);
			nextButton.SetActive(false);
			GoogleAnalytics.instance.LogScreen ("Game Over = "+PlayerPrefs.GetInt("Level"));
		}
		else if (PlayerPrefs.GetString ("GameOver") == "LevelComplete") {
			GoogleAnalytics.instance.LogScreen ("Level Completed = "+PlayerPrefs.GetInt("Level"));
			// The prompt shows only until "Rateus" is set, and only on levels 3, 6, 9, 12 and 15.
			if(PlayerPrefs.GetInt("Rateus")==0)
			{
				int level = PlayerPrefs.GetInt("Level");
				if ( level==3 ||  level==6 ||  level==9 || level==12 ||  level==15)
				{
					rateus1.SetActive(true);
				}
				
			}
			
			// Advances only when the completed level is the furthest unlocked one: with
			// UnlockedLevel 4, finishing level 4 gives 5, while replaying level 2 leaves it at 4.
			if(PlayerPrefs.GetInt("UnlockedLevel")==PlayerPrefs.GetInt("Level"))
			{
		      		PlayerPrefs.SetInt("UnlockedLevel",PlayerPrefs.GetInt("UnlockedLevel")+1);
			}
			if(PlayerPrefs.GetInt("Level")<20)
			{
				levelComplete.SetActive(true);
				nextButton.SetActive(true);
			}
			if(PlayerPrefs.GetInt("Level")==20)
			{
				levelComplete.SetActive(true);
				nextButton.SetActive(false);
			}
		}
		// Runs for every outcome, so earnings from failed runs are also banked, once each time
		// this screen starts.
		totalEarning = PlayerPrefs.GetInt("TotalEarning")+PlayerPrefs.GetInt("Earning");
		PlayerPrefs.SetInt("TotalEarning",totalEarning);
		passengerText.text = " "+PlayerPrefs.GetInt("Time")+" ";
		earningTxt.text = " $ "+PlayerPrefs.GetInt("Earning");
	}

	
	void Update () 
	{
		
	}
	
	//Restart Button Function

	public void RestartFun()
	{	
		loading.SetActive(true);
		if(PlayerPrefs.GetInt("Purchasing")==1)
		{
		Application.LoadLevel("Level1");
		}
		else
		{
			// Started by name, so the string must match the coroutine method name.
			StartCoroutine("waitforrestart");
		}
	}
	
	//Next Button Function
	public void NextFun()
	{
		if(PlayerPrefs.GetInt("Level")<20)
		{
			loading.SetActive(true);
			// The same "Level1" scene is loaded for every level; only the stored "Level" value
			// changes before loading.
			PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);
			if(PlayerPrefs.GetInt("Purchasing")==1)
			{
				Application.LoadLevel("Level1");
			}
			else
			{
				StartCoroutine("waitfornext");
			}
		}
		
	}
	
	//Main Menu Function
	public void MainMenuFun()
	{
		loading.SetActive(true);
	
		Application.LoadLevel("Bus Selection");
	}

	public void rateus1yes()
	{
		rateus1.SetActive(false);
		rateus2.SetActive(true);
		
	}

	public void rateus1no()
	{
		rateus1.SetActive(false);
	}

	public void rateus2now()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
		rateus2.SetActive(false);
		// Setting "Rateus" to 1 stops the check in Start from showing the prompt again.
		PlayerPrefs.SetInt("Rateus",1);
	}
	public void rateus2later()
	{
		rateus2.SetActive(false);
	}



	/// <summary>
	/// Waits 1 second with the loading panel showing, requests an ad, then loads the level scene.
	/// </summary>
	IEnumerator waitfornext()
	{
		yield return new WaitForSeconds(1);
          AdsHandler.Instance.LoadAd();
		  Application.LoadLevel ("Level1");
		StopCoroutine ("waitfornext");
	}
	
	IEnumerator waitforrestart()
	{
		yield return new WaitForSeconds(1);
		AdsHandler.Instance.LoadAd();
		Application.LoadLevel ("Level1");
		StopCoroutine("waitforrestart");
	}
	
	
}
