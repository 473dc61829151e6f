using UnityEngine;

/// <summary>
/// Offset main texture on y axis for floor or water icecream look.
/// </summary>
public class MaterialOffsetOverTime : MonoBehaviour
{
    public float m_speed;
    private Material m_material;

	void Start ()
    {
        // Accessing .material gives this renderer its own instance, so scrolling does not affect
        // other objects that share the material.
        m_material = GetComponent<Renderer>().material;
	}
	
	void Update ()
    {
        m_material.mainTextureOffset += new Vector2(0,m_speed * Time.deltaTime);
    }

    public void SetSpeed(float speed) { m_speed = speed; }
}
