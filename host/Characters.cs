// The characters of the Init scene's CharacterLibrary: placeholder models with what Character and
// CharacterAnimController ask for (the animated parts and their clips).
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The character prefab the library holds: the model with its two animated parts and clips.</summary>
		public static Character CharacterModel(string name)
		{
			Character character = Add<Character>(name);
			character.m_name = name;
			var anim = character.gameObject.AddComponent<CharacterAnimController>();
			anim.m_characterAnimParent = Make("CharacterAnimParent", character.transform);
			anim.m_hopAnimParent = Make("HopAnimParent", anim.m_characterAnimParent.transform);
			var clips = (CharacterAnimations)typeof(CharacterAnimController).GetField("Animations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(anim);
			clips.Idle = Clip("Idle", 1f);
			clips.WalkLeft = Clip("WalkLeft", 0.5f);
			clips.WalkRight = Clip("WalkRight", 0.5f);
			clips.HopStill = Clip("HopStill", 0.5f);
			clips.HopWalk = Clip("HopWalk", 0.3f);
			Animator(anim.m_characterAnimParent, clips.Idle, clips.WalkLeft, clips.WalkRight);
			Animator(anim.m_hopAnimParent, clips.HopStill, clips.HopWalk);
			Fill(character.gameObject);
			return character;
		}
	}
}
