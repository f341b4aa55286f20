/*
 * Makes a pickup rise as a physics body and destroys it above y 10. When it touches the Player it
 * applies its effect by type, which is set from code.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

	[HideInInspector]
	public string type;

	public int speed=1000;
	Rigidbody rb;
	Vector3 dir;

	// Use this for initialization
	void Start () {
		rb=GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	void FixedUpdate () {
		if(transform.position.y > 10){
			Destroy(gameObject);
			return;
		}
		// Pushes the velocity toward the target. Dividing by timeScale cancels slow motion's
		// smaller fixed step, so the target stays steady, for example 0.02 × 1000 = 20 units per
		// second.
		rb.AddRelativeForce((Vector3.up * Time.fixedDeltaTime/Time.timeScale * speed) - rb.velocity, ForceMode.Acceleration);
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag=="Player" && type=="shield"){
			PlayerController.instance.Shield(true);
			other.gameObject.transform.Find("GFX").gameObject.transform.Find("body").transform.Find("glow").gameObject.SetActive(true);
			Destroy(gameObject);
		}

		if(other.tag=="Player" && type=="slowmotion"){
			Main.instance.SlowMotion();
			Destroy(gameObject);
		}
	}
}
