using UnityEngine;

/// <summary>
/// Holds every playable character; CurrentCharacter is the one the player walks as.
/// </summary>
public class CharacterLibrary : SingletonBehaviour<CharacterLibrary>
{
	public CharacterLibraryItem[] Characters;

	public static Character CurrentCharacter { get; private set; }

	public override void Awake()
	{
		base.Awake();

		// Only the index is saved, so the current character is restored from it on every launch.
		CurrentCharacter = Characters[ SaveData.GetCurrentCharacterIndex() ].Character;
	}

	public static void SetCurrentCharacter( Character character )
	{
		CurrentCharacter = character;
	}
}
