/*
 * Shows a dash purchase button with the store's localized price. Once the dash is bought, it swaps
 * the price for the bought content and disables the button. Buy starts the purchase and registers
 * callbacks, and OnSuccess records the purchase in save data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuyIAPDash : MonoBehaviour
{
	public IAPItem m_iapItem;

	public Text m_priceText;
	public GameObject m_boughtContent;

	private Button m_btn;
	private IAPDefinition m_iapDef;

	// Use this for initialization
	void Start ()
	{
		m_btn = GetComponent<Button>();

		m_iapDef = IAPManager.GetIAPDefinition( m_iapItem );

		//Set text values
		m_priceText.text = IAPManager.GetProductData( m_iapDef ).metadata.localizedPriceString;

		//Check if dash has been bought already
		if ( SaveData.IsDashPurchased() )
			SetBoughtState( true );
		else
			SetBoughtState( false );
	}

	void SetBoughtState(bool bought)
	{
		m_priceText.gameObject.SetActive( !bought );
		m_boughtContent.SetActive( bought );
		// Turning off interaction means a bought dash cannot be clicked into a second purchase.
		m_btn.interactable = !bought;
	}

	public void Buy()
	{
		// This check backs up the disabled button, so a dash already saved as bought returns
		// without opening a purchase.
		if ( SaveData.IsDashPurchased() )
			return;

		SingletonBehaviour<InAppPurchasePage>.Instance.InitializePurchase();
		IAPManager.SetCallbacks( OnSuccess, OnFailed );
		SingletonBehaviour<IAPManager>.Instance.BuyProductID( m_iapDef );
	}

	void OnSuccess()
	{
		SetBoughtState( true );
		SaveData.SaveDashPurchased();
	}

	void OnFailed(string msg)
	{
		Debug.Log( "IAP failed with reason: " + msg );
	}
}
