/*
 * Drives the menu scene through Host.Run scripts and checks the text each run prints. Each test
 * seeds saved preferences with Host.Saved or Host.NewData, then steps time and calls menu methods.
 * It then slices the output with the Shown helpers or with Block, and asserts on positions,
 * labels, sounds and the final preference listing. The echoed "> ..." command lines serve as the
 * markers those slices are cut on.
 */
using System.Linq;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Cuts the output from the first "from (" up to the first "to (" after it, so one tile's
	/// printed lines can be checked without the next tile's. Both markers must be present: a
	/// missing from makes IndexOf run from -1, and a missing to gives Substring a negative length,
	/// and either throws.
	/// </summary>
	static string Block(string output, string from, string to) {
		int start = output.IndexOf(from + " (");
		return output.Substring(start, output.IndexOf(to + " (", start) - start);
	}

	[Fact]
	public void MenuOpensWithTheSavedProgressAndSettings() {
		string data = Host.Saved("0Nivel0estrella int 3", "0Nivel1estrella int 2", "0Nivel1grins int 35", "Idioma string Spanish", "musicVolume int 5", "sfxVolume int 2", "menuAnimationOff int 1");
		string output = Host.Run("wait 0.3; show inicio; wait 0.5; show inicio; show lights; call menu trans2; wait 1; show estadisticas; call menu trans1; wait 1; show bloqueado; call menu trans3; wait 1; show opciones; call menu trans7; wait 1; show tick", data);
		// Music volume is the saved bar count over eight, so 5 gives 5/8 = 0.625.
		Assert.Contains("[audio] music: musica_menu volume 0.625", output);
		// Before the second frame the start panel is still sliding in, so its y lies strictly
		// between its end positions and the play button is still off.
		string sliding = Shown.Before(output, "wait 0.5");
		Assert.InRange(Shown.At(sliding, "inicio").y, 1, 699);
		Assert.Contains("sprite jugar (off)", sliding);
		Assert.Contains("jugar (0, 100) sprite jugar\n", Shown.After(output, "show inicio"));
		// A saved menuAnimationOff of 1 keeps the lights object inactive.
		Assert.Contains("no active object lights", output);
		// World one counts 3 + 2 = 5 stars out of 24, and only one level with all three.
		Assert.EndsWith("\"5/24\"", Shown.Line(output, "estrellasMundo1"));
		Assert.EndsWith("\"1/8\"", Shown.Line(output, "tresEstrellasMundo1"));
		Assert.EndsWith("\"18%\"", Shown.Line(output, "porcentajeMundo1"));
		Assert.EndsWith("\"0/15\"", Shown.Line(output, "estrellasMundo2"));
		// Twelve stars open world two, as the next test shows, so 12 - 5 = 7 are still missing.
		Assert.EndsWith("\"7\"", Shown.Line(output, "estrellasQueFaltan"));
		// Bars above the volume are flattened to a zero y scale: music 5 keeps bar five and
		// flattens six, and effects 2 keeps bar two and flattens three.
		Assert.DoesNotContain("scale", Shown.Line(output, "musica5"));
		Assert.Contains("scale (1, 0, 1)", Shown.Line(output, "musica6"));
		Assert.DoesNotContain("scale", Shown.Line(output, "efectos2"));
		Assert.Contains("scale (1, 0, 1)", Shown.Line(output, "efectos3"));
		// The tick marks the Spanish language button; choosing Chinese moves it to (286, 63).
		Assert.Equal((86f, 63f), Shown.At(output, "tick"));
	}

	[Fact]
	public void WorldTwoOpensOnceWorldOneHasTheLockStars() {
		// Four levels at three stars give the twelve that lift the lock, so world two sits at its
		// page offset with no lock shown.
		string output = Host.Run("wait 1; call menu trans1; wait 1; show mundo2", Host.Saved("0Nivel0estrella int 3", "0Nivel1estrella int 3", "0Nivel2estrella int 3", "0Nivel3estrella int 3"));
		Assert.Contains("mundo2 (700, 0)", output);
		Assert.DoesNotContain("bloqueado", output);
	}

	[Theory]
	[InlineData("es_ES.UTF-8", "Spanish")]
	[InlineData("zh_TW.UTF-8", "Chinese")]
	[InlineData("fr_FR.UTF-8", "English")]
	public void FirstStartTakesTheSystemLanguageAndSavesIt(string lang, string language) {
		// With no saved data the language comes from LANG, and an unlisted one such as French
		// falls back to English; a saved Idioma wins over LANG.
		Assert.Contains("Idioma\tstring\t" + language + "\n", Host.Run("prefs", null, "LANG=" + lang));
		Assert.Contains("Idioma\tstring\tEnglish\n", Host.Run("prefs", Host.Saved("Idioma string English"), "LANG=" + lang));
	}

	[Fact]
	public void PanelsSlideAndTheirButtonsWaitForTheSlide() {
		string output = Host.Run("wait 1; call menu trans3; wait 0.3; show menu; call volver OnClick; wait 0.4; show menu");
		// This window runs from trans3 to the next wait, so it holds the frame taken 0.3 s into
		// the slide.
		string sliding = Shown.Before(Shown.After(output, "call menu trans3"), "wait 0.4");
		// Mid-slide both panels sit between their end positions, and every button, volver
		// included, stays off until the slide ends.
		Assert.InRange(Shown.At(sliding, "inicio").y, -699, -1);
		Assert.InRange(Shown.At(sliding, "opciones").y, 1, 699);
		Assert.Contains("(off)", Shown.Line(sliding, "jugar"));
		Assert.Contains("(off)", Shown.Line(sliding, "subirMusica"));
		Assert.Contains("volver is off", sliding);
		// After the slide the start panel is gone from the output, and options rests at the origin
		// with its buttons active again.
		string after = Shown.After(output, "wait 0.4");
		Assert.DoesNotContain("inicio", after);
		Assert.Contains("opciones (0, 0)", after);
		Assert.DoesNotContain("(off)", Shown.Line(after, "subirMusica"));
	}

	[Fact]
	public void VolumesMoveOneBarSaveAndBeepWithinZeroToEight() {
		string output = Host.Run("wait 1; call menu trans3; wait 1; call menu bajarMusica; call menu subirEfectos; call menu subirMusica; call menu bajarEfectos; wait 0.5; show opciones; show music; prefs",
			Host.Saved("musicVolume int 0", "sfxVolume int 8"));
		// Starting from music 0 and effects 8, a press at a limit plays the negative beep and
		// leaves the value as it is. A real move plays the button sound at the effects volume
		// after the change, so bajarEfectos takes 8 to 7 and beeps at 0.875.
		Assert.Contains("> call menu bajarMusica\n[audio] menu: negativo volume 1\n> call menu subirEfectos\n[audio] menu: negativo volume 1\n"
			+ "> call menu subirMusica\n[audio] menu: sonido-boton volume 1\n> call menu bajarEfectos\n[audio] menu: sonido-boton volume 0.875\n", output);
		Assert.DoesNotContain("scale", Shown.Line(output, "musica1"));
		Assert.Contains("scale", Shown.Line(output, "musica2"));
		Assert.DoesNotContain("scale", Shown.Line(output, "efectos7"));
		Assert.Contains("scale (1, 0, 1)", Shown.Line(output, "efectos8"));
		// Only the two real moves are saved, music 0 to 1 and effects 8 to 7, so the music then
		// plays at 1/8 = 0.125.
		Assert.Contains("musicVolume\tint\t1\nsfxVolume\tint\t7\n", output);
		Assert.Equal("music (0, 0) playing musica_menu volume 0.125", Shown.Line(output, "music"));
		// A saved volume of 1 is applied at start as well, not only on a press.
		Assert.Contains("[audio] music: musica_menu volume 0.125", Host.Run("wait 0.1", Host.Saved("musicVolume int 1")));
	}

	[Fact]
	public void ChangingTheLanguageMovesTheTickSavesAndRelabels() {
		string output = Host.Run("wait 1; call menu trans7; wait 1; call menu changeLanguage Chinese; wait 0.5; show tick; call menu changeLanguage Chinese; call menu trans3; wait 0.6; call menu trans1; wait 1; show mundoLabel; prefs");
		// Picking Chinese plays the button sound, and picking it again while it is already chosen
		// plays nothing.
		Assert.Contains("> call menu changeLanguage Chinese\n[audio] menu: sonido-boton", output);
		Assert.Contains("> call menu changeLanguage Chinese\n> call menu trans3", output);
		Assert.Equal((286f, 63f), Shown.At(output, "tick"));
		Assert.EndsWith("\"世界 1\"", Shown.Line(output, "mundoLabel"));
		Assert.Contains("Idioma\tstring\tChinese", output);
	}

	[Fact]
	public void DeleteDataKeepsTheLanguageResetsTheVolumesAndReloadsTheMenu() {
		// deleteData reloads the menu, so Menu appears twice in the scene log.
		string output = Host.Run("wait 1; call menu deleteData; wait 1; call menu trans2; wait 1; show estrellasMundo1; prefs",
			Host.Saved("0Nivel0estrella int 3", "0Nivel0tiempo float 80", "Idioma string Spanish", "musicVolume int 2", "sfxVolume int 8", "truco int 1"));
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, @"\[scene\] Menu").Count);
		// Volumes return to music 7 (7/8 = 0.875) and effects 3, and the stars are cleared. The
		// final listing holds only these three keys, so truco and the level keys are dropped while
		// Idioma stays.
		Assert.Contains("[audio] music: musica_menu volume 0.875", output);
		Assert.EndsWith("\"0/24\"", Shown.Line(output, "estrellasMundo1"));
		Assert.EndsWith("> prefs\nIdioma\tstring\tSpanish\nmusicVolume\tint\t7\nsfxVolume\tint\t3\n", output);
	}

	[Fact]
	public void LightsToggleAndTheNextStartKeepsThem() {
		// Both runs share one data folder, so the second start sees what the first one saved.
		string data = Host.NewData();
		Assert.Contains("no active object lights", Host.Run("wait 1; call menu toggleLights; show lights", data));
		string second = Host.Run("wait 1; show lights; call menu toggleLights; show lights; prefs", data);
		Assert.Contains("no active object lights", Shown.Before(second, "call menu toggleLights"));
		Assert.Contains("lights (0, 0)", second);
		// Turning the lights back on removes the menuAnimationOff key rather than storing a zero.
		Assert.DoesNotContain("menuAnimationOff", second);
	}

	[Fact]
	public void LevelButtonsLoadTheirLevelAndTheTrickLevelOnlyTheFirstTime() {
		// Level 1_3 loads its truco variant only the first time; going back through the in-game
		// menu and pressing again loads the plain level.
		string output = Host.Run("wait 1; call menu loadLevel1_3; wait 0.1; show levelLabel; call ingameMenu mainMenu; wait 0.5; call menu loadLevel1_3; wait 0.1; call ingameMenu mainMenu; wait 0.5; call menu loadLevel2_5; wait 0.1; show levelLabel; show barraEstrellas");
		string[] scenes = System.Text.RegularExpressions.Regex.Matches(output, @"\[scene\] (\S+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "Menu", "1_3_truco", "Menu", "1_3", "Menu", "2_5" }, scenes);
		Assert.Contains("\"level 3\"", output);
		Assert.EndsWith("\"level 5\"", Shown.Line(output, "levelLabel"));
		Assert.EndsWith("\"02:20.500\"", Shown.Line(output, "tiempo3estrellas"));
	}

	[Fact]
	public void LinksOpenTheirPages() {
		string output = Host.Run("wait 1; call menu linkValnotorGames; call menu linkFenroza");
		// Each link call is expected to print one url line with its page.
		Assert.Contains("[url] http://www.studio.example\n", output);
		Assert.Contains("[url] http://www.partner.example\n", output);
	}

	[Fact]
	public void LevelTilesShowTheSavedBestsAndOpenAfterAStarInThePreviousLevel() {
		string output = Host.Run("wait 1; call menu trans1; wait 1; show mundo1",
			Host.Saved("0Nivel0estrella int 1", "0Nivel1estrella int 2", "0Nivel1tiempo float 75.25", "0Nivel1grins int 35", "0Nivel2estrella int 0", "0Nivel2grins int 12"));
		// Nivel1 is open because Nivel0 has a star. It shows two of three stars, its 75.25 s as
		// 01:15.250, and its grins count in green.
		string nivel1 = Block(output, "Nivel1", "Nivel2");
		Assert.Contains("estrella2 (-110, 160) sprite estrellaOn", nivel1);
		Assert.Contains("estrella3 (-70, 160) sprite estrellaOff", nivel1);
		Assert.Contains("tiempo (-130, 40) \"01:15.250\"", nivel1);
		Assert.Contains("grins (-130, 10) \"35\" color 0,1,0", nivel1);
		Assert.Contains("On (", nivel1);
		Assert.DoesNotContain("Off (", nivel1);
		// Nivel3 stays locked because Nivel2 saved zero stars, while Nivel2 still shows its 12
		// grins.
		string nivel3 = Block(output, "Nivel3", "Nivel4");
		Assert.Contains("\"12\"\n", Block(output, "Nivel2", "Nivel3"));
		Assert.Contains("Off (", nivel3);
		Assert.DoesNotContain("On (", nivel3);
		// Nivel0 is always open; with one star and no saved time it shows the first star on, the
		// second off and a dashed time.
		Assert.Contains("estrella1 (-410, 160) sprite estrellaOn", output);
		Assert.DoesNotContain("Off (", Block(output, "Nivel0", "Nivel1"));
		Assert.Contains("estrella2 (-370, 160) sprite estrellaOff", output);
		Assert.Contains("tiempo (-390, 40) \"--:--.---\"", output);
	}

	[Fact]
	public void CenteringANewPagePlaysTheHologramForwardsThenBackwards() {
		string output = Host.Run("wait 1; call menu trans1; wait 1; center mundo1; wait 0.1; show holograma; center mundo2; wait 0.1; show holograma; show luz; wait 0.5; center mundo1; wait 0.1; show holograma");
		// Splitting on the command leaves one chunk per show, in order.
		string[] shows = output.Split("> show holograma").Skip(1).ToArray();
		// The first page centred is already current, so the hologram stays stopped. A new page
		// starts it forwards at speed 2, and going back plays it at -2.
		Assert.Contains("stopped at 0 speed 1", shows[0]);
		Assert.Contains("holograma (0, -220) sprite holograma playing at 0.2 speed 2", shows[1]);
		Assert.Contains("luz (300, -220) sprite luz playing at 0.2 speed 2", shows[1]);
		Assert.Contains("playing at 0.3 speed -2", shows[2]);
	}

	[Fact]
	public void CreditsScrollToTheEndAndTheLastDragPausesThemForThreeSeconds() {
		string output = Host.Run("wait 1; call menu trans4; wait 3; drag listaCreditos; wait 2; drag listaCreditos; wait 2.5; show listaCreditos; wait 1; show listaCreditos; wait 20; show listaCreditos; call menu trans0; wait 1; call menu trans4; wait 0.1; show listaCreditos");
		string[] shows = output.Split("> show listaCreditos").Skip(1).ToArray();
		// The list scrolls about 53.3 units a second, since 0.1 s after reopening it is at -5.33.
		// The last drag holds it at -160 for three seconds, and 0.5 s of scrolling after that
		// gives -186.67. Twenty seconds later it rests at its end, -1056.
		Assert.Contains("clip (0, -160)", shows[0]);
		Assert.Contains("clip (0, -186.67)", shows[1]);
		Assert.Contains("clip (0, -1056)", shows[2]);
		Assert.Contains("clip (0, -5.33)", shows[3]);
	}

	[Fact]
	public void TheMenuDecorationsMove() {
		string output = Host.Run("wait 1; call menu trans1; show nave; wait 1; show nave; call menu trans3; wait 1; call menu trans1" + string.Concat(Enumerable.Repeat("; wait 0.05; show holograma", 100)));
		string[] nave = output.Split("> show nave").Skip(1).ToArray();
		// The ship drifts 150 to 160 units over one second. Over a hundred 0.05 s steps the
		// hologram's alpha must at least once show a value starting 0.2, 0.3 or 0.4.
		Assert.InRange(Shown.At(nave[1], "nave").x - Shown.At(nave[0], "nave").x, 150, 160);
		Assert.Matches(@"holograma \(0, -220\) sprite holograma alpha 0\.[234]", output);
	}
}
