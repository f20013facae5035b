// Stand-in for the Prime31 Twitter plug-in (a sign-in service): login succeeds unless
// STANDIN_REFUSE names twitter; a status update is printed as "[twitter] …" and answers success.
// Answers come at the end of the frame.
using System;
using UnityEngine;

namespace Prime31 {
	public static class TwitterManager {
		public static Action<string> loginSucceededEvent;
		public static Action<string> loginFailedEvent;
		public static Action<object> requestDidFinishEvent;
		public static Action<string> requestDidFailEvent;
	}

	public static class TwitterCombo {
		private static bool loggedIn;

		public static void init(string consumerKey, string consumerSecret) { }
		public static bool isLoggedIn() { return loggedIn; }

		public static void showLoginDialog() {
			Engine.Later(() => {
				loggedIn = !Engine.Refuses("twitter");
				if (loggedIn && TwitterManager.loginSucceededEvent != null) TwitterManager.loginSucceededEvent("player");
				if (!loggedIn && TwitterManager.loginFailedEvent != null) TwitterManager.loginFailedEvent("login refused");
			});
		}

		public static void postStatusUpdate(string status) {
			Console.WriteLine("[twitter] " + status);
			Engine.Later(() => {
				if (TwitterManager.requestDidFinishEvent != null) TwitterManager.requestDidFinishEvent(status);
			});
		}
	}
}
