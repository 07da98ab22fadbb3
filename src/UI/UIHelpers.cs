using UnityEngine;

namespace FenleZo.FindDiff.UI {

  public class UIHelpers {
    /// <summary>
    /// Attaches gameObject under parent and copies layout values from prefab. For a RectTransform
    /// these are offsets and anchors, with the z of anchoredPosition3D reset to 0. Otherwise only
    /// localPosition is copied. Scale is forced to one after parenting. When gameObject has a
    /// RectTransform, prefab must have one as well.
    /// </summary>
    public static void SetObjectInfoFromPrefab(GameObject gameObject, GameObject prefab, GameObject parent) {
      Transform p = gameObject.transform;

      p.SetParent(parent.transform);

      p.localScale = Vector3.one;

      RectTransform rt = gameObject.GetComponent<RectTransform>();
      if (rt != null) {
        RectTransform prt = prefab.GetComponent<RectTransform>();

        rt.offsetMin = prt.offsetMin;
        rt.offsetMax = prt.offsetMax;
        rt.anchorMin = prt.anchorMin;
        rt.anchorMax = prt.anchorMax;

        rt.anchoredPosition3D = new Vector3(
          rt.anchoredPosition3D.x,
          rt.anchoredPosition3D.y,
          0
        );
      } else {
        Transform pt = prefab.GetComponent<Transform>();

        p.localPosition = pt.localPosition;
      }
    }

    // Устанавливает минимальные и максимальные anchors по размеру объекта
    // Чтобы убрать обрезку по размеру контейнера
    public static void SetAnchorsToObjectSize(RectTransform t) {
      if (t == null) {
        return;
      }

      // Returns early on a null rect or a parent without a RectTransform, leaving the element
      // unchanged.
      RectTransform parent = t.gameObject.transform.parent.GetComponent<RectTransform>();

      if (parent == null) {
        return;
      }

      // Folds pixel offsets into anchor fractions of the parent size. With a parent width of 200,
      // anchorMin.x 0 and offsetMin.x 20 give 0.1, and anchorMax.x 1 with offsetMax.x -20 gives
      // 0.9. The rect keeps its place and size, now held only in anchors.
      Vector2 anchorMin = new Vector2(
        t.anchorMin.x + t.offsetMin.x / parent.rect.width,
        t.anchorMin.y + t.offsetMin.y / parent.rect.height
      );

      Vector2 anchorMax = new Vector2(
        t.anchorMax.x + t.offsetMax.x / parent.rect.width,
        t.anchorMax.y + t.offsetMax.y / parent.rect.height
      );

      t.anchorMin = anchorMin;
      t.anchorMax = anchorMax;
      // The offsets are now part of the anchors, so they are zeroed to avoid counting them twice.
      t.offsetMax = t.offsetMin = new Vector2(0f, 0f);
    }
  }

}
