// Replacement for the NGUI interface library's Localization: reads Resources/Localization.txt,
// whose first row is KEY,English,Spanish,Chinese; a key it lacks is returned as it is.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	private static string[] languages;
	private static Dictionary<string, string[]> table;
	private static string current;

	private static void Read() {
		if (table != null) return;
		table = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		string[] lines = asset == null ? new[] { "KEY,English" } : asset.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split(',');
		languages = new string[header.Length - 1];
		Array.Copy(header, 1, languages, 0, languages.Length);
		for (int i = 1; i < lines.Length; i++) {
			// Commas split fields with no quote handling, unlike NGUI's CSV reader, and a row with
			// too few fields is dropped.
			string[] row = lines[i].Split(',', header.Length);
			if (row.Length == header.Length) table[row[0]] = row;
		}
		current = languages[0];
	}

	public static string[] knownLanguages {
		get {
			Read();
			return languages;
		}
	}

	public static string language {
		get {
			Read();
			return current;
		}
		set {
			Read();
			if (Array.IndexOf(languages, value) >= 0) current = value;
		}
	}

	public static string Get(string key) {
		Read();
		return table.TryGetValue(key, out string[] row) ? row[Array.IndexOf(languages, current) + 1] : key;
	}
}
