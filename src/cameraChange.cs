/*
 * Trigger zone that, when the player enters, tells the registered camera whether to follow the
 * player vertically or hold yPosition. It sets bottomPosition to yPosition plus bottomOffset, so 5
 * gives 1.8.
 */
using UnityEngine;

public class cameraChange : MonoBehaviour
{

    public float yPosition;
    public bool followsPlayer = true;
    public float bottomOffset = -3.2f;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "player")
        {
            if (control.cam != null)
            {
                control.cam.GetComponent<cameraControl>().followPlayer = followsPlayer;
                control.cam.GetComponent<cameraControl>().yPosition = yPosition;
                control.cam.GetComponent<cameraControl>().bottomPosition = (yPosition + bottomOffset);
            }
        }
    }

}
