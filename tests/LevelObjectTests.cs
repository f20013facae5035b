/*
 * Checks the level's moving and reacting objects: conveyor belts, the crate launcher, water
 * splashes, the spike box, decorations and the pressure platform. Most tests run the game as a
 * separate process through Host.Run with a command script, then cut its printed output into pieces
 * with Shown to read object lines and positions. One test instead builds a small scene in this
 * process and steps Engine.Frame itself. For that reason the class is in the xUnit "In process"
 * collection, whose tests do not run in parallel with each other.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("In process")]
public class LevelObjectTests {
	/// <summary>
	/// Each poll starts with "; " so it can follow another command: Polls(2, "show x") gives ";
	/// wait 0.1; show x; wait 0.1; show x".
	/// </summary>
	static string Polls(int count, string command) {
		return string.Concat(Enumerable.Repeat("; wait 0.1; " + command, count));
	}

	[Fact]
	public void BeltsCarryThePlayerAndCratesBackwardsAndLetGoWhenTheyLeave() {
		// The belt spans x 0 to 4 and runs at -1.5; the crate drops onto it at x 3.
		string output = Host.Run(LevelTests.Started + "; hold Horizontal -1; wait 1.2; hold Horizontal 0; show player; wait 1; show cinta; show caja; show player; wait 1; show player; wait 1; show player; wait 6; show caja");
		// Splitting "wait 1; show cinta" at the semicolon gives "wait 1", so the cut ends at the
		// wait before show cinta, and the last player line in it is the position just after the
		// input was released.
		float onBelt = Shown.At(Shown.Before(output, "wait 1; show cinta".Split(';')[0] + "\n> show cinta"), "player").x;
		// From the echo of show cinta to the next "> wait 1": the belt, crate and player lines
		// printed after one second with no input.
		string carried = Shown.Before(Shown.After(output, "show cinta"), "wait 1");
		Assert.Contains("cinta (2, 0) reverse", carried);
		// The crate landed at x 3, so this range means it was carried 2.5 to 4.5 to the left.
		Assert.InRange(Shown.At(carried, "caja").x, -1.5f, 0.5f);
		// With no input held, the player drifted left 1.2 to 1.6 in that second, close to the
		// belt's speed of 1.5.
		Assert.InRange(onBelt - Shown.At(carried, "player").x, 1.2f, 1.6f);
		// The script echoes show player four times; skipping the first three pieces leaves the
		// outputs of the last two shows, one second apart.
		string[] after = output.Split("> show player").Skip(3).ToArray();
		// Equal x in both means the player stopped once it was off the belt.
		Assert.Equal(Shown.At("\n" + after[0], "player").x, Shown.At("\n" + after[1], "player").x);
		Assert.Contains("no active object caja", output);
	}

	/// <summary>
	/// The collider's offset stays zero, so the box is centred on (x, y).
	/// </summary>
	static GameObject Box(string name, float x, float y, float width, float height) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	[Fact]
	public void ACrateLandingOnOneBeltLeavesThePlayerRidingAnother() {
		// The host's level has one belt, so this scene is built here: the player stands on the left
		// belt and a crate drops onto the right one.
		Environment.SetEnvironmentVariable("GAME_DATA", Host.NewData());
		// The floor's top is at y 0 and each belt spans y 0 to 0.4; the player starts on the left
		// belt at x -4, and the crate starts 3 above the right belt at x 4.
		GameObject[] scene = { Box("suelo", 0, -0.5f, 20, 1), Box("cinta", -4, 0.2f, 4, 0.4f), Box("cinta", 4, 0.2f, 4, 0.4f), Box("player", -4, 0.5f, 0.8f, 1), Box("caja", 4, 3, 1, 1) };
		foreach (GameObject cinta in scene.Where(go => go.name == "cinta")) {
			// Trigger belts push no body out, so both bodies rest on the floor while overlapping a
			// belt.
			cinta.GetComponent<BoxCollider2D>().isTrigger = true;
			belt conveyor = cinta.AddComponent<belt>();
			conveyor.velocidad = -1;
			conveyor.anim = cinta.AddComponent<Animator>();
		}
		scene[3].AddComponent<Rigidbody2D>();
		scene[3].AddComponent<player>().state = -1;
		scene[4].tag = "Caja";
		scene[4].AddComponent<Rigidbody2D>();
		scene[4].AddComponent<caja>();
		try {
			for (int frame = 0; frame < 75; frame++) Engine.Frame();
			// The crate fell through the trigger belt onto the floor: the floor's centre -0.5 plus
			// half of both heights, 1, puts its centre at 0.5.
			Assert.True(scene[4].transform.position.y < 0.6f);
			// From x -4 the player must have been carried about 1.5 to the left, and the crate
			// reaching the other belt must not end that ride.
			Assert.InRange(scene[3].transform.position.x, -5.6f, -5.4f);
		} finally {
			foreach (GameObject go in scene) UnityEngine.Object.Destroy(go);
			Engine.Frame();
		}
	}

	[Fact]
	public void TheLauncherDropsCratesBetweenItsTimesWhileThePlayerIsNear() {
		// The scene's launcher waits 4 to 6 s; each crate falls through the water below it.
		string output = Host.Run("wait 1; call menu loadLevel1_1; wait 10" + Polls(400, "show lanzaCajas"));
		// Splitting at each "> wait 0.1" numbers the polls. A piece holding a splash gives its
		// index, and the filter drops both the -1 of pieces without one and piece 0, which comes
		// before the first poll.
		int[] splashes = output.Split("> wait 0.1").Select((step, i) => step.Contains("chapoteo") ? i : -1).Where(i => i > 0).ToArray();
		Assert.True(splashes.Length >= 6, output);
		// Gaps of 39 to 61 polls are 3.9 to 6.1 s: the launcher's 4 to 6 s wait with a poll of
		// slack at either end.
		for (int i = 1; i < splashes.Length; i++) Assert.InRange(splashes[i] - splashes[i - 1], 39, 61);
		Assert.Contains("[audio] agua: chapoteo volume 0.375", output);
		// The second run takes the player right for 3 s and leaves it there; no splash may follow.
		string away = Host.Run(LevelTests.Started + "; hold Horizontal 1; wait 3; hold Horizontal 0; wait 6; show player; wait 10");
		Assert.DoesNotContain("chapoteo", Shown.After(away, "show player"));
	}

	[Fact]
	public void ThePlayerSplashesIntoTheWaterWithTheEffectsVolume() {
		// The jump clears the crate on the belt; the launcher's first crate comes 4 s after the start.
		string output = Host.Run(LevelTests.Started + "; hold Horizontal -1; wait 0.6; press Jump; wait 3; show player", Host.Saved("musicVolume int 8", "sfxVolume int 4"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "chapoteo"));
		// sfxVolume 4 gives 0.5 here, as sfxVolume 6 gives 0.75 for the button sound in
		// LevelTests; 545 allows only this one splash in the run.
		Assert.Contains("[audio] agua: chapoteo volume 0.5\n", output);
		Assert.True(Shown.At(output, "player").y < -1);
	}

	[Fact]
	public void TheSpikeBoxSoundsAndDipsOnlyWhenLandedOn() {
		string output = Host.Run(LevelTests.Started + "; hold Horizontal 1; wait 4.6; show player; press Jump; wait 0.3; hold Horizontal 0; wait 0.75" + Polls(6, "show cajaPinchos") + "; wait 1; show player");
		// Before the jump the player stands at about x 29.1, beside the box at x 30; the last
		// argument compares to one decimal place.
		Assert.Equal(29.1f, Shown.At(Shown.Before(output, "press Jump"), "player").x, 1);
		Assert.DoesNotContain("pinchos", Shown.Before(output, "press Jump"));
		string landed = Shown.After(output, "press Jump");
		// Landing gives exactly one spike sound, and at least one poll catches the box lowered to
		// a y beginning 0.3.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(landed, @"\[audio\] cajaPinchos: pinchos volume 0.375"));
		Assert.Contains(landed.Split('\n'), l => l.StartsWith("cajaPinchos (30, 0.3"));
		// At the end the player is still above y 1.4, standing on the box.
		Assert.True(Shown.At(output, "player").y > 1.4f);
	}

	[Fact]
	public void TheDecorationsMove() {
		string output = Host.Run(LevelTests.Started + "; show motor; show ventilador; show pinchosBalancea; show plataformaFondo" + Polls(30, "show sombraCaja; show plataformaFondo"));
		Assert.Matches(@"aspas \(24, 5\) rot \d", output);
		Assert.Matches(@"ventilador \(34, 5\) rot \d", output);
		Assert.Matches(@"pinchosBalancea \(50, 3.2\) rot \d", output);
		Assert.Contains("pinchos (50, 4.5)", output);
		Assert.Contains("sombraCaja (3, 0.05) animate", output);
		Assert.Contains("sombraCaja (3, 0.05)\n", output);
		// The y of every background platform line, one from the first show and one from each of
		// the 30 polls.
		float[] heights = output.Split('\n').Where(l => l.StartsWith("plataformaFondo (")).Select(l => Shown.At(l, "plataformaFondo").y).ToArray();
		Assert.All(heights, y => Assert.InRange(y, -12f, -2f));
		// At least one poll must show the platform higher than the poll before it.
		Assert.Contains(heights.Zip(heights.Skip(1)), p => p.Second > p.First);
		// At least two different indented lines starting with plataforma must appear.
		Assert.True(output.Split('\n').Where(l => l.StartsWith("  plataforma")).Distinct().Count() > 1);
	}

	[Fact]
	public void ThePressurePlatformLightsWhileThePlayerStandsOnIt() {
		string output = Host.Run(LevelTests.Started + "; hold Horizontal 1; wait 3.8; press Jump; wait 2.2; hold Horizontal 0; wait 0.5; show plataforma; hold Horizontal 1; wait 1; show plataforma");
		// Only the second "hold Horizontal 1" is followed by "wait 1", so this cut holds the first
		// show plataforma, taken while the player stands on it.
		Assert.Contains("  on (40, -0.5) sprite plataformaOn", Shown.Before(output, "hold Horizontal 1\n> wait 1"));
		// After walking off for 1 s, the last show gives the off sprite.
		Assert.Contains("  off (40, -0.5) sprite plataformaOff", Shown.After(output, "show plataforma"));
	}
}
