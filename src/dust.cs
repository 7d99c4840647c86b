/*
 * Plays the dust particles while the rigidbody moves faster than 2 units per second. The speed is
 * checked every 1.5 seconds after a 2-second delay. The object destroys itself only when saved
 * options exist and have dust turned off.
 */
using UnityEngine;

public class dust : MonoBehaviour {

    public ParticleSystem DustParticles;
    public Rigidbody DustBody;

    void OnEnable() {

        if (PlayerData.persistentData && !PlayerData.persistentData.optDust) {

            Destroy(this.gameObject);
        }
    }

	void Start () {
        InvokeRepeating("handleDust", 2.0f, 1.5f);
        gameObject.GetComponent<ParticleSystemRenderer>().material = gameControl.Instance.DustMaterial;
    }
	
	void FixedUpdate () {

    }

    void handleDust() {
        if (DustBody.velocity.magnitude > 2.0f) {
            DustParticles.Play();
        }
        else {
            DustParticles.Stop();
        }
    }
}
