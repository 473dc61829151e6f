/*
 * Holds a racing car's tuning values and race state, and drives its wheels and engine sound when
 * asked. Initialize must run first: it gathers the child CarWheel components, sets Lap to -1 and
 * starts a looping engine sound that EngineAudio later re-pitches. Each frame Update advances the
 * grounded timer and copies the spline projector's percent into LapProgress, so TotalProgress is
 * whole laps plus the fraction; for example, Lap 2 at 0.25 gives 2.25. Steering, wheel spin and
 * grounding checks all work through the gathered Wheels array.
 */
using UnityEngine;
using Dreamteck.Splines;

public class Car : MonoBehaviour
{
	public float Acceleration;
	public float MaxSpeed;

	public float TurnAcc;
	public float TurnMaxSpeed;

	public float DownForce;

	public float WheelAngle;

	public SplineProjector m_spline;

	public Transform DownForceNode;
	public Transform Nozzle;
	public CarWheel[] Wheels;

	public float CurrentSpeed { get; private set; }
	public int Lap { get; private set; }
	public float LapProgress { get; private set; }
	public float TotalProgress { get { return LapProgress + Lap; } }
	public bool MidpointAchieved { get; private set; }
	public int Ranking { get; private set; }

	public AudioClipData m_engineAudio;
	public Vector2 m_pitchMinMax;
	AudioSource m_engineSource;

	float m_groundedTimer;

	public void Initialize()
    {
		Wheels = GetComponentsInChildren<CarWheel> ();
		// Starts one below zero, so the first AddLap brings the count to 0.
		Lap = -1;
		SetMidpoint (true);
		m_engineSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_engineAudio, transform, true);
	}

	void Update()
    {
		m_groundedTimer += Time.deltaTime;

		if (m_spline != null)
		{
			LapProgress = (float)m_spline.projectResult.percent;
		}
	}

	public void EngineAudio(float speed)
    {
		// Pitch is 0.04 per unit of speed, so a speed of 25 gives 1.0; the result is then clamped
		// to m_pitchMinMax.
		float pitch = speed * 0.04f;
		pitch = Mathf.Clamp (pitch, m_pitchMinMax.x, m_pitchMinMax.y);
		m_engineSource.pitch = pitch;
	}

	public void UpdateWheels(float velocity)
    {
		for (int i = 0; i < Wheels.Length; i++)
        {
			Wheels [i].RotateThroughSpeed (velocity);
		}
	}

	public void SetDirection(Direction dir)
    {
		if (dir == Direction.Left)
        {
			// Wheel yaw is measured from 180 degrees, the straight-ahead value; turning left
			// subtracts WheelAngle and turning right adds it.
			SetWheelsTurnAngle (180f - WheelAngle);
		}
        else if (dir == Direction.Right)
        {
			SetWheelsTurnAngle (180f + WheelAngle);
		}
        else if (dir == Direction.Straight)
        {
			SetWheelsTurnAngle (180f);
		}
	}

	void SetWheelsTurnAngle(float angle)
    {
		for (int i = 0; i < Wheels.Length; i++)
        {
			Wheels [i].SetTargetRotation (angle);
		}
	}

	public void AddLap()
    {
		Lap++;
	}
	
	public void SetMidpoint(bool achieved)
	{
		MidpointAchieved = achieved;
	}
	
	public void SetRanking(int rank)
	{
		Ranking = rank;
	}

	public bool IsGrounded()
	{
		// For 0.7 seconds after the last check that found every wheel grounded, the car counts as
		// grounded without asking the wheels, so a brief loss of contact in that window is
		// ignored.
		if (m_groundedTimer < 0.7f)
			return true;

		for (int i = 0; i < Wheels.Length; i++)
        {
			if (Wheels[i].IsGrounded == false)
            {
				return false;
			}
		}
		m_groundedTimer = 0;
		return true;
	}
}
