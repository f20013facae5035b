/*
 * Listens for a new centred child in the level-select scroll view. On each change of page it flips
 * the direction of the hologram and light animations and plays them at double speed, forward or
 * backward. A stopped animation is rewound to its start or end first, while a running one reverses
 * from its current point.
 */
using UnityEngine;
using System.Collections;

public class levelSelectScroll : MonoBehaviour {

	public GameObject luz;
	public GameObject holograma;
	private bool forward;
	public GameObject actual;

	// Use this for initialization
	void Start () {
		gameObject.GetComponents<UICenterOnChild>()[0].onCenter += changeLight;
	}

	void changeLight(GameObject obj) {
		// Re-centring the same child does nothing, so the direction flips only on a real page
		// change.
		if(obj != actual){
			actual = obj;
				forward = !forward;
				if (forward) {
					holograma.GetComponent<Animation>()["pageHologram"].speed = 2f;
					// The clip is rewound only when it is idle, so a half-played turn is not
					// restarted.
					if (!holograma.GetComponent<Animation>().isPlaying) {
						holograma.GetComponent<Animation>()["pageHologram"].time = 0f;
					}
					luz.GetComponent<Animation>()["pageHologramLight"].speed = 2f;
					if (!luz.GetComponent<Animation>().isPlaying) {
						luz.GetComponent<Animation>()["pageHologramLight"].time = 0f;
					}
				} else {
					holograma.GetComponent<Animation>()["pageHologram"].speed = -2f;
					if (!holograma.GetComponent<Animation>().isPlaying) {
						holograma.GetComponent<Animation>()["pageHologram"].time = holograma.GetComponent<Animation>()["pageHologram"].length;
					}
					luz.GetComponent<Animation>()["pageHologramLight"].speed = -2f;
					if (!luz.GetComponent<Animation>().isPlaying) {
						luz.GetComponent<Animation>()["pageHologramLight"].time = luz.GetComponent<Animation>()["pageHologramLight"].length;
					}
				}
				holograma.GetComponent<Animation>().Play("pageHologram");
				luz.GetComponent<Animation>().Play("pageHologramLight");
		}
	}

	IEnumerator changeLight(){
		yield return new WaitForSeconds(0.5f);
		luz.transform.position = new Vector3(-luz.transform.position.x,luz.transform.position.y,luz.transform.position.z);
	}
}
