/*
 * While inside a Wall-tagged trigger, pushes rb toward world left each physics step and prints its
 * speed.
 */
using UnityEngine;

public class wallForce : MonoBehaviour {
	public Rigidbody rb;

	void Start () {
	
	}

	void OnTriggerStay (Collider other) {
		if (other.tag == "Wall") {
			rb.AddForceAtPosition (Vector3.left * 20000, rb.transform.position + new Vector3 (0, 0, 1.5f)); 
			print (rb.velocity.magnitude);

		}
	}
}
