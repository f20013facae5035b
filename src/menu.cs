/*
 * Runs the main menu: it rebuilds per-world progress totals from PlayerPrefs, restores language,
 * volume and light settings, fills the world summary labels and the lock counter, and then slides
 * in the panel named by gameData.loadPanel. Panels are swapped by menuTransition, which tweens the
 * old panel down and the new one in from above. The colliderOff coroutine ends each swap 0.55 s
 * later by hiding the old panel, enabling the new panel's colliders and updating activePanel.
 * Volume buttons step music and effect levels between 0 and 8 and save each change. The remaining
 * handlers beep and then load a level scene, open a link or call SocialNetworking.
 */
using System.Collections;
using UnityEngine;

public class menu : MonoBehaviour {
	private AudioSource sonido;
	private AudioClip sonidoBoton;
	private AudioClip sonidoNegativo;
	public AudioSource music;
	public GameObject[] menuPanels;
	/// <summary>
	/// One bar object per volume step; the first musicVolume or sfxVolume bars are shown scaled up,
	/// so each array needs at least 8 entries.
	/// </summary>
	public GameObject[] vol_musica;
	public GameObject[] vol_efectos;
	public GameObject idiomaTick;
	public UILabel mundoLabel;
	public UILabel bloqueadoLabel;
	public GameObject bloqueado;
	public GameObject lights;
	private SocialNetworking socialNetworking;
	/// <summary>
	/// Six labels, three per world: stars earned, levels with three stars, and completion percent.
	/// </summary>
	public UILabel[] mundo;
	/// <summary>
	/// Index of the panel currently shown; it only changes when colliderOff finishes, not when a
	/// transition starts.
	/// </summary>
	private int activePanel;
	public UISprite gamecenterBtn;

	/// <summary>
	/// Rebuilds the per-world star totals, three-star counts and grins totals from PlayerPrefs keys
	/// such as "0Nivel3estrella" (world index, then level index), skipping keys that were never
	/// saved. Clearing gameData.gameItems makes moregames.Start build its item list again.
	/// </summary>
	private void dataInit(){
		gameData.gameItems = null;
		gameData.nivelesTotal = new int[2];
		gameData.nivelesThree = new int[2];
		gameData.grinsTotal=new int[2];
		for(int mundoiter=0; mundoiter<2; mundoiter++){
			for(int i=0; i<gameData.nivelesNum[mundoiter]; i++){
				if(PlayerPrefs.HasKey(mundoiter + "Nivel"+i+"estrella")){
					int estrellas = PlayerPrefs.GetInt(mundoiter + "Nivel"+i+"estrella");
					gameData.nivelesTotal[mundoiter]+=estrellas;
					if(estrellas==3) gameData.nivelesThree[mundoiter]++;
				}
				if(PlayerPrefs.HasKey(mundoiter + "Nivel"+i+"grins")){
					gameData.grinsTotal[mundoiter]+=PlayerPrefs.GetInt(mundoiter + "Nivel"+i+"grins");
				}
			}
		}
	}

	void Start () {
		socialNetworking = GameObject.Find("SocialNetworking").GetComponent<SocialNetworking>();
		gamecenterBtn.spriteName = "logo_android";

		gameData.mundo=1;

		dataInit();

		if(PlayerPrefs.HasKey("menuAnimationOff")){
			lights.SetActive(false);
		}

		// GameObject.Find only finds active objects, so panel 7 is switched on just long enough to
		// read the position of the flag named after the current language. The same (86,63,0)
		// offset is used in changeLanguage.
		if(!Localization.language.Equals("English")){
			menuPanels[7].SetActive(true);
			idiomaTick.transform.localPosition = GameObject.Find(Localization.language).transform.localPosition + new Vector3(86,63,0);
			menuPanels[7].SetActive(false);
		}

		if(PlayerPrefs.HasKey("musicVolume")){
			gameData.musicVolume = PlayerPrefs.GetInt("musicVolume");
		}
		for(int i=0;i<gameData.musicVolume;i++){
			vol_musica[i].GetComponent<TweenScale>().PlayForward();
		}

		if(PlayerPrefs.HasKey("sfxVolume")){
			gameData.sfxVolume = PlayerPrefs.GetInt("sfxVolume");
		}
		for(int i=0;i<gameData.sfxVolume;i++){
			vol_efectos[i].GetComponent<TweenScale>().PlayForward();
		}

		// Stars give up to 65 percent and grins up to 35, assuming a maximum of 3 stars and 35
		// grins per level. Example: 8 levels, 12 stars and 140 grins give 12/24*65 + 140/280*35 =
		// 32.5 + 17.5 = 50%.
		float porcentajeTotal = gameData.nivelesTotal[0]/(gameData.nivelesNum[0]*3f)*65f + gameData.grinsTotal[0]/(gameData.nivelesNum[0]*35f)*35f;

		menuPanels[2].SetActive(true);
		mundo[0].text = gameData.nivelesTotal[0].ToString()+"/"+(gameData.nivelesNum[0]*3).ToString();
		mundo[1].text = gameData.nivelesThree[0].ToString()+"/"+(gameData.nivelesNum[0]).ToString();
		mundo[2].text = (Mathf.RoundToInt(porcentajeTotal)).ToString()+"%";

		porcentajeTotal = gameData.nivelesTotal[1]/(gameData.nivelesNum[1]*3f)*65f + gameData.grinsTotal[1]/(gameData.nivelesNum[1]*35f)*35f;

		mundo[3].text = gameData.nivelesTotal[1].ToString()+"/"+(gameData.nivelesNum[1]*3).ToString();
		mundo[4].text = gameData.nivelesThree[1].ToString()+"/"+(gameData.nivelesNum[1]).ToString();
		mundo[5].text = (Mathf.RoundToInt(porcentajeTotal)).ToString()+"%";

		menuPanels[2].SetActive(false);

		// gameData.bloqueo is a star threshold counted on the first world only. Example: a
		// threshold of 20 with 14 stars shows 6 on the lock.
		if(gameData.nivelesTotal[0]>=gameData.bloqueo){
			bloqueado.SetActive(false);
		}else{
			bloqueadoLabel.text = (gameData.bloqueo - gameData.nivelesTotal[0]).ToString();
		}




		// colliderOff reads activePanel after its 0.55 s wait, so the value assigned a few lines
		// below is the panel it hides then.
		StartCoroutine(colliderOff(gameData.loadPanel,0.55f));

		sonidoBoton = Resources.Load("Audio/sonido-boton") as AudioClip;
		sonidoNegativo = Resources.Load("Audio/negativo") as AudioClip;
		sonido = GetComponent<AudioSource>();

		//apaga todos los collider
		foreach(BoxCollider col in menuPanels[gameData.loadPanel].GetComponentsInChildren<BoxCollider>()){
			col.enabled=false;
		}
		menuPanels[gameData.loadPanel].SetActive(true);
		menuPanels[gameData.loadPanel].GetComponents<TweenPosition>()[0].PlayForward();
		activePanel=1;
		
		AudioListener.volume = 1;

		// Levels 0 to 8 map to a volume of 0 to 1. Example: 7 gives 0.875.
		music.volume = gameData.musicVolume/8f;
		music.Play();
	}

	/// <summary>
	/// The volume is set from sfxVolume before each one-shot, so a level change takes effect on the
	/// next beep.
	/// </summary>
	public void lockedBeep(){
		sonido.volume = gameData.sfxVolume/8f;
		sonido.PlayOneShot(sonidoNegativo);
	}

	public void buttonBeep(){
		sonido.volume = gameData.sfxVolume/8f;
		sonido.PlayOneShot(sonidoBoton);
	}

	public void trans0(){
		menuTransition(0);
	}

	public void trans1(){
		menuTransition(1);
	}

	public void trans2(){
		menuTransition(2);
	}

	public void trans3(){
		menuTransition(3);
	}

	public void trans4(){
		menuTransition(4);
	}

	public void trans5(){
		menuTransition(5);
	}

	public void trans6(){
		menuTransition(6);
	}

	public void trans7(){
		menuTransition(7);
	}

	public void trans8(){
		menuTransition(8);
	}

	public void trans9(){
		menuTransition(9);
	}

	public void trans10(){
		menuTransition(10);
	}

	public void trans11(){
		menuTransition(0);
	}

	/// <summary>
	/// Colliders on both panels stay off during the slide so nothing can be clicked mid-tween. Each
	/// panel must have a TweenPosition as its first one.
	/// </summary>
	private void menuTransition(int newPanel){
		buttonBeep();

		//enciende el panel a donde se transiciona
		menuPanels[newPanel].SetActive(true);

		//apaga todos los collider
		foreach(BoxCollider col in menuPanels[newPanel].GetComponentsInChildren<BoxCollider>()){
			col.enabled=false;
		}
		foreach(BoxCollider col in menuPanels[activePanel].GetComponentsInChildren<BoxCollider>()){
			col.enabled=false;
		}

		//mueve el panel actual
		TweenPosition tw = menuPanels[activePanel].GetComponents<TweenPosition>()[0];
		tw.ResetToBeginning();
		tw.from = Vector3.zero;
		tw.to = new Vector3(0,-700,0);
		tw.PlayForward();
		
		//mueve el panel al que se transiciona
		tw = menuPanels[newPanel].GetComponents<TweenPosition>()[0];
		tw.ResetToBeginning();
		tw.from = new Vector3(0,700,0);
		tw.to = Vector3.zero;
		tw.PlayForward();

		StartCoroutine(colliderOff(newPanel, 0.55f));
	}

	private IEnumerator colliderOff(int newPanel, float time){
		yield return new WaitForSeconds(time);
		menuPanels[activePanel].SetActive(false);
		//enciende los collider
		foreach(BoxCollider col in menuPanels[newPanel].GetComponentsInChildren<BoxCollider>()){
			col.enabled=true;
		}
		activePanel = newPanel;
	}

	/// <summary>
	/// The bar at the old level index is grown before the increment. Example: at volume 3, bar 3
	/// grows and the volume becomes 4. At 8 only the negative beep plays.
	/// </summary>
	public void subirMusica(){
		if(gameData.musicVolume<8){
			vol_musica[gameData.musicVolume].GetComponent<TweenScale>().PlayForward();
			gameData.musicVolume++;
			music.volume =  gameData.musicVolume/8f;
			buttonBeep();
			PlayerPrefs.SetInt("musicVolume",gameData.musicVolume);
			PlayerPrefs.Save();
		}else{
			lockedBeep();
		}
	}

	/// <summary>
	/// Here the decrement comes first, so the bar that shrinks is the one the matching increase
	/// grew. Example: at 4, the volume becomes 3 and bar 3 shrinks.
	/// </summary>
	public void bajarMusica(){
		if(gameData.musicVolume>0){
			gameData.musicVolume--;
			music.volume =  gameData.musicVolume/8f;
			vol_musica[gameData.musicVolume].GetComponent<TweenScale>().PlayReverse();
			buttonBeep();
			PlayerPrefs.SetInt("musicVolume",gameData.musicVolume);
			PlayerPrefs.Save();
		}else{
			lockedBeep();
		}
	}

	/// <summary>
	/// No audio source volume changes here; buttonBeep reads the new sfxVolume, so the confirming
	/// beep already plays at the new level.
	/// </summary>
	public void subirEfectos(){
		if(gameData.sfxVolume<8){
			vol_efectos[gameData.sfxVolume].GetComponent<TweenScale>().PlayForward();
			gameData.sfxVolume++;
			buttonBeep();
			PlayerPrefs.SetInt("sfxVolume",gameData.sfxVolume);
			PlayerPrefs.Save();
		}else{
			lockedBeep();
		}
	}

	public void bajarEfectos(){
		if(gameData.sfxVolume>0){
			gameData.sfxVolume--;
			vol_efectos[gameData.sfxVolume].GetComponent<TweenScale>().PlayReverse();
			buttonBeep();
			PlayerPrefs.SetInt("sfxVolume",gameData.sfxVolume);
			PlayerPrefs.Save();
		}else{
			lockedBeep();
		}
	}

	/// <summary>
	/// The flag object's name must match a Localization language name, because it is stored and
	/// applied as is. The world label is formatted again with the new language's "mundo" template.
	/// </summary>
	public void changeLanguage(GameObject flag){
		if(Localization.language!=flag.name){
			buttonBeep();
			TweenPosition tp = idiomaTick.GetComponent<TweenPosition>();
			tp.SetStartToCurrentValue();
			tp.to = flag.transform.localPosition + new Vector3(86,63,0);
			tp.ResetToBeginning();
			tp.PlayForward();

			PlayerPrefs.SetString("Idioma",flag.name);
			Localization.language = flag.name;
			mundoLabel.text = string.Format(Localization.Get("mundo"),gameData.mundo.ToString());
		}
	}

	/// <summary>
	/// Wipes all saved progress and settings, then writes back the current language and default
	/// volumes of 7 and 3 before reloading the menu scene, whose Start then rebuilds everything
	/// from the emptied prefs.
	/// </summary>
	public void deleteData(){
		buttonBeep();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("Idioma",Localization.language);
		PlayerPrefs.SetInt("musicVolume",7);
		PlayerPrefs.SetInt("sfxVolume",3);
		Application.LoadLevel("Menu");
	}

	/// <summary>
	/// Start reads the presence of "menuAnimationOff" to decide whether the lights begin hidden.
	/// </summary>
	public void toggleLights(){
		buttonBeep();
		lights.SetActive(!lights.activeSelf);
		if(lights.activeSelf){
			PlayerPrefs.DeleteKey("menuAnimationOff");
		}else{
			PlayerPrefs.SetInt("menuAnimationOff",1);
			PlayerPrefs.Save();
		}
	}

	public void loadLevel1_1(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=1;
		Application.LoadLevel("1_1");
	}

	public void loadLevel1_2(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=2;
		Application.LoadLevel("1_2");
	}

	/// <summary>
	/// The first launch of this level goes to the "1_3_truco" scene and saves a key, so every later
	/// launch goes to "1_3".
	/// </summary>
	public void loadLevel1_3(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=3;
		if(!PlayerPrefs.HasKey("truco")){
			PlayerPrefs.SetInt("truco",1);
			PlayerPrefs.Save();
			Application.LoadLevel("1_3_truco");
		}else{
			Application.LoadLevel("1_3");
		}
	}

	public void loadLevel1_4(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=4;
		Application.LoadLevel("1_4");
	}

	public void loadLevel1_5(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=5;
		Application.LoadLevel("1_5");
	}

	public void loadLevel1_6(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=6;
		Application.LoadLevel("1_6");
	}

	public void loadLevel1_7(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=7;
		Application.LoadLevel("1_7");
	}

	public void loadLevel1_8(){
		buttonBeep();
		gameData.mundo=1;
		gameData.nivel=8;
		Application.LoadLevel("1_8");
	}

	public void loadLevel2_1(){
		buttonBeep();
		gameData.mundo=2;
		gameData.nivel=1;
		Application.LoadLevel("2_1");
	}

	public void loadLevel2_2(){
		buttonBeep();
		gameData.mundo=2;
		gameData.nivel=2;
		Application.LoadLevel("2_2");
	}

	public void loadLevel2_3(){
		buttonBeep();
		gameData.mundo=2;
		gameData.nivel=3;
		Application.LoadLevel("2_3");
	}

	public void loadLevel2_4(){
		buttonBeep();
		gameData.mundo=2;
		gameData.nivel=4;
		Application.LoadLevel("2_4");
	}

	public void loadLevel2_5(){
		buttonBeep();
		gameData.mundo=2;
		gameData.nivel=5;
		Application.LoadLevel("2_5");
	}
	
	public void loadLevel2_6(){
		buttonBeep();
		gameData.mundo=2;
		gameData.nivel=6;
		Application.LoadLevel("2_6");
	}

	public void linkValnotorGames(){
		Application.OpenURL("http://www.studio.example");
	}

	public void linkFenroza(){
		Application.OpenURL("http://www.partner.example");
	}

	public void twitter(){
		buttonBeep();
		StartCoroutine("twitterdelay");
	}

	/// <summary>
	/// The tweet call is delayed by 0.1 s after the button beep starts.
	/// </summary>
	private IEnumerator twitterdelay(){
		yield return new WaitForSeconds(0.1f);
		socialNetworking.Tweet();
	}

	public void facebook(){
		buttonBeep();
		socialNetworking.PostToFacebook();
	}
	
	public void gamecenter(){
		buttonBeep();
		socialNetworking.OnGamecenter();
	}
}
