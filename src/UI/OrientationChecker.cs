/*
 * Compares this object's rect width and height on Start and on every Unity dimension-change
 * callback, then raises the matching UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace FenleZo.FindDiff.UI {

  public class OrientationChecker : MonoBehaviour {
    public UnityEvent OnOrientationLandscape;
    public UnityEvent OnOrientationPortrait;

    private RectTransform rectTransform;

    void Start() {
      CalculateOrientation();
    }

    public void Init() {
      if (rectTransform == null) {
        rectTransform = GetComponent<RectTransform>();
      }
    }

    private void CalculateOrientation() {
      Init();

      // Only a strictly wider rect counts as landscape: 1920x1080 raises the landscape event, and
      // a square rect raises the portrait event.
      if (rectTransform.rect.width > rectTransform.rect.height) {
        if (OnOrientationLandscape != null) {
          OnOrientationLandscape.Invoke();
        }
      } else {
        if (OnOrientationPortrait != null) {
          OnOrientationPortrait.Invoke();
        }
      }
    }

    public void OnRectTransformDimensionsChange() {
      CalculateOrientation();
    }
  }

}
