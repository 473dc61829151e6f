using UnityEngine;

/// <summary>
/// An enemy's hitpoints, one entry per hitpoint with the speed it moves at while on it. Each hit
/// takes one; the enemy is dead once CurrentHitpoint drops below zero.
/// </summary>
public class HitpointData : ScriptableObject
{
	[System.Serializable]
	public class Hitpoint
	{
		public float Speed;
	}

	public bool UseSpeedValues;
	public Hitpoint[] Hitpoints;

	public int CurrentHitpoint { get; private set; }

	public bool IsDead { get { return CurrentHitpoint < 0; } }

	/// <summary>
	/// The asset is shared, so every fight starts by refilling it: CurrentHitpoint is the last
	/// entry and counts down.
	/// </summary>
	public void Initialize()
	{
		CurrentHitpoint = Hitpoints.Length - 1;
	}

	public void GetHit()
	{
		CurrentHitpoint--;
	}

	public Hitpoint GetCurrentHitpointData()
	{
		return Hitpoints[CurrentHitpoint];
	}
}
