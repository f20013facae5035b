/*
 * Checks sharing, sign-in and Google Play Games prompts, mostly through whole Host.Run scripts.
 * Their output logs each dialog as "[dialog] title: text [buttons]" and each post or report on its
 * own tagged line. STANDIN_REFUSE names the services whose sign-in fails for that run. The last
 * three tests instead host SocialNetworking in this process through InProcess and raise plug-in
 * events directly. Because they change environment variables, Console.Out and static events, the
 * class sits in a named collection, and xUnit runs the tests of one collection one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Prime31;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

[Collection("In process")]
public class SocialTests {
	// The game's title, as SocialNetworking's own field holds it.
	static readonly string Title = (string)typeof(SocialNetworking).GetField("title", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	/// <summary>
	/// Plays level 1_1 from the menu to its finish (start, hold Horizontal, jump once, then wait),
	/// so the in-game menu offers its score shares.
	/// </summary>
	const string Ended = "wait 1; call menu loadLevel1_1; wait 0.1; call ingameMenu startGame; wait 1; hold Horizontal 1; wait 3.8; press Jump; wait 12";

	[Fact]
	public void StartLogsFacebookInAgainOnUpToThreeLaunchesAfterAShare() {
		// One data folder is reused across launches, so the retry count carries over.
		string data = Host.Saved("facebookUse int 1");
		// While sign-in keeps failing after a past share, each of the first three launches shows
		// the error and counts up.
		for (int launch = 1; launch <= 3; launch++) {
			string output = Host.Run("prefs", data, "STANDIN_REFUSE=facebook");
			Assert.Contains("[dialog] Facebook: Couldn't login to Facebook. Please try again later. [Ok]", output);
			Assert.Contains("facebookCount\tint\t" + launch + "\nfacebookUse\tint\t1\n", output);
		}
		// On the fourth launch the count is spent: no dialog appears, and both the count and
		// facebookUse go back to 0.
		string fourth = Host.Run("prefs", data, "STANDIN_REFUSE=facebook");
		Assert.DoesNotContain("[dialog]", fourth);
		Assert.Contains("facebookCount\tint\t0\nfacebookUse\tint\t0\n", fourth);
		// A successful sign-in clears the count and keeps facebookUse.
		string loggedIn = Host.Run("prefs", Host.Saved("facebookUse int 1", "facebookCount int 2"));
		Assert.DoesNotContain("[dialog]", loggedIn);
		Assert.Contains("facebookCount\tint\t0\nfacebookUse\tint\t1\n", loggedIn);
		Assert.Contains("Gamecenter AUTH: True", loggedIn);
		Assert.Contains("Gamecenter AUTH: False", Host.Run("", null, "STANDIN_REFUSE=playgames"));
	}

	[Fact]
	public void MenuTweetAsksPostsThanksAndIgnoresASecondTapWhileBusy() {
		// The second tap lands while the first is busy, so only one question appears. The first
		// dialog 1 answers Yes, and the next one closes the thanks.
		string output = Host.Run("wait 1; call menu twitter; call menu twitter; wait 0.2; dialog 1; wait 0.1; dialog 1");
		Assert.Single(Regex.Matches(output, @"\[dialog\] Twitter: Do you want to share this game on Twitter\? \[Yes\] \[No\]"));
		Assert.Contains("[twitter] New 2D platform adventure: " + Title + ". Try it! http://link.example/boxdash #AppStore #GooglePlay #mobilegames\n", output);
		Assert.Contains("[playgames] progress relaciones_publicas_twitter 100", output);
		Assert.Contains("[dialog] Twitter: Tweet sent. Thanks for sharing. [Ok]", output);
		// The Spanish texts come from the saved Idioma, and answering No with dialog 2 posts
		// nothing.
		string spanish = Host.Run("wait 1; call menu twitter; wait 0.2; dialog 2; wait 0.2", Host.Saved("Idioma string Spanish"));
		Assert.Contains("[dialog] Twitter: ¿Quieres compartir este juego en Twitter? [Sí] [No]", spanish);
		Assert.DoesNotContain("[twitter]", spanish);
		Assert.Contains("[dialog] Twitter: Couldn't login to Twitter. Please try again later. [Ok]", Host.Run("wait 1; call menu twitter; wait 0.2", null, "STANDIN_REFUSE=twitter"));
	}

	[Fact]
	public void MenuFacebookPostAsksPostsWithItsLinkAndThanks() {
		string output = Host.Run("wait 1; call menu facebook; wait 0.2; dialog 1; wait 0.1; prefs");
		Assert.Contains("[dialog] Facebook: Do you want to share this game on Facebook? [Yes] [No]", output);
		// A Facebook post joins message, link, title, picture and caption with " | ".
		Assert.Contains("[facebook] New 2D platform adventure: " + Title + ". Try it! | http://link.example/boxdash | " + Title + " | http://www.studio.example/boxdashgame/social.png | Example Studio\n", output);
		Assert.Contains("[playgames] progress relaciones_publicas_facebook 100", output);
		Assert.Contains("[dialog] Facebook: Message post. Thanks for sharing. [Ok]", output);
		// A menu share sets facebookUse, which the start-up retry in the first test depends on.
		Assert.Contains("facebookUse\tint\t1", output);
		Assert.Contains("[dialog] Facebook: No se pudo iniciar sesión en Facebook. Por favor, inténtalo más tarde. [Aceptar]",
			Host.Run("wait 1; call menu facebook; wait 0.2", Host.Saved("Idioma string Spanish"), "STANDIN_REFUSE=facebook"));
	}

	[Fact]
	public void ScoreSharesPostTheLevelAndTimeWithoutAskingAndReportTheirAchievements() {
		// Shares from the score screen post at once with the level and time, and report the
		// sociable achievements rather than the menu ones.
		string output = Host.Run(Ended + "; call ingameMenu twitter; wait 0.1; call ingameMenu facebook; wait 0.2");
		Assert.DoesNotContain("Do you want", output);
		Assert.Matches(@"\[twitter\] I've done level 1\.1 in 00:0\d\.\d{3}, do you think you can beat me\? http://link\.example/boxdash #AppStore", output);
		Assert.Matches(@"\[facebook\] I've done level 1\.1 in 00:0\d\.\d{3}, do you think you can beat me\? \| http://link\.example/boxdash", output);
		Assert.Contains("[playgames] progress sociable_twitter 100", output);
		Assert.Contains("[playgames] progress sociable_facebook 100", output);
		Assert.DoesNotContain("relaciones_publicas", output);
		string back = "; dialog 1; call ingameMenu mainMenu; wait 1; call menu ";
		// A failed score share, once its error is dismissed with dialog 1, leaves the other
		// service's menu share free to ask its question.
		Assert.Contains("[dialog] Facebook: Do you want", Host.Run(Ended + "; call ingameMenu twitter" + back + "facebook; wait 0.2", null, "STANDIN_REFUSE=twitter"));
		Assert.Contains("[dialog] Twitter: Do you want", Host.Run(Ended + "; call ingameMenu facebook; wait 0.2" + back + "twitter; wait 0.2", null, "STANDIN_REFUSE=facebook"));
	}

	[Fact]
	public void PlayGamesButtonOffersAchievementsAndLeaderboards() {
		string output = Host.Run(Ended + "; call ingameMenu gamecenter; dialog 1; call ingameMenu mainMenu; wait 0.5; call menu gamecenter; dialog 2");
		// The same two-button chooser opens from the in-game menu and from the main menu; dialog 1
		// leads to the achievements line and dialog 2 to the leaderboards line.
		Assert.Equal(2, Regex.Matches(output, @"\[dialog\] Google Play Games:  \[Achievements\] \[Leaderboards\]").Count);
		Assert.Matches(@"\[playgames\] achievements: increment YOUR_JUMPS_ACHIEVEMENT_ID_1 1;", output);
		Assert.Matches(@"\[playgames\] leaderboards: score ACHIEVEMENT_ID_1_1 \d+\n", output);
	}

	// The plug-ins' own answers, given here as they come from the native side.
	static string InProcess(Action run) {
		// Each run gets a fresh data folder through GAME_DATA, and Console.Out is swapped so the
		// plug-in lines land in the returned text.
		Environment.SetEnvironmentVariable("GAME_DATA", Host.NewData());
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		GameObject social = new GameObject("SocialNetworking");
		try {
			social.AddComponent<SocialNetworking>();
			// One frame lets the component start before the action runs.
			Engine.Frame();
			run();
		} finally {
			// Destroying the object and running a frame ends the component while output is still
			// captured. The console and the refusal variable are restored even if the action
			// throws.
			UnityEngine.Object.Destroy(social);
			Engine.Frame();
			Console.SetOut(console);
			Environment.SetEnvironmentVariable("STANDIN_REFUSE", null);
		}
		return output.ToString();
	}

	[Fact]
	public void AFailedTweetGivesTheErrorDialog() {
		string output = InProcess(() => {
			GameObject.Find("SocialNetworking").SendMessage("Tweet");
			Engine.Frame();
			// Pressing the first button answers Yes, and the failure event is then raised as the
			// plug-in would raise it.
			MobileNativePopups.Press(1);
			TwitterManager.requestDidFailEvent("over capacity");
		});
		Assert.Contains("[dialog] Twitter: Coundn't send tweet. Please try again later. [Ok]", output);
	}

	[Fact]
	public void AShareAsksAtOnceWhenTheSessionOpensWithThePublishPermission() {
		// The account granted publishing before, so the new session already holds it.
		Action granted = () => FacebookCombo.getSessionPermissions().Add("publish_actions");
		// Putting granted first makes it run before the handlers already attached, so they see the
		// permission when the session opens; it is detached after the run.
		FacebookManager.sessionOpenedEvent = granted + FacebookManager.sessionOpenedEvent;
		string output = InProcess(() => {
			GameObject.Find("SocialNetworking").SendMessage("PostToFacebook");
			Engine.Frame();
		});
		FacebookManager.sessionOpenedEvent -= granted;
		Assert.Contains("[dialog] Facebook: Do you want to share this game on Facebook? [Yes] [No]", output);
	}

	[Fact]
	public void PlayGamesButtonSignsInFirstWhenSignedOut() {
		// The refusal applies only to the start-up sign-in and is cleared inside the run, so
		// OnGamecenter must sign in first.
		Environment.SetEnvironmentVariable("STANDIN_REFUSE", "playgames");
		string output = InProcess(() => {
			Engine.Frame();
			Environment.SetEnvironmentVariable("STANDIN_REFUSE", null);
			GameObject.Find("SocialNetworking").SendMessage("OnGamecenter");
			// Console.Out is the capture here, and no chooser may appear until the sign-in
			// finishes on a later frame.
			Assert.DoesNotContain("[dialog]", Console.Out.ToString());
			Engine.Frame();
		});
		Assert.Contains("Gamecenter AUTH: False", output);
		Assert.Contains("[dialog] Google Play Games:  [Achievements] [Leaderboards]", output);
	}
}
