/*
 * Writes a slot's label to its own TextMesh, or to the first TextMesh found in its children.
 */
using UnityEngine;

public class SpinnerSlot : MonoBehaviour 
{
   private TextMesh m_text;

   public void Initialize(string str)
   {
      m_text = GetComponent<TextMesh>();
      if (m_text == null)
      {
         m_text = GetComponentInChildren<TextMesh>();
      }

      m_text.text = str;
   }
}
