/*
 * Plain data for one episode: position, title, kind and the stars needed to open it.
 */
using UnityEngine;

public class EpisodeDefinition
{
	public enum EpisodeType { Levels, Boss, Racing };

	public int Index;
	public string Name;
	public EpisodeType Type;
	public int StarsRequired;

	public EpisodeDefinition(int index, string name, EpisodeType type, int starsRequired)
	{
		Index = index;
		Name = name;
		Type = type;
		StarsRequired = starsRequired;
	}

	// Constructor for Challenges
	public EpisodeDefinition(string name)
	{
		// Index, Type and StarsRequired keep their defaults: 0, Levels and 0.
		Name = name;
	}
}
