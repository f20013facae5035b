/*
 * Turns the object about its local Z axis at sixty degrees per second.
 */
using UnityEngine;

public class maquina_aire : MonoBehaviour {

	void Update () {
		transform.Rotate(Vector3.forward, -60 * Time.deltaTime);
	}
}
