/*
 * Toggles the active or inactive state of a UIStateItem on the same object and logs a lobby
 * sound-on or sound-off event. No audio is touched here.
 */
namespace FenleZo.FindDiff.UI.Actors {

  using Model.Manager;
  using UItools;
  using UnityEngine;

  public class SoundController : MonoBehaviour {
    private UIStateItem stateItem;

    void Start() {
      stateItem = GetComponent<UIStateItem>();
    }

    public void SoundOff() {
      AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__SOUND_OFF);

      stateItem.SetStateInactive();
    }

    public void SoundOn() {
      AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__SOUND_ON);

      stateItem.SetStateActive();
    }
  }

}
