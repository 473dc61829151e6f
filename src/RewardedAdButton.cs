/*
 * Lets the player watch a rewarded ad at level end for 150 SC; Start shows "+150" and OnSuccess
 * adds that same amount.
 */
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine;

public class RewardedAdButton : MonoBehaviour
{
	public Text m_text;

    void Start()
    {
        m_text.text = "+" + 150.ToString();
    }

    void OnEnable()
    {
        // Destroy any on going callback handlers incase levelcomplete popup has been disabled
        // while timescale = 0f
        AdManager.RemoveCallbacks();
    }

    void OnSuccess()
    {
        ResourceManager.AddSC( 150 );
        FindObjectOfType<IngameCurrencyHUD>().CollectSC();
        GameManager.GameplaysSinceLoadForSkippableAds = 0;
        
        // Both handlers are cleared after a success, so they no longer point at this button.
        AdManager.OnRewardedAdFinished = null;
        AdManager.OnRewardedAdFailed = null;

        SingletonBehaviour<IngameUIManager>.Instance.OnRewardedSuccess();
    }

    void OnFailed()
    {
        // Reset for future.
        AdManager.RemoveCallbacks();

        SingletonBehaviour<IngameUIManager>.Instance.OnRewardedFailed();
        
        Debug.Log( "Something went wrong when showing rewarded video." );
    }

    public void ViewAd()
    {
        // The callbacks are set before the ad is requested, so the result can reach OnSuccess or
        // OnFailed.
        AdManager.SetCallbacks( OnSuccess, OnFailed );
		AdManager.ShowRewardedAd(AdManager.AdPlacement.LevelEnd);
    }
}
