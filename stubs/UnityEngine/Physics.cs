// Stand-in for Unity's physics (UnityEngine.Physics): no real simulation.
namespace UnityEngine
{
	public static class Physics
	{
		internal static void Simulate() { }
	}
}
