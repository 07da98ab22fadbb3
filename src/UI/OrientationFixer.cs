/*
 * Keeps two sets of grid layout settings and copies padding, cell size and spacing from one of
 * them onto this object's GridLayoutGroup when SetLandscape or SetPortrait is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenleZo.FindDiff.UI {

  public class OrientationFixer : MonoBehaviour {
    public GameObject observedGameObject;
    [System.Serializable]
    public struct GridLayoutGroupParams {
      public RectOffset padding;
      public Vector2 cellSize;
      public Vector2 spacing;
    }

    public GridLayoutGroupParams landscape;

    public GridLayoutGroupParams portrait;

    private RectTransform rectTransform;
    private GridLayoutGroup gridLayoutGroup;

    void Start() {
      Init();
    }

    /// <summary>
    /// Resolves components lazily, so the setters can run before Start. Fields already found are
    /// kept.
    /// </summary>
    public void Init() {
      if (rectTransform == null) {
        // The observed object's rect is used when one is assigned. Otherwise this object's own
        // rect is used.
        if (observedGameObject != null) {
          rectTransform = observedGameObject.GetComponent<RectTransform>();
        } else {
          rectTransform = GetComponent<RectTransform>();
        }
      }
      if (gridLayoutGroup == null) {
        gridLayoutGroup = GetComponent<GridLayoutGroup>();
      }
    }

    public void SetLandscape() {
      Init();

      // The same three fields are copied in both setters, so a layout missing from one params set
      // keeps no value from the other.
      gridLayoutGroup.padding = landscape.padding;
      gridLayoutGroup.cellSize = landscape.cellSize;
      gridLayoutGroup.spacing = landscape.spacing;
    }

    public void SetPortrait() {
      Init();

      gridLayoutGroup.padding = portrait.padding;
      gridLayoutGroup.cellSize = portrait.cellSize;
      gridLayoutGroup.spacing = portrait.spacing;
    }
  }

}
