/*
 * Moves the player sideways from a touch or mouse drag, with momentum that decays to a small
 * steady drift. It turns the sprite to face the motion and clamps x inside the screen. Powerup
 * sets the shield flag, and Main reads it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	Vector2 deltaPos;
	private float speed = 1f;
	private Vector2 oldMousePos = Vector2.zero;
    private Vector2 mouseDelta = Vector2.zero;
	float dragLimit=5f;
	bool moved=true;

	float damping=1;

	public bool _shield = false;

	public static PlayerController instance;

	// Awake is called before Start
	void Awake(){
		instance=this;
	}

	// Use this for initialization
	void Start () {
		// Half the visible width minus 0.5, so the body stays on screen.
		dragLimit = ((Camera.main.aspect*Camera.main.orthographicSize)-0.5f);
		// Primes oldMousePos so the first frame's delta is not measured from zero.
		updateMouseDelta();
	}

	void updateMouseDelta()
        {
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseDelta = mousePos - (Vector3)oldMousePos;

            oldMousePos = mousePos;
        }
	// Update is called once per frame
	void Update () {
		updateMouseDelta();
		// && binds tighter than ||, so each input is checked with its own nonzero delta.
		if(Input.touchCount>0 && Input.GetTouch(0).deltaPosition != Vector2.zero ||
		Input.GetMouseButton(0) && mouseDelta != Vector2.zero){
			moved=true;
			// The touch delta is converted by subtracting the world point of the screen origin,
			// which removes the camera offset from the result.
			deltaPos = Input.touchCount>0? (Vector2)(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).deltaPosition)-Camera.main.ScreenToWorldPoint(Vector3.zero)):mouseDelta;
		}
		transform.Translate(deltaPos.x*damping*speed,0,0);
		// Speed shrinks by 0.6 each frame.
		deltaPos.x *= damping*0.6f;

			if (deltaPos.x != 0.01f) {
		transform.localScale = new Vector3(Mathf.Sign(deltaPos.x), 1, 1);
		              }

		if(moved){
			// Once moved, speed never drops below 0.3 × deltaTime, so the player keeps drifting in
			// its last direction.
			deltaPos.x = Mathf.Max (Time.deltaTime * 0.3f, (Mathf.Abs (deltaPos.x)))*(Mathf.Sign(deltaPos.x));
		}


		//cap player position at screen edges
		if(Mathf.Abs( transform.position.x) > dragLimit){
			transform.position =new Vector3(Mathf.Clamp(transform.position.x,-dragLimit,dragLimit), transform.position.y,transform.position.z);
		}
	}


	public void Shield(bool on){
		transform.Find("GFX").gameObject.transform.Find("body").transform.Find("glow").gameObject.SetActive(on);
		_shield=on;
	}
}
