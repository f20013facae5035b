/*
 * Spins the attached object steadily around its local z axis.
 */
using UnityEngine;

public class loadingRotate : MonoBehaviour
{
	private void Update () {
		// Scaling by deltaTime keeps the speed at 135 degrees per second at any frame rate.
		transform.Rotate(0, 0, -Time.deltaTime * 135);
	}
}
