// Stand-in for the JsonFx reader bundled with a plug-in (Pathfinding.Serialization.JsonFx):
// hands the text on to Newtonsoft.Json. The target classes' public fields are filled.
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value) => JsonConvert.DeserializeObject<T>(value);
	}
}
