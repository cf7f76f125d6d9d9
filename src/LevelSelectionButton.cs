using UnityEngine;

public class LevelSelectionButton : MonoBehaviour
{
	public GameObject maincamera;
	private LevelSelection levelSelectionObj;
	// Use this for initialization
	void Start ()
	{
		levelSelectionObj = maincamera.GetComponent<LevelSelection> ();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// The button's GameObject name must end in its level number, because LevelSelection.LoadLevel
	/// parses it.
	/// </summary>
	public void GetName()
	{
		levelSelectionObj.LoadLevel (gameObject.name);
	}
}
