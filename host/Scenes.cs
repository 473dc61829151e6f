// The scenes the scripts load by name, composed in code (Unity would build them from the
// editor's scene files, which are not here): the plainest objects and wiring in which the scripts
// run. Placeholder objects, no extra logic.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The characters that CharacterSelectionPage names, in library order.</summary>
		public static readonly string[] CharacterNames =
		{
			"Piney", "Ramenja", "Tico", "Slurpy", "Frizzie", "Hot Dawg", "Big Pan", "Cuppy",
			"Poppy", "Butters", "Peppe", "Doh Nut", "Hammie", "Cinnamonster", "Choco-Loco"
		};

		public static void Register()
		{
			Engine.Composers["Init"] = Init;
		}

		public static GameObject Make(string name, Transform parent = null, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

		static void Init()
		{
			CharacterLibrary library = Add<CharacterLibrary>("CharacterLibrary");
			library.Characters = CharacterNames.Select((name, i) => new CharacterLibraryItem
			{
				Name = name,
				Character = Engine.BuildAsset(() => { Character c = Add<Character>(name); c.m_name = name; return c; }),
				Unlock = i == 0 ? CharacterLibraryItem.UnlockType.Start
					: i == 2 ? CharacterLibraryItem.UnlockType.Ad
					: i == CharacterNames.Length - 1 ? CharacterLibraryItem.UnlockType.IAP : CharacterLibraryItem.UnlockType.SC
			}).ToArray();
			Add<TimeManager>("TimeManager");
			Add<Initializer>("Initializer");
		}
	}
}
