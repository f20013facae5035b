/*
 * Spins the first child about the z axis at velocity × 30 degrees per second, so the default of 1
 * gives 30°/s.
 */
using UnityEngine;

public class motor : MonoBehaviour {
	private Transform aspas;
	public float velocity=1;

	void Start () {
		aspas = transform.GetChild(0);
	}

	void Update () {
		aspas.transform.Rotate(0,0,velocity*30*Time.deltaTime);
	}
}
