/*
 * Casts a ray downward from the bus every frame to detect pick-up and drop-off markers. While the
 * bus stays over a marker, a progress image fills, and when full the bus takes the passengers or
 * releases them. The static isBusParked flag is what lets PassengerEnterAI walk passengers toward
 * the bus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RayCastScript : MonoBehaviour
{

		private RaycastHit hit;
		private Ray myRay;
		public static bool isBusParked;
		public GameObject tempDropPassenger;
		public GameObject hudCameraObj;
		public GameObject backDoor;
		public GameObject[] passengerobj;
		public HudCameraScript hudScript;
		[HideInInspector]
		public Transform tempPassenger;
		[HideInInspector]
		public Passenger
				passengerScript;
		public GameObject picdone;
		public GameObject dropdoneImage;

		// Use this for initialization
		void Start ()
		{
				isBusParked = false;
				passengerobj = GameObject.FindGameObjectsWithTag ("Passenger");
				hudCameraObj = GameObject.Find ("Game Manager");
				hudScript = (HudCameraScript)hudCameraObj.GetComponent ("HudCameraScript");
		}

		// Update is called once per frame
		void Update ()
		{
				rayCastFunction ();
		}

		public void rayCastFunction ()
		{
				Vector3 up = transform.TransformDirection (Vector3.up);
				// Only the first collider below the bus, along its local down axis, is examined.
				if (Physics.Raycast (transform.position, -up, out hit)) {
						if (hit.collider.gameObject.tag == "PassengerStart") {
								hudScript.endpos.SetActive (true);
								bl_MiniMapItem.Target = GameObject.FindGameObjectWithTag ("PassengerEnd").transform;
								GetComponent<Rigidbody> ().isKinematic = true;
								picdone.SetActive (true);
								// fillAmount is clamped to 1, so after 34 frames (34 × 0.03 =
								// 1.02) it reads exactly 1 and the check below passes.
								picdone.transform.GetChild (0).GetComponent<Image> ().fillAmount += 0.03f;
								if (picdone.transform.GetChild (0).GetComponent<Image> ().fillAmount == 1) {
										picdone.SetActive (false);
										isBusParked = true;
										this.transform.GetChild (1).gameObject.SetActive (false);
										hudScript.startposition = true;
										// The marker's parent is stored before the marker is
										// deactivated.
										tempPassenger = hit.collider.transform.parent;
										hit.collider.gameObject.SetActive (false);
										transform.GetComponent<Animation> ().Play ("Passenger Pick");
										
										// The fill is reset so the next stop starts from empty.
										picdone.transform.GetChild (0).GetComponent<Image> ().fillAmount = 0;
								}
						}
			
						if (hit.collider.gameObject.tag == "PassengerEnd") {
								transform.GetChild (0).gameObject.SetActive (false);
								GetComponent<Rigidbody> ().isKinematic = true;
								// All PassengerEnterAI components are disabled here, so setting
								// isBusParked below does not make anyone walk.
								foreach (GameObject passenger in passengerobj) {
										passenger.GetComponent<PassengerEnterAI> ().enabled = false;
								}
								dropdoneImage.SetActive (true);
								dropdoneImage.transform.GetChild (0).GetComponent<Image> ().fillAmount += 0.03f;
								if (dropdoneImage.transform.GetChild (0).GetComponent<Image> ().fillAmount == 1) {
										dropdoneImage.SetActive (false);
										isBusParked = true;
										hit.collider.gameObject.SetActive (false);
										transform.GetComponent<Animation> ().Play ("Passenger Drop");

										StartCoroutine (wait ());
										StartCoroutine (waitforpeople ());
										dropdoneImage.transform.GetChild (0).GetComponent<Image> ().fillAmount = 0;
								}
						}
				}
		}

		public void pickDone ()
		{
				// Clearing the flag stops passengers from walking and lets the bus's physics move
				// it again.
				isBusParked = false;
				GetComponent<Rigidbody> ().isKinematic = false;
		}

		public void dropDone ()
		{
				GetComponent<Rigidbody> ().isKinematic = true;
		}

		IEnumerator wait ()
		{
		
				yield return new WaitForSeconds (5);
				// Runs five seconds after the drop completes.
				hudScript.endPosition = true;
				StopCoroutine (wait ());
		
		}

		void OnCollisionEnter (Collision other)
		{
				if (other.collider.tag == "Passengers") {
			
				}
		}
	
		void OnTriggerStay (Collider other)
		{
		}

		IEnumerator waitforpeople ()
		{
				var i = 0;
				// One passenger is released every 1.5 seconds, so four passengers take 6 seconds.
				// Each one is unparented, turned, and handed to PassengerExitAI.
				while (i < passengerobj.Length) {
						passengerobj [i].SetActive (true);
			passengerobj[i].transform.parent=null;
			// LookRotation of (-90,0,0) points the passenger along world negative x.
			passengerobj[i].transform.rotation=Quaternion.LookRotation(new Vector3(-90,0,0));
			passengerobj[i].GetComponent<PassengerExitAI>().enabled=true;
						yield return new WaitForSeconds (1.5f);
						i++;
				}
				StopCoroutine (waitforpeople ());
		
		}
}
