using UnityEngine;

/// <summary>
/// A clip with the volume it plays at and, for sounds placed in the world, the distance it
/// reaches.
/// </summary>
[System.Serializable]
public class AudioClipData
{
	public AudioClip Clip;
	public float Volume = 1f;
	public float Radius = 500f;

	/// <summary>
	/// Entries left empty in the inspector have no clip and are not played.
	/// </summary>
	public bool IsValid { get { return Clip != null; } }
}
