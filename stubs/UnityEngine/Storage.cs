// Stand-in for the game engine's saved settings, resources and downloads (UnityEngine):
// PlayerPrefs kept in a file, Resources read from the folder beside the program, and WWW doing a
// real HTTP GET (through the http_proxy setting) or a file:// read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	/// <summary>Kept in persistentDataPath/PlayerPrefs.txt, one "key, type, value" line each, tab
	/// separated; read on first use, written by Save.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, object> prefs;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, object> All {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return prefs;
				foreach (string line in File.ReadAllLines(FilePath)) {
					string[] parts = line.Split('\t', 3);
					if (parts.Length < 3) continue;
					if (parts[1] == "int") prefs[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
					else if (parts[1] == "float") prefs[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
					else prefs[parts[0]] = parts[2];
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void DeleteKey(string key) { All.Remove(key); }
		public static void DeleteAll() { All.Clear(); }
		public static void SetInt(string key, int value) { All[key] = value; }
		public static void SetFloat(string key, float value) { All[key] = value; }
		public static void SetString(string key, string value) { All[key] = value; }
		public static int GetInt(string key) { return All.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return All.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static string GetString(string key) { return All.TryGetValue(key, out object v) && v is string s ? s : ""; }

		public static void Save() {
			StringBuilder text = new StringBuilder();
			List<string> keys = new List<string>(All.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string key in keys) {
				object v = prefs[key];
				string type = v is int ? "int" : v is float ? "float" : "string";
				text.Append(key).Append('\t').Append(type).Append('\t').Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, text.ToString());
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(string name, int width, int height) {
			this.name = name;
			this.width = width;
			this.height = height;
		}

		/// <summary>Bytes that are no image give the engine's 8x8 texture.</summary>
		internal static Texture2D Decode(string name, byte[] bytes) {
			try {
				StbImageSharp.ImageInfo? info = StbImageSharp.ImageInfo.FromStream(new MemoryStream(bytes));
				if (info != null) return new Texture2D(name, info.Value.Width, info.Value.Height);
			} catch (Exception) {
			}
			return new Texture2D("?", 8, 8);
		}
	}

	public class AudioClip : Object {
		public readonly float length;
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public static class Resources {
		private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>A registered prefab, else Resources/path with .txt, .wav, .png or .jpg; null
		/// when there is none.</summary>
		public static Object Load(string path, Type type) {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) {
				return type == typeof(Transform) ? prefab.transform : prefab;
			}
			string file = Path.Combine(Folder, path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			if (File.Exists(file + ".wav")) {
				// PCM data after the 44-byte header, at the byte rate the header gives.
				byte[] wav = File.ReadAllBytes(file + ".wav");
				return new AudioClip(name, (wav.Length - 44f) / BitConverter.ToInt32(wav, 28));
			}
			foreach (string ext in new[] { ".png", ".jpg" }) {
				if (File.Exists(file + ext)) return Texture2D.Decode(name, File.ReadAllBytes(file + ext));
			}
			return null;
		}
	}

	/// <summary>Done when made: the coroutine that yields it goes on at the next frame.</summary>
	public class WWW {
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public readonly byte[] bytes = new byte[0];
		public readonly string error;

		public WWW(string url) {
			this.url = url;
			try {
				if (url.StartsWith("file://")) {
					bytes = File.ReadAllBytes(url.Substring(7));
				} else if (url.StartsWith("http://") || url.StartsWith("https://")) {
					HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					else bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				} else {
					error = "unsupported URL";
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.Decode(Path.GetFileName(url), bytes); } }
	}
}
