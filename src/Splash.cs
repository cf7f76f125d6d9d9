/*
 * Waits 3.5 seconds after start, then loads the Bus Selection scene.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Invoke ("loadMainMenu", 3.5f); 
	}

	public void loadMainMenu()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Bus Selection");
	}
}
