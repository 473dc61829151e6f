using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Adds extended functionality to Unity's nav mesh link component.
/// Can clone all links in the scene and deactivate occupied links.
/// </summary>
public class OffMeshLinkExt : MonoBehaviour
{
    public enum Type
    {
        Master,     // clones all links in the scene
        Sub         // sub links deactivate themselves while occupied
    }

    public Type m_type;

    private OffMeshLink m_link;

	void Start ()
    {
        if(m_type == Type.Master)
        {
            // Clone links
            OffMeshLink[] links = FindObjectsOfType<OffMeshLink>();
            // The master copies every OffMeshLink found at Start and parents each copy under
            // itself.
            for (int i = 0; i < links.Length; i++)
            {
                Transform linkTrans = links[i].transform;
                GameObject linkClone = Instantiate(links[i].gameObject, linkTrans.position, linkTrans.rotation);
                linkClone.transform.parent = transform;
                linkClone.name = "OffMeshLink-Duplicate";
            }
        }
        else
        {
            m_link = GetComponent<OffMeshLink>();
        }
	}
	
	void Update ()
    {
		// Sub links switch off while an agent occupies them and back on once it leaves, so only
		// one agent uses a link at a time.
		if(m_type == Type.Sub)
        {
            // Disable sub links if occupied
            m_link.activated = !m_link.occupied;
        }
	}
}
