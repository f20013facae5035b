/*
 * Runs the in-level interface and the end-of-level screen. Start moves the on-screen controls to
 * suit the camera aspect ratio, writes the star time limits, loads the clips and picks the music
 * tune. pause and resume switch Time.timeScale, the controls and the pause button's collider.
 * pauseAudio mutes the listener only after pause has set isPause. showEndMenu turns control.time
 * into 0 to 3 stars and calls logros, which reads the stored bests before showEndMenu overwrites
 * them. It then starts a coroutine chain: increaseScore counts the grins, showTime shows the time,
 * waitHighScore may follow, and showStars reveals the stars and finally the buttons.
 */
using UnityEngine;
using System.Collections;

public class ingameMenu : MonoBehaviour {

	public AudioSource sonido;
	
	private AudioClip sonidoBoton;
	private AudioClip sonidoRecuento;
	private AudioClip sonidoNoEstrella;
	private AudioClip sonidoTiempo;
	private AudioClip sonidoRecord;
	private AudioClip[] sonidoEstrellas;

	public AudioSource music;
	public GameObject pauseBtn;
	public GameObject endMenu;
	public GameObject resumeBtn;
	public TweenAlpha menuBg;
	public TweenAlpha noEstrellas;
	public TweenPosition barraEstrellas;
	public TweenPosition redesSociales;
	public UISprite socialPanel;
	public GameObject levelLabel;
	public GameObject controls;
	public GameObject startBtn;
	public TweenScale highScore;
	public UILabel grinsText;
	public UILabel timeText;
	private int estrellaActual;
	private int estrellasNivel;
	public GameObject[] estrellas;
	public GameObject[] estrellasOff;
	public UILabel[] estrellasLabel;
	private bool isPause = false;
	private float grinsCounter = 0;
	private bool flagHighScore = false;
	
	//pantalla fin de nivel
	public GameObject buttons;
	public GameObject buttons2;
	private SocialNetworking socialNetworking;
	// Use this for initialization
	void Start () {

		//Contents for the Social Networking Panel
		socialPanel.spriteName = "Redes_Sociales_Android";
		// Only narrower screens shift the controls. At 16:9 (1.78) nothing moves, at 4:3 (1.33)
		// the else branch applies, and at 5:4 (1.25) the larger offsets apply. The controls are
		// switched on first because GetComponentsInChildren skips inactive children, and they are
		// switched off again afterwards.
		if(Camera.allCameras[0].aspect < 1.6f){
			controls.SetActive(true);
			Transform[] controlChildren = controls.GetComponentsInChildren<Transform>();
			if(Camera.allCameras[0].aspect < 1.3f){
				for (int i = 0; i < controlChildren.Length; i++) {
					switch(controlChildren[i].gameObject.name) {
					case "btn1_left":
						controlChildren[i].localPosition = new Vector3(controlChildren[i].localPosition.x + 150, controlChildren[i].localPosition.y, controlChildren[i].localPosition.z);
						break;
					case "btn2_right":
						controlChildren[i].localPosition = new Vector3(controlChildren[i].localPosition.x + 150, controlChildren[i].localPosition.y, controlChildren[i].localPosition.z);
						break;
					case "btn3_jump":
						controlChildren[i].localPosition = new Vector3(controlChildren[i].localPosition.x - 110, controlChildren[i].localPosition.y, controlChildren[i].localPosition.z);
						break;
					}
				}
			}else{
				for (int i = 0; i < controlChildren.Length; i++) {
					switch(controlChildren[i].gameObject.name) {
					case "btn1_left":
						controlChildren[i].localPosition = new Vector3(controlChildren[i].localPosition.x + 50, controlChildren[i].localPosition.y, controlChildren[i].localPosition.z);
						break;
					case "btn2_right":
						controlChildren[i].localPosition = new Vector3(controlChildren[i].localPosition.x + 50, controlChildren[i].localPosition.y, controlChildren[i].localPosition.z);
						break;
					case "btn3_jump":
						controlChildren[i].localPosition = new Vector3(controlChildren[i].localPosition.x - 10, controlChildren[i].localPosition.y, controlChildren[i].localPosition.z);
						break;
					}
				}
			}
			controls.SetActive(false);
		}

		socialNetworking = GameObject.Find("SocialNetworking").GetComponent<SocialNetworking>();
		
		for (int i = 0; i < 3; i++) {
			// Splits each star limit in seconds into minutes, seconds and milliseconds. For
			// example, 75.25 gives 1, 15 and 250, which shows as "01:15.250".
			int min = (int)(gameData.nivelesStarsTime[gameData.mundo-1][gameData.nivel-1][i] / 60);
			int sec = (int)(gameData.nivelesStarsTime[gameData.mundo-1][gameData.nivel-1][i] % 60);
			int mili = (int)((gameData.nivelesStarsTime[gameData.mundo-1][gameData.nivel-1][i]-(int)gameData.nivelesStarsTime[gameData.mundo-1][gameData.nivel-1][i])*1000);
			estrellasLabel[i].text =  string.Format("{0:00}:{1:00}.{2:000}", min, sec, mili);
		}

		levelLabel.GetComponent<UILabel>().text = "level " + gameData.nivel;
		// Minus one makes the first showStars call wait before any star is revealed.
		estrellaActual = -1;
		sonidoBoton = Resources.Load("Audio/sonido-boton") as AudioClip;
		sonidoRecuento = Resources.Load("Audio/sonido-recuento-score") as AudioClip;
		sonidoEstrellas = new AudioClip[3];
		sonidoEstrellas[0] = Resources.Load("Audio/1-estrella") as AudioClip;
		sonidoEstrellas[1] = Resources.Load("Audio/2-estrellas") as AudioClip;
		sonidoEstrellas[2] = Resources.Load("Audio/3-estrellas") as AudioClip;
		sonidoNoEstrella = Resources.Load("Audio/no-consigue-estrellas") as AudioClip;
		sonidoTiempo = Resources.Load("Audio/sonido-aparece-tiempo") as AudioClip;
		sonidoRecord = Resources.Load("Audio/sonido-high-score") as AudioClip;

		// The stored setting is divided by 8, so a setting of 8 gives full volume 1.0 and 4 gives
		// 0.5.
		sonido.volume = gameData.sfxVolume / 8f;
		// After two equal picks the other tune of 0 and 1 is forced. Otherwise the history shifts
		// and Random.Range(0, 2) picks 0 or 1. With this rule a tune is picked at most twice in a
		// row.
		if (gameData.lastTune1 == gameData.lastTune2) {
			gameData.lastTune1 = (gameData.lastTune1 + 1) % 2;
		} else {
			gameData.lastTune2 = gameData.lastTune1;
			gameData.lastTune1 = Random.Range(0, 2);
		}
		music.clip = Resources.Load("Audio/musica_mundo" + gameData.lastTune1) as AudioClip;
		music.volume = gameData.musicVolume / 8f;
		AudioListener.volume = 1;
	}


	void buttonBeep(){
		sonido.PlayOneShot(sonidoBoton);
	}
	
	/// <summary>
	/// AudioListener.pause serves as the paused state here. Sending OnClick to the button runs
	/// whatever handlers that button has, as a real click would.
	/// </summary>
	public void togglePause(){
		if(AudioListener.pause){
			resumeBtn.SendMessage("OnClick");
		}else{
			pauseBtn.SendMessage("OnClick");
		}
	}
	
	public void pause(){
		buttonBeep();
		controls.SetActive(false);
		// Turns off the first BoxCollider so the pause button cannot be clicked while paused;
		// resume and controlsOff also set this collider.
		pauseBtn.GetComponents<BoxCollider>()[0].enabled = false;
		// isPause is read and cleared by pauseAudio.
		Time.timeScale = 0;
		isPause = true;
	}
	
	public void pauseAudio(){
		// Acts only once after each pause; a second call, or a call without pause, leaves the
		// audio alone.
		if(isPause){
			AudioListener.pause = true;
			isPause = false;
		}
	}
	
	public void resume(){
	
		// Restores the time scale before the controls and audio come back.
		Time.timeScale = 1;
		controls.SetActive(true);
		pauseBtn.GetComponents<BoxCollider>()[0].enabled = true;
		buttonBeep();
		AudioListener.pause = false;
	}
	
	public void reload() {
		// WaitForSeconds runs on scaled time, so with a time scale of 0 the waitReload coroutine
		// would never finish.
		Time.timeScale = 1;
		buttonBeep();
		
		AudioListener.pause = false;
		
		StartCoroutine("waitReload");
	}
	
	IEnumerator waitReload() {
		
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void mainMenu() {
		// Same as reload: the time scale must be 1 for the 0.3 s wait in waitMainMenu to elapse.
		Time.timeScale = 1;
		buttonBeep();
		
		AudioListener.pause = false;
		
		StartCoroutine("waitMainMenu");
	}
	
	IEnumerator waitMainMenu() {
		
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("Menu");
	}
	
	public void nextLevel() {
		
		buttonBeep();
		
		StartCoroutine("waitNextLevel");
	}
	
	IEnumerator waitNextLevel() {
		
		yield return new WaitForSeconds(0.3f);
		// Moves on only if this is not the last level of the world and at least one star was
		// earned; otherwise it returns to "Menu". Scene names follow world_level, for example
		// world 2 level 4 gives "2_4".
		if(gameData.nivel < gameData.nivelesNum[gameData.mundo-1] && estrellasNivel > 0){
			gameData.nivel++;
			//Nivel del truco volador
			if(!PlayerPrefs.HasKey("truco") && gameData.mundo == 1 && gameData.nivel == 3){
				PlayerPrefs.SetInt("truco", 1);
				PlayerPrefs.Save();
				Application.LoadLevel("1_3_truco");
			}else{
				Application.LoadLevel(gameData.mundo.ToString() + "_" + gameData.nivel.ToString());
			}
		} else {
			Application.LoadLevel("Menu");
		}
	}

	public void controlsOff () {
		pauseBtn.GetComponents<BoxCollider>()[0].enabled = false;
		// Fades the controls out through their TweenAlpha and does not deactivate them.
		controls.GetComponent<TweenAlpha>().PlayForward();
	}

	void logros () {
		// Guardamos el numero de saltos en el nivel
		int jumps = control.player.GetComponent<player>().jumps;
		// Obtenemos el numero de saltos totales
		int totalJumps = PlayerPrefs.GetInt("jumps");
		// guardamos el numero de saltos
		PlayerPrefs.SetInt("jumps", jumps);
		// Social Reporting
		if(Social.localUser.authenticated){
			// Reportamos el progreso de cada mundo
			if(!PlayerPrefs.HasKey("mundo_uno_completado") && gameData.mundo == 1 && gameData.nivel == gameData.nivelesNum[0]){
				// Each world-completion report is sent once, when the last level of world 1 or 2
				// is finished; the PlayerPrefs key then blocks it. showEndMenu saves PlayerPrefs
				// afterwards.
				Social.ReportProgress ("mundo_uno_completado", 100.0f, null);
				PlayerPrefs.SetInt("mundo_uno_completado",1);
			}
			if(!PlayerPrefs.HasKey("mundo_dos_completado") && gameData.mundo == 2 && gameData.nivel == gameData.nivelesNum[1]){
				Social.ReportProgress ("mundo_dos_completado", 100.0f, null);
				PlayerPrefs.SetInt("mundo_dos_completado",1);
			}
			// Si aun no has hecho 1000 saltos, te lo reporta
			if(totalJumps < 1000) {
				// The increment is the jumps made in this level: player.jumps started at the stored
				// total.
				GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_JUMPS_ACHIEVEMENT_ID_1", jumps - totalJumps, null);
				// Si aun no has hecho 500 saltos, te lo reporta
				if(totalJumps < 500) {
					// The thresholds are nested. With a stored total of 300, only the first two
					// achievements are incremented; with 80, all three are.
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_JUMPS_ACHIEVEMENT_ID_2", jumps - totalJumps, null);
					// Si aun no has hecho 100 saltos, te lo reporta
					if(totalJumps < 100) {
						GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_JUMPS_ACHIEVEMENT_ID_3", jumps - totalJumps, null);
					}
				}
			}

			// Keys use zero-based indexes. For example, world 1 level 3 gives "0Nivel2grins" and
			// "0Nivel2estrella".
			string mundo = (gameData.mundo - 1).ToString();
			int grinsNivel = 0;
			//Grins totales que tenía antes de estar en este nivel
			if(PlayerPrefs.HasKey(mundo + "Nivel" + (gameData.nivel - 1).ToString() + "grins")){
				grinsNivel = PlayerPrefs.GetInt(mundo + "Nivel" + (gameData.nivel - 1).ToString() + "grins");
			}
			// This local shadows the field: estrellasNivel is the stored best, and
			// this.estrellasNivel is the star count of the current run.
			int estrellasNivel = 0;
			//Estrellas totales que tenía antes de estar en este nivel
			if(PlayerPrefs.HasKey(mundo + "Nivel" + (gameData.nivel - 1).ToString() + "estrella")){
				estrellasNivel = PlayerPrefs.GetInt(mundo + "Nivel" + (gameData.nivel - 1).ToString() + "estrella");
			}
			// Si has conseguido más que por el momento, te lo reporta
			if(grinsNivel < control.score || estrellasNivel < this.estrellasNivel){
				// Only gains are sent: the saved bests never go down.
				if(grinsNivel > control.score) grinsNivel = control.score;
				// For example, a stored best of 2 stars with 3 earned now sends an increment of 1.
				// A stored 3 with 1 earned now is clamped to 1, so 0 is sent.
				if(estrellasNivel > this.estrellasNivel) estrellasNivel = this.estrellasNivel;
				// The sum uses the stored per-level values from before this run is saved, so it
				// serves as the previous total.
				int grinsTotal = 0;
					// Guardamos los grins totales
				for(int i = 0; i < gameData.nivelesNum[gameData.mundo - 1]; i ++){
					if(PlayerPrefs.HasKey(mundo + "Nivel" + (i).ToString() + "grins")){
						grinsTotal += PlayerPrefs.GetInt(mundo + "Nivel" + (i).ToString() + "grins");
					}
				}
				int prevGrinsTotal = grinsTotal;
				// Guardamos los nuevos grins totales
				grinsTotal += control.score - grinsNivel;
				// Calculamos el porcentaje del total de grins con respecto a todos los niveles de los mundos
				float totalGrins = (gameData.nivelesNum[gameData.mundo - 1] * 35);
				// Si piden el logro de mundo, se lo reportamos
				if(gameData.mundo == 1){
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_WORLD1_GRINS_ACHIEVEMENT_ID", control.score - grinsNivel, null);
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_WORLD2_GRINS_ACHIEVEMENT_ID", control.score - grinsNivel, null);
				}
				
				int estrellasTotal = 0;
					// Guardamos las estrellas totales
				for(int i = 0; i < gameData.nivelesNum[gameData.mundo - 1]; i ++){
					if(PlayerPrefs.HasKey(mundo + "Nivel" + (i).ToString() + "estrella")){
						estrellasTotal += PlayerPrefs.GetInt(mundo + "Nivel" + (i).ToString() + "estrella");
					}
				}
				int prevEstrellaTotal = estrellasTotal;
				// Guardamos las nuevas estrellas totales
				estrellasTotal += this.estrellasNivel - estrellasNivel;
				// Calculamos el porcentaje del total de estrellas con respeco a todos los niveles del mundo
				float totalEstrellas = (gameData.nivelesNum[gameData.mundo - 1] * 3);
				// Si piden el logro de mundo, se lo reportamos
				if(gameData.mundo == 1){
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_WORLD1_STARS_ACHIEVEMENT_ID", this.estrellasNivel - estrellasNivel, null);
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_WORLD2_STARS_ACHIEVEMENT_ID", this.estrellasNivel - estrellasNivel, null);
				}

				// Calculamos el porcentaje de completitud por grins y estrellas
				float logroNuevoMundo = (35f * grinsTotal / totalGrins) + (65f * estrellasTotal / totalEstrellas);
				float logroViejoMundo = (35f * prevGrinsTotal / totalGrins) + (65f * prevEstrellaTotal / totalEstrellas);
				// Reportamos a Google si hemos completado mas del mundo
				if(gameData.mundo == 1){
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_WORLD1_COMPLETION_ACHIEVEMENT_ID", (int)(logroNuevoMundo - logroViejoMundo), null);
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement("YOUR_WORLD2_COMPLETION_ACHIEVEMENT_ID", (int)(logroNuevoMundo - logroViejoMundo), null);
				}
			}
			// Reportamos la clasificacion de google con el tiempo en la leaderboard de cada nivel (sobreescribe)
			Social.ReportScore((long)(control.time * 1000), gameData.logrosGooglePlay[gameData.mundo - 1][gameData.nivel - 1], null);
		}
	}

	public void showEndMenu() {
		
		// The limits are checked from index 2 down to index 0. With limits {60, 45, 30}, a time of
		// 40 fails the check against 30 but passes the check against 45, giving 2 stars. A time
		// equal to a limit does not earn that star.
		if (control.time < gameData.nivelesStarsTime[gameData.mundo - 1][gameData.nivel - 1][2]) {
			estrellasNivel = 3;
		} else if (control.time < gameData.nivelesStarsTime[gameData.mundo - 1][gameData.nivel - 1][1]) {
			estrellasNivel = 2;
		} else if (control.time < gameData.nivelesStarsTime[gameData.mundo - 1][gameData.nivel - 1][0]) {
			estrellasNivel = 1;
		} else {
			estrellasNivel = 0;
		}
		// Must run before the PlayerPrefs writes below, because logros compares the run against
		// the previously stored bests.
		logros();
		string mundo = (gameData.mundo-1).ToString();
		// Si tenemos la mejor puntuacion hasta el momento, cambiamos el PlayerPrefs
		if (!PlayerPrefs.HasKey(mundo + "Nivel" + (gameData.nivel-1).ToString() + "tiempo")) {
			PlayerPrefs.SetFloat(mundo + "Nivel" + (gameData.nivel-1).ToString() + "tiempo", control.time);
		} else if (control.time < PlayerPrefs.GetFloat(mundo + "Nivel" + (gameData.nivel-1).ToString() + "tiempo")) {
			flagHighScore = true;
			PlayerPrefs.SetFloat(mundo + "Nivel" + (gameData.nivel-1).ToString() + "tiempo", control.time);
		}
		// Stars and grins are each saved only when they improve, independently of the time.
		if (!PlayerPrefs.HasKey(mundo + "Nivel" + (gameData.nivel-1).ToString() + "estrella") || estrellasNivel > PlayerPrefs.GetInt(mundo + "Nivel" + (gameData.nivel-1).ToString() + "estrella")) {
			PlayerPrefs.SetInt(mundo + "Nivel" + (gameData.nivel-1).ToString() + "estrella", estrellasNivel);
		}
		if (!PlayerPrefs.HasKey(mundo + "Nivel" + (gameData.nivel-1).ToString() + "grins") || control.score > PlayerPrefs.GetInt(mundo + "Nivel" + (gameData.nivel-1).ToString() + "grins")) {
			PlayerPrefs.SetInt(mundo + "Nivel" + (gameData.nivel-1).ToString() + "grins", control.score);
		}
		PlayerPrefs.Save();
		menuBg.PlayForward();
		endMenu.GetComponents<TweenAlpha>()[0].PlayForward();
		// The first delay of 0.3 s is above increaseScore's 0.25 s check, so only that first call
		// plays the count sound.
		StartCoroutine(increaseScore(0.3f));
	}

	/// <summary>
	/// The first call, at 0.3s, plays the count sound; each call adds one grin until the tally
	/// reaches the grins collected, 0.05s apart.
	/// </summary>
	IEnumerator increaseScore(float time){
		yield return new WaitForSeconds(time);
		if(time > 0.25f){	sonido.PlayOneShot(sonidoRecuento);	}
		// With a score of 0 the counter stays at 0, "0/35" is shown, and the chain goes straight
		// to showTime.
		if(grinsCounter < control.score) grinsCounter++;
		grinsText.text = ((int) grinsCounter) + "/35";
		if(grinsCounter < control.score){
			StartCoroutine(increaseScore(0.050f));
		} else {
			// Stopping the source ends the count sound and any other one-shot still playing on
			// sonido.
			sonido.Stop();
			StartCoroutine(showTime(0.35f));
		}
	}
	
	IEnumerator showTime(float time){
		yield return new WaitForSeconds(time);
		sonido.PlayOneShot(sonidoTiempo);
		int min = (int)(control.time / 60);
		int sec = (int)(control.time % 60);
		// Uses the same time format as the star labels in Start.
		int mili = (int)((control.time - (int)control.time)*1000);
		timeText.text =  string.Format("{0:00}:{1:00}.{2:000}", min, sec, mili);
		// After a new record, waitHighScore plays the record sound first and then goes on with the stars.
		if(flagHighScore){
			StartCoroutine("waitHighScore");
		} else {
			showStars();
		}
	}
	
	IEnumerator waitHighScore(){
		yield return new WaitForSeconds(0.35f);
		sonido.PlayOneShot(sonidoRecord);
		highScore.PlayForward();
		// Here the stars follow the record animation with no extra pause.
		showStars();
	}

	IEnumerator waitStars() {
		yield return new WaitForSeconds(0.35f);
		showStars();
	}
	
	//Muestra las estrellas consecutivamente
	public void showStars() {
		// The -1 state only waits 0.35 s through waitStars, which calls back here. Each call with
		// an index below estrellasNivel reveals the star at that index and moves the index on. For
		// example, with 2 stars the order is: wait, star 0, star 1, then the final branch.
		if (estrellaActual < 0) {
			estrellaActual++;
			StartCoroutine("waitStars");
		} else if (estrellaActual < estrellasNivel) {
			StartCoroutine(sonidoEstrella(estrellaActual));
			estrellas[estrellaActual].SetActive(true);
			estrellasOff[estrellaActual].SetActive(false);
			estrellas[estrellaActual].GetComponent<TweenScale>().PlayForward();
			estrellaActual++;
		} else {
			// Zero stars gets its own sound and tween before the buttons appear.
			if(estrellasNivel == 0){
				sonido.PlayOneShot(sonidoNoEstrella);
				noEstrellas.PlayForward();
			}
			
			buttons.SetActive(true);
			buttons2.SetActive(true);
			
			// Screen.width*640/Screen.height/2 is half the screen width in units of a 640-high
			// layout. At 1280x720 this is about 568.9, so the panel starts at about 698.9 and
			// slides to about 573.9.
			redesSociales.gameObject.transform.localPosition = new Vector3(Screen.width*640f/Screen.height/2 + 130, 0, 0);
			redesSociales.from = new Vector3(Screen.width*640f/Screen.height/2 + 130, 0, 0);
			redesSociales.to = new Vector3(Screen.width*640f/Screen.height/2 + 5, 0, 0);
			
			redesSociales.PlayForward();
		}
	}

	IEnumerator sonidoEstrella(int estrella){
		// The star sound trails the star's appearance by 0.25 s. Star k plays clip
		// sonidoEstrellas[k], so the third star uses the three-star clip.
		yield return new WaitForSeconds(0.25f);
		sonido.PlayOneShot(sonidoEstrellas[estrella]);
	}

	public void startGame(){
		// Reverses the intro tweens to hide the background, star bar and level label.
		menuBg.PlayReverse();
		barraEstrellas.PlayReverse();
		levelLabel.GetComponent<TweenAlpha>().PlayReverse();
		StartCoroutine("starting");
		startBtn.SetActive(false);
		// A time scale of 1 is needed for the 1 s wait in starting to elapse.
		Time.timeScale = 1;
	}
	IEnumerator starting(){
		yield return new WaitForSeconds(1f);
		// The controls, the player's state change and the music all wait for the 1 s intro fade.
		controls.SetActive(true);
		control.player.GetComponent<player>().state = -1;
		music.Play();
	}

	//Botones compartir redes sociales
	public void twitter(){
		buttonBeep();
		// Each share or services button beeps first and then hands the work to the
		// SocialNetworking component found in Start.
		socialNetworking.ScorePostOnTwitter();
	}
	
	public void facebook(){
		buttonBeep();
		socialNetworking.ScorePostOnFacebook();
	}

	//Botones de GameServices
	public void gamecenter() {
		buttonBeep();
		socialNetworking.OnGamecenter();
	}
}
