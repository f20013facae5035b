/*
 * Swings the object back and forth by up to angle degrees along a sine wave over time.
 */
using UnityEngine;

public class pinchosBalancea : MonoBehaviour {
	public Transform child;
	public float angle = 45;
	public float velocity = 1;
	void Start () {
		// With no rotation, these two moves shift the object to y 3.2 and the child by the
		// opposite amount. The child stays where it was in the world, and the swing pivots at
		// height 3.2.
		child.Translate(0,transform.position.y-3.2f,0);
		transform.Translate(0,-transform.position.y+3.2f,0);
	}
	
	// Update is called once per frame
	void Update () {
		transform.eulerAngles = new Vector3(0,0,Mathf.Sin(Time.time*velocity)*angle);
	}
}
