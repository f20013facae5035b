/*
 * Moves a platform vertically from its start height toward an offset of positionTo. Once past that
 * offset, it jumps back to the start and shows one of its first five children, chosen at random.
 */
using UnityEngine;

public class plataformaFondo : MonoBehaviour {
	public float positionTo=-10;
	public float velocity = 10;
	private Transform[] sprites;
	private float iniY;
	void Start () {
		sprites = new Transform[5];
		int i=0;
		foreach(Transform child in transform){
			if(i<5){
				sprites[i]=child;
				i++;
			}
		}
		sprites[0].gameObject.SetActive(false);
		// Random.Range with integers excludes 5, giving 0 to 4, so at least five children are
		// needed.
		sprites[Random.Range(0,5)].gameObject.SetActive(true);
		iniY = transform.position.y;
		// The sign of velocity is forced to match positionTo. Example: positionTo -10 with
		// velocity 10 becomes -10, so the platform moves down until it is below iniY - 10.
		if((positionTo<0 && velocity>0) || (positionTo>0 && velocity<0)) velocity *= -1;
	}

	void Update () {
		transform.Translate(new Vector2(0,velocity*Time.deltaTime), Space.World);
		if((positionTo>0 && transform.position.y > iniY+positionTo) || (positionTo<0 && transform.position.y < iniY+positionTo)){
			transform.Translate(new Vector2(0,-transform.position.y+iniY), Space.World);
			for(int i=0; i<5;i++){
				sprites[i].gameObject.SetActive(false);
			}
			sprites[Random.Range(0,5)].gameObject.SetActive(true);
		}
	}
}
