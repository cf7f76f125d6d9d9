/*
 * Drives the level picker. Each frame it reads "UnlockedLevel", raising 0 to 1, and brightens that
 * many level buttons. It also applies any unlock flagged by "unlockLevelAad". A level button
 * passes its object name to LoadLevel, which takes the number from the end of the name and, if
 * that level is unlocked, saves it as "Level" and opens "Level1".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
	public int levelNum = 1;
	public Button[] levelButton;
	public GameObject loading;
	private int unlockLevelNum;
	public AudioClip click;
	public Animator levelIsLockedDialogAnimator;
	public GameObject skipDlg;
	public GameObject inSufficientCashDlg;

	// Use this for initialization
	void Start ()
	{
		GoogleAnalytics.instance.LogScreen ("Level Selection"); 
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			AudioListener.volume=1;
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.volume=0;
		}
		unlockLevels(unlockLevelNum);

		
	}
	void playClickSound()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(click);
	}

	// Update is called once per frame
	void Update () {
		// A pending unlock from YesFun raises UnlockedLevel by one and clears the flag, so the
		// same check later in this frame finds it cleared.
		if(PlayerPrefs.GetInt("unlockLevelAad")==1) 
		{
			PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
			PlayerPrefs.SetInt("unlockLevelAad", 0);
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			if (!Input.GetKey(KeyCode.Home) && !Input.GetKey(KeyCode.Escape) && Input.GetKey(KeyCode.Menu))
			{
			}
		}

		if(PlayerPrefs.GetInt("UnlockedLevel") == 0)
		{
			PlayerPrefs.SetInt("UnlockedLevel", 1);
			unlockLevelNum =  PlayerPrefs.GetInt("UnlockedLevel");
		}
		else
		{
			unlockLevelNum =  PlayerPrefs.GetInt("UnlockedLevel");
		}
		unlockLevels(unlockLevelNum);
		if (PlayerPrefs.GetInt ("unlockLevelAad") == 1) {
			PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
			PlayerPrefs.SetInt ("unlockLevelAad", 0);
		}
		if(Input.GetKey(KeyCode.Escape)){
			SceneManager.LoadScene ("Bus Selection");
		}
	}

	public void nextButtonFunction()
	{
		playClickSound();
		Debug.Log("unlocked Level No = " + unlockLevelNum +" LevelNum = "+levelNum);
		// Locked levels only play the click sound; with 3 unlocked, level 4 does nothing more.
		if (unlockLevelNum >= levelNum) {
			loading.SetActive (true);
			PlayerPrefs.SetInt ("Level", levelNum);
			SceneManager.LoadScene ("Level1");

		}
	}

	public void unlockLevels(int num)
	{
		// Brightens buttons 1 to num, and never goes past the array's length; with num 3, only the
		// first three change.
		for (int i = 0; i < num && i < levelButton.Length; i++) 
		{
			levelButton[i].GetComponent <Image> ().color = new Color(10f, 10f, 10f, 10f);
		}

	}
	void setLevelDefault()
	{
		for (int i = 0; i < levelButton.Length; i++) 
		{
			int n = i + 1;
		}
	}

	public void LoadLevel(string levelName)
	{
		Debug.Log("Level name"+ levelName);
		string levelNumberText;
		// Names longer than six characters use their last two characters, shorter ones their last
		// one. "Level12" gives 12 and "Level5" gives 5. int.Parse throws if those characters
		// aren't digits.
		if(levelName.Length>6)
		{
			levelNumberText = string.Empty + levelName[levelName.Length-2]+levelName[levelName.Length-1];
		}
		else
		{
			levelNumberText = string.Empty + levelName[levelName.Length-1];
		}

		levelNum = int.Parse( levelNumberText);
		Debug.Log ("Level Number "+levelNum+" is Clicked ");

		nextButtonFunction ();

	}

	public void BackButton()
	{
		playClickSound();
		SceneManager.LoadScene ("Bus Selection");

	}

	public void YesFun()
	{
		PlayerPrefs.SetInt ("unlockLevelAad", 1);
		skipDlg.SetActive(false);
	}

	public void ShowSkipDlg()
	{
		skipDlg.SetActive(true);
	}

	public void MoreAppsFun()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=ExampleStudio&hl=en");
	}

	public void RateUsFun()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.commercialcoachbussim");
	}
}
