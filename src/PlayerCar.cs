/*
 * Drives the player's car with rigidbody physics. Initialize must run first, because Update and
 * FixedUpdate use the car and the rigidbody it sets. The input methods set held-direction flags.
 * Update turns the flags into a turn rate and wheel direction, caches Speed and Rank, drives wheel
 * animation and engine audio, and runs the stuck check. While Driving is set, FixedUpdate applies
 * forward and drift force, sets the yaw rate, adds downforce in the air or lift when grounded, and
 * eases the body back to upright. After more than 1.25 s below speed 10, Revive moves the car to
 * the point last saved by SaveRevivePoint and gives control back after 2 s.
 */
using UnityEngine;

/// <summary>
/// Handles the player's vehicle controls.
/// </summary>
public class PlayerCar : SingletonBehaviour<PlayerCar>
{
    private PlayerCharacter m_player;
    private Car m_car;

    private Rigidbody m_rb;

    public float Speed
    {
        get;
        private set;
    }
    public bool Driving
    {
        get;
        private set;
    }
    public int Rank
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Signed turn factor per unit of speed: negative for left, positive for right, zero for
    /// straight. Update sets it and FixedUpdate reads it.
    /// </summary>
    private float m_turnSpeed;

    /// <summary>
    /// Holding both directions counts as no steering, both here and in Update.
    /// </summary>
    private bool m_dirLeft;
    private bool m_dirRight;

    private Collider[] m_colliders;

    /// <summary>
    /// Set by SaveRevivePoint; Revive moves the car to this pose.
    /// </summary>
    private PositionRotationPair m_checkpoint;
    private float m_stuckTimer;
    public AudioClipData m_reviveAudio;

    public void Initialize()
    {
        m_player = PlayerCharacter.Instance;
        // Parenting makes the player move with the car.
        m_player.transform.parent = transform;
        m_car = GetComponentInChildren<Car>();

        m_car.Initialize();

        m_rb = GetComponent<Rigidbody>();
        // Gives a turn rate before the first Update replaces it with a value based on input.
        m_turnSpeed = m_car.TurnAcc;
    }

    public void OnInputUp(Direction dir)
    {
        switch (dir)
        {
            case Direction.Left:
                m_dirLeft = false;
                break;
            case Direction.Right:
                m_dirRight = false;
                break;
        }
    }

    public void OnInputDown(Direction dir)
    {
        switch (dir)
        {
            case Direction.Left:
                m_dirLeft = true;
                break;
            case Direction.Right:
                m_dirRight = true;
                break;
        }
    }

    private void FixedUpdate()
    {
        if (!Driving)
        {
            return;
        }

        Vector3 driftVec = Vector3.zero;
        if (m_dirLeft && !m_dirRight)
        {
            driftVec = -transform.right;
        }
        else if (!m_dirLeft && m_dirRight)
        {
            driftVec = transform.right;
        }
        else
        {
            // Without steering, sideways velocity in the car's local space shrinks by 5% each
            // physics step, e.g. 10 becomes 9.5, then 9.025.
            Vector3 vel = transform.InverseTransformDirection(m_rb.velocity);
            vel.x = vel.x * 0.95f;
            m_rb.velocity = transform.TransformDirection(vel);
            driftVec = Vector3.zero;
        }

        // Drift grows with speed, e.g. at speed 20 a sideways component of 1.2 is added to the
        // unit forward vector.
        driftVec *= m_rb.velocity.magnitude * 0.06f;

        Vector3 dir = (transform.forward.normalized + driftVec) * m_car.Acceleration;

        // Thrust is added only below MaxSpeed, and it is cut to 35% while the car is off the
        // ground; VelocityChange ignores mass.
        if (m_rb.velocity.magnitude < m_car.MaxSpeed)
        {
            if (!m_car.IsGrounded())
            {
                dir *= 0.35f;
            }

            m_rb.AddForce(dir, ForceMode.VelocityChange);
        }

        if (m_rb.angularVelocity.magnitude < m_car.TurnMaxSpeed)
        {
            Vector3 angle = m_rb.angularVelocity;
            // Replaces only the y rate with turn factor times speed, so a stopped car cannot turn;
            // x and z are kept.
            angle.y = m_turnSpeed * m_rb.velocity.magnitude;
            m_rb.angularVelocity = angle;
        }

        if (!m_car.IsGrounded())
        {
            // In the air there is no drag and downforce acts at DownForceNode; inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            m_rb.drag = 0;

            m_rb.AddForceAtPosition(-Vector3.up * m_car.DownForce * Time.deltaTime, m_car.DownForceNode.position);
        }
        else
        {
            m_rb.drag = 1;

            // On the ground an upward force of 1000 per second acts at the nozzle position.
            m_rb.AddForceAtPosition(Vector3.up * 1000 * Time.deltaTime, m_car.Nozzle.position);
        }

        ResistTippingOver();
    }

    private void Update()
    {
        // Cached once per frame so other code can read Speed and Rank.
        Speed = m_rb.velocity.magnitude;
        Rank = m_car.Ranking;

        if (m_dirLeft && !m_dirRight)
        {
            m_turnSpeed = -m_car.TurnAcc;
            m_car.SetDirection(Direction.Left);
        }
        else if (!m_dirLeft && m_dirRight)
        {
            m_turnSpeed = m_car.TurnAcc;
            m_car.SetDirection(Direction.Right);
        }
        else
        {
            m_turnSpeed = 0;
            m_car.SetDirection(Direction.Straight);
        }

        m_car.UpdateWheels(Speed);
        m_car.EngineAudio(Speed);

        StuckCheck();
    }

    private void ResistTippingOver()
    {
        float speed = 2;
        Quaternion from = m_rb.rotation;
        // The target keeps only the yaw; with a factor of 2 per second and a 0.02 s step, each
        // step moves 4% toward upright.
        Quaternion to = Quaternion.Euler(new Vector3(0, transform.localEulerAngles.y, 0));

        m_rb.MoveRotation(Quaternion.Lerp(from, to, speed * Time.deltaTime));
    }

    private void StuckCheck()
    {
        if (GameManager.Instance.GameState != GameState.Ingame)
        {
            return;
        }

        if (!Driving)
        {
            return;
        }

        // More than 1.25 s of continuous speed below 10 triggers a revive; the timer resets when
        // speed reaches 10 or after the revive.
        if (Speed < 10)
        {
            m_stuckTimer += Time.deltaTime;
            if (m_stuckTimer > 1.25f)
            {
                Revive();
                m_stuckTimer = 0;
            }
        }
        else
        {
            m_stuckTimer = 0;
        }
    }

    public void Revive()
    {
        // Ignored while not driving, and this includes the 2 s after a revive has started.
        if (!Driving)
        {
            return;
        }

        SetDriving(false);

        m_rb.velocity *= 0;
        m_rb.angularVelocity *= 0;
        transform.position = m_checkpoint.Position;
        transform.rotation = m_checkpoint.Rotation;

        CameraManager.Instance.SetCameraFollowerSpeed(5f);
        CameraManager.Instance.Shake(new CameraShakeValues(0.2f, 1.0f));

        AudioManager.Instance.PlaySFX(m_reviveAudio, false);

        // Pose and velocities are applied again 0.02 s later, which undoes any motion from the
        // physics steps in between.
        StartCoroutine(CoroutineExtensions.DelayAction(() => { transform.position = m_checkpoint.Position; transform.rotation = m_checkpoint.Rotation; m_rb.velocity *= 0; m_rb.angularVelocity *= 0;  }, 0.02f));
        // The camera follows fast at 5 during the jump, then goes back to 2.6 after 0.5 s.
        StartCoroutine(CoroutineExtensions.DelayAction(() => { CameraManager.Instance.SetCameraFollowerSpeed(2.6f); }, 0.5f));
        StartCoroutine(CoroutineExtensions.DelayAction(() => SetDriving(true), 2.0f));
    }

    public void SaveRevivePoint (Transform t)
    {
        m_checkpoint = new PositionRotationPair(t.position, t.rotation);
    }

    public void MultiplyVelocity(float multiplier)
    {
        // Scales speed but keeps the direction, e.g. 0.5 halves the velocity.
        m_rb.velocity *= multiplier;
    }

    public void SetDriving(bool drive)
    {
        Driving = drive;
    }

    public void OnGameStart()
    {
        SetDriving(true);
    }

    public void OnGameOver()
    {
        // FixedUpdate returns early once driving stops, so this drag of 1 is what slows the car
        // after game over.
        m_rb.drag = 1;
        SetDriving(false);
    }
}
