/*
 * Sends OnClick to this object when the Pause button is pressed, but only while the player's state
 * is 0 or more and not 5.
 */
using UnityEngine;

public class pauseBtn : MonoBehaviour {

	void Update () {
		if(Input.GetButtonDown("Pause")
		   && control.player.GetComponent<player>().state >=0
		   && control.player.GetComponent<player>().state!=5) SendMessage("OnClick");
	}
}
