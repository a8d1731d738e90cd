/*
 * Shows ads through Unity Ads and pays out rewarded videos. The banner and interstitial are
 * skipped when the model's disableAds is set; rewarded videos ignore that setting. A rewarded
 * video's result is logged to analytics. Only a finished video grants its event's reward: the
 * bigger start, a second deposit of the last game or mission coins, or clearing showContinueVideo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager> {
	protected AdsManager() {}

	static readonly string gameId = "GAME_ID_PLACEHOLDER";
	static readonly string bannerPlacement = "banner";
	static readonly string interstitialPlacement = "video";

	bool adsDisabled {
		get { return GameManager.Instance.model.disableAds; }
	}

	public void InitializeAds() {
		// Test mode follows whether this is a debug build.
		Advertisement.Initialize(gameId, Debug.isDebugBuild);
	}

	public void ShowBanner() {
		if (!adsDisabled) {
			Advertisement.Banner.Show(bannerPlacement);
		}
	}

	public void HideBanner() {
		Advertisement.Banner.Hide();
	}

	public void AttemptInterstitial() {
		if (adsDisabled) {
			return;
		}
		if (Advertisement.IsReady(interstitialPlacement)) {
			Advertisement.Show(interstitialPlacement);
		}
	}

	public bool IsRewardedReady(AdEventType adEvent) {
		return Advertisement.IsReady(AdEventConst.PlacementForType(adEvent));
	}

	/// <summary>
	/// Returns false when no ad is ready. True only means the ad started; any reward arrives later
	/// through the callback.
	/// </summary>
	public bool ShowRewardedVideo(AdEventType adEvent) {
		if (!IsRewardedReady(adEvent)) {
			return false;
		}
		Advertisement.Show(AdEventConst.PlacementForType(adEvent), new ShowOptions {
			resultCallback = result => OnRewardedVideoResult(adEvent, result)
		});
		return true;
	}

	void OnRewardedVideoResult(AdEventType adEvent, ShowResult result) {
		AnalyticsManager.LogEvent("RewardedVideo", new Dictionary<string, string> {
			{"Event", adEvent.ToString()},
			{"Result", result.ToString()}
		});

		if (result != ShowResult.Finished) {
			return;
		}

		switch (adEvent) {
			case AdEventType.StartBigger:
				GameManager.Instance.OnRewardedVideoPlay();
				break;
			case AdEventType.EndDouble:
				GameManager.Instance.DepositCoins(GameManager.Instance.lastCoinsAcquired, 0f, "game_end", true);
				break;
			case AdEventType.MissionDouble:
				GameManager.Instance.DepositCoins(GameManager.Instance.lastMissionReward, 0f, "missionset", true);
				break;
			case AdEventType.EndContinue:
				GameManager.Instance.showContinueVideo = false;
				break;
		}
	}
}
