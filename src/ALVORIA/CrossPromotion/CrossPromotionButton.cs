/*
 * Stores a label and URL for a promo button and opens that URL when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionButton : MonoBehaviour
    {
        public Text m_text;
        public string m_url;

        public void SetTexts(string text, string url)
        {
            m_text.text = text;
            m_url = url;
        }

        /// <summary>
        /// Opens the URL last passed to SetTexts.
        /// </summary>
        public void OnClick()
        {
            Application.OpenURL(m_url);
        }
    }
}
