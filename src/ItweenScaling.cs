using UnityEngine;

public class ItweenScaling : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Grows x and y to double size and back over 0.5 s each way, looping forever. z stays
		// unchanged.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", transform.localScale.x * 2,"y", transform.localScale.y *2,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong,"time",0.5f));
	}
	
	// Update is called once per frame
	void Update (){}
}
