using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    // A cross promo download button, defined by texts.
    public class CrossPromotionItem : MonoBehaviour
    {
        public Image m_imagePlaceHolder;
        public Text m_title;
        public Text m_description;
        public GameObject m_buttonPrefab;
        public Transform m_buttonContainer;

        /// <summary>
        /// Sets the promo image.
        /// </summary>
        /// <param name="sprite"></param>
        public void SetImage(Sprite sprite)
        {
            m_imagePlaceHolder.sprite = sprite;
        }

        /// <summary>
        /// Sets UI texts for this Cross Promo item.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="desc"></param>
        public void SetTexts(string title, string desc)
        {
            m_title.text = title;
            m_description.text = desc;
        }

        /// <summary>
        /// Creates a new button based on a prefab.
        /// </summary>
        /// <param name="strings"></param>
        public void CreateButton(string[] strings)
        {
            GameObject btnObj = Instantiate(m_buttonPrefab);
            btnObj.transform.SetParent(m_buttonContainer);
            btnObj.transform.localScale = Vector3.one;
            // Moves the button onto the container's position; a layout group on the container can
            // override this.
            btnObj.transform.position = m_buttonContainer.position;

            CrossPromotionButton btn = btnObj.GetComponent<CrossPromotionButton>();
            btn.SetTexts(strings[0], strings[1]);
        }

    }
}
