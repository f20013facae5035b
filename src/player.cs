using UnityEngine;
using System.Collections;

/// <summary>
/// The player: waits until ingameMenu starts the level, then runs with Horizontal, jumps from the
/// ground with Jump, rides belts and collects grins until the exit door stops it.
/// </summary>
public class player : MonoBehaviour {
	// Below -1 it waits; ingameMenu.starting writes -1, which starts play (0); 5 is the exit.
	public int state = -2;
	// Starts at the saved total, so ingameMenu.logros reads the total after this level.
	public int jumps;
	public float speed = 5f;
	public float jumpSpeed = 8f;
	private Rigidbody2D body;
	private int belts = 0;
	private Vector2 beltVelocity = Vector2.zero;
	// What the player stands on: objects touched below its centre.
	private ArrayList suelo = new ArrayList();

	void Awake () {
		control.player = gameObject;
	}

	void Start () {
		control.score = 0;
		control.time = 0;
		jumps = PlayerPrefs.GetInt("jumps");
		body = GetComponent<Rigidbody2D>();
	}

	void Update () {
		if (state == -1) {
			state = 0;
		}
		if (state == 0 && Time.timeScale > 0) {
			control.time += Time.deltaTime;
			float vy = body.velocity.y;
			if (Input.GetButtonDown("Jump") && suelo.Count > 0) {
				vy = jumpSpeed;
				jumps++;
			}
			body.velocity = new Vector2(Input.GetAxis("Horizontal") * speed + beltVelocity.x, vy);
		}
	}

	void OnCollisionEnter2D (Collision2D col) {
		if (col.contacts[0].point.y < transform.position.y && !suelo.Contains(col.gameObject)) {
			suelo.Add(col.gameObject);
		}
	}

	void OnCollisionExit2D (Collision2D col) {
		suelo.Remove(col.gameObject);
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.CompareTag("Grin")) {
			control.score++;
			Destroy(col.gameObject);
		}
	}

	// Same rules as caja: the belt count lets the player span two belts.
	void setBeltVel (Vector2 vel) {
		beltVelocity = vel;
	}

	void increaseBelts () {
		belts++;
	}

	void decreaseBelts () {
		if (belts > 0) {
			belts--;
		}
		if (belts == 0) {
			beltVelocity = Vector2.zero;
		}
	}

	public void startEndAnim () {
		state = 5;
		body.velocity = Vector2.zero;
		ingameMenu menu = GameObject.Find("ingameMenu").GetComponent<ingameMenu>();
		menu.controlsOff();
		StartCoroutine(endMenu(menu));
	}

	// The door rises, waits and closes in about 5 s; the end menu comes after it.
	IEnumerator endMenu (ingameMenu menu) {
		yield return new WaitForSeconds(5.2f);
		menu.showEndMenu();
	}
}
