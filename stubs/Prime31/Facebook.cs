// Stand-in for the Prime31 Facebook plug-in (a sign-in service): login succeeds with read
// permissions only, unless STANDIN_REFUSE names facebook; reauthorizing adds the publish ones.
// Posts are printed as "[facebook] …" and answer success. Answers come at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public enum FacebookSessionDefaultAudience { Friends }

	public class P31Error {
		public string message;
		public P31Error(string message) { this.message = message; }
	}

	public static class FacebookManager {
		public static Action sessionOpenedEvent;
		public static Action<P31Error> loginFailedEvent;
		public static Action reauthorizationSucceededEvent;
		public static Action<P31Error> reauthorizationFailedEvent;
	}

	public static class FacebookCombo {
		private static List<string> permissions;

		/// <summary>
		/// An empty body here, where the plug-in's init sets up the native SDK.
		/// </summary>
		public static void init() { }
		public static bool isSessionValid() { return permissions != null; }
		public static List<string> getSessionPermissions() { return permissions ?? new List<string>(); }

		public static void login() {
			Engine.Later(() => {
				if (Engine.Refuses("facebook")) {
					if (FacebookManager.loginFailedEvent != null) FacebookManager.loginFailedEvent(new P31Error("login refused"));
					return;
				}
				permissions = new List<string> { "public_profile" };
				if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
			});
		}

		public static void reauthorizeWithPublishPermissions(string[] publish, FacebookSessionDefaultAudience audience) {
			Engine.Later(() => {
				if (Engine.Refuses("facebook") || permissions == null) {
					if (FacebookManager.reauthorizationFailedEvent != null) FacebookManager.reauthorizationFailedEvent(new P31Error("permission refused"));
					return;
				}
				permissions.AddRange(publish);
				if (FacebookManager.reauthorizationSucceededEvent != null) FacebookManager.reauthorizationSucceededEvent();
			});
		}
	}

	public class Facebook {
		public static Facebook instance = new Facebook();

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler) {
			Console.WriteLine("[facebook] " + message + " | " + link + " | " + linkName + " | " + linkToImage + " | " + caption);
			// Nothing is sent: the handler always receives a null error and "posted".
			Engine.Later(() => completionHandler(null, "posted"));
		}
	}
}
