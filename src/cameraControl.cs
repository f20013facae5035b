/*
 * Side-scrolling camera that follows the player horizontally with a one-unit dead zone and never
 * scrolls left of leftLimit. Vertically it eases either toward the player or toward a fixed
 * yPosition set by trigger zones. Each horizontal step slides background by a parallax amount and
 * shadows the opposite way, while backgroundIn is shifted by whole tiles to stay near the player.
 * Awake registers the camera in control.cam, and Update reads control.player, which must be set by
 * then.
 */
using UnityEngine;

public class cameraControl : MonoBehaviour {
    
	public GameObject background;
	public GameObject backgroundIn;
    public GameObject shadows;
    
	public float backgroundOffset = 0.05f;
    public float shadowsOffset = 0.1f;

	public float backgroundRepeat = 16.4f;
	public float backgroundRepeatY = 2.45f;
    public float bottomPosition;

    public bool followPlayer = true;

	float movement;
	float leftLimit;

    public float yPosition;

    void Awake()
    {
        control.cam = this.gameObject;
    }

	// Use this for initialization
	void Start () {
        // The float multiply happens first, so the division is not integer; at 1920x1080 this is
        // about 5.69.
        leftLimit = 3.2f * Screen.width / Screen.height;
        transform.position = new Vector3(leftLimit, transform.position.y, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {

        if (transform.position.x < control.player.transform.position.x - 1)
        {
			movement = control.player.transform.position.x - 1 - transform.position.x;
			// Scaled by 1/backgroundOffset and deltaTime: a 0.1 step with the default 0.05 at 60
			// fps moves it about 0.033.
			background.transform.Translate(new Vector3(movement/backgroundOffset * Time.deltaTime ,0,0));
            shadows.transform.Translate(new Vector3(-movement / shadowsOffset * Time.deltaTime, 0, 0));

            transform.Translate(new Vector3(movement,0,0));
        }
        else if (transform.position.x > control.player.transform.position.x + 1)
        {
            if (transform.position.x > leftLimit)
            {
                movement = control.player.transform.position.x + 1 - transform.position.x;
                background.transform.Translate(new Vector3(movement / backgroundOffset * Time.deltaTime, 0, 0));
                shadows.transform.Translate(new Vector3(-movement / shadowsOffset * Time.deltaTime, 0, 0));
                transform.Translate(new Vector3(movement, 0, 0));

                // Clamp so a large step cannot carry the camera past leftLimit.
                if (transform.position.x < leftLimit)
                {
                    transform.position = new Vector3(leftLimit, transform.position.y, transform.position.z);
                }
            }
        }

		// Shifts one tile width whenever the player is more than 10 units away, keeping the tiled
		// layer under the view.
		if (control.player.transform.position.x > backgroundIn.transform.position.x + 10)
		{
			backgroundIn.transform.Translate(new Vector3(backgroundRepeat,0,0));
		}
		else if (control.player.transform.position.x < backgroundIn.transform.position.x - 10)
		{
			backgroundIn.transform.Translate(new Vector3(-backgroundRepeat,0,0));
		}

		if (transform.position.y > backgroundIn.transform.position.y + 5)
		{
			backgroundIn.transform.Translate(new Vector3(0,backgroundRepeatY,0));
		}
		else if (transform.position.y < backgroundIn.transform.position.y - 5)
		{
			backgroundIn.transform.Translate(new Vector3(0,-backgroundRepeatY,0));
		}

        if (followPlayer)
        {
            // Larger gaps use a larger lerp factor, so the camera catches up faster: 6, 4 or 2
            // times deltaTime.
            if (Mathf.Abs(transform.position.y - control.player.transform.position.y) > 3.0f)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, control.player.transform.position.y, Time.deltaTime * 6), transform.position.z);
            }
            else if (Mathf.Abs(transform.position.y - control.player.transform.position.y) > 2.2f)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, control.player.transform.position.y, Time.deltaTime * 4), transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, control.player.transform.position.y, Time.deltaTime * 2), transform.position.z);
            }
        }

        else if (transform.position.y != yPosition)
        {
            // Lerps by deltaTime alone, a slow settle toward the height set by cameraChange.
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, yPosition, Time.deltaTime), transform.position.z);
        }
	}
}
