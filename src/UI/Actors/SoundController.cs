namespace FenleZo.FindDiff.UI.Actors {

  using Model.Manager;
  using UItools;
  using UnityEngine;

  /// <summary>
  /// Only logs and switches the UIStateItem between inactive and active; this class makes no audio
  /// call.
  /// </summary>
  public class SoundController : MonoBehaviour {
    private UIStateItem stateItem;

    void Start() {
      stateItem = GetComponent<UIStateItem>();
    }

    public void SoundOff() {
      AnalyticsMediator.Instance.LogEvent("Lobby", "SoundOff");

      stateItem.SetStateInactive();
    }

    public void SoundOn() {
      AnalyticsMediator.Instance.LogEvent("Lobby", "SoundOn");

      stateItem.SetStateActive();
    }
  }

}
