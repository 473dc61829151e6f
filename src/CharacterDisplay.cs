/*
 * Spawns a menu copy of a character under a node and drives its idle animation. Initialize must
 * run before PlayIdle, because it sets up the animation controller that PlayIdle uses.
 */
using UnityEngine;

public class CharacterDisplay : MonoBehaviour
{
	public Transform m_characterNode;
	
	private Character m_character;
	private GameObject m_characterObj;
	private CharacterAnimController m_animController;

	public int Index { get; private set; }

	public void Initialize( Character character, int index )
	{
		Index = index;

		m_character = character;

		//Create character
		m_characterObj = Instantiate( m_character.gameObject, m_characterNode.position, Quaternion.identity );
		m_characterObj.transform.parent = m_characterNode;
		m_characterObj.transform.localScale = Vector3.one;
		m_characterObj.transform.localPosition = Vector3.zero;
		m_characterObj.transform.localRotation = Quaternion.identity;		

		// From here on, m_character refers to the spawned copy rather than the prefab passed in,
		// so the menu setup and the animation controller act on the instance.
		m_character = m_characterObj.GetComponent<Character>();
		m_character.InitializeMenu();

		m_animController = m_character.GetComponent<CharacterAnimController>();
		m_animController.Initialize();
	}

	public void PlayIdle()
	{
		m_animController.PlayIdle();
	}
}
