using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the host as a person does: the start command with typed commands on its input.</summary>
static class Host {
	public static string NewData() {
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Saved settings for a run: "key type value" lines, as the PlayerPrefs file keeps them.</summary>
	public static string Saved(params string[] prefs) {
		string dir = NewData();
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), string.Join("\n", prefs).Replace(' ', '\t') + "\n");
		return dir;
	}

	/// <summary>env holds "NAME=value" settings; --screen WxH goes in as SCREEN=WxH.</summary>
	public static string Run(string commands, string data = null, params string[] env) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.Environment["GAME_DATA"] = data ?? NewData();
		start.Environment["LANG"] = "en_US.UTF-8";
		start.Environment.Remove("STANDIN_REFUSE");
		start.Environment.Remove("http_proxy");
		foreach (string setting in env) {
			string[] pair = setting.Split('=', 2);
			if (pair[0] == "SCREEN") {
				start.ArgumentList.Add("--screen");
				start.ArgumentList.Add(pair[1]);
			} else {
				start.Environment[pair[0]] = pair[1];
			}
		}
		using Process host = Process.Start(start);
		host.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		return output;
	}
}

static class Shown {
	/// <summary>The last shown line of the object, or null.</summary>
	public static string Line(string output, string name) {
		System.Text.RegularExpressions.MatchCollection all = System.Text.RegularExpressions.Regex.Matches(output, @"(?m)^ *" + System.Text.RegularExpressions.Regex.Escape(name) + @" \(.*$");
		return all.Count == 0 ? null : all[all.Count - 1].Value.Trim();
	}

	/// <summary>The object's last shown position.</summary>
	public static (float x, float y) At(string output, string name) {
		System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Line(output, name) ?? "", @"\((-?[\d.]+), (-?[\d.]+)\)");
		System.Globalization.CultureInfo c = System.Globalization.CultureInfo.InvariantCulture;
		return (float.Parse(m.Groups[1].Value, c), float.Parse(m.Groups[2].Value, c));
	}

	/// <summary>The output after the last echo of the command.</summary>
	public static string After(string output, string command) {
		return output.Substring(output.LastIndexOf("> " + command));
	}

	/// <summary>The output before the first echo of the command.</summary>
	public static string Before(string output, string command) {
		return output.Substring(0, output.IndexOf("> " + command));
	}

	public static string LastScene(string output) {
		return output.Substring(output.LastIndexOf("[scene] ") + 8).Split('\n')[0];
	}
}
