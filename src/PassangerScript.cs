using UnityEngine;

public class PassangerScript : MonoBehaviour
{
	public bool animationPlay;
	// Use this for initialization
	void Start ()
	{

		// The object must have an Animation with a clip named "Walk Animation". That clip plays at
		// three times normal speed.
		GetComponent<Animation> ()["Walk Animation"].speed = 3;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (animationPlay) {
			transform.GetComponent <Animation>().Play ("Walk Animation");
		}
	}
}
