/*
 * Three-way direction: left, right, or straight on.
 */
using UnityEngine;

public enum Direction
{
	Left,
	Right,
	Straight
}
