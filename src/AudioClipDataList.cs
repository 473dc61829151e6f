using UnityEngine;

/// <summary>
/// Variations of one sound, one of which is picked at random each time it plays.
/// </summary>
[System.Serializable]
public class AudioClipDataList
{
	public AudioClipData[] Sets;

	public AudioClipData GetRandomClipSet()
	{
		return Sets[ Random.Range( 0, Sets.Length ) ];
	}
}
