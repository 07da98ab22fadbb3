/*
 * Copies the anchors and offsets of one of two reference RectTransforms onto this object's
 * RectTransform, so one element can take a landscape or a portrait placement.
 */
using UnityEngine;

namespace FenleZo.FindDiff.UI {

  public class OrientationHelper : MonoBehaviour {
    public RectTransform landscape;

    public RectTransform portrait;

    private RectTransform rectTransform;

    void Start() {
      Init();
    }

    public void Init() {
      if (rectTransform == null) {
        rectTransform = GetComponent<RectTransform>();
      }
    }

    public void SetLandscape() {
      Init();

      // Anchors are set before offsets, so the offsets assigned next are applied relative to the
      // new anchors and end up equal to the reference's offsets.
      rectTransform.anchorMax = landscape.anchorMax;
      rectTransform.anchorMin = landscape.anchorMin;
      rectTransform.offsetMax = landscape.offsetMax;
      rectTransform.offsetMin = landscape.offsetMin;
    }

    public void SetPortrait() {
      Init();

      rectTransform.anchorMax = portrait.anchorMax;
      rectTransform.anchorMin = portrait.anchorMin;
      rectTransform.offsetMax = portrait.offsetMax;
      rectTransform.offsetMin = portrait.offsetMin;
    }
  }

}
