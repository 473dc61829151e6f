// Stand-in for Unity's legacy Animation component.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		internal static void Tick() { }
	}
}
