// Stand-in for Unity's ParticleSystem: no particles. No composer gives a system a duration, so
// Play runs it for none and isPlaying is always false. Plain own code.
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

		public bool isPlaying => false;
		public int particleCount => 0;

		public void Play() { }
		public void Stop() { }

		public int GetParticles(Particle[] particles) => 0;
		public void SetParticles(Particle[] particles, int size) { }
	}
}
