/*
 * Moves the object across the screen and back, taking 10 seconds each way, while its height swings
 * up and down by 300 units. size starts it 131 units beyond half the render width. Mathf.Lerp
 * clamps its factor at 1, so x lands exactly on ±size and the equality checks switch direction.
 */
using UnityEngine;

public class menuAnimation : MonoBehaviour {
	public int state=0;
	private float startTime;
	private float size;
	void Start () {
		startTime = Time.time;
		size = 131f+(Display.displays[0].renderingWidth/2);
	}

	void Update () {
		switch (state) {
		case 0:
			transform.localPosition = new Vector3(Mathf.Lerp(-size,size,(Time.time-startTime)/10),Mathf.Sin(Time.time+45)*300,0);
			if(transform.localPosition.x==size){
				state=1;
				startTime=Time.time;
			}
			break;
		case 1:
			transform.localPosition = new Vector3(Mathf.Lerp(size,-size,(Time.time-startTime)/10),Mathf.Cos(Time.time)*300,0);
			if(transform.localPosition.x==-size){
				state=0;
				startTime=Time.time;
			}
			break;
		}
	}
}
