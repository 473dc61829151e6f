using UnityEngine;
using UnityEngine.UI;

public class ButtonBuyIAPSCPack : MonoBehaviour
{
	public IAPDefinitions.IAP_ID m_iap;
	public IAPItem m_iapItem;

	public Text m_amountText;
	public Text m_bonusText;
	public Text m_priceText;

	private IAPDefinitionSCPack m_iapSCDef;
	private IAPDefinition m_iapDef;

	// Use this for initialization
	void Start ()
	{
		m_iapSCDef = IAPDefinitions.GetSCPackDefinition( m_iap );
		// The shown amount is the full amount, bonus included, and it is the same amount credited
		// on success.
		m_amountText.text = m_iapSCDef.GetFullAmount().ToString();
		
		m_iapDef = IAPManager.GetIAPDefinition( m_iapItem );
		m_priceText.text = IAPManager.GetProductData( m_iapDef ).metadata.localizedPriceString;

		// The bonus label is optional, so packs without one leave it unset.
		if ( m_bonusText )
			m_bonusText.text = "+" + m_iapSCDef.GetBonusPercent().ToString() + "%";
	}

	public void Buy()
	{
		SingletonBehaviour<InAppPurchasePage>.Instance.InitializePurchase();
		IAPManager.SetCallbacks( OnSuccess, OnFailed );
		SingletonBehaviour<IAPManager>.Instance.BuyProductID( m_iapDef );
	}

	void OnSuccess()
	{
		// The pack's full amount is credited by IAPManager.ProcessPurchase, which every delivery
		// of the pack passes, also one made while no page is open.
	}

	void OnFailed(string msg)
	{
		Debug.Log( "IAP failed with reason: " + msg );
	}
}
