using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    // The class for the 'Square' style display, used in gameplay.
    public class CrossPromotionDisplay : MonoBehaviour
    {
        public GameObject m_content;
        public Animation m_animator;
        public Image m_image;

        private Button m_button;
        private string m_url;
        private Image m_inputImage;

        private bool m_opened = false;

        private void Awake()
        {
            m_button = GetComponent<Button>();
            m_button.onClick.AddListener(OnClick);
        }

        // OnEnable.
        private void OnEnable()
        {
            // Every enable resets the display to hidden and non-clickable until Open is called.
            m_content.SetActive(false);
            m_button.interactable = false;
            m_inputImage = GetComponent<Image>();
            m_inputImage.enabled = false;
        }

        // Open the URL when the player clicks this button.
        private void OnClick()
        {
            Application.OpenURL(m_url);

            AnalyticsManager.ReportCustomEvent("CrossPromoSquareClicked");

            // Close Display.
            Close();
        }

        /// <summary>
        /// Open the display with all the needed texts and sprites.
        /// </summary>
        public void Open()
        {
            // m_opened stops a second Open from picking a different item while one is already
            // showing.
            if (!CrossPromotion.SquareEnabled || m_opened)
            {
                return;
            }

            // Get a possible ItemData (Also filters out itself.)
            ItemData item = CrossPromotion.GetRandomPromoItem(true);

            if (item == null)
            {
                return;
            }

            // (Re)activate button.
            m_button.interactable = true;

            // Set up proper URL for download on current platform.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                m_url = item.URLDownloadIOS;
            }
            else
            {
                m_url = item.URLDownloadAndroid;
            }

            // Actual logic.
            Debug.Log("Showing Cross Promotion Display for item " + item.ID);
            m_image.sprite = item.Sprite;

            m_content.SetActive(true);

            m_animator.Play();

            m_inputImage.enabled = true;

            m_opened = true;

            AnalyticsManager.ReportCustomEvent("CrossPromoSquareShown");
        }

        /// <summary>
        /// Closes the display predicatbly.
        /// </summary>
        public void Close()
        {
            m_button.interactable = false;
            m_inputImage.enabled = false;
            m_content.SetActive(false);
            m_opened = false;

        }

        private void Update() // For debug reasons.
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                Open();
            }
        }
    }
}
