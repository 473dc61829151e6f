using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    // The cross promotion looby thing.
    public class CrossPromotionPage : Popup
    {
        public GameObject m_itemPrefab; // The reference to the generated cross promotion items.
        public Transform m_itemParent; // The reference to where the generated cross promotion items are generated in the hierarchy.

        public GameObject m_onlineContent; // Content for online data.
        public GameObject m_offlineContent; // Content for offline data.

        private bool m_initialized = false;

        // Open
        public override void Open()
        {
            // Analytics.
            AnalyticsManager.ReportCustomEvent("CrossPromoPageOpened");

            base.Open();
            Initialize();
        }

        /// <summary>
        /// Do once:
        /// Instantiate items based on a prefab, using parent and position.
        /// Then get the Data components and their setter methods and pass along the link and texts.
        /// </summary>
        private void Initialize()
        {
            m_onlineContent.SetActive(false);
            m_offlineContent.SetActive(false);

            if (!CrossPromotion.IsInitialized) 
            {
                m_offlineContent.SetActive(true);
                return;
            }

            if (m_initialized)
            {
                m_onlineContent.SetActive(true);
                return;
            }

            m_onlineContent.SetActive(true);

            m_initialized = true;

            ItemData[] items = CrossPromotion.Data.ItemData;

            foreach(ItemData item in items)
            {
                if (item.ID == SingletonBehaviour<CrossPromotion>.Instance.ID) //Filter self.
                {
                    continue;
                }

                // Only allow shown if with according settings.
                if ((item.ShowOnAndroid == "true" && Application.platform == RuntimePlatform.Android) ||
                    (item.ShowOnIOS == "true" && ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.WindowsEditor))))
                {
                    GameObject itemObj = Instantiate(m_itemPrefab);
                    itemObj.name = item.Title + "CrossPromo";
                    itemObj.transform.SetParent(m_itemParent);
                    itemObj.transform.localScale = Vector3.one;
                    itemObj.transform.position = m_itemParent.position;

                    CrossPromotionItem crossPromotionComp = itemObj.GetComponent<CrossPromotionItem>();
                    crossPromotionComp.SetTexts(item.Title, item.Description);
                    crossPromotionComp.SetImage(item.Sprite);

                    foreach (Link link in item.Buttons)
                    {
                        string[] strings = CrossPromotion.GetLinkData(link, item);
                        crossPromotionComp.CreateButton(strings);
                    }
                }
            }
        }
    }
}
