/*
 * Makes a pickup that the player collects by entering its trigger. On Start it may spawn a mission
 * star above itself. On collection it plays effects, hides itself and applies its type's effect: a
 * sugar cube adds one to the resource count, and a snail slows the player. It reports Collect
 * mission progress once per instance.
 */
using UnityEngine;

public class Collectible : MonoBehaviour {
    public enum Type {
        SugarCube = 0,
        Snail = 1
    }

    public Type m_type;
    public ParticleSystem m_collectParticle;
    public AudioClipDataList m_collectAudioClips;

    public MissionSubType m_missionObjectType;

    public Transform m_missionStarParent;
    GameObject m_missionStar;

    bool m_activated;

    public float m_missionStarOffset = 3f;

    private void Start() {
        Initialize();
    }

    private void Initialize() {
        if (MissionManager.Instance.IsValidForMissionStar(MissionType.Collect, m_missionObjectType)) {
            CreateMissionStar();
        }
    }

    /// <summary>
    /// The star is placed m_missionStarOffset units above this object, for example 3 by default. It
    /// is parented to m_missionStarParent, or to this object's parent, so deactivating the
    /// collectible does not deactivate the star.
    /// </summary>
    private void CreateMissionStar() {
        m_missionStar = MissionManager.Instance.CreateMissionStar(MissionType.Collect, m_missionObjectType);
        m_missionStar.transform.position = transform.position;
        Vector3 pos = m_missionStar.transform.position;
        pos.y += m_missionStarOffset;
        m_missionStar.transform.position = pos;

        if (m_missionStarParent == null) {
            m_missionStarParent = transform.parent;
        }
        m_missionStar.transform.parent = m_missionStarParent;
    }

    private void OnTriggerEnter(Collider col) {
        if(col.tag == "Player") {
            Collect();
        }
    }

    private void Collect() {
        m_collectParticle.Play();
        // Detaching the particle lets it keep playing after this object is deactivated below, and
        // the added component then removes it.
        m_collectParticle.transform.parent = null;
        m_collectParticle.gameObject.AddComponent<DestroyObjectAfterParticleFinish>();
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_collectAudioClips.GetRandomClipSet());
        gameObject.SetActive(false);

        if (m_type == Type.SugarCube) {
            ResourceManager.AddSC(1);
            IngameUIManager.Instance.CollectSC();
        } else if (m_type == Type.Snail) {
            // Each snail halves the current rotation speed, so the effect stacks: 200 becomes 100,
            // and a second snail makes it 50.
            float currentSpeed = SingletonBehaviour<PlayerCharacter>.Instance.RotationSpeed;
            SingletonBehaviour<PlayerCharacter>.Instance.SetRotationSpeed(currentSpeed * 0.5f);
        }

        // m_activated makes sure progress is reported at most once for this instance.
        if(!m_activated) {
            ReportMissionProgress();
        }
    }

    private void ReportMissionProgress() {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Collect, m_missionObjectType), 1);
        m_activated = true;
    }
}
