using UnityEngine;

public class camFollow : MonoBehaviour {

    // Target

    public Transform target;
    public Transform camPos1;

    // Camera position

    private int camPos;

    // Distance between camera and darget

    public float distance = 10.0f;

    // Height of the camera above the target

    public float height = 5.0f;

    // Adjusting factor

    public float adjust;

    // Temporary position

    private Vector3 temp;

    // Dampening values

    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    void Start () {

        camPos = 1;

        // camPos starts at 1 and is switched at once, so the first view is mode 2 (distance 10,
        // height 3).
        switchCam();

    }
	
	/// <summary>
	/// Runs after all Update calls, so the camera uses the target's position for this frame.
	/// </summary>
	void LateUpdate() {

        if (camPos == 1) {

            updateFollow();
        
        } else if (camPos == 2) {
         
            updateFollow();

        } else if (camPos == 3) {

            updateDash();
        }
    
    }

    /// <summary>
    /// Cycles 1 → 2 → 3 → 1. Modes 1 and 2 follow at different distances and heights. Mode 3 is the
    /// dash view and keeps the previous distance and height.
    /// </summary>
    public void switchCam () {
      
        if (camPos == 1) {

            camPos = 2;
            GetComponent<Camera>().fieldOfView = 60.0f;
            distance = 10.0f;
            height = 3.0f;

        } else if (camPos == 2) {

            camPos = 3;
            GetComponent<Camera>().fieldOfView = 60.0f;

        } else if (camPos == 3) {

            camPos = 1;
            GetComponent<Camera>().fieldOfView = 60.0f;
            distance = 6.0f;
            height = 1.5f;
        
        }
            

    }
  
    void updateDash () {

        // Looked up by name only once. If no object named camPos1 exists, Find returns null and
        // .transform throws.
        if (!camPos1) {

            camPos1 = GameObject.Find("camPos1").transform;
    
        }
        
        // Set the cameras position to camera target
        transform.position = camPos1.transform.position;

        // Match cameras rotation with target
        transform.rotation = camPos1.transform.rotation;
    
    }

    void updateFollow () {

        // Same lazy lookup; a scene without "camTarget" throws here.
        if (!target) {
            
            target = GameObject.Find("camTarget").transform;

        }

        // Variables for holding camera position and target y values and applying adjust
        float wantedRotationAngle = target.eulerAngles.y + adjust;
        float wantedHeight = target.position.y + height;

        // Variables for holding camera angle and y position
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Lerp to current based on time (smooths)
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Change height with time and damping
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set cameras position to the target
        transform.position = target.position;

        // Move back a certain distance
        transform.position -= currentRotation * Vector3.forward * distance;

        // Update cameras y position
        temp = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.position = temp;

        // Force the cameras to look at the target
        transform.LookAt(target);
    
    }

}
