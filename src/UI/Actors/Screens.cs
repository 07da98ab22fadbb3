/*
 * Switches the UI between the "Lobby" and "Level" states of a UIStateItem on the same object,
 * logging each switch as an analytics screen. Start logs the lobby screen but sets no state.
 * Entering the lobby refreshes level info, plays particles and hides the banner. Entering a level
 * only stops the particles.
 */
namespace FenleZo.FindDiff.UI.Actors {

  using Model;
  using Model.Manager;
  using UItools;
  using UnityEngine;

  [DisallowMultipleComponent]
  [SelectionBase]
  public class Screens : Singleton<Screens> {
    private UIStateItem stateItem;


    private const string SCREEN_LOBBY = "Lobby";
    private const string SCREEN_LEVEL = "Level";

    void Start() {
      stateItem = GetComponent<UIStateItem>();

      AnalyticsMediator.Instance.LogScreen(SCREEN_LOBBY);

      MainParticle.Instance.Play();

      Ads.Instance.HideBanner();
    }

    public void SetScreenLobby() {
      AnalyticsMediator.Instance.LogScreen(SCREEN_LOBBY);

      stateItem.SetState(SCREEN_LOBBY);

      LobbyController.Instance.UpdateLevelsInfo();

      MainParticle.Instance.Play();

      Ads.Instance.HideBanner();
    }

    public void SetScreenLevel() {
      AnalyticsMediator.Instance.LogScreen(SCREEN_LEVEL);

      stateItem.SetState(SCREEN_LEVEL);

      MainParticle.Instance.Stop();
    }
  }

}
