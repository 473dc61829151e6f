/*
 * Drives the camera through a rig built at start. A follower object trails the player, a local
 * static target under it marks where the camera should sit, and a move parent holding the camera
 * is moved toward a target pose every frame. During the level intro the move parent blends from
 * the previous target to the current one on a timer; afterwards it smooth-damps toward the target,
 * which most types refresh from the local static target. EndCutscene picks an initializer by setup
 * type that reparents the move parent, moves the local target or enables a rotation helper.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CameraShakeValues
{
    /// <summary>
    /// These ranges only bound inspector editing; values passed to the constructor are not clamped.
    /// </summary>
    [Range(0, 5)]
    public float Power = .5f;
    [Range(.1f, 5)]
    public float Time = 1;

    public CameraShakeValues(float power, float time)
    {
        Power = power;
        Time = time;
    }
}

public class CameraManager : SingletonBehaviour<CameraManager>
{
    #region Fields
    /// <summary>
    /// Copied into Speed at start and at each cutscene end; UpdateCamera turns it into SmoothDamp's
    /// smooth time, e.g. 30 × 1/60 s = 0.5 s at 60 fps.
    /// </summary>
    private float m_defaultSpeed = 30;

    // Variables
    private Transform CameraMoveParent;

    private LookAtPlayer LookAtPlayer;
    private FollowTarget CameraFollower;

    /// <summary>
    /// Pose the move parent heads for; SetTargetData moves the old value into m_previousTargetData
    /// so the intro can blend between them.
    /// </summary>
    private PositionRotationPair m_targetData;
    private PositionRotationPair m_targetSmoothData;
    private PositionRotationPair m_localStaticTargetData;
    private PositionRotationPair m_previousTargetData;

    private bool m_cutsceneLetterbox;
    private bool m_cutsceneSkippable;
    /// <summary>
    /// Set by SkipCutscene so repeated skips within one cutscene do nothing; StartCutscene clears
    /// it.
    /// </summary>
    private bool m_cutsceneSkipped;
    /// <summary>
    /// Seconds since the cutscene started; a click skips only once this reaches 0.5.
    /// </summary>
    private float m_cutsceneSkipTimer;
    /// <summary>
    /// Blend parameter for the intro; SetTargetData resets it to 0 so each new target starts a
    /// fresh blend.
    /// </summary>
    private float m_introTimer;

    /// <summary>
    /// Captured once in InstantiateCameraObjects and replayed by InitializeDefault to restore the
    /// starting framing.
    /// </summary>
    private Quaternion m_defaultRot;
    private float m_defaultPosY;
    private float m_defaultRotX;
    private float m_defaultDistance;

    // Properties
    public Camera Camera { get; private set; }
    public IngameCamera IngameCamera { get; private set; }

    public Transform LocalStaticTarget { get; private set; }
    public InterpolateRotations RotationInterpolator { get; private set; }
    public TargetRotator TargetRotator { get; private set; }
    public CameraSetup.CameraType CurrentCameraType { get; private set; }

    public float Speed { get; private set; }
    public bool LevelIntroduction { get; private set; }

    // Movement
    private Vector3 m_moveVelocity = Vector3.zero;

    // Controlled shaking
    private float m_shakeTimer = 0;
    #endregion

    void Start()
    {
        Debug.Log("wq debug CameraManager::start method executed...");
        IngameCamera = FindObjectOfType<IngameCamera>();
        Camera = IngameCamera.Camera;

        m_targetSmoothData = new PositionRotationPair();
        m_localStaticTargetData = new PositionRotationPair();
        m_previousTargetData = new PositionRotationPair();

        InstantiateCameraObjects();

        // Start level intro
        StartLevelIntroduction();

        SetCameraSpeed(m_defaultSpeed);
    }

    void InstantiateCameraObjects()
    {
        Debug.Log("wq debug CameraManager::InstantiateCameraObjects method executed...");
        // The follower starts at the player and chases it; the other rig objects are parented to
        // it so they move with it.
        GameObject cameraFollower = Instantiate(new GameObject(), SingletonBehaviour<PlayerCharacter>.Instance.transform.position, Quaternion.identity);
        cameraFollower.name = "CameraFollower";
        CameraFollower = cameraFollower.AddComponent<FollowTarget>();
        CameraFollower.Initialize(3.25f, SingletonBehaviour<PlayerCharacter>.Instance.transform, false, true);

        // Init rotation to current Y rotation
        Vector3 rot = Vector3.zero;
        rot.y = IngameCamera.transform.eulerAngles.y;
        CameraFollower.transform.eulerAngles = rot;

        RotationInterpolator = cameraFollower.AddComponent<InterpolateRotations>();
        // AddComponent runs Awake at once, and InterpolateRotations sets TargetRotation from its
        // transform there, so this captures the yaw-only rotation set just above.
        m_defaultRot = RotationInterpolator.TargetRotation; // Because update isnt called before this

        GameObject localStaticTarget = Instantiate(new GameObject(), IngameCamera.transform.position, IngameCamera.transform.rotation);
        localStaticTarget.name = "LocalStaticTarget";
        LocalStaticTarget = localStaticTarget.transform;
        LocalStaticTarget.parent = CameraFollower.transform;

        GameObject cameraMoveParent = Instantiate(new GameObject(), IngameCamera.transform.position, IngameCamera.transform.rotation);
        cameraMoveParent.name = "CameraMoveParent";
        CameraMoveParent = cameraMoveParent.transform;
        CameraMoveParent.parent = CameraFollower.transform;

        // The camera now moves only through CameraMoveParent; zeroing its local pose below keeps
        // its world pose, since the move parent was placed at the camera's pose.
        IngameCamera.transform.parent = cameraMoveParent.transform;

        LookAtPlayer = CameraMoveParent.gameObject.AddComponent<LookAtPlayer>();
        LookAtPlayer.SetActive(false);
        LookAtPlayer.m_speed = 0.2f;

        TargetRotator = cameraFollower.AddComponent<TargetRotator>();

        // Reset some values
        IngameCamera.transform.localPosition = Vector3.zero;
        IngameCamera.transform.localRotation = Quaternion.identity;

        // The default distance is horizontal because the camera position is flattened to the
        // player's height first, e.g. camera (0, 5, -8) and player at the origin give PosY 5 and
        // distance 8.
        m_defaultPosY = IngameCamera.transform.position.y;
        m_defaultRotX = IngameCamera.transform.eulerAngles.x;
        Vector3 cameraPosYAxis = IngameCamera.transform.position;
        cameraPosYAxis.y = SingletonBehaviour<PlayerCharacter>.Instance.transform.position.y;
        m_defaultDistance = Vector3.Distance(cameraPosYAxis, SingletonBehaviour<PlayerCharacter>.Instance.transform.position);
    }

    void StartLevelIntroduction()
    {
        Debug.Log("wq debug CameraManager::StartLevelIntroduction method executed...");
        // Select camera
        PositionRotationPair cameraData = SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.GetCameraWorldDataByIndex(0);
        SetMoveParentWorldPositionRotation(cameraData);
        SetTargetData(cameraData);
        // SetTargetData just stored the old, unset target as previous; overwriting it with this
        // pose makes the first blend start here.
        SetPreviousTargetData(cameraData);

        SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.Activate();

        // Activate introduction
        LevelIntroduction = true;
    }

    void Update()
    {
        m_shakeTimer += Time.deltaTime;

        GameState gameState = SingletonBehaviour<GameManager>.Instance.GameState;
        if(gameState == GameState.InCutscene)
        {
            // The skip timer is advanced after this check, so a click cannot skip during the first
            // half second of a cutscene.
            if (Input.GetMouseButtonDown(0) && m_cutsceneSkippable && m_cutsceneSkipTimer >= .5f)
            {
                SkipCutscene();
            }
        }
        else if (gameState != GameState.LevelEnd && gameState != GameState.WaitingForRevive)
        {
            // For these types the target is re-read from the local static target each frame; other
            // types keep the target their initializer set.
            if (CurrentCameraType == CameraSetup.CameraType.Default || CurrentCameraType == CameraSetup.CameraType.SmoothRotation || CurrentCameraType == CameraSetup.CameraType.ThirdPerson)
            {
                m_localStaticTargetData.Position = LocalStaticTarget.position;
                m_localStaticTargetData.Rotation = LocalStaticTarget.rotation;

                SetTargetData(m_localStaticTargetData);
            }
        }

        UpdateCamera();

        m_cutsceneSkipTimer += Time.deltaTime;
    }

    void UpdateCamera()
    {
        // Intro camera
        if (!LevelIntroduction)
        {
            // After the intro, position smooth-damps with a smooth time of unscaled frame time
            // times Speed.
            Vector3 newPos = Vector3.SmoothDamp(IngameCamera.transform.position, m_targetData.Position, ref m_moveVelocity, Time.unscaledDeltaTime * Speed);
            // Rotation closes a fixed share of the remaining gap each frame, about 5% at 60 fps (3
            // × 1/60).
            Quaternion newRot = Quaternion.Lerp(IngameCamera.transform.rotation, m_targetData.Rotation, Time.deltaTime * 3f);

            m_targetSmoothData.Position = newPos;
            m_targetSmoothData.Rotation = newRot;

            SetMoveParentWorldPositionRotation(m_targetSmoothData);
        }
        else if (LevelIntroduction)
        {
            // SmoothStep clamps the timer to 0..1 and eases both ends of the blend from the
            // previous to the current target.
            float t = Mathf.SmoothStep(0f, 1f, m_introTimer);
            m_targetSmoothData.Position = Vector3.Lerp(m_previousTargetData.Position, m_targetData.Position, t);
            m_targetSmoothData.Rotation = Quaternion.Lerp(m_previousTargetData.Rotation, m_targetData.Rotation, t);

            SetMoveParentWorldPositionRotation(m_targetSmoothData);

            // The blend takes 1 / StartCameraSpeed seconds of scaled time, e.g. 2 s for a speed of
            // 0.5.
            m_introTimer += Time.deltaTime * SingletonBehaviour<LevelData>.Instance.StartCameraSpeed;
        }

        // The intro lasts until the start sequence completes, and that flag is set only after the
        // sequence's own EndCutscene call.
        LevelIntroduction = !SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.HasCompleted;
    }

    public void SetTargetData(PositionRotationPair data)
    {
        m_introTimer = 0;
        SetPreviousTargetData(m_targetData);
        m_targetData = data;
    }

    private void SetPreviousTargetData(PositionRotationPair data)
    {
        m_previousTargetData = data;
    }

    void SetMoveParentWorldPositionRotation(PositionRotationPair data)
    {
        CameraMoveParent.position = data.Position;
        CameraMoveParent.rotation = data.Rotation;
    }

    void SetFollowerWorldPositionRotation(PositionRotationPair data)
    {
        CameraFollower.transform.position = data.Position;
        CameraFollower.transform.rotation = data.Rotation;
    }

    void SetLocalTargetPositionRotation(PositionRotationPair data)
    {
        LocalStaticTarget.position = data.Position;
        LocalStaticTarget.rotation = data.Rotation;
    }

    public void StartCutscene(bool skippable, bool letterbox)
    {
        Debug.Log("wq debug CameraManager::StartCutscene method executed...,skippable=" + skippable + ", m_letterbox=" + letterbox);
        m_cutsceneSkippable = skippable;
        m_cutsceneLetterbox = letterbox;
        m_cutsceneSkipped = false;
        m_cutsceneSkipTimer = 0;

        // The rotation helpers are turned off so they do not move the rig during the cutscene;
        // EndCutscene's initializer turns on the ones it needs.
        LookAtPlayer.SetActive(false);
        RotationInterpolator.SetActive(false);
        TargetRotator.SetActive(false);

        SingletonBehaviour<IngameUIManager>.Instance.StartCutscene(m_cutsceneLetterbox);
        SingletonBehaviour<GameManager>.Instance.StartCutscene();
    }

    public void EndCutscene(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::EndCutscene method executed...,setup=" + setup);
        // Restores the default move speed and, below, the level's time scale, which undoes a
        // skip's fast-forward.
        SetCameraSpeed(m_defaultSpeed);
        SingletonBehaviour<IngameUIManager>.Instance.EndCutscene(m_cutsceneLetterbox);
        // With no setup, no initializer runs; only speed, UI, time scale and game state are
        // restored.
        if (setup)
        {
            // Initializers may overwrite this: the NewLocation, NewYRotation, NewDefault and
            // TargetRotation paths end as Default, so Update keeps re-reading the local static
            // target for them.
            CurrentCameraType = setup.Type;
            // Set camera
            switch (setup.Type)
            {
                case CameraSetup.CameraType.Default: InitializeDefault(); break;
                case CameraSetup.CameraType.NewLocation: InitializeNewLocation(setup); break;
                case CameraSetup.CameraType.LookAt: InitializeLookAt(setup); break;
                case CameraSetup.CameraType.SmoothRotation: InitializeSmoothRotation(setup); break;
                case CameraSetup.CameraType.NewYRotation: InitializeNewYRotation(setup); break;
                case CameraSetup.CameraType.NewDefault: InitializeNewDefault(setup); break;
                case CameraSetup.CameraType.ThirdPerson: InitializeThirdPerson(setup); break;
                case CameraSetup.CameraType.TargetRotation: InitializeTargetRotator(setup); break;
            }
        }

        Time.timeScale = SingletonBehaviour<LevelData>.Instance.TimeScale;

        SingletonBehaviour<GameManager>.Instance.EndCutscene();
    }

    #region In-game camera initialization
    void InitializeDefault()
    {
        Debug.Log("wq debug CameraManager::InitializeDefault method executed...");
        CameraMoveParent.parent = CameraFollower.transform;

        // Create empty object so we can pretend that the normal camera setup is a new default as well then adjust for the current state
        GameObject camDummy = new GameObject("SetupDummy");
        CameraSetup_NewDefault setupDummy = camDummy.AddComponent<CameraSetup_NewDefault>();
        // The dummy is pre-initialized, so its Start cannot overwrite these values with its
        // unassigned inspector fields.
        setupDummy.PreInitialize(m_defaultRotX, m_defaultRot, m_defaultPosY, m_defaultDistance);
        InitializeNewDefault(setupDummy);

        CurrentCameraType = CameraSetup.CameraType.Default;

        Destroy(camDummy);
    }

    void InitializeNewDefault(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeNewDefault method executed..., setup=" + setup);
        CameraMoveParent.parent = CameraFollower.transform;
        CameraSetup_NewDefault setupInfo = setup.GetComponent<CameraSetup_NewDefault>();

        // A temporary child of the follower computes the target pose in the follower's frame:
        // pushed back Distance along local Z, set to world height PosY, turned to face the
        // follower, then given pitch CameraLocalRotX. E.g. Distance 8, PosY 5, follower at the
        // origin facing +Z gives (0, 5, -8).
        GameObject dummy = new GameObject("CameraDummy");
        dummy.transform.position = CameraFollower.transform.position;
        dummy.transform.parent = CameraFollower.transform;

        // Set rotate target to new rotation
        RotationInterpolator.SetNewRotationTarget(setupInfo.GetRotation());
        RotationInterpolator.SetActive(true);

        // Change camera settings
        Vector3 dummyPos = dummy.transform.localPosition;
        dummyPos.z -= setupInfo.Distance;
        dummy.transform.localPosition = dummyPos;

        dummyPos = dummy.transform.position;
        dummyPos.y = setupInfo.PosY;
        dummy.transform.position = dummyPos;

        Vector3 lookDir = dummy.transform.position - CameraFollower.transform.position;
        dummy.transform.rotation = Quaternion.LookRotation(-lookDir);
        Vector3 newRot = dummy.transform.eulerAngles;
        newRot.x = setupInfo.CameraLocalRotX;
        dummy.transform.eulerAngles = newRot;

        // Set local target
        SetLocalTargetPositionRotation(new PositionRotationPair(dummy.transform.position, dummy.transform.rotation));
        CurrentCameraType = CameraSetup.CameraType.Default;
        Destroy(dummy);
    }

    void InitializeNewYRotation(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeNewYRotation method executed..., setup=" + setup);
        CameraSetup_NewYRotation setupInfo = setup.GetComponent<CameraSetup_NewYRotation>();

        RotationInterpolator.SetNewRotationTarget(setupInfo.GetTargetRotation());

        RotationInterpolator.SetActive(true);
        CurrentCameraType = CameraSetup.CameraType.Default;
    }

    void InitializeNewLocation(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeNewLocation method executed..., setup=" + setup);
        CameraSetup_NewLocation setupInfo = setup.GetComponent<CameraSetup_NewLocation>();

        // Reset parent so we can move it to desired position
        CameraMoveParent.parent = null;
        // Change player pos
        SingletonBehaviour<PlayerCharacter>.Instance.SetPositionExternally(setupInfo.GetPlayerPosData().Position);
        // Adjust follower position
        SetFollowerWorldPositionRotation(setupInfo.GetPlayerPosData());
        // Adjust camera local target position
        SetLocalTargetPositionRotation(setupInfo.GetCameraTransformData());
        CameraMoveParent.parent = CameraFollower.transform;
        CurrentCameraType = CameraSetup.CameraType.Default;
    }

    void InitializeLookAt(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeLookAt method executed..., setup=" + setup);
        CameraSetup_LookAt setupInfo = setup.GetComponent<CameraSetup_LookAt>();
        // Left detached, the move parent stops following the player; its target is set once, and
        // Update does not refresh it for LookAt.
        CameraMoveParent.parent = null;

        LookAtPlayer.SetActive(true);
        SetTargetData(setupInfo.GetCameraTransformData());

        CurrentCameraType = CameraSetup.CameraType.LookAt;
    }

    void InitializeSmoothRotation(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeSmoothRotation method executed..., setup=" + setup);
        CameraSetup_SmoothRotation setupInfo = setup.GetComponent<CameraSetup_SmoothRotation>();

        // While the camera type is SmoothRotation, the interpolator recomputes its own target from
        // the two nodes every frame.
        RotationInterpolator.Initialize(setupInfo.m_startNode, setupInfo.m_endNode);
        RotationInterpolator.SetActive(true);
        RotationInterpolator.SetSpeed(setupInfo.m_rotateSpeed);

        CurrentCameraType = CameraSetup.CameraType.SmoothRotation;
    }

    void InitializeThirdPerson(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeThirdPerson method executed..., setup=" + setup);
        CameraSetup_ThirdPerson setupInfo = setup.GetComponent<CameraSetup_ThirdPerson>();

        RotationInterpolator.SetActive(true);
        RotationInterpolator.SetSpeed(setupInfo.m_rotateSpeed);

        // The follower chases the player at this speed; CameraSetup_ThirdPerson then steers the
        // follower's rotation each frame.
        CameraFollower.m_speed = 2.6f;
        LookAtPlayer.SetActive(false);

        setupInfo.SetActive(true);

        CurrentCameraType = CameraSetup.CameraType.ThirdPerson;
    }

    void InitializeTargetRotator(CameraSetup setup)
    {
        Debug.Log("wq debug CameraManager::InitializeTargetRotator method executed..., setup=" + setup);
        CameraSetup_TargetRotate setupInfo = setup.GetComponent<CameraSetup_TargetRotate>();
        InitializeNewDefault(setup); // Keep current settings

        TargetRotator.SetActive(true);
        TargetRotator.SetTarget(setupInfo.m_target);
        // Disabled after InitializeNewDefault enabled it, so only TargetRotator turns the
        // follower; the camera type is left as Default.
        RotationInterpolator.SetActive(false);
    }
    #endregion

    #region Externally used functions
    public void SetCameraFollowerSpeed(float speed)
    {
        CameraFollower.m_speed = speed;
    }

    public void SetCameraEnabled(bool enabled)
    {
        IngameCamera.enabled = enabled;
    }

    public void SetCameraSpeed(float speed)
    {
        Speed = speed;
    }

    public void Shake(CameraShakeValues values)
    {
        // Requests within 2 s of scaled time after the last accepted shake are dropped; the timer
        // starts at 0, so the first 2 s of a level accept none.
        if (m_shakeTimer > 2)
        {
            IngameCamera.Shake(values);
            m_shakeTimer = 0;
        }
    }

    public void SkipCutscene()
    {
        if(m_cutsceneSkipped)
        {
            return;
        }

        m_cutsceneSkipped = true;
        // Fast-forwards the rest of the cutscene; EndCutscene restores the level's time scale.
        Time.timeScale = 5;
    }
    #endregion
}
