// Stand-in for Unity's navigation (UnityEngine.AI: NavMeshAgent, OffMeshLink): there is no
// navigation mesh. An enabled agent walks in a straight line to its destination at its speed,
// each frame, facing the way it goes. Plain own code.
namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 m_destination;
		bool m_hasDestination;

		public Vector3 velocity { get; private set; }

		public bool SetDestination(Vector3 target)
		{
			m_destination = target;
			m_hasDestination = true;
			return true;
		}

		void Update()
		{
			velocity = Vector3.zero;
			if (!m_hasDestination || Time.deltaTime <= 0f) return;
			Vector3 to = m_destination - transform.position;
			float dist = to.magnitude;
			if (dist <= 1e-4f) { m_hasDestination = false; return; }
			float step = Mathf.Min(speed * Time.deltaTime, dist);
			Vector3 dir = to / dist;
			transform.position += dir * step;
			velocity = dir * (step / Time.deltaTime);
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
		}

		void OnDisable() { velocity = Vector3.zero; }
	}

	/// <summary>A link that nothing walks: activated is kept, occupied stays false.</summary>
	public sealed class OffMeshLink : Behaviour
	{
		public bool activated = true;
		public bool occupied => false;
	}
}
