using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the host as a person does: the start command with typed commands on its input.</summary>
static class Host {
	public static string NewData() {
		string dir = Path.Combine(Path.GetTempPath(), "boxdash-" + Guid.NewGuid().ToString("N"));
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
