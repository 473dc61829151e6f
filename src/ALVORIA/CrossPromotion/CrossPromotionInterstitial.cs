using System.Linq;
using UnityEngine;

namespace ALVORIA.CrossPromotion {
    // A pop up for the interstitial style cross promotion items.
    public class CrossPromotionInterstitial : Popup
    {
        public CrossPromotionItem m_crossPromotionItem; // Reference to the download item.
        private bool m_initialized = false; // Check for proper initialization.

        public override void Start()
        {
            base.Start();
        }

        public override void Open()
        {
            base.Open();
            Initialize();
        }

        /// <summary>
        /// Fill out the data fields of this item with values from the data.
        /// </summary>
        private void Initialize()
        {
            // Fills the popup on the first Open that picks an item; later opens show the same item.
            // The flag is set after the null check, so a failed pick is tried again on the next Open.
            if (m_initialized)
                return;

            ItemData item = CrossPromotion.GetRandomPromoItem();

            if (item == null)
            {
                return;
            }

            m_initialized = true;

            // Set Up UI texts and content.
            m_crossPromotionItem.gameObject.name = item.Title + "CrossPromo";
            m_crossPromotionItem.SetTexts(item.Title, item.Description);
            m_crossPromotionItem.SetImage(item.Sprite);

            // Create all (previously defined) UI buttons.
            foreach (Link link in item.Buttons)
            {
                string[] strings = CrossPromotion.GetLinkData(link, item);
                m_crossPromotionItem.CreateButton(strings);
            }

        }
    }
}
