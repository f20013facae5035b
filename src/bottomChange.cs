using UnityEngine;

public class bottomChange : MonoBehaviour {
	public float offset;
	/// <summary>
	/// Moves the camera's lower limit to this object's height plus offset when the player collides
	/// with it.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.name.Equals("player")) {
			control.cam.GetComponent<cameraControl> ().bottomPosition = this.transform.position.y + offset;
		}
	}
}
