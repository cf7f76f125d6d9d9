/*
 * Makes a passenger walk toward the object tagged with targetTagName while the bus is parked. Once
 * it reaches that object, it joins the Player object and hides itself. If it touches anything
 * tagged "mankill", the run is reset and the Game Over scene loads.
 */
using UnityEngine;

public class PassengerEnterAI : MonoBehaviour {
	public float speed;
	public string targetTagName;
	public bool isBusArrive;
	private Transform target;
	public ParticleSystem bloodEffect;
	// Use this for initialization
	void Start () {
		
		speed=1.2f;
		// The target is looked up once here, so it must already exist with this tag.
		target=GameObject.FindGameObjectWithTag(targetTagName).transform;
		isBusArrive=false;
		transform.GetChild(0).transform.GetComponent<Animation> () ["Walk"].speed = 1.3f;

	}
	
	// Update is called once per frame
	void Update () {
		if(RayCastScript.isBusParked){
							transform.GetChild(0).transform.GetComponent<Animation> ().Play ("Walk");
							var toRotation=Quaternion.LookRotation(target.position - transform.position);
							// A factor of deltaTime*6 turns the passenger about a tenth of the
							// remaining angle per frame at 60 fps.
							transform.rotation=Quaternion.Slerp(transform.rotation,toRotation,Time.deltaTime*6);
							transform.Translate(0,0,Time.deltaTime*speed);
		}
	}
	
		void OnCollisionEnter (Collision other) {
			if(other.gameObject.transform.tag=="mankill"){
					PlayerPrefs.SetInt("Earning",0);
					PlayerPrefs.SetInt("Time",0);
					PlayerPrefs.SetString("GameOver","GameOver");
					Application.LoadLevel("Game Over");
			}
		}
	
		void OnTriggerEnter (Collider other) {
	 		
	 		if(other.GetComponent<Collider>().transform==target.transform){
	 			// It is parented under Player before being deactivated, so it stays attached to
	 			// that object while hidden.
	 			gameObject.transform.parent=GameObject.FindGameObjectWithTag("Player").transform;
	 			gameObject.SetActive(false);
	 		}
			if(other.gameObject.transform.tag=="mankill"){
					PlayerPrefs.SetInt("Earning",0);
					PlayerPrefs.SetInt("Time",0);
					PlayerPrefs.SetString("GameOver","GameOver");
					Application.LoadLevel("Game Over");
			}
		}

}
