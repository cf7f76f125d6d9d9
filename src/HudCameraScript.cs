/*
 * Runs one level of the bus game. Awake reads the saved "Level", "Vehicle" and "quality"
 * preferences to switch on that level's passenger group, the chosen vehicle and bloom. Start then
 * moves the start marker, end marker and vehicle to that level's transforms and loads its timer
 * and passenger count. Each frame, Update counts the timer down through gameCalculation, which
 * loads the "Game Over" scene as complete when endPosition is set, or as timed out when the timer
 * drops below zero. Earnings, drop counts, time left and the result string reach that scene
 * through PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;


public class HudCameraScript : MonoBehaviour
{

	public GameObject loading;
    public GameObject buttons;
	public GameObject steeringbtn;
	public GameObject[] passengerslevel;
	public Transform[] levestart;
	public Transform[] levelend;
	public Transform[] buspos;
	public Transform startmain;
	public Transform endmain;
	public GameObject endpos;
	[HideInInspector]
	public bool insideCamera = true;
	[HideInInspector]
	public bool isPause;
	[HideInInspector]
	public bool gameOver;
	[HideInInspector]
	public bool startposition;
	[HideInInspector]
	public bool endPosition;
	[HideInInspector]
	public float levelTime;
	[HideInInspector]
	public float passengerTime;
	[HideInInspector]
	public int lifes;
	[HideInInspector]
	public float direction;
	/// <summary>
	/// Static, so it outlives this component across scene loads; Start sets it back to zero for
	/// each level.
	/// </summary>
	private static int passengersDropped;
	public Text timeText;
	public int earning ;
	public Text earningText;
	/// <summary>
	/// Counted up by passengerDroped and written to the "Passenger" preference on each drop.
	/// </summary>
	private int numberOfPassengers;
	public GameObject SkipLevelDialog;
	RaycastHit hit;
	Ray myRay;
	public GameObject pauseMenu;
	Ray ray;
	bool isTimeWarning;
	public GameObject Vehicle;
	public GameObject[] Vehicles;
	float totalPassengers;
	public Transform[] passengersArray;
	private BloomOptimized bloom;
	public GameObject skipBtn;


	void Awake ()
	{
		// The level picks one of five passenger groups in a cycle of five: levels 1, 6, 11 and 16
		// use group 0, and so on up to 5, 10, 15 and 20 using group 4. Any other number, such as
		// 0, leaves every group as the scene has it.
		int levelNumber = PlayerPrefs.GetInt ("Level");
		if (levelNumber == 1 || levelNumber == 6 || levelNumber == 11 || levelNumber == 16) {
			passengerslevel [0].SetActive (true);
		} 

		if (levelNumber == 2 || levelNumber == 7 || levelNumber == 12 || levelNumber == 17) {
			passengerslevel [1].SetActive (true);
		} 

		if (levelNumber == 3 || levelNumber == 8 || levelNumber == 13 || levelNumber == 18) {
			passengerslevel [2].SetActive (true);
		} 

		if (levelNumber == 4 || levelNumber == 9 || levelNumber == 14 || levelNumber == 19) {
			passengerslevel [3].SetActive (true);
		} 

		if (levelNumber == 5 || levelNumber == 10 || levelNumber == 15 || levelNumber == 20) {
			passengerslevel [4].SetActive (true);
		} 
		endpos.SetActive (false);
		// All three vehicles are hidden first, so only the one matching the saved "Vehicle" value
		// of 1 to 3 shows. Any other value shows none and leaves Vehicle at its Inspector value.
		Vehicles [0].SetActive (false);
		Vehicles [1].SetActive (false);
		Vehicles [2].SetActive (false);
		if (PlayerPrefs.GetInt ("Vehicle") == 1) {
			Vehicles [0].SetActive (true); 
			Vehicle = Vehicles [0];
		}

		if (PlayerPrefs.GetInt ("Vehicle") == 2) {
			Vehicles [1].SetActive (true);
			Vehicle = Vehicles [1];
		}

		if (PlayerPrefs.GetInt ("Vehicle") == 3) {
			Vehicles [2].SetActive (true);
			Vehicle = Vehicles [2];
		}

		bloom = Camera.main.GetComponent <BloomOptimized>();
		// Bloom is on only at the picker's high quality ("quality" 0, the default). The main camera
		// must have a BloomOptimized component.
		if (PlayerPrefs.GetInt ("quality") > 0) {
			bloom.enabled = false;
		} else {
			bloom.enabled = true;
		}


	}
	// Use this for initialization
	void Start ()
	{
		// Controls 0 turns the steering wheel off and shows steeringbtn. Controls 1 turns the
		// wheel on and shows the buttons panel. Any other value leaves both as the scene set them.
		if (PlayerPrefs.GetInt ("Controls") == 0) {
			RCC_Settings.instance.useSteeringWheelForSteering = false;
			buttons.SetActive(false);
			steeringbtn.SetActive(true);
		}

		if (PlayerPrefs.GetInt ("Controls") == 1) 
		{
			RCC_Settings.instance.useSteeringWheelForSteering = true;
			buttons.SetActive(true);
			steeringbtn.SetActive(false);
		}

		// The level arrays count from zero while levels start at 1, so level 3 reads element 2.
		// Level must be 1 or more, and each array needs an entry for it.
		startmain.position = levestart [PlayerPrefs.GetInt("Level") - 1].position;
		startmain.rotation = levestart [PlayerPrefs.GetInt("Level") - 1].rotation;

		endmain.position = levelend [PlayerPrefs.GetInt("Level") - 1].position;
		endmain.rotation = levelend [PlayerPrefs.GetInt("Level") - 1].rotation;

		Vehicle.transform.position = buspos [PlayerPrefs.GetInt("Level") - 1].position;
		Vehicle.transform.rotation = buspos [PlayerPrefs.GetInt("Level") - 1].rotation;

		passengersDropped=0;
		// The skip button is offered only below level 20, so the last level can't be skipped.
		if (PlayerPrefs.GetInt ("Level") < 20)
		{
			skipBtn.SetActive(true);	
		}
		else
		{
			skipBtn.SetActive(false);
		}
		// Loads levelTime, lifes and totalPassengers for the saved level before the first Update
		// counts the timer down.
		setLevelValues();
		// The earning holds this level's drops and tier only; Game Over banked the last level's.
		PlayerPrefs.SetInt("Earning", 0);
		earningText.text =" $ "+PlayerPrefs.GetInt("Earning")+ "";
	}

	// Update is called once per frame
	void Update ()
	{
		// Forces full volume every frame, whatever volume LevelSelection set from the "Sound"
		// preference.
		AudioListener.volume = 1;
		gameCalculation ();
		// Time.timeScale is global and survives a scene load, so it is restored before leaving.
		if(Input.GetKey(KeyCode.Escape)){
			Time.timeScale = 1;
			SceneManager.LoadScene ("Bus Selection");
		}

	}

	/// <summary>
	/// Saves Controls as 1, the same state Start restores for that value; BubttonsFun is the
	/// reverse and saves 0.
	/// </summary>
	public void SteeringFun()
	{
		RCC_Settings.instance.useSteeringWheelForSteering = true;
		buttons.SetActive(true);
		steeringbtn.SetActive(false);
		PlayerPrefs.SetInt("Controls",1);
	}

	public void BubttonsFun()
	{
		RCC_Settings.instance.useSteeringWheelForSteering = false;
		buttons.SetActive(false);
		steeringbtn.SetActive(true);
		PlayerPrefs.SetInt("Controls",0);
	}


	public void gameCalculation()
	{
		if (!isPause) {
			levelTime = levelTime - (Time.deltaTime );
			timeText.text = " " + (int)levelTime + " sec";
		// passengerTime counts down only while startposition is true.
		if (startposition) {
			passengerTime = passengerTime - (Time.deltaTime );
			}
		}
		// This adds the earning tier from the previous frame to the drops' earning, because the
		// tiers below are worked out after this check.
		if (endPosition) {
				PlayerPrefs.SetInt("Earning", PlayerPrefs.GetInt("Earning") + earning);
				// The time left is truncated when saved, so 87.6 becomes 87.
				PlayerPrefs.SetInt ("Time", (int)levelTime);
				PlayerPrefs.SetString("GameOver","LevelComplete");
				// The load takes effect after this frame, so the rest of the method still runs. If
				// levelTime is also below zero, the TimeUp branch writes last and its values win.
				Application.LoadLevel("Game Over");
		}
		if (numberOfPassengers==totalPassengers) {
		}
			
		if(numberOfPassengers != totalPassengers){
		}

		// Tiers by time left: above 150 s earns 150, above 50 up to 150 earns 100, and above 0 up
		// to 50 earns 75. With 120 s left the tier is 100. At exactly 0 no branch matches and
		// earning keeps its last value.
		if (  levelTime > 150) {
			earning = 150;
		}
		if (  levelTime > 50 && levelTime<=150) {
			earning = 100;
		}
		if (  levelTime > 0 && levelTime<=50) {
			earning = 75;
		}
		// Only a timer strictly below zero ends the level, and that clears this level's earning
		// and time.
		if (levelTime < 0) {
			PlayerPrefs.SetInt("Earning", 0);
			PlayerPrefs.SetInt ("Time", 0);
			PlayerPrefs.SetString("GameOver","TimeUp");
			Application.LoadLevel("Game Over");
		}
	}
	 

	/// <summary>
	/// Hands the passenger object's second child (index 1) to pickPassengers, so that child must
	/// exist.
	/// </summary>
	public void passengerPickFunction(Transform passenger)
	{
		pickPassengers (passenger.transform.GetChild (1));
	}
		
	public void pickPassengers(Transform Obj)
	{
		// Flags each direct child as ready to board; every child needs a PassengerEnterAI
		// component.
		for (int i = 0; i < Obj.transform.childCount; i++) 
		{
			Obj.transform.GetChild (i).transform.GetComponent <PassengerEnterAI>().isBusArrive = true;
		}
	}

	public void setArrayOfUnreachedPassengers()
	{
	}
	/// <summary>
	/// Waits two seconds of scaled time, then saves the drop count and loads Game Over as a
	/// completed level.
	/// </summary>
	IEnumerator waitFun()
	{
		 yield return new WaitForSeconds (2);
				PlayerPrefs.SetInt ("Passenger", passengersDropped);
		PlayerPrefs.SetString("GameOver","LevelComplete");
				Application.LoadLevel ("Game Over");
				StopCoroutine ("waitFun");
	}


	public void setArrayFalseExcept(Transform Obj)
	{
		// Compares by reference, so Obj stays visible only if it is the same Transform held in the
		// array.
		for (int i = 0; i < passengersArray.Length; i++) 
		{
			if (passengersArray [i] != Obj) {
				passengersArray [i].gameObject.SetActive (false);
			}
		}
	}

	public void setDestinationTrue(Transform Obj)
	{
		for (int i = 0; i < Obj.transform.childCount; i++) 
		{
			// Only direct children tagged PassengerEnd are shown; deeper descendants are not
			// searched.
			if (Obj.GetChild (i).tag == "PassengerEnd") {
				Obj.GetChild (i).gameObject.SetActive (true);
			}
		}
	}

	public void passengerDroped()
	{
		// Each drop adds a flat 100; the time tier is added only when the level ends.
		PlayerPrefs.SetInt("Earning", PlayerPrefs.GetInt("Earning") + 100);
		numberOfPassengers++;
		PlayerPrefs.SetInt ("Passenger", numberOfPassengers);
		earningText.text = " $ "+PlayerPrefs.GetInt("Earning")+ "";
		// The next passenger gets 80 seconds or the level time left, whichever is smaller. With
		// 65.3 s left it gets 65.3; with 120 s left it gets 80.
		if (levelTime > 80) {
			passengerTime = 80;
		} else {
			passengerTime = levelTime;
		}
		isTimeWarning = false;
		passengersDropped++;
	}

	public void passengerLost()
	{
		// Marks the vehicle's current passenger as reached through its RayCastScript, then
		// schedules WaitforLost for two seconds later.
		Vehicle.GetComponent <RayCastScript> ().passengerScript.isReached = true;
		setArrayOfUnreachedPassengers ();
		Invoke ("WaitforLost", 2f);
	}
     
    public void pauseFunction()
    {
        // A tiny scale rather than 0 almost stops time. isPause stays false, so gameCalculation
        // still runs, but deltaTime is near zero.
        Time.timeScale = 0.0001f;
        pauseMenu.SetActive(true);
    }
    
    public void resumeFunction()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }


	void setLevelValues()
	{
		// Level 1 gets 180 s and the others 200 s. Lives fall from 5 to 1 and passengers rise from
		// 2 to 5 as levels go up. Level 0 leaves totalPassengers unchanged, and levels above 20
		// change nothing.
		switch (PlayerPrefs.GetInt("Level"))
		{
		case 0:
			levelTime = 200f;
			lifes = 10;
			break;
		case 1:
			levelTime = 180f;
			lifes = 5;
			totalPassengers = 2;
			break;
		case 2:
			levelTime = 200f;
			lifes = 5;
			totalPassengers = 2;
			break;
		case 3:
			levelTime = 200f;
			lifes = 5;
			totalPassengers = 2;
			break;
		case 4:
			levelTime = 200f;
			lifes = 5;
			totalPassengers = 2;
			break;
		case 5:
			levelTime = 200f;
			lifes = 4;
			totalPassengers = 3;
			break;
		case 6:
			levelTime = 200f;
			lifes = 4;
			totalPassengers = 3;
			break;
		case 7:
			levelTime = 200f;
			lifes = 4;
			totalPassengers = 3;
			break;
		case 8:
			levelTime = 200f;
			lifes = 4;
			totalPassengers = 4;
			break;
		case 9:
			levelTime = 200f;
			lifes = 3;
			totalPassengers = 4;
			break;
		case 10:
			levelTime = 200f;
			lifes = 3;
			totalPassengers = 4;
			break;
		case 11:
			levelTime = 200f;
			lifes = 3;
			totalPassengers = 4;
			break;
		case 12:
			levelTime = 200f;
			lifes = 3;
			totalPassengers = 4;
			break;
		case 13:
			levelTime = 200f;
			lifes = 2;
			totalPassengers = 4;
			break;
		case 14:
			levelTime = 200f;
			lifes = 2;
			totalPassengers = 4;
			break;
		case 15:
			levelTime = 200f;
			lifes = 2;
			totalPassengers = 4;
			break;
		case 16:
			levelTime = 200f;
			lifes = 1;
			totalPassengers = 5;
			break;
		case 17:
			levelTime = 200f;
			lifes = 1;
			totalPassengers = 5;
			break;
		case 18:
			levelTime = 200f;
			lifes = 1;
			totalPassengers = 5;
			break;
		case 19:
			levelTime = 200f;
			lifes = 1;
			totalPassengers = 5;
			break;
		case 20:
			levelTime = 200f;
			lifes = 1;
			totalPassengers = 5;
			break;

		}
	}
	public void MainMenuFun()
	{
		Time.timeScale = 1;
		loading.SetActive (true);
		SceneManager.LoadScene ("Bus Selection");
	}
	public void RestartFun()
	{
		Time.timeScale = 1;
		loading.SetActive (true);
		// Both branches reload Level1, which reads the same saved Level, so the current level
		// restarts. Only when Purchasing isn't 1 is another ad loaded.
		if (PlayerPrefs.GetInt ("Purchasing") == 1) 
		{
			Application.LoadLevel ("Level1");
		} 
		else 
		{
			SceneManager.LoadScene ("Level1");
            AdsHandler.Instance.LoadAd();
        }
	}

	public void skipLevelButtonClick()
	{
		// isPause stops the level clock, and a timeScale of 0 halts deltaTime-driven motion while
		// the dialog and ad are up.
		isPause=true;
		Time.timeScale = 0f;
		SkipLevelDialog.SetActive(true);
        AdsHandler.Instance.ShowRewardedAd();
    }

	public void skipLevelyesButton()
	{
		// The dialog set timeScale to 0, so it is restored before Game Over loads with
		// LevelSkipped.
		Time.timeScale = 1f;
		PlayerPrefs.SetString("GameOver","LevelSkipped");
		Application.LoadLevel("Game Over");
	}

	public void skipLevelNoButton()
	{
		// Undoes skipLevelButtonClick's pause and also hides the pause menu through
		// resumeFunction.
		isPause = false;
		Time.timeScale = 1f;
		SkipLevelDialog.SetActive(false);
		resumeFunction();
	}
	void WaitforLost()
	{
		
	}
}
