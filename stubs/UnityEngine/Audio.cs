// Stand-in for the Unity engine API: audio clips and sources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioDataLoadState
	{
		Loaded
	}

	public enum AudioRolloffMode
	{
		Linear
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		public AudioDataLoadState loadState
		{
			get { return AudioDataLoadState.Loaded; }
		}

		internal AudioClip()
		{
		}

		/// <summary>
		/// Ignores channels and stream and keeps no samples, unlike Unity; only the name and the
		/// length in seconds remain, so 4410 samples at 44100 Hz give 0.1.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool loop;

		public float volume = 1f;

		public float pitch = 1f;

		public float time;

		public bool bypassEffects;

		public float maxDistance = 500f;

		public AudioRolloffMode rolloffMode;

		private bool playing;

		private double playStart;

		private float playOffset;

		private readonly List<double> shots = new List<double>();

		public bool isPlaying
		{
			get
			{
				double now = Time.now;
				shots.RemoveAll(end => now + EngineLoop.Eps >= end);
				if (shots.Count > 0)
				{
					return true;
				}
				if (!playing || this.clip == null)
				{
					return false;
				}
				if (loop || pitch == 0f)
				{
					return true;
				}
				double span = pitch > 0f ? (this.clip.length - playOffset) / pitch : playOffset / -pitch;
				return now + EngineLoop.Eps < playStart + span;
			}
		}

		public void Play()
		{
			if (this.clip == null)
			{
				return;
			}
			playing = true;
			playStart = Time.now;
			playOffset = time;
		}

		public void Stop()
		{
			playing = false;
			shots.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
			{
				shots.Add(Time.now + clip.length / Math.Abs(pitch));
			}
		}
	}
}
