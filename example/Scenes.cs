// The host's scenes, built in code as the engine's editor would hold them: only what the scripts
// look up or are given in their public fields, with the names the scripts use.
using System;
using UnityEngine;

/// <summary>
/// Menu and Level are the builders handed to Engine.RegisterScene. They fill the scripts' public
/// fields directly, so a field one of them leaves unset stays at its default.
/// </summary>
static class Scenes {
	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; with no
	/// parent they place the object at the root.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static UILabel Label(string name, GameObject parent, float x, float y, string text) {
		UILabel label = Make(name, parent, x, y).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, float x, float y, string sprite) {
		UISprite s = Make(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// The sprite takes the button's name. The BoxCollider is what the host checks before sending
	/// OnClick, and UIButton forwards that message to onClick.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, Action onClick) {
		GameObject go = Sprite(name, parent, x, y, name).gameObject;
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick = onClick;
		return go;
	}

	/// <summary>A tween that waits to be played, sitting at factor.</summary>
	static T Tween<T>(GameObject go, float duration, float factor) where T : UITweener, new() {
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.tweenFactor = factor;
		tween.enabled = false;
		return tween;
	}

	/// <summary>
	/// Trigger boxes report overlaps without blocking; the others collide as solid bodies.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static AudioSource Sound(GameObject go, string clip) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, 0.5f);
		return source;
	}

	public static void Register() {
		Engine.RegisterScene("Menu", Menu);
		// All eight world-1 levels, 1_3_truco and the five world-2 levels share the one Level
		// builder, so every level has the same layout.
		for (int i = 1; i <= 8; i++) Engine.RegisterScene("1_" + i, Level);
		Engine.RegisterScene("1_3_truco", Level);
		for (int i = 1; i <= 5; i++) Engine.RegisterScene("2_" + i, Level);
		// Five crate prefabs are registered under "Cajas/Caja_Pequena_1" to "_5". They are tagged
		// Caja like the level's crate, but with a 0.6 box instead of 1.
		for (int i = 1; i <= 5; i++) {
			GameObject crate = new GameObject("Caja_Pequena_" + i);
			Engine.Prefab(crate, "Cajas/Caja_Pequena_" + i);
			crate.tag = "Caja";
			crate.AddComponent<Rigidbody2D>();
			Box(crate, 0.6f, 0.6f, false);
			crate.AddComponent<caja>();
		}
	}

	static void Menu() {
		GameObject root = Make("menu", null, 0, 0);
		menu m = root.AddComponent<menu>();
		root.AddComponent<AudioSource>();
		m.music = Make("music", root, 0, 0).AddComponent<AudioSource>();
		m.music.clip = new AudioClip("musica_menu", 60);
		m.music.loop = true;
		// The array order sets each panel's index in menuPanels, which the back buttons below
		// depend on.
		string[] names = { "inicio", "mundos", "estadisticas", "opciones", "creditos", "masJuegos", "borrar", "idiomas", "ayuda", "acerca", "redes" };
		m.menuPanels = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Panel 0 starts at y 700, the slide's from, so playing the slide forward brings it
			// down to the default to of zero. The other panels start inactive at 0.
			m.menuPanels[i] = Make(names[i], root, 0, i == 0 ? 700 : 0);
			TweenPosition slide = Tween<TweenPosition>(m.menuPanels[i], 0.5f, 0);
			slide.from = new Vector3(0, 700, 0);
			m.menuPanels[i].SetActive(i == 0);
			// Back buttons choose their target by panel. Estadisticas (2) returns through trans1
			// to mundos, borrar and idiomas (6, 7) through trans3 to opciones, and all others
			// through trans0 to inicio.
			if (i > 0) Button("volver", m.menuPanels[i], -560, 280, i == 2 ? m.trans1 : i == 6 || i == 7 ? m.trans3 : m.trans0);
		}

		GameObject inicio = m.menuPanels[0];
		Button("jugar", inicio, 0, 100, m.trans1);
		Button("botonOpciones", inicio, 0, 0, m.trans3);
		Button("botonCreditos", inicio, 0, -100, m.trans4);
		Button("botonMasJuegos", inicio, 0, -200, m.trans5);
		Button("botonAyuda", inicio, -200, -200, m.trans8);
		Button("botonAcerca", inicio, 200, -200, m.trans9);
		Button("botonRedes", inicio, 400, -200, m.trans10);
		Button("twitter", inicio, 400, 200, m.twitter);
		Button("facebook", inicio, 480, 200, m.facebook);
		m.gamecenterBtn = Button("gamecenter", inicio, 560, 200, m.gamecenter).GetComponent<UISprite>();
		Button("web", inicio, -480, -280, m.linkValnotorGames);
		Button("socio", inicio, -380, -280, m.linkFenroza);

		GameObject mundos = m.menuPanels[1];
		// The world title is a format string from the localization table. If the key "mundo" is
		// missing, the text "mundo" itself is used, with no placeholder.
		m.mundoLabel = Label("mundoLabel", mundos, 0, 260, string.Format(Localization.Get("mundo"), gameData.mundo));
		Button("botonEstadisticas", mundos, 560, 280, m.trans2);
		GameObject paginas = Make("paginas", mundos, 0, 0);
		levelSelectScroll scroll = paginas.AddComponent<levelSelectScroll>();
		paginas.AddComponent<UICenterOnChild>();
		scroll.holograma = Sprite("holograma", mundos, 0, -220, "holograma").gameObject;
		scroll.holograma.AddComponent<hologramFlickering>();
		// Each Animation gets its clip length through the state the indexer returns, which is the
		// clip Program's show reads back.
		scroll.holograma.AddComponent<Animation>()["pageHologram"].length = 0.5f;
		scroll.luz = Sprite("luz", mundos, 300, -220, "luz").gameObject;
		scroll.luz.AddComponent<Animation>()["pageHologramLight"].length = 0.5f;
		for (int w = 0; w < 2; w++) {
			GameObject page = Make("mundo" + (w + 1), paginas, 700 * w, 0);
			if (w == 0) scroll.actual = page;
			for (int n = 0; n < gameData.nivelesNum[w]; n++) {
				// Tiles sit four to a row, 260 apart across and 220 apart down. Tile 5 lands at x
				// -390+260 = -130 and y 100-220 = -120.
				GameObject tile = Make("Nivel" + n, page, -390 + 260 * (n % 4), 100 - 220 * (n / 4));
				tile.AddComponent<menuLevelUpdate>().mundo = w;
				for (int s = 1; s <= 3; s++) Sprite("estrella" + s, tile, -60 + 40 * s, 60, "estrellaOff");
				Label("tiempo", tile, 0, -60, "");
				Label("grins", tile, 0, -90, "0");
				// Every tile but the first starts with the "Off" lock sprite over it.
				if (n > 0) Sprite("Off", tile, 0, 0, "nivelBloqueado");
				// The name is built inside the loop, so each lambda keeps its own string, for
				// example "loadLevel2_3" for world index 1 and tile 2. SendMessage delivers it to
				// the root, where menu sits.
				string load = "loadLevel" + (w + 1) + "_" + (n + 1);
				// Button names the sprite "On", and it is then renamed to the level number's
				// picture.
				Button("On", tile, 0, 0, () => root.SendMessage(load)).GetComponent<UISprite>().spriteName = "nivel" + (n + 1);
			}
			if (w == 1) {
				// Only the world-2 page gets the lock and the label for missing stars.
				m.bloqueado = Sprite("bloqueado", page, 0, 0, "candado").gameObject;
				m.bloqueadoLabel = Label("estrellasQueFaltan", m.bloqueado, 0, -40, "");
			}
		}

		GameObject estadisticas = m.menuPanels[2];
		m.mundo = new UILabel[6];
		string[] figures = { "estrellas", "tresEstrellas", "porcentaje" };
		// i % 3 picks the figure and i / 3 the world. i = 4 gives "tresEstrellasMundo2" at x 200,
		// y 0.
		for (int i = 0; i < 6; i++) m.mundo[i] = Label(figures[i % 3] + "Mundo" + (i / 3 + 1), estadisticas, -200 + 400 * (i / 3), 100 - 100 * (i % 3), "");

		GameObject opciones = m.menuPanels[3];
		m.vol_musica = new GameObject[8];
		m.vol_efectos = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			// Eight bars step 40 units from x -150, so the last sits at 130, between the lower and
			// raise buttons at -250 and 250.
			m.vol_musica[i] = Bar("musica" + (i + 1), opciones, -150 + 40 * i, 150);
			m.vol_efectos[i] = Bar("efectos" + (i + 1), opciones, -150 + 40 * i, 50);
		}
		Button("bajarMusica", opciones, -250, 150, m.bajarMusica);
		Button("subirMusica", opciones, 250, 150, m.subirMusica);
		Button("bajarEfectos", opciones, -250, 50, m.bajarEfectos);
		Button("subirEfectos", opciones, 250, 50, m.subirEfectos);
		Button("luces", opciones, -200, -100, m.toggleLights);
		Button("botonIdiomas", opciones, 0, -100, m.trans7);
		Button("botonBorrar", opciones, 200, -100, m.trans6);

		GameObject creditos = Make("listaCreditos", m.menuPanels[4], 0, 0);
		creditos.AddComponent<UIPanel>();
		creditos.AddComponent<UIScrollView>();
		creditos.AddComponent<creditsScroll>();
		string[] credits = { "credits", "programming", "art", "music", "thanks for playing" };
		for (int i = 0; i < credits.Length; i++) Label("credito" + i, creditos, 0, -300 * i, credits[i]);

		GameObject masJuegos = m.menuPanels[5];
		moregames more = Make("moregames", masJuegos, 0, 0).AddComponent<moregames>();
		more.m = m;
		more.error = Label("error", masJuegos, 0, 0, "").gameObject;
		GameObject lista = Make("lista", masJuegos, 0, 0);
		lista.AddComponent<UIPanel>();
		lista.AddComponent<UIScrollView>();
		more.scrollView = lista.transform;
		GameObject item = new GameObject("juego");
		Engine.Prefab(item, null);
		item.AddComponent<UIDragScrollView>();
		Label("label", item, 0, -100, "");
		Make("imagen", item, 0, 0).AddComponent<UITexture>();
		moreGamesItem juego = item.AddComponent<moreGamesItem>();
		juego.loading = Sprite("loading", item, 0, 0, "loading").gameObject;
		juego.loading.AddComponent<loadingRotate>();
		more.itemPrefab = item;

		Button("confirmarBorrar", m.menuPanels[6], 0, 0, m.deleteData);
		GameObject idiomas = m.menuPanels[7];
		// The tick starts 86 units right of the first flag, which sits at -200.
		m.idiomaTick = Sprite("tick", idiomas, -200 + 86, 63, "tick").gameObject;
		Tween<TweenPosition>(m.idiomaTick, 0.3f, 0);
		foreach (string lang in Localization.knownLanguages) {
			GameObject flag = null;
			// flag is declared before the call so the lambda can capture the button Button returns
			// and pass that object to changeLanguage. The flags sit 200 apart in table order: 0 at
			// -200, 1 at 0, 2 at 200.
			flag = Button(lang, idiomas, -200 + 200 * Array.IndexOf(Localization.knownLanguages, lang), 0, () => m.changeLanguage(flag));
		}

		// The lights sit at the root, outside the menu object.
		m.lights = Make("lights", null, 0, 0);
		Sprite("nave", m.lights, 0, 0, "nave").gameObject.AddComponent<menuAnimation>();
	}

	static GameObject Bar(string name, GameObject parent, float x, float y) {
		GameObject bar = Sprite(name, parent, x, y, "barra").gameObject;
		// A y scale of 0 matches the tween's from, so an unplayed bar is flat and grows to the
		// default to of one when played.
		bar.transform.localScale = new Vector3(1, 0, 1);
		TweenScale grow = Tween<TweenScale>(bar, 0.2f, 0);
		grow.from = new Vector3(1, 0, 1);
		return bar;
	}

	static void Level() {
		GameObject cam = Make("camera", null, 0, 1);
		cam.AddComponent<Camera>();
		cameraControl view = cam.AddComponent<cameraControl>();
		view.background = Make("fondo", null, 0, 2);
		view.backgroundIn = Make("fondoIn", null, 8, 2);
		view.shadows = Make("sombras", null, 0, 0);

		GameObject hero = Make("player", null, 8, 0.5f);
		hero.AddComponent<Rigidbody2D>();
		Box(hero, 0.8f, 1, false);
		hero.AddComponent<player>();

		// The floor pieces join end to end. suelo spans -5 to 34, sueloBajo 34 to 38, plataforma
		// 38 to 42 and suelo2 42 to 70. The water at x -7 spans -9 to -5, beyond the floor's left
		// end and below it.
		Box(Make("suelo", null, 14.5f, -0.5f), 39, 1, false);
		GameObject bajo = Make("sueloBajo", null, 36, -0.5f);
		Box(bajo, 4, 1, false);
		bajo.AddComponent<bottomChange>().offset = -3;
		GameObject plataforma = Make("plataforma", null, 40, -0.5f);
		Box(plataforma, 4, 1, false);
		plataforma.AddComponent<plataformaM2>();
		Sprite("on", plataforma, 0, 0, "plataformaOn").gameObject.SetActive(false);
		Sprite("off", plataforma, 0, 0, "plataformaOff");
		Box(Make("suelo2", null, 56, -0.5f), 28, 1, false);

		GameObject cinta = Make("cinta", null, 2, 0);
		// A thin solid strip shifted down carries things, while a taller trigger above it detects
		// what rests on the belt.
		Box(cinta, 4, 0.2f, false).offset = new Vector2(0, -0.1f);
		Box(cinta, 4, 0.4f, true).offset = new Vector2(0, 0.2f);
		belt conveyor = cinta.AddComponent<belt>();
		conveyor.velocidad = -1.5f;
		conveyor.anim = cinta.AddComponent<Animator>();
		GameObject crate = Make("caja", null, 3, 3);
		crate.tag = "Caja";
		crate.AddComponent<Rigidbody2D>();
		Box(crate, 1, 1, false);
		crate.AddComponent<caja>();
		// The shadow sits under the crate's start at x 3, just above the floor.
		Make("sombraCaja", null, 3, 0.05f).AddComponent<Animator>().gameObject.AddComponent<sombraCaja>();
		GameObject agua = Make("agua", null, -7, -3);
		Box(agua, 4, 3, true);
		Sound(agua, "chapoteo");
		Make("particulas", agua, 0, 1).AddComponent<ParticleRenderer>();
		agua.AddComponent<agua>();
		// The launcher hangs over the water at x -7, with a delay between 4 and 6.
		lanzaCajas launcher = Make("lanzaCajas", null, -7, 8).AddComponent<lanzaCajas>();
		launcher.minTime = 4;
		launcher.maxTime = 6;

		for (int i = 1; i <= 3; i++) {
			// Grins sit at x 11, 12 and 13 as triggers tagged Grin, which player collects.
			GameObject grin = Make("grin" + i, null, 10 + i, 0.5f);
			grin.tag = "Grin";
			Box(grin, 0.5f, 0.5f, true);
		}
		// Camera zones follow at x 16 (lower bottom), 20 (fixed at y 3) and 26 (following again).
		GameObject limite = Make("limiteCamara", null, 16, 1);
		Box(limite, 1, 2, true);
		limite.AddComponent<bottomChangeT>().offset = -3;
		GameObject fija = Make("zonaFija", null, 20, 1);
		Box(fija, 1, 4, true);
		cameraChange fixedZone = fija.AddComponent<cameraChange>();
		fixedZone.followsPlayer = false;
		fixedZone.yPosition = 3;
		GameObject sigue = Make("zonaSigue", null, 26, 1);
		Box(sigue, 1, 4, true);
		sigue.AddComponent<cameraChange>();

		GameObject pinchos = Make("cajaPinchos", null, 30, 0.5f);
		Box(pinchos, 1, 1, false);
		Sound(pinchos, "pinchos");
		cajaPinchos spikes = pinchos.AddComponent<cajaPinchos>();
		spikes.angle = 180;
		spikes.timeStep = 3;
		spikes.shouldBounce = true;

		GameObject salida = Make("salida", null, 46, 1);
		Box(salida, 1, 2, true);
		Sound(salida, "puerta");
		salida.AddComponent<end2>();
		// The lit door and top start visible and their off versions hidden.
		Sprite("puerta_on", salida, 0, 0, "puertaOn");
		Sprite("puerta_off", salida, 0, 0, "puertaOff").gameObject.SetActive(false);
		Sprite("remate_on", salida, 0, 1.2f, "remateOn");
		Sprite("remate_off", salida, 0, 1.2f, "remateOff").gameObject.SetActive(false);

		GameObject motorObject = Make("motor", null, 24, 5);
		Sprite("aspas", motorObject, 0, 0, "aspas");
		motorObject.AddComponent<motor>().velocity = 2;
		Sprite("ventilador", null, 34, 5, "ventilador").gameObject.AddComponent<maquina_aire>();
		GameObject swing = Make("pinchosBalancea", null, 50, 6);
		swing.AddComponent<pinchosBalancea>().child = Sprite("pinchos", swing, 0, -1.5f, "pinchos").transform;
		GameObject fondo = Make("plataformaFondo", null, 18, -2);
		// Of the five background platform sprites, only the first starts active.
		for (int i = 0; i < 5; i++) Sprite("plataforma" + i, fondo, 0, 0, "plataformaFondo" + i).gameObject.SetActive(i == 0);
		fondo.AddComponent<plataformaFondo>();

		// The interface is built after the level objects, on every level.
		Interface();
	}

	static void Interface() {
		GameObject ui = Make("ingameMenu", null, 0, 0);
		ingameMenu im = ui.AddComponent<ingameMenu>();
		im.sonido = ui.AddComponent<AudioSource>();
		im.music = Make("music", ui, 0, 0).AddComponent<AudioSource>();
		im.music.loop = true;
		// Both buttons start with no handler, because the handlers refer to im.resumeBtn, which
		// must exist before they are attached below.
		im.resumeBtn = Button("resumeBtn", ui, 0, 0, null);
		im.resumeBtn.SetActive(false);
		im.pauseBtn = Button("pauseBtn", ui, 560, 280, null);
		im.pauseBtn.AddComponent<pauseBtn>();
		// Pausing runs pause, then pauseAudio, and only then shows the resume button.
		im.pauseBtn.GetComponent<UIButton>().onClick = () => {
			im.pause();
			im.pauseAudio();
			im.resumeBtn.SetActive(true);
		};
		im.resumeBtn.GetComponent<UIButton>().onClick = () => {
			im.resumeBtn.SetActive(false);
			im.resume();
		};

		// A factor of 1 with to at the default 1 means the background starts fully shown;
		// PlayReverse fades it toward 0.
		im.menuBg = Tween<TweenAlpha>(Sprite("menuBg", ui, 0, 0, "fondoNegro").gameObject, 0.5f, 1);
		im.menuBg.from = 0;
		GameObject barra = Make("barraEstrellas", ui, 0, 200);
		// A factor of 1 matches the bar's actual y of 200, the tween's to; playing in reverse
		// slides it up to 420.
		im.barraEstrellas = Tween<TweenPosition>(barra, 0.5f, 1);
		im.barraEstrellas.from = new Vector3(0, 420, 0);
		im.barraEstrellas.to = new Vector3(0, 200, 0);
		im.estrellasLabel = new UILabel[3];
		for (int i = 0; i < 3; i++) im.estrellasLabel[i] = Label("tiempo" + (i + 1) + "estrellas", barra, -200 + 200 * i, 0, "");
		im.levelLabel = Label("levelLabel", ui, 0, 100, "").gameObject;
		Tween<TweenAlpha>(im.levelLabel, 0.5f, 1).from = 0;
		im.startBtn = Button("startBtn", ui, 0, -100, im.startGame);

		im.controls = Make("controls", ui, 0, 0);
		// The controls' fade sits at from = 1, fully shown, and runs to 0.
		TweenAlpha fade = Tween<TweenAlpha>(im.controls, 0.5f, 0);
		fade.from = 1;
		fade.to = 0;
		Button("btn1_left", im.controls, -560, -250, null);
		Button("btn2_right", im.controls, -420, -250, null);
		Button("btn3_jump", im.controls, 560, -250, null);
		im.controls.SetActive(false);

		im.endMenu = Make("endMenu", ui, 0, 0);
		// endMenu has no widget, so its tween keeps the alpha in value, starting at 0.
		Tween<TweenAlpha>(im.endMenu, 0.5f, 0).value = 0;
		im.grinsText = Label("grins", im.endMenu, -150, 100, "");
		im.timeText = Label("tiempo", im.endMenu, 150, 100, "");
		im.estrellas = new GameObject[3];
		im.estrellasOff = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			im.estrellasOff[i] = Sprite("estrellaOff" + (i + 1), im.endMenu, -150 + 150 * i, 0, "estrellaOff").gameObject;
			im.estrellas[i] = Sprite("estrella" + (i + 1), im.endMenu, -150 + 150 * i, 0, "estrellaOn").gameObject;
			// Each lit star starts at zero scale to match its pop tween's from, and hidden.
			// showStars runs whenever a pop ends.
			im.estrellas[i].transform.localScale = Vector3.zero;
			TweenScale pop = Tween<TweenScale>(im.estrellas[i], 0.3f, 0);
			pop.from = Vector3.zero;
			pop.onFinished = im.showStars;
			im.estrellas[i].SetActive(false);
		}
		UILabel none = Label("noEstrellas", im.endMenu, 0, -60, "no stars");
		// Both the label's alpha and the tween's value start at 0, so the widget and tween agree
		// before the first play.
		none.alpha = 0;
		im.noEstrellas = Tween<TweenAlpha>(none.gameObject, 0.3f, 0);
		im.noEstrellas.value = 0;
		GameObject record = Label("record", im.endMenu, 150, 140, "new record!").gameObject;
		// The record label starts at zero scale, matching its tween's from.
		record.transform.localScale = Vector3.zero;
		im.highScore = Tween<TweenScale>(record, 0.3f, 0);
		im.highScore.from = Vector3.zero;
		im.buttons = Make("botones", im.endMenu, 0, -150);
		Button("reintentar", im.buttons, -100, 0, im.reload);
		Button("volverMenu", im.buttons, 100, 0, im.mainMenu);
		im.buttons.SetActive(false);
		im.buttons2 = Make("botones2", im.endMenu, 0, -230);
		Button("siguiente", im.buttons2, 0, 0, im.nextLevel);
		im.buttons2.SetActive(false);
		// The social panel starts at x 900, to the right of the buttons used elsewhere in the
		// interface.
		im.socialPanel = Sprite("redesSociales", ui, 900, 0, "");
		im.redesSociales = Tween<TweenPosition>(im.socialPanel.gameObject, 0.4f, 0);
		Button("twitter", im.socialPanel.gameObject, 0, 60, im.twitter);
		Button("facebook", im.socialPanel.gameObject, 0, 0, im.facebook);
		Button("gamecenter", im.socialPanel.gameObject, 0, -60, im.gamecenter);
	}
}
