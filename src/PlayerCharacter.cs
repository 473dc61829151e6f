/*
 * Moves the player in Walking mode by rotating the body each frame around the pivot of whichever
 * leg is planted, and swaps the planted leg on every delayed press and every release of input.
 * Quick successive steps raise a rotation-speed ceiling, which drops back to the initial value
 * once steps slow down. A swipe starts a dash through ForceMove, whose coroutine writes
 * m_targetPosition; UpdateWalking snaps that position to the ground height and applies it. Each
 * landing checks the ground under the leg: no ground calls Die, while full ground records the
 * point that Revive restores. Initialize must run before Walking updates, since it sets up the
 * model, legs, colliders and rigidbody those updates use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Other classes reach this object through SingletonBehaviour&lt;PlayerCharacter&gt;.Instance.
/// </summary>
public class PlayerCharacter : SingletonBehaviour<PlayerCharacter>
{
    #region Properties
    /// <summary>
    /// Current player's rotation speed
    /// </summary>
    public float RotationSpeed { get; private set; }

    /// <summary>
    /// Current player's leg
    /// </summary>
    public LegPivotPoint CurrentLeg { get; private set; }

    /// <summary>
    /// Used in BoosterTile SFX play
    /// </summary>
    public float SpecialCooldownTimer { get; private set; }

    /// <summary>
    /// Used in Projectiles, to deactivate their collision effects
    /// </summary>
    public bool InSpecial { get; private set; }

    /// <summary>
    /// Player's audio controller
    /// </summary>
    public CharacterAudioController AudioController { get; private set; }

    /// <summary>
    /// Set to true only if player is in a fire zone
    /// </summary>
    public bool IsInHazardZone { get; set; }

    /// <summary>
    /// Set to true on input down if player can carry an object
    /// </summary>
    public bool IsCarryingObject { get; private set; }

    /// <summary>
    /// Reference to object being held
    /// </summary>
    public CarriableObject CarryObject { get; private set; }

    /// <summary>
    /// Initialize overwrites this with the saved rotation value, raised to at least the level
    /// minimum. The speed ceiling returns to this value after slow steps and after each force move.
    /// </summary>
    private float m_initialRotationSpeed = 230f; // initial rotation speed
    /// <summary>
    /// Added to or subtracted from the target tilt once per frame, with no Time.deltaTime scaling,
    /// so the tilt rate depends on frame rate.
    /// </summary>
    public float m_stepTiltSpeed = 1f;
    [Header("Rotation values:")]
    public float m_rotationSpeedAddPerQuickTap;
    public float m_maxRotationSpeed; // max rotationspeed can be upgraded up to this amount

    /// <summary>
    /// The magnitude, in degrees per second, that UpdateWalking turns at; the planted leg picks the
    /// sign. ForceMoveRoutine sets it to zero for the length of a move.
    /// </summary>
    private float m_currentMaxRotationSpeed; //increments when user taps, resets when user taps slower than m_runTapMaxInterval

    /// <summary>
    /// For example, with 0.5 a switch 0.3 s after the previous one adds speed, while a gap of 0.6 s
    /// lets WalkHopTimerUpdate reset the ceiling first.
    /// </summary>
    public float m_runTapMaxInterval = 0.5f;    //if player taps faster than this value, character speeds up (time between taps)

    private float m_previousRotationSpeed;
    /// <summary>
    /// While true, UpdateWalking forces RotationSpeed to zero every frame.
    /// </summary>
    private bool m_rotationStopped; // set by StopRotationTemporarily until ContinueRotation
    /// <summary>
    /// Accumulated z tilt, kept within plus or minus the character's m_stepTilt.
    /// </summary>
    private float m_targetStepTilt; // step tilt amount calculated 

    private LegPivotPoint m_legLeft;    // left leg
    private LegPivotPoint m_legRight;   // right leg

    /// <summary>
    /// Starts at 0, so the first switch after Initialize counts as a quick tap.
    /// </summary>
    private float m_tapTimer; // measures how long user have been done since last tap
    /// <summary>
    /// SwitchLeg zeroes this; once it reaches m_hopDelay, the idle hop loop starts.
    /// </summary>
    private float m_hopTimer; // measures how long player has been running without tapping
    private float m_hopDelay = 1f; // delay run -> hop animation

    private bool m_isHopping;

    [Header("Special values:")]
    //Special rules
    public float m_specialDistance = 5f;
    /// <summary>
    /// Dash progress gained per second, so 3 finishes a dash in about a third of a second.
    /// </summary>
    public float m_specialSpeed = 3f;
    /// <summary>
    /// Seconds that must pass after a dash before a swipe works again; Initialize lowers this to
    /// 0.55 when the dash has been purchased.
    /// </summary>
    public float m_specialCooldown = 4f;
    private bool m_canDoSpecial;
    public ParticleSystem[] m_specialParticles;

    private Rigidbody m_rb;
    private Character m_character; // Name: m_name;
    private CharacterAnimController m_animController;

    /// <summary>
    /// Maps dash progress from 0 to 1 onto the lerp factor between the start and end positions.
    /// </summary>
    public AnimationCurve m_bumpCurve; // bump curve on leg switch
    private Vector3 m_rotationPoint; // current rotate point reference (left/right pivot)
    /// <summary>
    /// While true, UpdateWalking keeps the coroutine's x and z in m_targetPosition instead of
    /// copying them from the transform, and SaveRevivePoint skips saving.
    /// </summary>
    private bool m_beingForceMoved; // is player being forceMoved (bump, special, obstructed)

    //Revival rules
    private Vector3 m_revivePoint; // last save position/rotation
    private Quaternion m_reviveRotation; // last save position/rotation
    private LegPivotPoint m_reviveLeg; // last save position/rotation

    /// <summary>
    /// UpdateWalking writes this to transform.position every frame; its y always comes from the
    /// ground under the planted leg.
    /// </summary>
    private Vector3 m_targetPosition;
    /// <summary>
    /// Collected once in Initialize; RemoveAllColliders may destroy the entries later, which is why
    /// SetCollidersEnabled checks each one for null.
    /// </summary>
    private Collider[] m_colliders;

    [Space(20)]
    public ParticleSystem m_reviveParticle;
    public AudioClipDataList m_randomAudioOnFootsteps;

    #endregion

    #region Enumerations
    /// <summary>
    /// Die gives NotOnGround, Burnt, Hit and Squished their own handling; every cause reaches the
    /// death audio and animation.
    /// </summary>
    public enum DeathCause { NotOnGround, Burnt, Squished, Cut, Drown, Hit }
    #endregion

    #region Coroutines
    /// <summary>
    /// Handle of the looping HopSequence; a leg switch, a death and each new StartHop stop it.
    /// </summary>
    private Coroutine m_hopRoutine;
    private Coroutine m_forceMoveRoutine;

    #endregion

    #region Events/Update/Input
    /// <summary>
    /// Subscribes to static input events; OnDisable removes the same handlers, so a disabled player
    /// stops reacting to input.
    /// </summary>
    private void OnEnable()
    {
        UserInput.OnDown += OnInputDown;
        UserInput.OnDelayedDown += OnInputDelayedDown;
        UserInput.OnUp += OnInputUp;
        UserInput.OnSwipe += OnSwipe;
    }

    private void OnDisable()
    {
        UserInput.OnDown -= OnInputDown;
        UserInput.OnDelayedDown -= OnInputDelayedDown;
        UserInput.OnUp -= OnInputUp;
        UserInput.OnSwipe -= OnSwipe;
    }

    private void OnInputDown()
    {

    }

    /// <summary>
    /// Both the delayed press and the release switch legs, so one tap makes two steps. Input is
    /// ignored during a dash.
    /// </summary>
    private void OnInputDelayedDown()
    {
        if (InSpecial) return;

        if (GameManager.GameMode == GameMode.Walking) {
            SwitchLeg();
            RunTapCheck();
        }
        else if (GameManager.GameMode == GameMode.Racing) {

        }
    }

    private void OnInputUp()
    {
        if (InSpecial) return;

        if (GameManager.GameMode == GameMode.Walking)
        {
            SwitchLeg();
            RunTapCheck();
        }
        else if (GameManager.GameMode == GameMode.Racing) 
        {
            
        }

    }

    /// <summary>
    /// SwitchLeg(true) checks the current leg's ground without swapping legs, so starting on empty
    /// ground kills the player. It does nothing unless the state is Ingame.
    /// </summary>
    public void OnGameStart()
    {
        Debug.Log("wq debug PlayerCharacter::OnGameStart method executed..., GameManager.GameMode=" + GameManager.GameMode);
        if (GameManager.GameMode == GameMode.Walking) {
            SwitchLeg(true);
            SetRotationSpeed(m_initialRotationSpeed);
        }
        else if (GameManager.GameMode == GameMode.Racing){
        
        }
    }

    void Update()
    {
        if (GameManager.GameMode == GameMode.Walking)
        {
            UpdateWalking();
        }
        else if (GameManager.GameMode == GameMode.Racing) 
        {
            UpdateRacing();    
        }
	}

    /// <summary>
    /// The special cooldown advances before the state checks, so it keeps counting through
    /// cutscenes and level end.
    /// </summary>
    private void UpdateWalking() 
    {
        SpecialCooldownUpdate();

        // Colliders are turned off in cutscenes and forced finishes; in LevelEnd and
        // WaitingForRevive they stay as they were.
        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.InCutscene || SingletonBehaviour<GameManager>.Instance.GameState == GameState.ForceFinish)
        {
            m_animController.PlayIdle();
            SetCollidersEnabled(false);
            return;
        }

        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd ||
            SingletonBehaviour<GameManager>.Instance.GameState == GameState.WaitingForRevive)
        {
            m_animController.PlayIdle();
            return;
        }

        SetCollidersEnabled(true);
        // The ground height is taken at the previous target position, before x and z are
        // refreshed.
        UpdateHeightPosition();
        if (!m_beingForceMoved)
        {
            m_targetPosition.x = transform.position.x;
            m_targetPosition.z = transform.position.z;
        }

        transform.position = m_targetPosition;
        TweenTilt();

        // During a dash, rotation and the tap and hop timers are skipped, so m_tapTimer does not
        // advance.
        if (InSpecial) return;

        // A positive angle turns clockwise seen from above. For example, at 230 degrees per
        // second, a 0.02 s frame turns 4.6 degrees around the planted leg.
        if (CurrentLeg == m_legRight)
        {
            RotationSpeed = m_currentMaxRotationSpeed;
            m_animController.PlayWalkLeft();
        }
        else
        {
            RotationSpeed = -m_currentMaxRotationSpeed;
            m_animController.PlayWalkRight();
        }

        RotationSpeed = Mathf.Clamp(RotationSpeed, -m_currentMaxRotationSpeed, m_currentMaxRotationSpeed);
        if (m_rotationStopped)
            RotationSpeed = 0f;

        m_rotationPoint = CurrentLeg.GetPivotPoint();
        transform.RotateAround(m_rotationPoint, Vector3.up, RotationSpeed * Time.deltaTime);

        WalkHopTimerUpdate();
    }

    private void UpdateRacing()
    {

    }
    #endregion

    #region Initialization

    /// <summary>
    /// Spawns the selected character under this object and sets up legs, animation, audio,
    /// rigidbody and colliders. It also settles the starting rotation speed and saves a first
    /// revive point.
    /// </summary>
    public void Initialize()
    {
        m_targetPosition = transform.position;

        if (SaveData.IsDashPurchased())
            m_specialCooldown = 0.55f;

        // Already created previously
        m_character = GetComponentInChildren<Character>();
        // Destroys a character model left from an earlier call before spawning the current one.
        if (m_character)
            Destroy(m_character.gameObject);

        Character c = CharacterLibrary.CurrentCharacter;
        // Falls back to the first library entry when no character is selected.
        if (c == null)
            c = SingletonBehaviour<CharacterLibrary>.Instance.Characters[0].Character;

        GameObject spawnedCharacter = Instantiate(
            c.gameObject,
            m_targetPosition,
            transform.rotation);
        // Parenting makes the model follow this object's rotation around the leg pivots.
        spawnedCharacter.transform.parent = transform;

        AssignLegs();

        m_animController = spawnedCharacter.GetComponent<CharacterAnimController>();
        m_animController.PlayIdle();

        AudioController = GetComponent<CharacterAudioController>();

        m_rb = GetComponent<Rigidbody>();
        // Kinematic, so physics leaves the body alone until Die hands it over.
        m_rb.isKinematic = true;

        m_character = spawnedCharacter.GetComponent<Character>();
        m_character.InitializeIngame();

        m_colliders = GetComponentsInChildren<Collider>();
        ChangeAllCollidersTags();
        // In Racing, the rigidbody and every collider are destroyed after tagging.
        if (GameManager.GameMode == GameMode.Racing)
        {
            Destroy(m_rb);
            RemoveAllColliders();
        }

        // Infinity passes the first cooldown check, so a dash is available at once.
        SpecialCooldownTimer = Mathf.Infinity;

        // For example, a saved 150 with a level minimum of 200 becomes 200, is saved back, and
        // becomes the initial speed and the current ceiling.
        float rotation = SaveData.GetLastSavedRotationValue();
        if (rotation <= SingletonBehaviour<LevelData>.Instance.RotationSpeedMinimum) {
            rotation = SingletonBehaviour<LevelData>.Instance.RotationSpeedMinimum;
        }

        SaveData.SaveLastSavedRotationValue(rotation);
        m_initialRotationSpeed = rotation;

        m_currentMaxRotationSpeed = m_initialRotationSpeed;
        SaveRevivePoint();
    }

    void ChangeAllCollidersTags()
    {
        for (int i = 0; i < m_colliders.Length; i++)
            m_colliders[i].tag = "Player";
    }

    void SetCollidersEnabled(bool enabled)
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
            if(m_colliders[i] != null)
                m_colliders[i].enabled = enabled;
        }
    }

    /// <summary>
    /// If several legs share a side, the last one found wins. The right leg starts out planted and
    /// is also the first revive leg.
    /// </summary>
    void AssignLegs()
    {
        LegPivotPoint[] legs = GetComponentsInChildren<LegPivotPoint>();
        for (int i = 0; i < legs.Length; ++i)
        {
            if (legs[i].LegSide == LegPivotPoint.Side.Left)
                m_legLeft = legs[i];
            else if (legs[i].LegSide == LegPivotPoint.Side.Right)
                m_legRight = legs[i];
        }

        CurrentLeg = m_legRight;
        m_reviveLeg = CurrentLeg;
    }
    #endregion

    #region LegControl&Rotation

    /// <summary>
    /// Swaps legs, with step effects, unless initial is true. It then kills the player if the
    /// planted leg has no ground; otherwise it hops, reparents to moving ground, saves a revive
    /// point and stops the idle hop loop.
    /// </summary>
    void SwitchLeg(bool initial = false)
    {
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
            return;

        if (!initial)
        {
            if (CurrentLeg == m_legLeft)
                CurrentLeg = m_legRight;
            else
                CurrentLeg = m_legLeft;

            CurrentLeg.PlayStepParticle();
            AudioController.PlayStep();
        }

        if (CurrentLeg.IntersectsGroundType() == LegPivotPoint.GroundType.None)
        {
            Die(DeathCause.NotOnGround);
            return;
        }

        m_animController.PlayHop(true);
        PlayFootstepAudio();

        UpdateParentingGround();

        SaveRevivePoint();
        m_hopTimer = 0f;

        if (m_hopRoutine != null)
            StopCoroutine(m_hopRoutine);
    }

    /// <summary>
    /// Detaches first and then parents to moving ground under the planted leg, so the platform
    /// carries the player until the next leg change.
    /// </summary>
    public void UpdateParentingGround()
    {
        // but I should parent the ground regardless running or idle
        // because rotation must be OFF while idle
        transform.parent = null;
        if (CurrentLeg.IntersectsGroundType() == LegPivotPoint.GroundType.Moving)
            transform.parent = CurrentLeg.GetIntersectingMovingGroundObject();
    }

    /// <summary>
    /// Each frame the tilt moves one m_stepTiltSpeed toward the planted leg's side. For example,
    /// with m_stepTilt 5 and speed 1, going from -5 to +5 takes 10 frames.
    /// </summary>
    void TweenTilt()
    {
        if (CurrentLeg == m_legLeft)
            m_targetStepTilt += m_stepTiltSpeed;
        else
            m_targetStepTilt -= m_stepTiltSpeed;

        m_targetStepTilt = Mathf.Clamp(m_targetStepTilt, -m_character.m_stepTilt, m_character.m_stepTilt);

        Vector3 currentEuler = transform.localEulerAngles;
        currentEuler.z = Mathf.Clamp(m_targetStepTilt, -m_character.m_stepTilt, m_character.m_stepTilt);
        transform.localEulerAngles = currentEuler;
    }

    /// <summary>
    /// m_targetStepTilt is left as it is, so the next TweenTilt starts again from the accumulated
    /// tilt.
    /// </summary>
    public void ResetTilt()
    {
        Vector3 current = transform.localEulerAngles;
        current.z = 0f;
        transform.localEulerAngles = current;
    }

    /// <summary>
    /// Pair with ContinueRotation: the speed saved here is restored there, and the flag holds
    /// rotation at zero in between.
    /// </summary>
    public void StopRotationTemporarily()
    {
        m_previousRotationSpeed = RotationSpeed;
        m_rotationStopped = true;
        SetRotationSpeed(0f);
    }

    public void ContinueRotation()
    {
        m_rotationStopped = false;
        SetRotationSpeed(m_previousRotationSpeed);
    }

    public void SetRotationSpeed(float speed)
    {
        RotationSpeed = speed;
    }
    #endregion
    #region Special

    /// <summary>
    /// The swipe is negated and turned into a yaw relative to the camera. For example, a swipe of
    /// (1,0) becomes (-1,0), atan2 gives -90, and the player faces 90 degrees left of the camera's
    /// yaw and dashes that way.
    /// </summary>
    void OnSwipe(Vector3 input)
    {
        if (GameManager.GameMode == GameMode.Walking)
        {
            if (!m_canDoSpecial || SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
                return;

            input = -input;

            Vector3 inputXY = new Vector3(input.x, input.y, 0f);
            float angle = Mathf.Atan2(inputXY.x, inputXY.y) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, SingletonBehaviour<CameraManager>.Instance.Camera.transform.rotation.eulerAngles.y + angle, 0f);

            ForceMove(transform.forward, m_specialDistance, m_specialSpeed, CheckParametersAfterDash);

            // Restarts the cooldown; InSpecial blocks leg input and rotation until the dash ends.
            SpecialCooldownTimer = 0f;
            InSpecial = true;
            for (int i = 0; i < m_specialParticles.Length; i++)
                m_specialParticles[i].Play();

            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioController.AudioSet.Dash.GetRandomClipSet());

            SingletonBehaviour<IngameUIManager>.Instance.SetDashTutorial(false);
        }
        else if (GameManager.GameMode == GameMode.Racing) 
        { 
        
        }

    }

    /// <summary>
    /// Runs when a dash finishes, after the dash flags are cleared, so SaveRevivePoint can record
    /// the landing spot.
    /// </summary>
    void CheckParametersAfterDash()
    {
        UpdateParentingGround();

        if (CurrentLeg.IntersectsGroundType() == LegPivotPoint.GroundType.None)
        {
            Die(DeathCause.NotOnGround);
            return;
        }


        SaveRevivePoint();
    }

    void SpecialCooldownUpdate()
    {
        SpecialCooldownTimer += Time.deltaTime;

        m_canDoSpecial = (SpecialCooldownTimer >= m_specialCooldown);
    }
    #endregion
    #region Walking/Running
    /// <summary>
    /// For example, with an initial speed of 230, an add of 20 and a max of 400, each quick switch
    /// adds 20 until the ceiling reaches 400. Slow switches only reset the timer;
    /// WalkHopTimerUpdate does the resetting of speed.
    /// </summary>
    void RunTapCheck()
    {
        if (m_tapTimer <= m_runTapMaxInterval)
        {
            m_currentMaxRotationSpeed += m_rotationSpeedAddPerQuickTap;
            m_currentMaxRotationSpeed = Mathf.Clamp(m_currentMaxRotationSpeed, -m_maxRotationSpeed, m_maxRotationSpeed);
        }

        m_tapTimer = 0f;
    }

    /// <summary>
    /// Runs every unstopped Walking frame, so after a pause longer than m_runTapMaxInterval the
    /// ceiling keeps returning to the initial speed.
    /// </summary>
    void WalkHopTimerUpdate()
    {
        if (m_tapTimer > m_runTapMaxInterval)
        {
            m_currentMaxRotationSpeed = m_initialRotationSpeed;
        }

        // After m_hopDelay seconds without a tap the idle hop loop starts, unless a hop is still
        // playing; HopSequence then loops it until the next tap or death stops it.
        if (m_hopTimer >= m_hopDelay && !m_animController.IsHopping())
        {
            StartHop();
        }

        m_tapTimer += Time.deltaTime;
        m_hopTimer += Time.deltaTime;
    }

    void StartHop()
    {
        if (m_hopRoutine != null)
            StopCoroutine(m_hopRoutine);

        m_hopRoutine = StartCoroutine(HopSequence());
    }

    /// <summary>
    /// Plays one idle hop, waits until the animation reports it has finished, then restarts itself
    /// through StartHop.
    /// </summary>
    IEnumerator HopSequence()
    {
        m_animController.PlayHop(false);

        while (m_animController.IsHopping())
        {
            yield return null;
        }

        StartHop();
    }
    #endregion

    #region Revival

    /// <summary>
    /// Unless forced, saves only when fully on ground (GroundType.All) and not in a hazard, a dash
    /// or a force move.
    /// </summary>
    public void SaveRevivePoint(bool forced = false)
    {
        if (!forced)
        {
            if (IsInHazardZone || InSpecial || m_beingForceMoved || CurrentLeg.IntersectsGroundType() != LegPivotPoint.GroundType.All)
                return;
        }

        m_revivePoint = transform.position;
        m_reviveRotation = transform.rotation;
        m_reviveLeg = CurrentLeg;
    }

    /// <summary>
    /// Restores the saved leg, position and yaw, and clears pitch and roll that the physics of a
    /// death may have added. The rigidbody goes back to kinematic, and the state is set to
    /// WaitingForStart.
    /// </summary>
    public void Revive()
    {
        m_rb.interpolation = RigidbodyInterpolation.None;
        m_rb.isKinematic = true;

        CurrentLeg = m_reviveLeg;
        m_targetPosition = m_revivePoint;
        transform.position = m_targetPosition;
        transform.rotation = m_reviveRotation;

        Vector3 euler = transform.eulerAngles;
        euler.x = 0f;
        euler.z = 0f;
        transform.eulerAngles = euler;

		m_rotationPoint = CurrentLeg.GetPivotPoint();

        m_animController.Revive();
        m_animController.PlayIdle();

        m_reviveParticle.Play();

        // Adding 100 s puts the timer past any cooldown, so a dash is ready right away.
        SpecialCooldownTimer += 100f; // force to end cooldown
        UpdateParentingGround();

        SingletonBehaviour<GameManager>.Instance.SetGameState(GameState.WaitingForStart);
    }
    #endregion

    #region Collision/Displacement

    public void RemoveAllColliders()
    {
        for (int i = 0; i < m_colliders.Length; i++)
            Destroy(m_colliders[i]);
    }

    /// <summary>
    /// Carrying starts only while Ingame; EndCarry tells the object and then clears both
    /// properties.
    /// </summary>
    public void StartCarry(CarriableObject obj)
	{
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
            return;

        CarryObject = obj;
        IsCarryingObject = true;
    }

    public void EndCarry()
    {
        if (!CarryObject)
            return;

        CarryObject.EndCarry();
        CarryObject = null;

        IsCarryingObject = false;
    }

    void UpdateHeightPosition()
    {
        Vector3 groundPos = CurrentLeg.HitpointToGround(m_targetPosition);
        m_targetPosition.y = groundPos.y;
    }

    /// <summary>
    /// Any force move is cut off even when the level has already ended. The failure is reported
    /// only once, because later calls return while the state is LevelEnd or WaitingForRevive.
    /// </summary>
    public void Die(DeathCause cause)
    {
        if (GameManager.GameMode == GameMode.Walking) {
            transform.parent = null;
        }

        StopForceMove();

        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd || 
            SingletonBehaviour<GameManager>.Instance.GameState == GameState.WaitingForRevive)
            return;

        if (m_hopRoutine != null)
            StopCoroutine(m_hopRoutine);

        SingletonBehaviour<GameManager>.Instance.OnLevelFailed(cause);

        m_rb.interpolation = RigidbodyInterpolation.Interpolate;

        // A downward impulse at the planted leg tips the body over toward that leg.
        if (cause == DeathCause.NotOnGround)
        {
            m_rb.isKinematic = false;
            m_rb.AddForceAtPosition(Vector3.down * 7f, CurrentLeg.transform.position, ForceMode.Impulse);
            SingletonBehaviour<CameraManager>.Instance.Shake(new CameraShakeValues(0.2f, 1f));
            ReportAchievement.DoReport(AchievementID.ID.ImFine);
        }
        else if (cause == DeathCause.Burnt)
        {
            Vector3 eulers = transform.eulerAngles;
            eulers.z = 0f;
            transform.eulerAngles = eulers;
            Vector3 targetPos = transform.position;
            targetPos.y += 0.2f;
            // Lifts the target position 0.2 units above the burn point.
            m_targetPosition = targetPos;
            ReportAchievement.DoReport(AchievementID.ID.Toasty);
        }
        else if (cause == DeathCause.Hit)
        {
            // Spins the body randomly, up to 10 radians per second on each axis, and throws it
            // upward.
            m_rb.isKinematic = false;
            float val = 10f;
            float x = Random.Range(-val, val);
            float y = Random.Range(-val, val);
            float z = Random.Range(-val, val);

            m_rb.angularVelocity = new Vector3(x, y, z);
            m_rb.AddForceAtPosition(Vector3.up * 7f, transform.position, ForceMode.Impulse);
            ReportAchievement.DoReport(AchievementID.ID.Ouch);
        }
        else if (cause == DeathCause.Squished)
        {
            ReportAchievement.DoReport(AchievementID.ID.Splat);
        }

        AudioController.PlayDead(cause);
        m_animController.PlayDie(cause);
    }

    /// <summary>
    /// The target is a flat offset at the current height. For example, facing (0,0,1) with an
    /// amount of 5, it lands 5 units ahead. A move already running is stopped first.
    /// </summary>
    public void ForceMove(Vector3 dir, float amount, float speed = 6f, System.Action actionAfter = null)
    {
        StopForceMove();
        m_beingForceMoved = true;
        Vector3 newPos = (dir * amount);
        newPos += transform.position;
        newPos.y = transform.position.y;

        m_forceMoveRoutine = StartCoroutine(ForceMoveRoutine(newPos, speed, actionAfter));
    }

    public void StopForceMove()
    {
        if (m_forceMoveRoutine != null)
            StopCoroutine(m_forceMoveRoutine);

        // A move cut short puts back the speed that ForceMoveRoutine zeroed, as its end does.
        if (m_beingForceMoved)
            m_currentMaxRotationSpeed = m_initialRotationSpeed;

        InSpecial = false;
        m_beingForceMoved = false;
    }

    public void StopForceMoveIfInSpecial()
    {
        if (InSpecial)
            StopForceMove();
    }
    /// <summary>
    /// Keeps the current height. Outside a force move, UpdateWalking replaces x and z with the
    /// transform's own on its next run.
    /// </summary>
    public void SetPositionExternally(Vector3 pos)
    {
        pos.y = transform.position.y;
        m_targetPosition = pos;
    }

    /// <summary>
    /// t grows by speed times deltaTime, so the default speed of 6 takes about 0.17 s. The flags
    /// are cleared before actionAfter runs, so the callback sees the player as free again.
    /// </summary>
    IEnumerator ForceMoveRoutine(Vector3 newPos, float speed, System.Action actionAfter = null)
    {
        m_currentMaxRotationSpeed = 0f;

        float t = 0f;
        Vector3 current = transform.position;
        for (;t <= 1f;)
        {
     		// in case player let go of screen while in ForceMove Coroutine
            newPos.y = transform.position.y;
            m_targetPosition = Vector3.Lerp(current, newPos, m_bumpCurve.Evaluate(t));
            m_rotationPoint = CurrentLeg.GetPivotPoint();
            t += Time.deltaTime * speed;
            yield return null;
        }

        m_currentMaxRotationSpeed = m_initialRotationSpeed;
        m_forceMoveRoutine = null;
        InSpecial = false;
        m_beingForceMoved = false;

        if (actionAfter != null)
            actionAfter();
    }

    /// <summary>
    /// Random.Range(0, 100) gives 0 to 99, and values above 90 (91 to 99) play, so there is a 9
    /// percent chance per step.
    /// </summary>
    void PlayFootstepAudio()
    {
        int random = Random.Range(0, 100);

        if (random > 90)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_randomAudioOnFootsteps.GetRandomClipSet());
        }
    }

    public string GetCharacterName()
    {
        return m_character.m_name;
    }
    #endregion
}
