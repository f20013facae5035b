/*
 * Connects the game's share and ranking buttons to Facebook, Twitter and Unity's Social API, which
 * is backed by Google Play Games once activated at start-up. Start picks and stores the UI
 * language, initialises the plugins and signs in to Facebook again while a share from an earlier
 * session is still counted. The public entry points put the post text in message and set scorePost
 * or askForPost, then log in or ask for publish permission. The plugin events hooked in OnEnable
 * come back to the same private methods, which read those flags to finish the post. They also
 * report an achievement and clear the flags.
 */
using UnityEngine;
using Prime31;
using TheNextFlow.UnityPlugins;

public class SocialNetworking : MonoBehaviour
{
	/// <summary>
	/// {0:0} receives a string such as "2.3" built from world and level, so it is printed as it is,
	/// and {1:0} receives a time string that is already formatted. The Spanish texts are chosen
	/// only when the language is exactly "Spanish"; every other language gets the English ones.
	/// </summary>
	private const string mensajeNivelEs = "He pasado el nivel {0:0} en {1:0}, ¿crees que puedes superarme?";
	private const string mensajeNivelEn = "I've done level {0:0} in {1:0}, do you think you can beat me?";
	private const string mensajeMenuEs = "Nueva aventura de plataformas 2D: The Box Dash Game. ¡Pruébala!";
	private const string mensajeMenuEn = "New 2D platform adventure: The Box Dash Game. Try it!";
	/// <summary>
	/// link, title, picture and caption form the Facebook attachment, and tweets append link and
	/// tags to message.
	/// </summary>
	private static string link = "http://link.example/boxdash";
	private static string title = "The Box Dash Game";
	private static string picture = "http://www.studio.example/boxdashgame/social.png";
	private static string caption =  "Example Studio";
	private static string tags = " #AppStore #GooglePlay #mobilegames";
	/// <summary>
	/// Text of the next post. PostToFacebook, Tweet and the two ScorePost methods write it;
	/// PostMessageToFacebook and AskToTweet read it.
	/// </summary>
	private string message;
	/// <summary>
	/// Set by PostToFacebook so that the login or reauthorization callback shows the share prompt
	/// instead of posting straight away.
	/// </summary>
	private bool askForPost = false;
	/// <summary>
	/// Set only by the two ranking buttons, so the authentication callbacks show dialogs only after
	/// a tap and not after the silent sign-in in Start.
	/// </summary>
	private bool gamecenterButtonPressed = false;
	private const string postToFacebookEs = "¿Quieres compartir este juego en Facebook?";
	private const string postToFacebookErrorEs = "No se pudo publicar en Facebook. Por favor, inténtalo más tarde.";
	private const string postToFacebookOkEs = "Mensaje publicado. Gracias por compartir.";
	private const string facebookLoginErrorEs = "No se pudo iniciar sesión en Facebook. Por favor, inténtalo más tarde.";
	private const string twitterLoginErrorEs = "No se pudo iniciar sesión en Twitter. Por favor, inténtalo más tarde.";
	private const string postToTwitterEs = "¿Quieres compartir este juego en Twitter?";
	private const string tweetOkEs = "Tweet publicado. Gracias por compartir.";
	private const string tweetErrorEs = "No se pudo enviar el tweet. Por favor, inténtalo más tarde.";
	private const string googlegameErrorEs = "No se pudo iniciar sesión en Google Play Games. Por favor, inténtalo más tarde.";
	private const string gamecenterErrorEs = "No se pudo iniciar sesión en Game Center. Por favor, inténtalo más tarde.";
	private const string logrosEs = "Logros";
	private const string recordsEs = "Clasificaciones";
	private const string postToFacebookEn = "Do you want to share this game on Facebook?";
	private const string postToFacebookErrorEn = "Couldn't post to Facebook. Please try again later.";
	private const string postToFacebookOkEn = "Message post. Thanks for sharing.";
	private const string facebookLoginErrorEn = "Couldn't login to Facebook. Please try again later.";
	private const string twitterLoginErrorEn = "Couldn't login to Twitter. Please try again later.";
	private const string postToTwitterEn = "Do you want to share this game on Twitter?";
	private const string tweetOkEn = "Tweet sent. Thanks for sharing.";
	private const string tweetErrorEn = "Coundn't send tweet. Please try again later.";
	private const string googlegameErrorEn = "Coundn't login to Google Play Games. Please try again later.";
	private const string gamecenterErrorEn = "Coundn't login to Game Center. Please try again later.";
	private const string logrosEn = "Achievements";
	private const string recordsEn = "Leaderboards";
	private const string okEn = "Ok";
	private const string okEs = "Aceptar";
	private const string yesEs = "Sí";
	private const string yesEn = "Yes";
	private const string noEs = "No";
	private const string noEn = "No";
	/// <summary>
	/// scorePost marks the pending post as a level result: it is sent without a prompt and earns
	/// the "sociable" achievements. The busy flags drop repeated taps while a request is open.
	/// </summary>
	private bool scorePost = false;
	private bool busyTwitter = false;
	private bool busyFacebook = false;

	void Start(){
		// Activation has to come before Social.localUser.Authenticate below so that the Social
		// calls go to Play Games.
		GooglePlayGames.PlayGamesPlatform.Activate();
		DontDestroyOnLoad (gameObject);
		// The language is stored under "Idioma", so system detection only happens on the first run
		// or after that key is deleted.
		if (PlayerPrefs.HasKey ("Idioma")) {
			Localization.language = PlayerPrefs.GetString("Idioma");
		} else {
			string sistemIdioma = Application.systemLanguage.ToString();
			bool finded = false;
			// The system language enum name is compared with the known language names, and the
			// search stops at the first match.
			for(int i = 0; i < Localization.knownLanguages.Length && !finded; i++) {
				if(Localization.knownLanguages[i].Equals(sistemIdioma)) {
					Localization.language = sistemIdioma;
					finded = true;
				}
			}
			if(!finded) {
				// Names starting with "Chinese", such as ChineseSimplified, fall back to the
				// generic "Chinese", and any other unmatched language falls back to English.
				if(sistemIdioma.StartsWith("Chinese")) {
					Localization.language = "Chinese";
				} else {
					Localization.language = "English";
				}
			}
			PlayerPrefs.SetString("Idioma",Localization.language);
		}
		// The flags are reset because the object survives scene loads through DontDestroyOnLoad.
		askForPost = false;
		scorePost = false;
		busyTwitter = false;
		busyFacebook = false;
		if (Localization.language.Equals ("Spanish")) {
			message = mensajeMenuEs;
		} else {
			message = mensajeMenuEn;
		}
		TwitterCombo.init ("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
		if (!PlayerPrefs.HasKey ("facebookCount")) {
			PlayerPrefs.SetInt ("facebookCount", 0);
		}
		// After a share sets facebookUse, the next three starts increment the counter from 0 up to
		// 3 and log in. On the fourth start the counter is 3, which is greater than 2, so both
		// keys are cleared and no login happens. reauthorizationSucceededEvent resets the counter
		// to 0.
		if (PlayerPrefs.HasKey ("facebookUse") && PlayerPrefs.GetInt ("facebookUse") == 1) {
			if (PlayerPrefs.GetInt ("facebookCount") > 2) {
				PlayerPrefs.SetInt ("facebookCount", 0);
				PlayerPrefs.SetInt ("facebookUse", 0);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("facebookCount", PlayerPrefs.GetInt ("facebookCount") + 1);
				PlayerPrefs.Save ();
				FacebookCombo.init ();
				askForPost = false;
				if (!FacebookCombo.isSessionValid ()) {
					FacebookCombo.login ();
				}
			}
		}
		// A silent sign-in at start whose result is only logged; the button handlers authenticate
		// again themselves if it failed.
		Social.localUser.Authenticate ((bool success) => {
			Debug.Log ("Gamecenter AUTH: " + success);
		});
	}
	#region Social
	//facebook
	void OnEnable(){
		// Each subscription here is matched by a removal in OnDisable, so a disabled object
		// receives no plugin callbacks.
		FacebookManager.sessionOpenedEvent += loginSucceededEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		TwitterManager.loginSucceededEvent += twitterLoginSucceeded;
		TwitterManager.loginFailedEvent += twitterLoginFailed;
		TwitterManager.requestDidFinishEvent += twitterPostSucceeded;
		TwitterManager.requestDidFailEvent += twitterPostFailed;
	}
	
	
	void OnDisable(){
		FacebookManager.sessionOpenedEvent -= loginSucceededEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		TwitterManager.loginSucceededEvent -= twitterLoginSucceeded;
		TwitterManager.loginFailedEvent -= twitterLoginFailed;
		TwitterManager.requestDidFinishEvent -= twitterPostSucceeded;
		TwitterManager.requestDidFailEvent -= twitterPostFailed;
	}
	
	/// <summary>
	/// A valid session lacking publish_actions means publish permission is missing, so it is
	/// requested; a session that already has it goes on with the pending post, as after a
	/// reauthorization.
	/// </summary>
	void loginSucceededEvent()
	{
		if( FacebookCombo.isSessionValid() && !FacebookCombo.getSessionPermissions().Contains( "publish_actions" ) )
		{
			// Login failed because the user revoked some permissions, attempt to get the correct permissions again.
			FacebookCombo.reauthorizeWithPublishPermissions( new string[] { "publish_actions","publish_stream" }, FacebookSessionDefaultAudience.Friends );
		} else if (scorePost) {
			PostMessageToFacebook();
		} else if (askForPost) {
			AskToPostMessageToFacebook();
			askForPost=false;
		}
	}
	
	void loginFailedEvent( P31Error error )
	{
		// Clearing scorePost stops a later successful login from publishing a level result the
		// player did not retry.
		scorePost = false;
		if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Facebook", facebookLoginErrorEs, okEs, ()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Facebook", facebookLoginErrorEn, okEn, ()=> {
				Debug.Log ("dialog");
			});
		}
	}
	
	/// <summary>
	/// A pending post resumes here, or in loginSucceededEvent when the permission was already
	/// granted: scorePost takes priority over askForPost; resetting facebookCount keeps the
	/// start-up auto-login alive.
	/// </summary>
	void reauthorizationSucceededEvent()
	{
		if (scorePost) {
			PostMessageToFacebook();
		} else if (askForPost) {
			AskToPostMessageToFacebook();
			askForPost=false;
		}
		PlayerPrefs.SetInt ("facebookCount", 0);
		PlayerPrefs.Save ();
	}
	
	void reauthorizationFailedEvent( P31Error error )
	{
		// Cleared for the same reason as in loginFailedEvent; an unfinished score post is
		// abandoned.
		scorePost = false;
		if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Facebook", facebookLoginErrorEs, okEs, ()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Facebook", facebookLoginErrorEn, okEn, ()=> {
				Debug.Log ("dialog");
			});
		}
	}

	public void LoginToFacebook(){
		// Clearing askForPost means a plain login never opens the share prompt; only a pending
		// scorePost still posts.
		askForPost = false;
		if( !FacebookCombo.isSessionValid() ) {
			FacebookCombo.login();
		} else if( !FacebookCombo.getSessionPermissions().Contains( "publish_actions" ) ){
			// Login failed because the user revoked some permissions, attempt to get the correct permissions again.
			FacebookCombo.reauthorizeWithPublishPermissions( new string[] { "publish_actions","publish_stream" }, FacebookSessionDefaultAudience.Friends );
		}
	}
	
	/// <summary>
	/// askForPost makes the share prompt appear once permissions arrive via
	/// reauthorizationSucceededEvent, or at once in loginSucceededEvent when already granted.
	/// </summary>
	public void PostToFacebook(){
		askForPost = true;
		if (Localization.language.Equals ("Spanish")) {
			message = mensajeMenuEs;
		} else {
			message = mensajeMenuEn;
		}
		PlayerPrefs.SetInt ("facebookUse", 1);
		PlayerPrefs.Save ();
		// The prompt is shown immediately only when the session already has publish_actions.
		// Otherwise the login or reauthorization callback shows it.
		if( !FacebookCombo.isSessionValid() ) {
			FacebookCombo.init();
			FacebookCombo.login();
		} else if( !FacebookCombo.getSessionPermissions().Contains( "publish_actions" ) ){
			// We need to reauthorize
			FacebookCombo.reauthorizeWithPublishPermissions( new string[] { "publish_actions","publish_stream" }, FacebookSessionDefaultAudience.Friends );
		} else {
			AskToPostMessageToFacebook();
		}
	}
	
	/// <summary>
	/// Only the Yes button posts; No just logs.
	/// </summary>
	void AskToPostMessageToFacebook(){
		if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Facebook", postToFacebookEs, yesEs, noEs, ()=> {
				PostMessageToFacebook();
			}, ()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Facebook", postToFacebookEn, yesEn, noEn, ()=> {
				PostMessageToFacebook();
			}, ()=> {
				Debug.Log ("dialog");
			});
		}
	}
	
	void PostMessageToFacebook(){
		// A second request made before completionHandler runs is dropped silently.
		if (!busyFacebook) {
			busyFacebook = true;
			Facebook.instance.postMessageWithLinkAndLinkToImage(message, link, title, picture, caption, completionHandler) ;
		}
	}
	
	void completionHandler( string error, object result )
	{
		// A non-null error string counts as failure. Either way both busyFacebook and scorePost
		// are cleared at the end.
		if (error != null) {
			if (Localization.language.Equals ("Spanish")) {
				MobileNativePopups.OpenAlertDialog ("Facebook", postToFacebookErrorEs, okEs, ()=> {
					Debug.Log ("dialog");
				});
			} else {
				MobileNativePopups.OpenAlertDialog ("Facebook", postToFacebookErrorEn, okEn, ()=> {
					Debug.Log ("dialog");
				});
			}
		} else {
			Debug.Log ("facebook: " + Social.localUser.authenticated);
			// The achievement is reported only while signed in to Play Games. A score post unlocks
			// "sociable_facebook" and a promotional share unlocks "relaciones_publicas_facebook".
			if (Social.localUser.authenticated) {
				if (scorePost) {
					Social.ReportProgress ("sociable_facebook", 100, (bool success) => {Debug.Log ("facebook1 logro: " + success);});
				} else {
					Social.ReportProgress ("relaciones_publicas_facebook", 100, (bool success) => {Debug.Log ("facebook2 logro: " + success);});
				}
			}
			if (Localization.language.Equals ("Spanish")) {
				MobileNativePopups.OpenAlertDialog ("Facebook", postToFacebookOkEs, okEs, ()=> {
					Debug.Log ("dialog");
				});
			} else {
				MobileNativePopups.OpenAlertDialog ("Facebook", postToFacebookOkEn, okEn, ()=> {
					Debug.Log ("dialog");
				});
			}
		}
		busyFacebook = false;
		scorePost = false;
	}

	//twitter
	void twitterLoginSucceeded( string msg ){
		// Reached after the login dialog opened by Tweet, so the pending tweet continues without a
		// second tap.
		AskToTweet();
	}

	void twitterLoginFailed( string error ){
		// busyTwitter is released here because AskToTweet, which would otherwise clear it, is
		// never reached.
		busyTwitter = false;
		scorePost = false;
		if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Twitter", twitterLoginErrorEs, okEs, ()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Twitter", twitterLoginErrorEn, okEn, ()=> {
				Debug.Log ("dialog");
			});
		}
	}
	
	void twitterSheetComplete( bool success )
	{
		// Turns a boolean result into the same success or failure handlers used for the request
		// events, passing null or an empty error.
		if (success) {
			twitterPostSucceeded(null);
		}
		else
		{
			twitterPostFailed(string.Empty);
		}
	}
	
	void twitterPostSucceeded( object obj )
	{
		// The achievement is reported in the same way as for Facebook, choosing the Twitter pair
		// by scorePost.
		if (Social.localUser.authenticated) {
			if (scorePost) {
				Social.ReportProgress ("sociable_twitter", 100, (bool success) => {Debug.Log ("twitter1 logro: " + success);});
			} else {
				Social.ReportProgress ("relaciones_publicas_twitter", 100, (bool success) => {Debug.Log ("twitter2 logro: " + success);});
			}
		}
		if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Twitter", tweetOkEs, okEs, ()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Twitter", tweetOkEn, okEn, ()=> {
				Debug.Log ("dialog");
			});
		}
		scorePost = false;
		busyTwitter = false;
	}

	void twitterPostFailed( string error )
	{
		Debug.Log("twitter post failed");
		if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Twitter", tweetErrorEs, okEs, ()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Twitter", tweetErrorEn, okEn, ()=> {
				Debug.Log ("dialog");
			});
		}
		scorePost = false;
		busyTwitter = false;
	}

	public void Tweet( ){
		// The busy guard covers the time the login dialog is open. For a score post, message
		// already holds the level text, so only promotional tweets overwrite it.
		if (!busyTwitter) {
			busyTwitter=true;
			if (!scorePost) {
				if (Localization.language.Equals ("Spanish")) {
					message = mensajeMenuEs;
				} else {
					message = mensajeMenuEn;
				}
			} 
			if( TwitterCombo.isLoggedIn() ){
				AskToTweet();
			} else {
				TwitterCombo.showLoginDialog();
			}
		}
	}
	/// <summary>
	/// Score posts are sent without asking; promotion tweets need a yes in the dialog. busyTwitter is
	/// cleared here; scorePost lasts until twitterPostSucceeded or twitterPostFailed, which pick the
	/// achievement by it, or until twitterLoginFailed.
	/// </summary>
	void AskToTweet(){
		if (scorePost) {
			// The tweet text is the message, a space, the link, then the tags, which begin with
			// their own space.
			TwitterCombo.postStatusUpdate (message + " " + link + tags);
		} else if (Localization.language.Equals ("Spanish")) {
			MobileNativePopups.OpenAlertDialog ("Twitter", postToTwitterEs, yesEs, noEs, ()=> {
				TwitterCombo.postStatusUpdate (message + " " + link + tags);
			},()=> {
				Debug.Log ("dialog");
			});
		} else {
			MobileNativePopups.OpenAlertDialog ("Twitter", postToTwitterEn, yesEn, noEn, ()=> {
				TwitterCombo.postStatusUpdate (message + " " + link + tags);
			}, ()=> {
				Debug.Log ("dialog");
			});
		}
		busyTwitter = false;
	}

	//google play games y game center
	public void OnGamecenter( ) {
		gamecenterButtonPressed = true;
		// When already signed in, a two-button dialog opens either the achievements list or the
		// leaderboards. Otherwise authentication runs first and gameCenterLoginShowUI opens the
		// same dialog on success.
		if (Social.localUser.authenticated) {
			if (Localization.language.Equals ("Spanish")) {
				MobileNativePopups.OpenAlertDialog ("Google Play Games", string.Empty, logrosEs, recordsEs, ()=> {
					Social.ShowAchievementsUI();
				}, ()=> {
					Social.ShowLeaderboardUI();
				});
			} else {
				MobileNativePopups.OpenAlertDialog ("Google Play Games", string.Empty, logrosEn, recordsEn, ()=> {
					Social.ShowAchievementsUI();
				}, ()=> {
					Social.ShowLeaderboardUI();
				});
			}
		} else {
			Social.localUser.Authenticate (gameCenterLoginShowUI);
		}
	}
	public void OnGamecenterLogin( ) {
		gamecenterButtonPressed = true;
		Social.localUser.Authenticate (gameCenterLogin);
	}
	/// <summary>
	/// Shows an error only on failure. On success the button flag stays set.
	/// </summary>
	void gameCenterLogin(bool success){
		if (gamecenterButtonPressed && !success) {
			gamecenterButtonPressed = false;
			if (Localization.language.Equals ("Spanish")) {
				MobileNativePopups.OpenAlertDialog ("Google Play Games", googlegameErrorEs, okEs, ()=> {
					Debug.Log ("dialog");
				});
			} else {
				MobileNativePopups.OpenAlertDialog ("Google Play Games", googlegameErrorEn, okEn, ()=> {
					Debug.Log ("dialog");
				});
			}
		}
	}
	void gameCenterLoginShowUI(bool success){
		// On failure nothing is shown and the flag stays set.
		if (gamecenterButtonPressed && success) {
			gamecenterButtonPressed = false;
			if (Localization.language.Equals ("Spanish")) {
				MobileNativePopups.OpenAlertDialog ("Google Play Games", string.Empty, logrosEs, recordsEs, () => {
					Social.ShowAchievementsUI ();
				}, () => {
					Social.ShowLeaderboardUI ();
				});
			} else {
				MobileNativePopups.OpenAlertDialog ("Google Play Games", string.Empty, logrosEn, recordsEn, () => {
					Social.ShowAchievementsUI ();
				}, () => {
					Social.ShowLeaderboardUI ();
				});
			}
		}
	}
	public void ScorePostOnFacebook(){
		scorePost = true;
		// The run time is split into minutes, seconds and milliseconds. For 83.25 s that gives 1,
		// 23 (83.25 % 60 = 23.25) and 250, formatted as "01:23.250".
		int minutes = (int) (control.time / 60);
		int seconds = (int) (control.time % 60);
		int fraction = (int) ((control.time - (int) control.time) * 1000);
		string timerFormatted = string.Format ("{0:00}:{1:00}.{2:000}", minutes, seconds, fraction);
		if (Localization.language.Equals ("Spanish")) {
			message = string.Format (mensajeNivelEs, gameData.mundo + "." + gameData.nivel, timerFormatted);
		} else {
			message = string.Format (mensajeNivelEn, gameData.mundo + "." + gameData.nivel, timerFormatted);
		}
		// facebookUse arms the start-up auto-login counter used in Start.
		PlayerPrefs.SetInt ("facebookUse", 1);
		PlayerPrefs.Save ();
		askForPost = false;
		// The same three routes as PostToFacebook, except that with permission already granted the
		// score is posted without a prompt. The login callbacks pick it up through scorePost.
		if (!FacebookCombo.isSessionValid ()) {
			FacebookCombo.login ();
		} else if (!FacebookCombo.getSessionPermissions ().Contains ("publish_actions")) {
			// We need to reauthorize
			FacebookCombo.reauthorizeWithPublishPermissions (new string[] {
				"publish_actions",
				"publish_stream"
			}, FacebookSessionDefaultAudience.Friends);
		} else {
			PostMessageToFacebook ();
		}
	}
	public void ScorePostOnTwitter(){
		// Tweet keeps the level message because scorePost is set, and AskToTweet then posts it
		// without a prompt.
		scorePost = true;
		int minutes = (int) (control.time / 60);
		int seconds = (int) (control.time % 60);
		int fraction = (int) ((control.time - (int) control.time) * 1000);
		string timerFormatted = string.Format ("{0:00}:{1:00}.{2:000}", minutes, seconds, fraction);
		if (Localization.language.Equals ("Spanish")) {
			message = string.Format (mensajeNivelEs, gameData.mundo + "." + gameData.nivel, timerFormatted);
		} else {
			message = string.Format (mensajeNivelEn, gameData.mundo + "." + gameData.nivel, timerFormatted);
		}
		Tweet ();
	}
	#endregion
}
