/*
 * Toggles this object's Animator "animate" flag in an endless cycle: off for 2 to 2.8 seconds,
 * then on for 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class sombraCaja : MonoBehaviour {

	private Animator anim;

	void Start () {

		anim = gameObject.GetComponent<Animator>();
		StartCoroutine ("animateOn");
	}



	IEnumerator animateOn () {

		// Each wait is re-rolled, for example 2.0 + 0.3 = 2.3 seconds.
		yield return new WaitForSeconds (2.0F + Random.Range (0.0F, 0.8F));
		anim.SetBool ("animate", true);
		StartCoroutine ("animateOff");
	}

	IEnumerator animateOff () {

		yield return new WaitForSeconds (0.5F);
		anim.SetBool ("animate", false);
		StartCoroutine ("animateOn");
	}
}
