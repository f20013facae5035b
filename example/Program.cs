// The host: plays the part of the engine's player. It creates the SocialNetworking object once,
// loads the Menu scene, runs frames and reads typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using TheNextFlow.UnityPlugins;
using UnityEngine;

static class Program {
	static void Main(string[] args) {
		// Reads "--screen WxH" from the arguments; the i + 1 bound keeps the size word in range.
		// For example, "--screen 1280x720" sets width 1280 and height 720, and a size with no x
		// makes size[1] throw.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] != "--screen") continue;
			string[] size = args[i + 1].Split('x');
			Screen.width = int.Parse(size[0]);
			Screen.height = int.Parse(size[1]);
		}
		// The scenes must be registered before LoadLevel asks for "Menu" by name.
		Scenes.Register();
		new GameObject("SocialNetworking").AddComponent<SocialNetworking>();
		Application.LoadLevel("Menu");
		Engine.Frame();
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// With a limit of four pieces, everything after the third word stays as one fourth
			// word, spaces kept, so "call label SetText two words" passes "two words" as the
			// argument.
			Run(line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries));
		}
		// Reaching the end of input saves the prefs, as the prefs command does.
		PlayerPrefs.Save();
	}

	static void Run(string[] words) {
		// Every command looks its second word up as an object name, even wait and hold, whose
		// second word is a number; such a lookup just finds nothing.
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		switch (words[0]) {
		case "wait":
			// Seconds become whole frames. If Engine.FrameTime were 0.02, "wait 0.5" would run 25
			// frames, and a time under half a frame runs none.
			for (int n = (int)Math.Round(Number(words[1]) / Engine.FrameTime); n > 0; n--) Engine.Frame();
			break;
		// OnClick is refused while the object's BoxCollider is disabled, since such a button can't
		// be tapped. With a fourth word, a matching object name is sent ahead of a number or text.
		case "call":
			if (target == null) Console.WriteLine("no active object " + words[1]);
			else if (words[2] == "OnClick" && target.GetComponent<BoxCollider>() is BoxCollider button && !button.enabled) Console.WriteLine(words[1] + " is off: its collider can't be tapped");
			else if (words.Length < 4) target.SendMessage(words[2]);
			else target.SendMessage(words[2], (object)GameObject.Find(words[3]) ?? Argument(words[3]));
			break;
		case "press":
			// Unlike hold, press runs one frame itself.
			Input.Press(words[1]);
			Engine.Frame();
			break;
		case "hold":
			Input.Hold(words[1], Number(words[2]));
			break;
		case "dialog":
			MobileNativePopups.Press((int)Number(words[1]));
			break;
		case "drag":
			// A drag is accepted on the scroll view itself or on an item whose UIDragScrollView
			// points at one.
			UIScrollView view = target == null ? null : target.GetComponent<UIScrollView>() ?? target.GetComponent<UIDragScrollView>()?.scrollView;
			if (view == null) Console.WriteLine("nothing to drag at " + words[1]);
			else view.Drag();
			break;
		case "center":
			UICenterOnChild center = null;
			// The search starts at the target's parent and climbs to the nearest ancestor that has
			// a UICenterOnChild.
			for (Transform t = target == null ? null : target.transform.parent; t != null && center == null; t = t.parent) center = t.GetComponent<UICenterOnChild>();
			if (center == null) Console.WriteLine("nothing to center on " + words[1]);
			else center.CenterOn(target.transform);
			break;
		case "show":
			// Without a name the whole scene is listed from every root, and with a name only that
			// object's subtree.
			if (words.Length > 1 && target == null) Console.WriteLine("no active object " + words[1]);
			else if (target != null) Show(target, 0);
			else foreach (GameObject root in Engine.Roots) Show(root, 0);
			break;
		case "prefs":
			// Saving first makes the printed file match the values held right now.
			PlayerPrefs.Save();
			Console.Write(File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
			break;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static object Argument(string text) {
		// Number-like text is sent as a float and anything else as the string: "0.5" gives 0.5f
		// and "abc" gives "abc".
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : text;
	}

	/// <summary>
	/// Up to two decimals, with trailing zeros dropped: 2 prints "2", 1.5 prints "1.5" and 0.333
	/// prints "0.33".
	/// </summary>
	static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

	/// <summary>Each active object with its position and what it shows.</summary>
	static void Show(GameObject go, int depth) {
		// An inactive object is skipped along with its whole subtree.
		if (!go.activeSelf) return;
		Transform t = go.transform;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2) + go.name + " " + (Vector2)t.position);
		if (t.eulerAngles.z != 0) line.Append(" rot " + F(t.eulerAngles.z));
		if (t.localScale != Vector3.one) line.Append(" scale " + t.localScale);
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is UILabel label) line.Append(" \"" + label.text.Replace("\n", "\\n") + "\"");
			if (c is UISprite sprite) line.Append(" sprite " + sprite.spriteName);
			if (c is UITexture tex) line.Append(" texture " + (tex.mainTexture == null ? "none" : tex.mainTexture.name + " " + tex.mainTexture.width + "x" + tex.mainTexture.height));
			if (c is UIWidget widget && widget.alpha != 1) line.Append(" alpha " + F(widget.alpha));
			if (c is UIWidget tint && (tint.color.r != 1 || tint.color.g != 1 || tint.color.b != 1)) line.Append(" color " + F(tint.color.r) + "," + F(tint.color.g) + "," + F(tint.color.b));
			if (c is cameraControl view) line.Append(" bottom " + F(view.bottomPosition) + (view.followPlayer ? "" : " fixed at " + F(view.yPosition)));
			// A TweenAlpha's value is printed only when no widget is present, because a widget's
			// own alpha is already printed.
			if (c is TweenAlpha fade && go.GetComponent<UIWidget>() == null && fade.value != 1) line.Append(" alpha " + F(fade.value));
			if (c is UIPanel panel && panel.clipOffset.y != 0) line.Append(" clip " + panel.clipOffset);
			if (c is BoxCollider button && !button.enabled) line.Append(" (off)");
			if (c is AudioSource sound && sound.isPlaying) line.Append(" playing " + sound.clip.name + " volume " + sound.volume.ToString("0.###", CultureInfo.InvariantCulture) + (AudioListener.pause ? " (paused)" : ""));
			if (c is Animator animator) line.Append(animator.GetBool("animate") ? " animate" : "").Append(animator.GetBool("reverse") ? " reverse" : "");
			if (c is Animation anim) {
				// The clip name follows how Scenes sets up the objects: "luz" holds
				// pageHologramLight and the hologram holds pageHologram.
				AnimationState clip = anim[go.name == "luz" ? "pageHologramLight" : "pageHologram"];
				line.Append((anim.isPlaying ? " playing" : " stopped") + " at " + F(clip.time) + " speed " + F(clip.speed));
			}
		}
		Console.WriteLine(line);
		// Each level of depth indents the line two more spaces.
		foreach (Transform child in t) Show(child.gameObject, depth + 1);
	}
}
