// Stand-in for UnityEngine's components: Camera, SpriteRenderer, AudioSource, ParticleSystem and Animation.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Camera : Component
	{
		public float depth;
		public float fieldOfView = 60.0f;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1.0f;
		private bool bPlaying;

		public void Play()
		{
			bPlaying = true;
			Debug.Log("sound " + (clip == null ? "none" : clip.name));
		}

		public void Stop()
		{
			if(bPlaying)
				Debug.Log("sound " + (clip == null ? "none" : clip.name) + " stopped");
			bPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		private float fRemaining;

		/// <summary>
		/// True for one second of stub time after Play regardless of the system's settings, unlike
		/// Unity.
		/// </summary>
		public bool isPlaying
		{
			get { return fRemaining > 0.0f; }
		}

		public void Play()
		{
			fRemaining = 1.0f;
			Debug.Log("particle " + name);
		}

		public void Stop()
		{
			fRemaining = 0.0f;
		}

		internal override void Tick()
		{
			fRemaining -= Time.deltaTime;
		}
	}

	public class Animation : Component
	{
		private class Clip
		{
			public float fLength = 0.5f;
			public string[] sEvents = new string[0];
		}

		private Dictionary<string, Clip> dClips = new Dictionary<string, Clip>();
		internal string sClip;

		public string clip;
		private bool bPlaying;
		private bool bAutomatic;
		private float fTime;

		public void AddClip(string sName, float fLength, params string[] sEvents)
		{
			dClips[sName] = new Clip { fLength = fLength, sEvents = sEvents };
		}

		public void Play(string animation)
		{
			Begin(animation, "play");
		}

		public void CrossFade(string animation)
		{
			Begin(animation, "crossfade");
		}

		public bool IsPlaying(string name)
		{
			return bPlaying && sClip == name;
		}

		internal override void Enable()
		{
			bAutomatic = clip != null;
		}

		private void Begin(string sName, string sHow)
		{
			sClip = sName;
			bPlaying = true;
			bAutomatic = false;
			fTime = 0.0f;
			Debug.Log("animation " + name + " " + sHow + " " + sName);
		}

		private Clip Current()
		{
			Clip C;
			return dClips.TryGetValue(sClip, out C) ? C : new Clip();
		}

		internal override void Tick()
		{
			if(bAutomatic)
				Begin(clip, "play");
			if(!bPlaying)
				return;

			Clip C = Current();
			float fBefore = fTime;
			fTime += Time.deltaTime;

			for(int i = 0; i < C.sEvents.Length; i++)
			{
				// Events are spaced evenly: two events in a 0.6 s clip fire at 0.2 and 0.4 s,
				// unlike Unity, where each event has its own set time.
				float fEvent = C.fLength * (i + 1) / (C.sEvents.Length + 1);

				if(fBefore < fEvent && fEvent <= fTime)
					SceneManager.Send(gameObject, C.sEvents[i]);
			}

			if(fTime >= Current().fLength)
				bPlaying = false;
		}
	}
}
