/*
 * Shows a level button's saved state in the menu: lit stars, best time, grins and whether the
 * level is unlocked. The keys are the world number followed by the object's name, for example
 * "0Nivel3estrella", and each child is handled according to its own name.
 */
using UnityEngine;

public class menuLevelUpdate : MonoBehaviour {
	public int mundo; 
	private int nivel;


	void Start () {
		// Reads the character at index 5 of the name, so a name like "Nivel3" gives level 3; only
		// single-digit levels parse this way.
		nivel = int.Parse(gameObject.name[5].ToString());
		foreach(Transform child in gameObject.GetComponentsInChildren<Transform>()){
			switch(child.gameObject.name){
			case "estrella1":
				if((PlayerPrefs.HasKey(mundo.ToString() + gameObject.name + "estrella")) && (PlayerPrefs.GetInt(mundo.ToString() + gameObject.name + "estrella"))>0){
					child.gameObject.GetComponent<UISprite>().spriteName = "estrellaOn";
				}
				break;
			case "estrella2":
				if((PlayerPrefs.HasKey(mundo.ToString() + gameObject.name + "estrella")) && (PlayerPrefs.GetInt(mundo.ToString() + gameObject.name + "estrella"))>1){
					child.gameObject.GetComponent<UISprite>().spriteName = "estrellaOn";
				}
				break;
			case "estrella3":
				if((PlayerPrefs.HasKey(mundo.ToString() + gameObject.name + "estrella")) && (PlayerPrefs.GetInt(mundo.ToString() + gameObject.name + "estrella"))>2){
					child.gameObject.GetComponent<UISprite>().spriteName = "estrellaOn";
				}
				break;
			case "tiempo":
				if((PlayerPrefs.HasKey(mundo.ToString() + gameObject.name + "tiempo"))){
					// The time is stored in seconds. Example: 83.5 gives 1 minute, 23 seconds and
					// 500 ms, shown as "01:23.500".
					float time = PlayerPrefs.GetFloat(mundo.ToString() + gameObject.name + "tiempo");
					int minutos = (int)(time / 60f);
					int segundos = (int)(time % 60f);
					int milisegundos = (int)((time - (int)time)*1000);
					
					child.gameObject.GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}.{2:000}", minutos, segundos,milisegundos);
				}else{
					child.gameObject.GetComponent<UILabel>().text = "--:--.---";
				}
				break;
			case "grins":
				if((PlayerPrefs.HasKey(mundo.ToString() + gameObject.name + "grins"))){
					int grins = PlayerPrefs.GetInt(mundo.ToString() + gameObject.name + "grins");
					child.gameObject.GetComponent<UILabel>().text = grins.ToString();
					// 35 grins is treated as the full count and turns the label green.
					if(grins == 35) child.gameObject.GetComponent<UILabel>().color = Color.green;
				}

				break;
			// A level counts as unlocked once the previous level has at least one star. In that
			// case "Off" is hidden, and "On" is hidden only while the level is still locked.
			case "Off":
				if(PlayerPrefs.HasKey(mundo.ToString() + "Nivel"+(nivel-1).ToString()+"estrella")){
					if( PlayerPrefs.GetInt(mundo.ToString() + "Nivel"+(nivel-1).ToString()+"estrella")>0){
						child.gameObject.SetActive(false);
					}
				}
				break;
			case "On":
				// Level 0 has no previous level, so its "On" marker is never hidden.
				if(nivel!=0){
					if( !(PlayerPrefs.HasKey(mundo.ToString() + "Nivel"+(nivel-1).ToString()+"estrella")) || PlayerPrefs.GetInt(mundo.ToString() + "Nivel"+(nivel-1).ToString()+"estrella")==0 ){
						child.gameObject.SetActive(false);
					}
				}
				break;
			}
		}
	}
}
