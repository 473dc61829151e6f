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

		/// <summary>The mission icons that MissionDefinition loads from Resources "Mission_Icons_01" (blank placeholders).</summary>
		static readonly string[] MissionIcons =
		{
			"Mission_Icon_SugarCube_01", "Mission_Icon_Lollipop_01", "Mission_Icon_Key_01", "Mission_Icon_CoffeeCup_01",
			"Mission_Icon_SodaCan_01", "Mission_Icon_Milk_Carton_01", "Mission_Icon_Paper_Roll_01", "Mission_Icon_Wine_Bottle_01",
			"Mission_Icon_Drinking_Bottle_01", "Mission_Icon_Football_01", "Mission_Icon_RubberBall_01", "Mission_Icon_Beer_Bottle_01",
			"Mission_Icon_Boss_01", "Mission_Icon_PotChaser_01", "Mission_Icon_Vacuum_01", "Mission_Icon_Toaster_01",
			"Mission_Icon_Lawn_Mower_01", "Mission_Icon_Tennis_Machine_01", "Mission_Icon_Chainsaw_01", "Mission_Icon_LeafBlower_01",
			"Mission_Icon_Sprinkler_01", "Mission_Icon_BikeWheel_01", "Mission_Icon_Car_Wheel_01", "Mission_Icon_Jackhammer_01",
			"Mission_Icon_Conrete_Mixer_01"
		};

		public static void Register()
		{
			if (Resources.Load("Mission_Icons_01") == null)
				foreach (string icon in MissionIcons)
					Resources.Register("Mission_Icons_01", new Sprite { name = icon });
			Engine.Composers["Init"] = Init;
			if (Resources.Load("LoadingScreen") == null) Resources.Register("LoadingScreen", LoadingScreen());
			Engine.Composers["MainMenu"] = MainMenuScene;
			foreach (LevelDefinition level in LevelDefinitions.GetStoryLevelsAsList().Where(l => l.Episode.Type == EpisodeDefinition.EpisodeType.Levels)) Engine.Composers[level.Scene] = LevelScene;
			foreach (var boss in BossScenes) Engine.Composers[boss.Key] = boss.Value;
			foreach (LevelDefinition level in LevelDefinitions.GetAllLevelsAsList().Where(l => l.Episode.Type == EpisodeDefinition.EpisodeType.Racing)) Engine.Composers[level.Scene] = RacingScene;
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
			// First, so that its first-launch wipe comes before SocialManager stores the sign-in choice.
			Add<Initializer>("Initializer");
			CharacterLibrary library = Add<CharacterLibrary>("CharacterLibrary");
			library.Characters = CharacterNames.Select((name, i) => new CharacterLibraryItem
			{
				Name = name,
				Character = Engine.BuildAsset(() => CharacterModel(name)),
				Unlock = i == 0 ? CharacterLibraryItem.UnlockType.Start
					: i == 2 ? CharacterLibraryItem.UnlockType.Ad
					: i == CharacterNames.Length - 1 ? CharacterLibraryItem.UnlockType.IAP : CharacterLibraryItem.UnlockType.SC
			}).ToArray();
			Add<TimeManager>("TimeManager");
			Add<ALVORIA.CrossPromotion.CrossPromotion>("CrossPromotion").ID = "this-game";
			Add<AdManager>("AdManager");
			Add<IAPManager>("IAPManager");
			Add<SocialManager>("SocialManager");
			Add<ShareToServices>("ShareToServices");
		}
	}
}
