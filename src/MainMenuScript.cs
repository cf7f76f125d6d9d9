using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
	public GameObject loading;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void PlayFun()
	{
		// The overlay is turned on first. LoadScene switches scenes only on a later frame, so the
		// overlay gets drawn.
		loading.SetActive (true);
		SceneManager.LoadScene ("Bus Selection");
	}

	public void MoreAppsFun()
	{
		Application.OpenURL ("");
	}
}
