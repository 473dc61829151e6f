/*
 * Makes an object that breaks when the player touches it or collides with it. Whether it breaks
 * depends on its DestroyType and on whether the player is in special. Start instantiates an
 * explosion effect as a child and may spawn a Dash mission star. Break plays the explosion, raises
 * OnDestroy and reports mission progress once, and it can hide the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class DestroyableObject : MonoBehaviour {
    public enum DestroyType {
        All = 0,
        OnlyTouch = 1,
        OnlySpecial = 2
    }

    /// <summary>
    /// Subscribers are invoked on every break, which can happen more than once when
    /// m_destroyOnBreak is false.
    /// </summary>
    public System.Action OnDestroy;

    public DestroyType m_type;
    public MissionSubType m_missionObjectType;

    public Transform m_missionStarParent;
    GameObject m_missionStar;

    public bool m_destroyOnBreak;
    public ExplosionEffect m_explosionEffectPrefab;
    ExplosionEffect m_explosionEffect;

    bool m_activated;

    public float m_missionStarOffset = 3f;

    private void Start() {
        // The effect starts as a child at this position so it moves with the object until a break
        // detaches it.
        GameObject explosionObject = Instantiate(m_explosionEffectPrefab.gameObject, transform.position, Quaternion.identity);
        explosionObject.transform.parent = gameObject.transform;
        m_explosionEffect = explosionObject.GetComponent<ExplosionEffect>();

        Initialize();
    }

    private void Initialize() {
        if (MissionManager.Instance.IsValidForMissionStar(MissionType.Dash, m_missionObjectType)) {
            CreateMissionStar();
        }
    }

    private void CreateMissionStar() {
        m_missionStar = MissionManager.Instance.CreateMissionStar(MissionType.Dash, m_missionObjectType);
        m_missionStar.transform.position = transform.position;
        Vector3 pos = m_missionStar.transform.position;
        pos.y += m_missionStarOffset;
        m_missionStar.transform.position = pos;

        // If no parent is set, the star uses this object's parent, so hiding the object on break
        // leaves the star active; ReportMissionProgress hides it instead.
        if (m_missionStarParent == null) {
            m_missionStarParent = transform.parent;
        }
        m_missionStar.transform.parent = m_missionStarParent;
    }

    /// <summary>
    /// Both physical collisions and trigger entries go through the same check, so this works with a
    /// solid collider or a trigger collider.
    /// </summary>
    private void OnCollisionEnter(Collision col) {
        Trigger(col.gameObject);
    }

    private void OnTriggerEnter(Collider col) {
        Trigger(col.gameObject);
    }

    private void Trigger(GameObject colObject) {
        if (colObject.tag != "Player") {
            return;
        }

        // All always breaks. OnlyTouch breaks only when the player is not in special, and
        // OnlySpecial breaks only when the player is in special. Any other case ignores the
        // contact.
        if (m_type == DestroyType.All) {
            Break();
        } else if (m_type == DestroyType.OnlyTouch && !SingletonBehaviour<PlayerCharacter>.Instance.InSpecial) {
            Break();
        } else if (m_type == DestroyType.OnlySpecial && SingletonBehaviour<PlayerCharacter>.Instance.InSpecial) {
            Break();
        }
    }

    private void Break() {
        m_explosionEffect.Play();
        if (OnDestroy != null) {
            OnDestroy.Invoke();
        }
        
        ReportMissionProgress();
        if (m_destroyOnBreak) {
            // The explosion is unparented so it keeps playing after this object is hidden.
            m_explosionEffect.transform.parent = null;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Progress is reported only if a mission star was created. m_activated is set either way, so
    /// later breaks never report.
    /// </summary>
    private void ReportMissionProgress() {
        if (m_activated) {
            return;
        }

        if(m_missionStar != null ) {
            m_missionStar.GetComponent<MissionStar>().Hide();
            MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Dash, m_missionObjectType), 1);
        }
        m_activated = true;
    }
}
