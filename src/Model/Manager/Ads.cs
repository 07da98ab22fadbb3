/*
 * Drives the Appodeal SDK for banners, level ads and rewarded videos, and receives its
 * rewarded-video events. Start sets up the SDK from the User game config, with test mode and
 * logging when the config asks for them. Which level ad is checked or shown depends on User's two
 * fill-rate flags, and at most one of them is true at a time. A callback supplied by the caller is
 * held until a rewarded video finishes.
 */
using UnityEngine;
using System.Collections;
using FenleZo.FindDiff.Gameplay;

namespace FenleZo.FindDiff.Model.Manager {
	public class Ads : Singleton<Ads>, AppodealAds.Unity.Common.IRewardedVideoAdListener {
		/// <summary>
		/// Set only by ShowRewardedVideo with a callback and cleared after it runs, so one finished
		/// video rewards once.
		/// </summary>
		private System.Action videoWatchedCallback; //rewarded video callback

		private void Start() {
			if(Singleton<User>.Instance.gameConfig.testAdsAppodeal) {
				AppodealAds.Unity.Api.Appodeal.setTesting(true);
        		AppodealAds.Unity.Api.Appodeal.setLogging(true);
			}
			AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
			AppodealAds.Unity.Api.Appodeal.initialize(Singleton<User>.Instance.gameConfig.AppodealCode, 133);
			AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(this);
		}

        public void ShowBanner() {
			AppodealAds.Unity.Api.Appodeal.show(16);
		}

		public void HideBanner() {
			AppodealAds.Unity.Api.Appodeal.hide(4);
		}

        public bool IsRewardedVideoLoaded {
            get {
				// Follows the same flag order as ShowRewardedVideo's level-ad branch, and is false
				// when neither fill-rate flag is set.
				if(Singleton<User>.Instance.IsTimeToShowLevelVideolAd) {
					return AppodealAds.Unity.Api.Appodeal.isLoaded(128);
				}
				if(Singleton<User>.Instance.IsTimeToShowLevelInterstitialAd) {
					return AppodealAds.Unity.Api.Appodeal.isLoaded(1);
				}
                return false;
            }
        }

		/// <summary>
		/// Does not wait for loading: the callback runs at once only if the ad is already loaded,
		/// and otherwise nothing happens.
		/// </summary>
		public IEnumerator LoadRewardedVideo(System.Action callbackVideoReady = null) {
			if(AppodealAds.Unity.Api.Appodeal.isLoaded(128)) {
				if(callbackVideoReady != null) {
					callbackVideoReady();
				}
			}
			yield break;
		}

		public void ShowRewardedVideo(System.Action callbackVideoWatched = null) {
			if(callbackVideoWatched != null) { //common usage as reward for hint location
				videoWatchedCallback = callbackVideoWatched;
				AppodealAds.Unity.Api.Appodeal.show(128);
			} else { //level ad
                if(Singleton<User>.Instance.IsTimeToShowLevelVideolAd) { //show Appodeal rewarded video
					AppodealAds.Unity.Api.Appodeal.show(128);
				}
				if(Singleton<User>.Instance.IsTimeToShowLevelInterstitialAd) { //show Appodeal interstitial ad
					AppodealAds.Unity.Api.Appodeal.show(1);
				}
			}
		}

		#region IRewardedVideoAdListener
		/// <summary>
		/// Always logs the watch event; a level ad shown without a callback only logs, since no
		/// stored callback is waiting.
		/// </summary>
		public void onRewardedVideoFinished(int amount, string name) {
			Singleton<AnalyticsMediator>.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__AVAILABLE_HINTS_REWARD, AnalyticsMediator.EVENT_ACTION__WATCHED);

			if(videoWatchedCallback != null) {
				videoWatchedCallback();
				videoWatchedCallback = null;
			}
		}
		public void onRewardedVideoLoaded() {

		}
		public void onRewardedVideoFailedToLoad() {

		}
		public void onRewardedVideoShown() {

		}
		public void onRewardedVideoClosed() {

		}
		#endregion
	}
}
