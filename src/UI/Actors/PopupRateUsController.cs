/*
 * Runs a rate-us popup whose child "view" is found in Start and then hidden without side effects.
 * Show logs the screen, activates the view, plays the shared particle effect and hides the banner
 * ad. Each answer (No, MaybeLater, Sure) logs its own analytics event, records the answer on User
 * and closes through Hide, which stops the particles and restores the banner.
 */
namespace FenleZo.FindDiff.UI.Actors {

  using Model;
  using Model.Manager;
  using UnityEngine;

  [DisallowMultipleComponent]
  [SelectionBase]
  public class PopupRateUsController : Singleton<PopupRateUsController> {
    private GameObject view;

    private const float backButtonDelay = 0.1f;
    private float currentBackButtonDelay;

    public bool IsVisible {
      get {
        // Stays true for about 0.1 s after Escape closes the view, so code checking it in those
        // frames still treats the popup as open.
        return view.activeSelf || currentBackButtonDelay > 0;
      }
    }

    void Update() {
      if (view.activeSelf && Input.GetKeyDown(KeyCode.Escape)) {
        // Set before Hide so the grace window is already running when the view turns inactive.
        currentBackButtonDelay = backButtonDelay;
        Hide();
      }
      if (currentBackButtonDelay > 0) {
        currentBackButtonDelay -= Time.deltaTime;
      }
    }

    void Start() {
      view = transform.Find("view").gameObject;

      // Silent, so startup neither stops the particles nor shows the banner.
      Hide(true);
    }

    public void Show() {
      AnalyticsMediator.Instance.LogScreen(AnalyticsMediator.SCREEN_POPUP_RATE_US);

      view.SetActive(true);

      MainParticle.Instance.Play();

      Ads.Instance.HideBanner();
    }

    void Hide(bool silent = false) {
      view.SetActive(false);

      if (!silent) {
        MainParticle.Instance.Stop();

        Ads.Instance.ShowBanner();
      }
    }

    public void No() {
      AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__RATE_US, AnalyticsMediator.EVENT_ACTION__NO);

      User.Instance.RateUsAnswerNo();

      Hide();
    }

    public void MaybeLater() {
      AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__RATE_US, AnalyticsMediator.EVENT_ACTION__MAYBE_LATER);

      User.Instance.RateUsAnswerLater();

      Hide();
    }

    public void Sure() {
      AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__RATE_US, AnalyticsMediator.EVENT_ACTION__YES);

      User.Instance.RateUsAnswerRate();

      // The store address comes from the user's game config.
      Application.OpenURL(User.Instance.gameConfig.RateUsUrl);

      Hide();
    }
  }

}
