/*
 * Level-end door. When the player enters, it stops the player, starts the player's end animation
 * and raises the door 3.5 units. It holds the door up for 1.1 seconds, then lowers it back and
 * swaps the lit child objects for the unlit ones. Update runs the rise as state 1 and the fall as
 * state 2, and the changeState coroutine bridges them.
 */
using UnityEngine;
using System.Collections;

public class end2 : MonoBehaviour {

	Transform puertaOn;
	Transform puertaOff;
	Transform remateOn;
	Transform remateOff;

	int state;

	float endPosition;
	float incremento;

	// Use this for initialization
	void Start () {
		puertaOn = transform.FindChild("puerta_on");
		puertaOff = transform.FindChild("puerta_off");
		remateOn = transform.FindChild("remate_on");
		remateOff = transform.FindChild("remate_off");

		endPosition = puertaOn.position.y + 3.5f;
	}
	
	// Update is called once per frame
	void Update () {
	
		//si empezo anim
		if (state == 1)
		{
			// About 1.9 units per second, so the 3.5-unit rise takes about 1.85 seconds.
			incremento = 3.5f * Time.deltaTime/2.4f * 1.3f;

			puertaOn.position = new Vector3(puertaOn.position.x, puertaOn.position.y + incremento, puertaOn.position.z);

			puertaOff.position = new Vector3(puertaOff.position.x, puertaOn.position.y, puertaOff.position.z);

			if (puertaOn.position.y >= endPosition)
			{
				state = 0;
				// Resets the target to the starting height for the descent.
				endPosition = endPosition - 3.5f;
				StartCoroutine(changeState());
			}
		}
		else if (state == 2) 
		{
			// About 1.6 units per second, so the descent takes about 2.15 seconds.
			incremento = 3.5f * Time.deltaTime/2.8f * 1.3f;

			puertaOn.position = new Vector3(puertaOn.position.x, puertaOn.position.y - incremento, puertaOn.position.z);

			puertaOff.position = new Vector3(puertaOff.position.x, puertaOn.position.y, puertaOff.position.z);

			if (puertaOn.position.y < endPosition)
			{
				state = 0;

				// Snap to the exact start height, since the last step overshoots below it.
				puertaOn.position = new Vector3(puertaOn.position.x, endPosition, puertaOn.position.z);

				puertaOff.position = new Vector3(puertaOff.position.x, endPosition, puertaOff.position.z);

				puertaOn.gameObject.SetActive(false);
				puertaOff.gameObject.SetActive(true);
				remateOn.gameObject.SetActive(false);
				remateOff.gameObject.SetActive(true);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.name.Equals("player"))
		{
			GetComponent<AudioSource>().Play();

			col.gameObject.GetComponent<player>().startEndAnim();
			col.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

			puertaOn.gameObject.SetActive(true);
			puertaOff.gameObject.SetActive(false);
			remateOn.gameObject.SetActive(true);
			remateOff.gameObject.SetActive(false);

			state = 1;
			// Disabling the trigger makes the sequence run only once.
			GetComponent<Collider2D>().enabled = false;
		}
	}

	IEnumerator changeState()
	{
		yield return new WaitForSeconds(1.1f);

		state = 2;
	}
}
