using UnityEngine;

public class bottomChangeT : MonoBehaviour {
	public float offset;
	/// <summary>
	/// Same as bottomChange, but fired by the player entering a trigger.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.name == "player") {
			control.cam.GetComponent<cameraControl>().bottomPosition = this.transform.position.y + offset;
		}
	}
}
