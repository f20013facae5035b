// Stand-in for the game engine's sound and animation components (UnityEngine): sounds are printed
// as "[audio] <object>: <clip> volume <v>" when a person would hear them; animation clips run by
// their speed over their length.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public static class AudioListener {
		public static float volume = 1;
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		/// <summary>Set by the scene: a looping sound plays until stopped.</summary>
		public bool loop;
		private double playingUntil = -1;

		public bool isPlaying { get { return loop ? playingUntil >= 0 : Time.now < playingUntil; } }

		public void Play() {
			if (clip == null) return;
			Print(clip);
			playingUntil = Time.now + clip.length;
		}

		public void PlayOneShot(AudioClip oneShot) { Print(oneShot); }
		public void Stop() { playingUntil = -1; }

		private void Print(AudioClip sound) {
			if (sound == null || volume <= 0 || AudioListener.volume <= 0) return;
			Console.WriteLine("[audio] " + name + ": " + sound.name + " volume " + volume.ToString("0.###", CultureInfo.InvariantCulture));
		}
	}

	public class Animator : Behaviour {
		public float speed = 1;
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string parameter, bool value) { bools[parameter] = value; }
		public bool GetBool(string parameter) { return bools.TryGetValue(parameter, out bool value) && value; }
	}

	public class AnimationState {
		public float speed = 1, time, length = 1;
	}

	/// <summary>A clip asked for by name that the scene did not give gets a length of 1 s.</summary>
	public class Animation : MonoBehaviour {
		internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string playing;

		public AnimationState this[string clip] {
			get {
				if (!states.TryGetValue(clip, out AnimationState state)) states[clip] = state = new AnimationState();
				return state;
			}
		}

		public bool isPlaying { get { return playing != null; } }
		public void Play(string clip) { playing = clip; }

		void Update() {
			if (playing == null) return;
			AnimationState s = this[playing];
			s.time += Time.deltaTime * s.speed;
			if (s.time >= s.length || s.time <= 0) {
				s.time = Math.Clamp(s.time, 0, s.length);
				playing = null;
			}
		}
	}

	public class ParticleRenderer : Component {
		public string sortingLayerName;
		public int sortingOrder;
	}
}
