/*
 * Wraps Unity Ads: each AdPlacement value maps to a placement ID string, and rewarded shows report
 * back through one static pair of success and failure callbacks. The Should... methods decide when
 * to show ads from the purchase state and from gameplay counters kept by GameManager, checked
 * against intervals from the cross-promotion settings. Callers store the callbacks with
 * SetCallbacks before calling ShowRewardedAd, since HandleShowResult reads whatever pair is stored
 * when the ad ends. The component keeps itself across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class AdManager : SingletonBehaviour<AdManager> {
	#region Ads

	/// <summary>
	/// One pair of callbacks serves every placement; SetCallbacks overwrites it, and firing does
	/// not clear it, so it stays until replaced or removed.
	/// </summary>
	public static Action OnRewardedAdFinished;
	public static Action OnRewardedAdFailed;

	public enum AdPlacement {
		Revive,
		Store,
		LevelEnd,
		Character,
		Spin,
        BonusSpin
	}

	private static string m_placementRewardedRevive = "revive";
	private static string m_placementRewardedStore = "rewardedStore";
	private static string m_placementRewardedLevelEnd = "rewardedLevelEnd";
	private static string m_placementRewardedCharacter = "rewardedCharacter";
	private static string m_placementRewardedSpin = "rewardedSpin";
    private static string m_placementRewardedBonusSpin = "rewardedBonusSpin";

    void Start() {
		DontDestroyOnLoad(this);
	}
    #region Show Methods

	public static void SetCallbacks (Action success, Action fail) {
		OnRewardedAdFinished = success;
		OnRewardedAdFailed = fail;
	}

	public static void RemoveCallbacks () {
		OnRewardedAdFinished = null;
		OnRewardedAdFailed = null;
	}

	/// <summary>
	/// Plays the default placement only when it is ready, with no result callback.
	/// </summary>
	public static void ShowSkippableVideoAd() {
		if(Advertisement.IsReady())
			Advertisement.Show();
	}

	/// <summary>
	/// Readiness is not checked here, so callers use IsPlacementReady first; the result reaches the
	/// stored callbacks through HandleShowResult.
	/// </summary>
	public static void ShowRewardedAd( AdPlacement placement ) {

		string placementText = GetStringWithEnum(placement);

		ShowOptions options =
			new ShowOptions {
			resultCallback = HandleShowResult
		};

		Advertisement.Show(placementText, options);
	}

	public static bool IsPlacementReady( AdPlacement placement ) {
		string placementText = GetStringWithEnum(placement);

		return Advertisement.IsReady( placementText);
	}

    #endregion

    #region Condition to Show

	/// <summary>
	/// Returning true also resets the counter. For example, with an interval of 3 and a counter of
	/// 3, this returns true and sets the counter to 0, so the next call returns false.
	/// </summary>
	public static bool ShouldShowSkippableVideoAd () {
		
		if ( SaveData.HasBoughtIAP() )
			return false;

		if ( GameManager.GameplaysSinceLoadForSkippableAds >= ALVORIA.CrossPromotion.CrossPromotion.AdInterval ) {
			GameManager.GameplaysSinceLoadForSkippableAds = 0;
			return true;
		}

		return false;
	}



	/// <summary>
	/// Unlike ShouldShowSkippableVideoAd, this leaves the counter unchanged, so it stays true on
	/// each call until something else resets it.
	/// </summary>
	public static bool ShouldShowCrossPromo () {
		
		if ( SaveData.HasBoughtIAP() )
			return false;

		if ( GameManager.GameplaysSinceLastCrossPromoSquare >= ALVORIA.CrossPromotion.CrossPromotion.SquareInterval ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Uses the same counter as the cross promo with a threshold one higher, and skips the purchase
	/// check.
	/// </summary>
	public static bool ShouldShowRewardedLevelEnd () {
		if ( GameManager.GameplaysSinceLastCrossPromoSquare >= ALVORIA.CrossPromotion.CrossPromotion.SquareInterval + 1) {
			return true;
		}

		return false;
	}

	#endregion

	#region Handlers

	/// <summary>
	/// A skipped ad fires neither callback, so the caller gets no signal for it.
	/// </summary>
	static void HandleShowResult (ShowResult result) {
		switch (result) {
			case ShowResult.Finished:
				if(OnRewardedAdFinished != null)
					OnRewardedAdFinished();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				if(OnRewardedAdFailed != null)
					OnRewardedAdFailed();
				break;
		}
	}

	/// <summary>
	/// A value with no case logs a warning and returns an empty string as the placement ID.
	/// </summary>
	static string GetStringWithEnum (AdPlacement placement) {
		string placementText = string.Empty;

		switch(placement) {

			case AdPlacement.Revive:
				return m_placementRewardedRevive;

			case AdPlacement.LevelEnd:
				return m_placementRewardedLevelEnd;

			case AdPlacement.Store:
				return m_placementRewardedStore;

			case AdPlacement.Character:
				return m_placementRewardedCharacter;

			case AdPlacement.Spin:
				return m_placementRewardedSpin;

            case AdPlacement.BonusSpin:
                return m_placementRewardedBonusSpin;

			default:
				Debug.LogWarning ("Didn't find string for searched AdPlacement!");
				return placementText;
		}
	}

	#endregion

	#endregion
}
