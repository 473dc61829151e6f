/*
 * Shows a 3D model of CharacterLibrary.CurrentCharacter under m_characterNode. The model is built
 * at Start and built again each time the selection page closes, while this object is enabled, so
 * the display follows a newly chosen character. Re-enabling the object restarts the idle animation
 * of the existing model.
 */
using UnityEngine;

/// <summary>
/// Character placement inside the character selection page
/// </summary>
public class CharacterSelectionButton : MonoBehaviour
{
    public Transform m_characterNode;
    private Character m_character;
    private GameObject m_characterObj;
    private CharacterAnimController m_animController;

    public float m_scale = 1.0f;

    void Start()
    {
        InitializeCharacter();
    }

    void OnEnable()
    {
        // This subscription is paired with the removal in OnDisable, so a disabled button does not
        // rebuild its model.
        CharacterSelectionPage.OnPageClosed += InitializeCharacter;
        // This is still null on the first enable, because Start, which builds the model, runs
        // after OnEnable.
        if (m_animController != null)
        {
            m_animController.PlayIdle();
        }
    }

    void OnDisable()
    {
        CharacterSelectionPage.OnPageClosed -= InitializeCharacter;
    }

    public void InitializeCharacter()
    {
        // Removes the previous model instance. On the first call m_characterObj is still null.
        Object.DestroyObject(m_characterObj);

        m_character = CharacterLibrary.CurrentCharacter;
        //instantiate
        m_characterObj = GameObject.Instantiate(m_character.gameObject, m_characterNode.position, Quaternion.identity);
        m_characterObj.transform.parent = m_characterNode;
        m_characterObj.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
        m_characterObj.transform.localPosition = Vector3.zero;
        m_characterObj.transform.localRotation = Quaternion.identity;

        // m_character is reassigned from the prefab to the new instance's component, so
        // InitializeMenu acts on the clone.
        m_character = m_characterObj.GetComponent<Character>();
        m_character.InitializeMenu();

        m_animController = m_characterObj.GetComponent<CharacterAnimController>();
        m_animController.Initialize();
        m_animController.PlayIdle();


        // GetComponentsInChildren also returns this object itself, so it and the new model are all
        // moved to the "UI" layer.
        Transform[] children = GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
}
