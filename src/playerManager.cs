/*
 * Sets up the player's car and adjusts it during the race. Awake registers the transform with
 * gameControl, caches components and turns off damage when the option is off. Start sets the base
 * tire friction and, outside single races, scales brakes, friction and top speed by the tuning
 * values. Each physics step turns the camera when reversing and stops roll spin. Wall contact adds
 * aero drag.
 */
using UnityEngine;
using EVP;

public class playerManager : MonoBehaviour {

	public Statistics stats;
	public Rigidbody rb;
	public VehicleController vc;
	public int qClass;
	PlayerControl pc;
	camFollow camScript;
	public float TireFrictionBonus;

	void Awake () {
		gameControl.Instance.playerPos = transform;
		rb = GetComponent<Rigidbody> ();
		vc = GetComponent<VehicleController> ();
		pc = GetComponent<PlayerControl> ();
		stats = GetComponent<Statistics> ();
		
		if(PlayerData.persistentData && !PlayerData.persistentData.optDmg)
			transform.gameObject.GetComponent<VehicleDamage>().enabled = false;
	}

	void Start () {
		vc.tireFriction = 1.65f+TireFrictionBonus;
		
		camScript = GameObject.Find("Main Camera").GetComponent<camFollow>();
		
		if(PlayerData.persistentData && !PlayerData.persistentData.IsSingleRace){
			// Tuning values act as percentages. With a bonus of 0 and tuHandle 80, friction
			// becomes 1.65 * 80 / 100 = 1.32. A value of 0 makes the result 0.
			vc.maxBrakeForce = (vc.maxBrakeForce * PlayerData.persistentData.tuBrakes) / 100;
			vc.tireFriction = (vc.tireFriction * PlayerData.persistentData.tuHandle) / 100;
			vc.maxSpeedForward = (vc.maxSpeedForward * PlayerData.persistentData.tuPower) / 100;
		}

	}

	void FixedUpdate () {

		if(vc.speed < -1f){
			camScript.adjust = 180;
		}else{
			camScript.adjust = 0;
		}

		// Roll rate beyond ±1 is set to zero rather than limited to 1.
		if (rb.angularVelocity.z > 1f || rb.angularVelocity.z < -1f) {
			Vector3 newVel = rb.angularVelocity;
			newVel.z = 0;
			rb.angularVelocity = newVel;
		}



	}

	void posCheck () {
		
		gameControl.Instance.playerRank = stats.rank;

	}


	public void finishProcedure () {

		vc.maxSpeedForward = vc.maxSpeedForward/2f;

	}

	void OnCollisionStay (Collision collisionInfo) {
		if(collisionInfo.transform.tag == "Wall"){
			vc.aeroDrag = 40;
		}
		
	
	}

	void OnCollisionExit (Collision collisionInfo) {
		if(collisionInfo.transform.tag == "Wall"){
			vc.aeroDrag = 0;
		}
	}


}
