using UnityEngine;

/// <summary>
/// A world pose: position and rotation.
/// </summary>
public class PositionRotationPair
{
	public Vector3 Position;
	public Quaternion Rotation;

	public PositionRotationPair()
	{
	}

	public PositionRotationPair( Vector3 position, Quaternion rotation )
	{
		Position = position;
		Rotation = rotation;
	}
}
