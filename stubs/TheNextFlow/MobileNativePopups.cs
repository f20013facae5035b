// Stand-in for TheNextFlow's native popups plug-in: a dialog is printed as
// "[dialog] title: message [button]…" and waits until the host's "dialog N" presses button N.
using System;
using System.Collections.Generic;

namespace TheNextFlow.UnityPlugins {
	public static class MobileNativePopups {
		private static readonly List<Action[]> open = new List<Action[]>();

		public static void OpenAlertDialog(string title, string message, string ok, Action onOk) {
			Open(title, message, new[] { ok }, new[] { onOk });
		}

		public static void OpenAlertDialog(string title, string message, string yes, string no, Action onYes, Action onNo) {
			Open(title, message, new[] { yes, no }, new[] { onYes, onNo });
		}

		private static void Open(string title, string message, string[] buttons, Action[] actions) {
			Console.WriteLine("[dialog] " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
			open.Add(actions);
		}

		/// <summary>Presses button n (1 = the first) of the newest open dialog.</summary>
		public static void Press(int n) {
			if (open.Count == 0 || n < 1 || n > open[open.Count - 1].Length) {
				Console.WriteLine("[dialog] no such button");
				return;
			}
			Action[] actions = open[open.Count - 1];
			open.RemoveAt(open.Count - 1);
			if (actions[n - 1] != null) actions[n - 1]();
		}
	}
}
