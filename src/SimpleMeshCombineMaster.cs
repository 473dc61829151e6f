/*
 * Component that holds one flag for generating lightmap UVs.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour {
	public bool generateLightmapUV;
}
