using UnityEngine;

/// <summary>
/// Static state shared between scripts: player and camera references, score counters and gravity.
/// </summary>
public class control : MonoBehaviour {

	public static GameObject player;
	public static int score = 0;
    public static float time = 0;
    public static int deaths = 0;
    public static GameObject cam = null;
    public static Vector2 gravity = Physics2D.gravity;
}
