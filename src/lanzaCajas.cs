using UnityEngine;
using System.Collections;

/// <summary>
/// Drops a random small crate at random intervals while the player is near.
/// </summary>
public class lanzaCajas : MonoBehaviour {

	float angle;
	public float minTime=2;
	public float maxTime=5;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("lanzaCaja");
	}

	IEnumerator lanzaCaja() {
		
		// Float Range includes both ends, so the wait is minTime to maxTime seconds: 2 to 5 by
		// default.
		yield return new WaitForSeconds(Random.Range(minTime,maxTime));
		// Only launches within 16 units horizontally of the player, but the loop keeps going
		// either way.
		if(Mathf.Abs(control.player.transform.position.x - transform.position.x)<16){
			angle = Random.Range(0, 4) * 90;
			
			// One in five crates gets an extra tilt of -15 to 14 degrees on top of the right
			// angle.
			if(Random.Range(0,10)<2){
				angle+=Random.Range(-15,15);
			}
			
			// Int Range leaves out the top value, so prefabs 1 to 5 are used.
			Instantiate(Resources.Load("Cajas/Caja_Pequena_" + Random.Range(1, 6), typeof(Transform)), transform.position, Quaternion.AngleAxis(angle, Vector3.forward));
		}
		
		StartCoroutine("lanzaCaja");
	}

}
