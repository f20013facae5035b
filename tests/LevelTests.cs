/*
 * Plays levels end to end through the game process: loading from the menu, starting, running and
 * jumping, the camera, pausing, the timer, the end menu's stars and records, music choice, touch
 * button layout and achievement reports. Each test builds a command script, mostly from Started
 * and ToTheExit, and runs it with Host.Run. Some runs also get settings saved through Host.Saved
 * or extra environment settings. The checks read printed object lines, audio and playgames log
 * lines, the scene log and the prefs dump. Several compare two runs, or two moments of one run.
 */
using Xunit;

public class LevelTests {
	// Level 1-1 loaded from the menu and started: the player is free from the next frame on.
	internal const string Started = "wait 1; call menu loadLevel1_1; wait 0.1; call ingameMenu startGame; wait 1";
	// Runs right, jumps the spike box at x 30 and reaches the exit door at x 46.
	const string ToTheExit = "; hold Horizontal 1; wait 3.8; press Jump; wait 12";

	[Fact]
	public void LevelLoadedFromTheMenuStartsAndThePlayerRuns() {
		string output = Host.Run(Started + "; show player; hold Horizontal 1; wait 1; show player");
		// Before any input the player stands at x 8, compared to one decimal place; one second
		// running right then takes it past x 12.
		Assert.Equal(8, Shown.At(Shown.Before(output, "hold"), "player").x, 1);
		Assert.True(Shown.At(output, "player").x > 12, output);
	}

	[Fact]
	public void LevelOpensWithTheStarTimesTheLevelAndTheSettingsVolumes() {
		string output = Host.Run("wait 1; call menu loadLevel1_2; wait 0.1; show barraEstrellas; show levelLabel; call ingameMenu startGame; wait 1.1; call ingameMenu togglePause",
			Host.Saved("musicVolume int 4", "sfxVolume int 6"));
		// barraEstrellas shows three star times for level 1_2, and levelLabel shows "level 2".
		Assert.Contains("\"02:00.000\"", output);
		Assert.Contains("\"01:58.050\"", output);
		Assert.Contains("\"01:01.819\"", output);
		Assert.Contains("\"level 2\"", output);
		// musicVolume 4 gives the music 0.5 and sfxVolume 6 gives the button sound 0.75; the track
		// is musica_mundo0 or musica_mundo1.
		Assert.Matches(@"\[audio\] music: musica_mundo[01] volume 0.5\n", output);
		Assert.Contains("[audio] ingameMenu: sonido-boton volume 0.75", output);
	}

	[Theory]
	[InlineData("1024x768", -510, 550)]
	[InlineData("960x640", -510, 550)]
	[InlineData("1000x800", -410, 450)]
	[InlineData("1280x720", -560, 560)]
	public void TouchButtonsMoveInOnNarrowScreens(string screen, float left, float jump) {
		// Host.Run turns the SCREEN setting into the --screen argument.
		string output = Host.Run(Started + "; show controls", null, "SCREEN=" + screen);
		Assert.Equal(left, Shown.At(output, "btn1_left").x);
		Assert.Equal(jump, Shown.At(output, "btn3_jump").x);
	}

	[Fact]
	public void MusicNeverPlaysTheSameTrackThreeTimesRunning() {
		// Eight starts, each followed by a return to the main menu, so music is picked eight
		// times.
		string output = Host.Run(string.Concat(System.Linq.Enumerable.Repeat(Started + "; call ingameMenu mainMenu; wait 0.5; ", 8)));
		// Joins each track's digit in order of play, for example "01101001".
		string tracks = string.Concat(System.Linq.Enumerable.Select(System.Text.RegularExpressions.Regex.Matches(output, @"musica_mundo(\d)"), m => m.Groups[1].Value));
		Assert.Equal(8, tracks.Length);
		// No digit may come three times running; only the digits 0 and 1 are checked.
		Assert.DoesNotContain("000", tracks);
		Assert.DoesNotContain("111", tracks);
	}

	[Fact]
	public void StartHidesTheOverlayThenShowsTheControlsAfterOneSecond() {
		string output = Host.Run("wait 1; call menu loadLevel1_1; wait 0.1; call ingameMenu startGame; wait 0.9; show ingameMenu; hold Horizontal 1; wait 0.2; show controls; show player");
		string early = Shown.After(output, "show ingameMenu");
		// At 0.9 s after startGame the black overlay is already transparent.
		Assert.Contains("menuBg (0, 0) sprite fondoNegro alpha 0", early);
		// Cut at the next echo, this is the output of show ingameMenu alone, which must not list
		// the controls.
		Assert.DoesNotContain("controls", early.Substring(0, early.IndexOf("> hold")));
		Assert.Null(Shown.Line(early, "startBtn"));
		// By 1.1 s, after the extra 0.2 s, the touch controls are shown.
		Assert.Contains("btn3_jump", Shown.After(output, "show controls"));
		Assert.Contains("[audio] music: musica_mundo", output);
		Assert.True(Shown.At(output, "player").x > 8);
	}

	[Fact]
	public void ThePlayerCollectsGrinsCountsJumpsOnTheSavedTotalAndReachesTheExit() {
		string output = Host.Run(Started + ToTheExit + "; show grins; prefs", Host.Saved("jumps int 41"));
		// One run collects 3 of 35 grins. Its single jump raises the saved total from 41 to 42,
		// and 3 is saved under the level's grins key.
		Assert.Contains("grins (-150, 100) \"3/35\"", output);
		Assert.Contains("jumps\tint\t42", output);
		Assert.Contains("0Nivel0grins\tint\t3", output);
	}

	[Fact]
	public void TheTimeCountsOnlyWhilePlaying() {
		string straight = Host.Run(Started + ToTheExit + "; show tiempo");
		// Running 2 s plus 1.8 s equals the straight run's 3.8 s before the jump, with 3 s of
		// pause in between.
		string paused = Host.Run(Started + "; hold Horizontal 1; wait 2; call ingameMenu togglePause; wait 3; call ingameMenu togglePause; wait 1.8; press Jump; wait 12; show tiempo");
		Assert.Matches("\"00:0[78]\\.\\d{3}\"", Shown.Line(straight, "tiempo"));
		// Equal times mean the 3 s pause added nothing.
		Assert.Equal(Shown.Line(straight, "tiempo"), Shown.Line(paused, "tiempo"));
	}

	[Fact]
	public void ThePlayerJumpsOnlyFromTheGround() {
		// One jump peaks 3.26 above the start; a second one in the air would lift it past 4.
		string output = Host.Run(Started + "; press Jump; wait 0.3; press Jump; wait 0.3; show player");
		Assert.InRange(Shown.At(output, "player").y, 3, 3.8f);
	}

	[Fact]
	public void NoGrinCollectedShowsNoGrins() {
		// Jumping at once clears the grins at x 11 to 13; the second jump clears the spike box.
		string output = Host.Run(Started + "; hold Horizontal 1; press Jump; wait 3.6; press Jump; wait 12; show grins");
		Assert.Contains("grins (-150, 100) \"0/35\"", output);
	}

	[Fact]
	public void TheCameraFollowsWithinItsDeadZoneAndSwitchesToAFixedHeight() {
		string output = Host.Run(Started + "; hold Horizontal -1; wait 1; show camera; show player; hold Horizontal 1; wait 2.5; show camera; show player; wait 0.8; show camera; wait 1.2; show camera; show fondoIn; show fondo; show sombras");
		string left = Shown.Before(output, "hold Horizontal 1");
		// Walking left for 1 s from x 8 leaves the camera at 5.69, to two decimals.
		Assert.Equal(5.69f, Shown.At(left, "camera").x, 2);
		string running = output.Substring(output.IndexOf("> hold Horizontal 1"));
		// The first camera and player lines after 2.5 s of running right: the camera is one unit
		// behind the player, to one decimal.
		Assert.Equal(Shown.At(running, "player").x - 1, Shown.At(Shown.Before(running, "wait 0.8"), "camera").x, 1);
		Assert.Equal(24.4f, Shown.At(running, "fondoIn").x, 1);
		Assert.True(Shown.At(output, "fondo").x > 0 && Shown.At(output, "sombras").x < 0, output);
		// One camera line shows a bottom of -0.2 with a fixed height of 3, and another shows a
		// bottom of -2.
		Assert.Contains("bottom -0.2 fixed at 3", output);
		Assert.Contains("bottom -2", output);
	}

	[Fact]
	public void PauseStopsTimeAndTheKeyWorksOnlyWhilePlaying() {
		string output = Host.Run("wait 1; call menu loadLevel1_1; wait 0.1; press Pause; show pauseBtn; call ingameMenu startGame; wait 1; hold Horizontal 1; press Pause; show player; wait 1; show player; show ingameMenu; call resumeBtn OnClick; wait 0.5; show player; show controls; show music");
		// Pressing Pause before startGame does nothing: the 60 characters after show pauseBtn hold
		// no "(off)".
		Assert.DoesNotContain("(off)", Shown.After(output, "show pauseBtn").Substring(0, 60));
		// From the last press Pause, the one made during play.
		string paused = Shown.After(output, "press Pause");
		Assert.Contains("[audio] ingameMenu: sonido-boton", paused);
		// The player's x just after pausing equals its x one second later.
		Assert.Equal(Shown.At(paused.Substring(0, paused.IndexOf("> wait 1")), "player").x, Shown.At(paused.Substring(0, paused.IndexOf("> show ingameMenu")), "player").x);
		Assert.Contains("pauseBtn (560, 280) sprite pauseBtn (off)", paused);
		Assert.Contains("resumeBtn (0, 0)", paused);
		// While paused the music line is marked paused, at the default volume of 0.875; 696 wants
		// that mark gone from the last music line.
		Assert.Matches(@"music \(0, 0\) playing musica_mundo[01] volume 0.875 \(paused\)", paused);
		Assert.DoesNotContain("(paused)", Shown.Line(output, "music"));
		Assert.DoesNotContain("btn1_left", paused.Substring(0, paused.IndexOf("> call resumeBtn")));
		// Half a second after resuming, the player is more than 2 past where it stood while
		// paused.
		Assert.True(Shown.At(output, "player").x > Shown.At(paused.Substring(0, paused.IndexOf("> call")), "player").x + 2);
		Assert.Contains("btn1_left", Shown.After(output, "show controls"));
	}

	[Theory]
	[InlineData("loadLevel1_1", "reload", "1_1")]
	[InlineData("loadLevel1_1", "mainMenu", "Menu")]
	[InlineData("loadLevel1_1", "nextLevel", "1_2")]
	[InlineData("loadLevel1_2", "nextLevel", "1_3_truco")]
	[InlineData("loadLevel2_5", "nextLevel", "Menu")]
	public void TheEndButtonsLoadTheRightScene(string level, string button, string scene) {
		// Plays the level to the exit, then presses the end button; LastScene reads the name after
		// the last "[scene] " log line.
		string output = Host.Run("wait 1; call menu " + level + "; wait 0.1; call ingameMenu startGame; wait 1" + ToTheExit + "; call ingameMenu " + button + "; wait 0.5");
		Assert.Equal(scene, Shown.LastScene(output));
	}

	[Fact]
	public void NextLevelWithoutAStarGoesBackToTheMenu() {
		// Waits 131 s before running, so the test expects no star, the no-stars sound and text,
		// and a return to Menu from nextLevel.
		string output = Host.Run(Started + "; wait 131" + ToTheExit + "; show endMenu; call ingameMenu nextLevel; wait 0.5");
		Assert.Contains("[audio] ingameMenu: no-consigue-estrellas", output);
		Assert.Contains("noEstrellas (0, -60) \"no stars\"\n", output);
		Assert.Equal("Menu", Shown.LastScene(output));
	}

	[Fact]
	public void TheDoorOpensAndClosesAndTheEndMenuGivesStarsAndSavesTheBest() {
		// Saved best for this level: time 7, 2 stars, 35 grins.
		string output = Host.Run(Started + "; hold Horizontal 1; wait 3.8; press Jump; wait 5; show puerta_on; wait 5; show salida; wait 3; show endMenu; show redesSociales; show controls; show camera; prefs",
			Host.Saved("0Nivel0tiempo float 7", "0Nivel0estrella int 2", "0Nivel0grins int 35"));
		Assert.Contains("[audio] salida: puerta", output);
		Assert.Contains("controls (0, 0) alpha 0", output);
		Assert.True(Shown.At(output, "puerta_on").y > 3);
		Assert.Contains("bottom -3.5", output);
		Assert.Contains("puerta_off (46, 1)", Shown.After(output, "show salida"));
		Assert.Contains("remate_off", Shown.After(output, "show salida"));
		// This run's time starts with 00:07, no better than the saved 7, so 732 expects no record
		// sound.
		Assert.Contains("\"00:07.", Shown.Line(output, "tiempo"));
		Assert.DoesNotContain("sonido-high-score", output);
		Assert.Contains("[audio] ingameMenu: 3-estrellas", output);
		Assert.Contains("siguiente (0, -230)", output);
		Assert.Equal("redesSociales (573.89, 0) sprite Redes_Sociales_Android", Shown.Line(output, "redesSociales"));
		// The time stays 7, the stars rise from 2 to 3, and the grins stay 35 even though this run
		// collects 3.
		Assert.Contains("0Nivel0tiempo\tfloat\t7\n", output);
		Assert.Contains("0Nivel0estrella\tint\t3", output);
		Assert.Contains("0Nivel0grins\tint\t35", output);
	}

	[Fact]
	public void ANewBestTimePlaysTheRecordSoundAndTheStarsFollow() {
		string output = Host.Run(Started + ToTheExit + "; show endMenu", Host.Saved("0Nivel0tiempo float 90"));
		string end = output.Substring(output.IndexOf("sonido-aparece-tiempo"));
		// After the time appears, the record sound must come before the one-star sound; the saved
		// 90 is beaten by a run of about 7 s.
		Assert.True(end.IndexOf("sonido-high-score") < end.IndexOf("1-estrella"), end);
		Assert.Contains("record (150, 140) \"new record!\"", end);
		Assert.Contains("estrella3 (150, 0) sprite estrellaOn", end);
		Assert.Contains("volverMenu", end);
	}

	[Fact]
	public void AchievementsAreReportedWhenSignedInAndOnlyWhenTheLevelImproved() {
		// Level 1_8 with 99 saved jumps, which the run's one jump brings to 100.
		string output = Host.Run("wait 1; call menu loadLevel1_8; wait 0.1; call ingameMenu startGame; wait 1" + ToTheExit,
			Host.Saved("jumps int 99", "0Nivel7grins int 3", "0Nivel7estrella int 3", "0Nivel0estrella int 2"));
		Assert.Contains("[playgames] progress mundo_uno_completado 100", output);
		Assert.Contains("[playgames] increment YOUR_JUMPS_ACHIEVEMENT_ID_1 1", output);
		Assert.Contains("[playgames] increment YOUR_JUMPS_ACHIEVEMENT_ID_3 1", output);
		// With 3 grins and 3 stars already saved for this level, no grins achievement is reported.
		Assert.DoesNotContain("GRINS", output);
		Assert.Contains("[playgames] score ACHIEVEMENT_ID_1_8 ", output);
		// The same run with 100 saved jumps and nothing saved for the level gives ID_2 instead of
		// ID_3, plus the world's grins, stars and completion increments.
		string improved = Host.Run("wait 1; call menu loadLevel1_8; wait 0.1; call ingameMenu startGame; wait 1" + ToTheExit,
			Host.Saved("jumps int 100", "0Nivel0estrella int 2"));
		Assert.DoesNotContain("YOUR_JUMPS_ACHIEVEMENT_ID_3", improved);
		Assert.Contains("[playgames] increment YOUR_JUMPS_ACHIEVEMENT_ID_2 1", improved);
		Assert.Contains("[playgames] increment YOUR_WORLD1_GRINS_ACHIEVEMENT_ID 3", improved);
		Assert.Contains("[playgames] increment YOUR_WORLD1_STARS_ACHIEVEMENT_ID 3", improved);
		Assert.Contains("[playgames] increment YOUR_WORLD1_COMPLETION_ACHIEVEMENT_ID 8", improved);
		// With STANDIN_REFUSE=playgames, which Host.Run otherwise removes, no playgames line
		// appears at all.
		Assert.DoesNotContain("[playgames]", Host.Run(Started + ToTheExit, null, "STANDIN_REFUSE=playgames"));
	}
}
