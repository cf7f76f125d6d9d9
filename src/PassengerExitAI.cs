/*
 * Walks a passenger toward the object tagged targetTagName once RayCastScript.isBusParked is true,
 * and removes it when it touches an "Enterdoor" trigger. Start runs after Awake, so its speed of 2
 * is the one that applies.
 */
using UnityEngine;

public class PassengerExitAI : MonoBehaviour 
{
    public float speed;
    public string targetTagName;
    public bool isBusArrive;
    public ParticleSystem bloodEffect;

    Transform target;

    void Awake()
    {
        speed = 1;
        // targetTagName must already be set here, since Unity returns null when no object carries
        // the tag.
        target = GameObject.FindGameObjectWithTag(targetTagName).transform;
        isBusArrive = false;

        transform.GetChild(0).transform.GetComponent<Animation>()["Walk"].speed = 1.5f;

    }


    // Use this for initialization
    void Start ()
    {
        speed = 2;
        target = GameObject.FindGameObjectWithTag(targetTagName).transform;
        isBusArrive = false;

        transform.GetChild(0).transform.GetComponent<Animation>()["Walk"].speed = 1.5f;
    }
	
	// Update is called once per frame
	void Update ()
    {


        if(RayCastScript.isBusParked == true)
        {
            transform.GetChild(0).transform.GetComponent<Animation>().Play("Walk");

            Quaternion toRotation = Quaternion.LookRotation(target.position - transform.position);
            // Each frame turns part of the way toward the target instead of snapping to it.
            transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * 6.0F);
            // Translate works in local space, so the passenger moves along the way it faces.
            transform.Translate(0, 0, Time.deltaTime * speed);





        }



    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Enterdoor")
        {
            
            Destroy(gameObject, 0.3f);
            // Deactivating hides the passenger at once; Destroy removes it 0.3 seconds later.
            transform.gameObject.SetActive(false);
            
       


        }
    }



}
