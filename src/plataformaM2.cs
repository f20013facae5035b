/*
 * Shows the "on" child and hides "off" while an object named "player" is touching this platform,
 * and reverses that when the contact ends.
 */
using UnityEngine;

public class plataformaM2 : MonoBehaviour {
	private GameObject on, off;

	void Start () {
		on = transform.FindChild("on").gameObject;
		off = transform.FindChild("off").gameObject;
	}
	
	void Update () {

	}

	void OnCollisionEnter2D(Collision2D col){
		if(col.gameObject.name.Equals("player")){
			on.SetActive(true);
			off.SetActive(false);
		}
	}

	void OnCollisionExit2D(Collision2D col){
		if(col.gameObject.name.Equals("player")){
			on.SetActive(false);
			off.SetActive(true);
		}
	}

}
