using UnityEngine;

public class Passenger : MonoBehaviour
{
	public bool isReached = false;
	// Use this for initialization
	void Start ()
	{
		// HudCameraScript.passengerLost sets isReached to true. Start clears it for each new
		// instance.
		isReached = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
