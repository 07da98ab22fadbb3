/*
 * Popup that offers hints for watching a rewarded video. Show stores the callback, fills in the
 * reward amount, shows the view, starts the shared particle and hides the ad banner. Confirm hides
 * the popup and passes the stored callback to the rewarded video; Discard only hides it. Escape
 * closes it too and starts a short delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;

namespace FenleZo.FindDiff.UI.Actors
{
	[DisallowMultipleComponent]
	[SelectionBase]
	public class PopupAvailableHintsRewardController : Singleton<PopupAvailableHintsRewardController>
	{
		/////////////////////////////////////////////////////////////////////////////////////////
		GameObject view;

		public Text rewardText;
		public LocalizedText rewardMessageText;

		/// <summary>
		/// Kept from Show until Confirm hands it to the rewarded video.
		/// </summary>
		System.Action callbackVideoWatched;

		/// <summary>
		/// The delay is in seconds and counts down by Time.deltaTime; IsVisible stays true while it
		/// is above zero.
		/// </summary>
		const float backButtonDelay = 0.1f;		
		float currentBackButtonDelay = 0;

		/////////////////////////////////////////////////////////////////////////////////////////
		public bool IsVisible
		{
			get { return view.activeSelf || currentBackButtonDelay > 0; }
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void Update()
		{
			if (view.activeSelf && Input.GetKeyDown(KeyCode.Escape))
			{
				currentBackButtonDelay = backButtonDelay;
				Hide(false);
			}

			if (currentBackButtonDelay > 0)
			{
				currentBackButtonDelay -= Time.deltaTime;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void Start()
		{
			// The popup content is the child named "view". Hiding it silently at start leaves the
			// particle and banner untouched.
			view = this.transform.Find("view").gameObject;

			Hide(true);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void Show(System.Action callbackVideoWatched)
		{
			this.callbackVideoWatched = callbackVideoWatched;

			rewardText.text = "+" + User.Instance.gameConfig.adVideoHintsReward.ToString();
			// The first parameter of the localized message is the reward amount, set before
			// UpdateTexts rebuilds the text.
			rewardMessageText.parameters[0] = User.Instance.gameConfig.adVideoHintsReward.ToString();
			rewardMessageText.UpdateTexts();

			view.SetActive(true);

			MainParticle.Instance.Play();
			Ads.Instance.HideBanner();
		}
		
		void Hide(bool silent = false)
		{
			view.SetActive(false);

			// Only a user close stops the shared particle and shows the banner again.
			if (!silent)
			{
				MainParticle.Instance.Stop();
				Ads.Instance.ShowBanner();
			}
		}
	
		public void Discard()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__AVAILABLE_HINTS_REWARD, AnalyticsMediator.EVENT_ACTION__NO);

			Hide();
		}
	
		public void Confirm()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__AVAILABLE_HINTS_REWARD, AnalyticsMediator.EVENT_ACTION__YES);

			Hide();
			Ads.Instance.ShowRewardedVideo(callbackVideoWatched);
		}
	}
}
