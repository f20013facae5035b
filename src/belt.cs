/*
 * Conveyor belt: it pushes the player and boxes along its tilted surface at a fixed speed and
 * keeps their belt counters up to date.
 */
using UnityEngine;

public class belt : MonoBehaviour {
	public float velocidad = 1f;
	public Animator anim;
	private float x, y;
	private bool exitFlag, playerFlag;
	// Use this for initialization
	void Start () {
		if (velocidad > 0) {
			// The animation speed is four times the belt speed. A negative speed plays the
			// reversed animation at the absolute value, so -2 gives speed 8.
			anim.speed = velocidad * 4;
		} else {
			anim.SetBool("reverse", true);
			anim.speed = -velocidad * 4;
		}
		// |cos| keeps the sign of the x push equal to the sign of velocidad at any tilt. With
		// velocidad 1 at 30° this gives x ≈ 0.866 and y = 0.5.
		x = velocidad * Mathf.Abs (Mathf.Cos (transform.eulerAngles.z * Mathf.PI / 180));
		y = velocidad * Mathf.Sin (transform.eulerAngles.z * Mathf.PI / 180);
	}
	void FixedUpdate(){
		// The player's exit is found by the absence of a trigger callback: playerFlag is cleared
		// each step, and if no enter or stay set it again before the next step, decreaseBelts is
		// sent once.
		if (!playerFlag) {
			if (exitFlag) {
				control.player.SendMessage ("decreaseBelts");
				exitFlag = false;
			}
		}
		playerFlag = false;
	}
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.name == "player" || col.gameObject.CompareTag ("Caja")) {
			col.gameObject.SendMessage ("setBeltVel", new Vector2 (x,y));
			col.gameObject.SendMessage ("increaseBelts");
			if (col.gameObject.name == "player") {
				exitFlag = true;
				playerFlag = true;
			}
		}
	}
	void OnTriggerStay2D(Collider2D col){
		if (col.gameObject.name == "player") {
			playerFlag = true;
		}
	}
	void OnTriggerExit2D(Collider2D col){
		// Boxes, unlike the player, are released through the exit callback.
		if (col.gameObject.CompareTag ("Caja")) {
			col.gameObject.SendMessage ("decreaseBelts");
		}
	}
}
