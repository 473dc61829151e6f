using System;

/// <summary>
/// One entry of the character library: the shown name, the character prefab and how it unlocks.
/// </summary>
[Serializable]
public class CharacterLibraryItem
{
	public enum UnlockType { Start, Ad, IAP, SC }

	public string Name;
	public Character Character;
	public UnlockType Unlock;
}
