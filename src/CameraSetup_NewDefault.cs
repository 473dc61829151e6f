/*
 * Holds the distance, height, pitch and follower rotation that CameraManager.InitializeNewDefault
 * uses to rebuild the default follow camera. Values come from the inspector fields in Start unless
 * PreInitialize supplied them first. With m_update set, Update re-reads the fields and reapplies
 * the setup through EndCutscene once.
 */
using UnityEngine;

public class CameraSetup_NewDefault : CameraSetup
{
    public bool m_update = false;
    public Transform m_takeRotAndPosFrom;
    public float m_distance;
    public float m_xRotation;

    public float CameraLocalRotX { get; private set; }
    public Quaternion ParentRotation { get; private set; }
    public float PosY { get; private set; }
    public float Distance { get; private set; }

    private bool m_preInitialized = false;

    public void PreInitialize(float rotX, Quaternion rot, float posY, float dist)
    {
        CameraLocalRotX = rotX;
        ParentRotation = rot;
        PosY = posY;
        Distance = dist;

        m_preInitialized = true;
    }

    // Use this for initialization
    public virtual void Start()
    {
        Type = CameraType.NewDefault;

        // PreInitialize has already set values, so the inspector fields, which may be unassigned
        // on a runtime-created instance, are not read.
        if (m_preInitialized)
        {
            return;
        }

        CameraLocalRotX = m_xRotation;
        ParentRotation = m_takeRotAndPosFrom.rotation;
        PosY = m_takeRotAndPosFrom.position.y;
        Distance = m_distance;
    }

    private void Update()
    {
        if (m_update)
        {
            CameraLocalRotX = m_xRotation;
            ParentRotation = m_takeRotAndPosFrom.rotation;
            PosY = m_takeRotAndPosFrom.position.y;
            Distance = m_distance;
            SingletonBehaviour<CameraManager>.Instance.EndCutscene(this);
            m_update = false;
        }
    }

    public Quaternion GetRotation()
    {
        return ParentRotation;
    }
}
