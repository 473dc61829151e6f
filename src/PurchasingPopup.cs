/*
 * Shows the progress of a purchase in one popup with three content states: in progress, success
 * and failed. Each handler opens the popup first, then activates only its own content and hides
 * the other two, so the handlers can be called in any order.
 */
using UnityEngine.UI;
using UnityEngine;

public class PurchasingPopup : Popup
{
    public GameObject m_contentInProgress;
    public GameObject m_contentSuccess;
    public GameObject m_contentFailed;

    public void OnInitialize()
    {
        Debug.Log("wq debug PurchasingPopup::PurchasingPopup method executed...");
        
        Open();
        m_contentInProgress.SetActive( true );
        m_contentSuccess.SetActive( false );
        m_contentFailed.SetActive( false );
    }

    public void OnSuccess()
    {
        Debug.Log("wq debug PurchasingPopup::OnSuccess method executed...");

        Open();
        m_contentInProgress.SetActive( false );
        m_contentSuccess.SetActive( true );
        m_contentFailed.SetActive( false );
    }

    public void OnFailed()
    {
        Debug.Log("wq debug PurchasingPopup::OnSuccess method executed...");

        Open();
        m_contentInProgress.SetActive( false );
        m_contentSuccess.SetActive( false );
        m_contentFailed.SetActive( true );
    }
}
