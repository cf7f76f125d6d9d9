/*
 * Runs the vehicle-selection screen, where the player browses vehicles, buys locked ones with
 * saved earnings, picks graphics quality and moves on to level selection. PlayerPrefs holds all
 * the shared state: "TotalEarning" cash, "VehicleN" ownership flags, "quality", and the chosen
 * "Vehicle" number. Each frame, Update re-reads that state to refresh the cash label, the arrow
 * buttons and the lock flag, and eases this object toward the selected vehicle. The arrow buttons
 * change activeObjectIdx and show only that vehicle and its spec panel. Buying goes BuyFun, then
 * showDialogs, then UnlockYesFun, then unlockFunction, and NextBtnFun leaves the screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class CarChange : MonoBehaviour {
	
	public GameObject lockeddialouge;

	/// <summary>
	/// The three images mark the selected quality, and exactly one of them is active after Start or
	/// any Quality method.
	/// </summary>
	public GameObject lowimage;
	public GameObject mediumimage;
	public GameObject highimage;
	
	
	public GameObject settingpannel;
	private GameObject[] objects;
	private GameObject activeObject;
	private Camera mainCamera;
	/// <summary>
	/// Recomputed every frame by setLocks; BuyFun and NextBtnFun both act on it.
	/// </summary>
	private bool isLocked;
	public Text totalEarningTxt;
	public Vector3 cameraOffset;
    public GameObject lockedImage;
    /// <summary>
    /// Index into both vehicleList and Car_Specs; index i is vehicle number i+1 in the "VehicleN"
    /// keys and in the saved "Vehicle" value.
    /// </summary>
    public int activeObjectIdx;
	
	public GameObject rightButton;
	public GameObject leftButton;
    public GameObject[] vehicleList;
    public int Vehicle2Price;
    public int Vehicle3Price;
    public int Vehicle4Price;
    public GameObject unlockDialog;
    public GameObject insuficientCash;
    /// <summary>
    /// Indexed in parallel with vehicleList, so it needs at least as many entries, or the show/hide
    /// loops throw.
    /// </summary>
    public Transform[] Car_Specs;
	public GameObject buyBtn;
	public GameObject loading;
	
	private bool selectScreen = true;
	
	private void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		mainCamera   = Camera.main;		
	}
	
	public void ChangeSettings(int i){
	}

	void Start()
	{
		// GetInt returns 0 for a missing key, so the panel opens on first launch only; the flag is
		// then set to 1.
		if(PlayerPrefs.GetInt("settingpannel")==0)
		{
			settingpannel.SetActive(true);
			PlayerPrefs.SetInt("settingpannel",1);
		}
		
		// A missing "quality" key reads as 0, which means high; the mapping 0/1/2 to levels 6/3/2
		// matches the Quality methods.
		if(PlayerPrefs.GetInt("quality")==0)
		{
			highimage.SetActive(true);
			lowimage.SetActive(false);
			mediumimage.SetActive(false);
			QualitySettings.SetQualityLevel(6);
		}
		if(PlayerPrefs.GetInt("quality")==1)
		{
			mediumimage.SetActive(true);
			lowimage.SetActive(false);
			highimage.SetActive(false);
			QualitySettings.SetQualityLevel(3);
		}
		if(PlayerPrefs.GetInt("quality")==2)
		{
			lowimage.SetActive(true);
			mediumimage.SetActive(false);
			highimage.SetActive(false);
			QualitySettings.SetQualityLevel(2);
		}


		isLocked = false;
		totalEarningTxt.text = " $ "+PlayerPrefs.GetInt("TotalEarning")+"";
		// Marks the first vehicle as owned, so the index 0 branch in setLocks does not lock it.
		PlayerPrefs.SetInt("Vehicle1",1);
		GoogleAnalytics.instance.LogScreen ("Bus Selection");
	}
	
	void Update()
	{
		// Refreshed every frame so the label shows the reduced cash right after a purchase.
		totalEarningTxt.text = " $ "+PlayerPrefs.GetInt("TotalEarning")+"";
        
        setLeftRightButtons(activeObjectIdx, 0, vehicleList.Length - 1);
		setLocks();


        // The target is 15 units behind the vehicle along this object's forward axis, plus
        // cameraOffset; at 60 fps the factor 5*deltaTime moves it about 8% of the remaining
        // distance per frame.
        transform.position = Vector3.Lerp(transform.position, vehicleList[activeObjectIdx].transform.position + (-transform.forward * 15) + cameraOffset, Time.deltaTime * 5);
        transform.rotation = vehicleList[activeObjectIdx].transform.rotation;

       

        if (Input.GetKey (KeyCode.Escape))
		{
			Application.Quit();
		}
      
    }

	//left button function
	public void LeftFun()
	{
        // Stepping left of 0 wraps to the last index, for example 0 to 3 with four vehicles.
        activeObjectIdx--;
        if (activeObjectIdx < 0)
        {
            activeObjectIdx = vehicleList.Length - 1;
        }
        // Hides every vehicle and spec panel first, so only the selected pair stays visible.
        setAllGameObjectFalse(vehicleList);
        setGameObjectActive(vehicleList, activeObjectIdx);

        
    }
	
	//Right Button function
	public void RightFun()
	{
        activeObjectIdx++;
        if (activeObjectIdx >= vehicleList.Length)
        {
            activeObjectIdx = 0;
        }
        setAllGameObjectFalse(vehicleList);
        setGameObjectActive(vehicleList, activeObjectIdx);

		
	}

	
	/// <summary>
	/// With a single vehicle, min equals max and the last branch wins, leaving only the left button
	/// shown.
	/// </summary>
	private void setLeftRightButtons(int number, int min, int max)
    {
        if (number != min && number != max)
        {
            rightButton.SetActive(true);
            leftButton.SetActive(true);
        }
        if (number == min)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(true);
        }
        if (number == max)
        {
            rightButton.SetActive(false);
            leftButton.SetActive(true);
        }
    }
 
	/// <summary>
	/// Offers the unlock dialog only when cash is strictly above the price and the vehicle is
	/// unowned; with 500 cash and a price of 500, or on any other index, the insufficient-cash
	/// dialog opens instead.
	/// </summary>
	private void showDialogs()
    {
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("TotalEarning") > Vehicle2Price && PlayerPrefs.GetInt("Vehicle2") == 0)
        {
            unlockDialog.SetActive(true);
        }
        else if (activeObjectIdx == 2 && PlayerPrefs.GetInt("TotalEarning") > Vehicle3Price && PlayerPrefs.GetInt("Vehicle3") == 0)
        {
            unlockDialog.SetActive(true);
        }
        else if (activeObjectIdx == 3 && PlayerPrefs.GetInt("TotalEarning") > Vehicle4Price && PlayerPrefs.GetInt("Vehicle4") == 0)
        {
            unlockDialog.SetActive(true);
        }
        else
        {
            insuficientCash.SetActive(true);
        }  
    }

	/// <summary>
	/// Deducts the price and sets the ownership flag for indices 1 and 2 only. The isLocked set
	/// here is recalculated by setLocks on the next frame, where the new flag makes it false.
	/// </summary>
	private void unlockFunction()
    {
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("TotalEarning")>= Vehicle2Price)
        {
			PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle2Price);
            PlayerPrefs.SetInt("Vehicle2", 1);
			buyBtn.GetComponent<Image>().color = new Color(1, 1,1, 0.5f);
			lockedImage.SetActive(false);
			buyBtn.SetActive(false);
            isLocked = true;
        }
        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price)
        {
			PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle3Price);
			buyBtn.GetComponent<Image>().color = new Color(1,1,1, 0.5f);	
			buyBtn.SetActive(false);
			lockedImage.SetActive(false);
           	PlayerPrefs.SetInt("Vehicle3", 1);
			isLocked = true;
        }
    }

	/// <summary>
	/// Starts from the unlocked state and then re-locks from the ownership flags; indices other
	/// than 0 to 2 always come out unlocked.
	/// </summary>
	private void setLocks()
	{
       	buyBtn.SetActive(false);
		lockedImage.SetActive(false);
		buyBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
		isLocked = false;

        if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1") == 0)
        {
            buyBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            buyBtn.SetActive(true);
            isLocked = true;
        }
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
        {
            buyBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            lockedImage.SetActive(true);
            buyBtn.SetActive(true);
            isLocked = true;
        }
        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
        {
            buyBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            lockedImage.SetActive(true);
            buyBtn.SetActive(true);
            isLocked = true;
        }
    }
    
	private void setAllGameObjectFalse(GameObject[] mlist)
    {

        for (int i = 0; i < mlist.Length; i++)
        {
            mlist[i].gameObject.SetActive(false);
            Car_Specs[i].gameObject.SetActive(false);
        }
    }

    private void setGameObjectActive(GameObject[] mlist, int n)
    {
        Car_Specs[n].gameObject.SetActive(true);
        mlist[n].gameObject.SetActive(true);
    }
	
	
	
	//Back button funciton
	public void BackButtonFun()
	{
		
		SceneManager.LoadScene("Main Menu");
	}
	
	public void CashOKBtnFun()
	{
		insuficientCash.SetActive(false);
	}
	public void buslockfun()
	{
		lockeddialouge.SetActive(false);
	}
	
	/// <summary>
	/// Acts only when setLocks found the current vehicle unowned.
	/// </summary>
	public void BuyFun()
    {
        
        if (isLocked)
        {
            showDialogs();
        }
    }

	
	public void UnlockYesFun()
	{
        unlockFunction();
		unlockDialog.SetActive (false);
	}
	public void UnlockNoBtn()
	{
		unlockDialog.SetActive (false);
	}

	
	public void NextBtnFun()
	{
		if (isLocked) {
		
			lockeddialouge.SetActive (true);
			
		}
		if(!isLocked)
		{
			loading.SetActive(true);
			// Stored as a 1-based vehicle number.
			PlayerPrefs.SetInt("Vehicle", activeObjectIdx+1);
			// When "Purchasing" is 1, the scene loads at once; otherwise it loads after the delay
			// and an ad request.
			if(PlayerPrefs.GetInt("Purchasing")==1)
			{
				SceneManager.LoadScene("Level Selection");
			}
			else
			{
				StartCoroutine(wait());
			}
		}
	}
	/// <summary>
	/// Waits 2 seconds with the loading panel showing, requests an ad, then loads level selection.
	/// </summary>
	IEnumerator wait()
	{
		yield return new WaitForSeconds(2);
		AdsHandler.Instance.LoadAd();
		SceneManager.LoadScene("Level Selection");
		StopCoroutine (wait());
	}
	
	

	//Quality Functions
	
	public void QualityHigh()
	{
		// Persisted so that Start restores this choice on the next visit.
		PlayerPrefs.SetInt("quality",0);
		highimage.SetActive(true);
		lowimage.SetActive(false);
		mediumimage.SetActive(false);
		QualitySettings.SetQualityLevel(6);
	}
	public void QualityMedium()
	{
		PlayerPrefs.SetInt("quality",1);
		mediumimage.SetActive(true);
		lowimage.SetActive(false);
		highimage.SetActive(false);
		QualitySettings.SetQualityLevel(3);
	}
	public void QualityLow()
	{
		PlayerPrefs.SetInt("quality",2);
		lowimage.SetActive(true);
		mediumimage.SetActive(false);
		highimage.SetActive(false);
		QualitySettings.SetQualityLevel(2);
	}
	public void settingButton()
	{
		settingpannel.SetActive(true);
	}
	public void settingcross()
	{
		settingpannel.SetActive(false);
	}
	
}
