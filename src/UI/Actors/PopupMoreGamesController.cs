/*
 * Popup that offers more games. Show logs the screen, shows the view, starts the shared particle
 * and hides the banner. MaybeLater only closes it; ShowNow opens the configured URL and then
 * closes it. Escape also closes it and starts a short delay that keeps IsVisible true.
 */
using UnityEngine;
using UnityEngine.UI;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;

namespace FenleZo.FindDiff.UI.Actors
{
	[DisallowMultipleComponent]
	[SelectionBase]
	public class PopupMoreGamesController : Singleton<PopupMoreGamesController>
	{
		/////////////////////////////////////////////////////////////////////////////////////////
		GameObject view;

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
			// Pressing Escape while the popup is open closes it and starts the delay that
			// LevelController checks through IsVisible.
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
			view = this.transform.Find("view").gameObject;

			// The silent hide at start leaves the particle and banner as they are.
			Hide(silent: true);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void Show()
		{
			AnalyticsMediator.Instance.LogScreen(AnalyticsMediator.SCREEN_POPUP_MORE_GAMES);

			view.SetActive(true);

			MainParticle.Instance.Play();
			Ads.Instance.HideBanner();
		}
		
		void Hide(bool silent = false)
		{
			view.SetActive(false);

			if (!silent)
			{
				MainParticle.Instance.Stop();
				Ads.Instance.ShowBanner();
			}
		}
	
		public void MaybeLater()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__MORE_GAMES, AnalyticsMediator.EVENT_ACTION__MAYBE_LATER);

			Hide();
		}
	
		public void ShowNow()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__MORE_GAMES, AnalyticsMediator.EVENT_ACTION__YES);

			// The URL opens before the popup hides, and that hide stops the particle and shows the
			// banner.
			Application.OpenURL(User.Instance.gameConfig.MoreGamesUrl);
			Hide();
		}
	}
}
