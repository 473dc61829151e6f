// Stand-in for Unity's audio (AudioClip, AudioSource): no sound. A source "plays" its clip for
// the clip's length in real (unscaled) time, as audio ignores Time.timeScale; isPlaying is true
// meanwhile, and for ever when it loops. Plain own code.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object
	{
		/// <summary>Stand-in: settable, as there are no samples to take it from.</summary>
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public float spatialBlend;
		public float dopplerLevel = 1f;
		public float spread;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		bool m_playing;
		float m_end, m_oneShotEnd = float.NegativeInfinity;

		public bool isPlaying => m_playing && (loop || Time.unscaledTime < m_end) || Time.unscaledTime < m_oneShotEnd;

		public void Play()
		{
			if (clip == null) { m_playing = false; return; }
			m_playing = true;
			m_end = Time.unscaledTime + clip.length;
		}

		public void Stop() { m_playing = false; m_oneShotEnd = float.NegativeInfinity; }

		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (c != null) m_oneShotEnd = Mathf.Max(m_oneShotEnd, Time.unscaledTime + c.length);
		}

		void OnEnable() => Play();
		void OnDisable() => Stop();
	}
}
