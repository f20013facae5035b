using UnityEngine;

/// <summary>
/// Plays a splash when the player or a crate enters the trigger.
/// </summary>
public class agua : MonoBehaviour {
	private AudioSource sonido;
	// Use this for initialization
	void Start () {
		GetComponentInChildren <ParticleRenderer> ().sortingLayerName = "Comunes";
		GetComponentInChildren <ParticleRenderer> ().sortingOrder = 2;
		sonido = GetComponent <AudioSource> ();
		// Sound effects take the effects volume setting, on a scale of 8.
		sonido.volume = gameData.sfxVolume / 8f;
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.name == "player" || col.CompareTag ("Caja")) {
			sonido.Play ();
		}
	}
}
