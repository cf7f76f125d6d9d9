using UnityEngine;

    public class SmoothFollowCSharp : MonoBehaviour {
     
        public Transform target;
        public float distance = 6.0f;
        public float height = 1.5f;
        public float heightDamping = 2.0f;
        public float rotationDamping = 3.0f;
        public GameObject tempObj;
     
        // Place the script in the Camera-Control group in the component menu
        [AddComponentMenu("Camera-Control/Smooth Follow")]

        void Start () {

        }
     
        /// <summary>
        /// LateUpdate runs after the vehicle has moved this frame, which keeps the camera from
        /// lagging a frame behind.
        /// </summary>
        void LateUpdate () {
    	 // The Player tag is looked up every frame, so the camera follows whichever vehicle is
    	 // active. With none found, the camera stays where it is.
    	 tempObj = GameObject.FindGameObjectWithTag ("Player");

    	 target = tempObj != null ? tempObj.transform : null;

            // Early out if we don't have a target
            if (!target)
                return;

            // Calculate the current rotation angles
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;
     
            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;
     
            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
     
            // Damp the height
            currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
     
            // Convert the angle into a rotation
            Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
     
            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // The camera is placed distance behind the damped heading, not the target's current
            // one, so turns swing round gradually.
            transform.position -= currentRotation * Vector3.forward * distance;
     
            // Set the height of the camera
            transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
     
            // Always look at the target
            transform.LookAt (target);
        }
}
