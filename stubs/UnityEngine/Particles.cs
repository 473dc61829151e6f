// Stand-in for Unity's ParticleSystem: no particles. Play runs the system (and those under it,
// as Unity's Play does, and on enable) for a duration of 0; isPlaying is true meanwhile. Plain own code.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float remainingLifetime;
			public float startSize;
		}

		bool m_playing;
		float m_end;

		/// <summary>No composer gives a system a duration, so it plays for none.</summary>
		public bool isPlaying => m_playing && Time.time < m_end;
		public int particleCount => 0;

		public void Play()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.m_playing = true;
				ps.m_end = Time.time;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.m_playing = false;
		}

		public int GetParticles(Particle[] particles) => 0;
		public void SetParticles(Particle[] particles, int size) { }

		void OnEnable() => Play();
		void OnDisable() => m_playing = false;
	}
}
