using UnityEngine;

public class caja : MonoBehaviour {
	/// <summary>
	/// Number of belts currently touching the box. The push stops only when it falls to zero, so
	/// with overlapping belts the box keeps the last belt's velocity.
	/// </summary>
	private int belts = 0;
	private Vector2 beltVelocity = Vector2.zero;
	private float dieY;
	// Use this for initialization
	void Start () {
		// The box is destroyed once it falls more than 15 units below its starting height.
		dieY = transform.position.y - 15f;
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame adds 20% of the belt velocity while the box is slower than the belt in its
		// direction. From rest on a belt with x = 1, that takes 5 frames. A belt with zero x push
		// adds nothing.
		if (beltVelocity.x != 0) {
			if (beltVelocity.x > 0 && GetComponent<Rigidbody2D> ().velocity.x < beltVelocity.x) {
				GetComponent<Rigidbody2D>().velocity += beltVelocity * 0.2f;
			} else if (beltVelocity.x < 0 && GetComponent<Rigidbody2D> ().velocity.x > beltVelocity.x) {
				GetComponent<Rigidbody2D>().velocity += beltVelocity * 0.2f;
			}
		}
		if (transform.position.y < dieY) {
			Destroy (gameObject);
		}
	}
	void setBeltVel(Vector2 vel){
		beltVelocity = vel;
	}
	void decreaseBelts(){
		// Decreasing never goes below zero, so extra exit messages are harmless.
		if (belts > 0) {
			belts--;
		}
		if (belts == 0) {
			beltVelocity = Vector2.zero;
		}
	}
	void increaseBelts(){
		belts++;
	}
}
