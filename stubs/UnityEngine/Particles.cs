// Stand-in for Unity's ParticleSystem: no particles. Play runs the system (and those under it,
// as Unity's Play does) for its main module's duration in game time (default 0), or for ever
// when it loops; isPlaying is true meanwhile. Plain own code.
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

		/// <summary>The settings that Play reads, set as in Unity: <c>var m = ps.main; m.duration = 2;</c></summary>
		public struct MainModule
		{
			readonly ParticleSystem m_system;
			internal MainModule(ParticleSystem system) { m_system = system; }
			public float duration { get => m_system.m_duration; set => m_system.m_duration = value; }
			public bool loop { get => m_system.m_loop; set => m_system.m_loop = value; }
			public bool playOnAwake { get => m_system.m_playOnAwake; set => m_system.m_playOnAwake = value; }
		}

		float m_duration;
		bool m_loop;
		bool m_playOnAwake = true;
		bool m_playing;
		float m_end;

		public MainModule main => new MainModule(this);
		public bool isPlaying => m_playing && (m_loop || Time.time < m_end);
		public int particleCount => 0;

		public void Play()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.m_playing = true;
				ps.m_end = Time.time + ps.m_duration;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.m_playing = false;
		}

		public int GetParticles(Particle[] particles) => 0;
		public void SetParticles(Particle[] particles, int size) { }

		void OnEnable() { if (m_playOnAwake) Play(); }
		void OnDisable() => m_playing = false;
	}
}
