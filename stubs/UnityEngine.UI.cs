// Stand-in for the Unity engine's UI, events, event system and analytics (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.Analytics): plain components that hold
// what the game sets, and an analytics service that prints each event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

  public delegate void UnityAction();

  public class UnityEvent {
    private List<UnityAction> listeners = new List<UnityAction>();

    public void AddListener(UnityAction call) {
      listeners.Add(call);
    }

    public void RemoveListener(UnityAction call) {
      listeners.Remove(call);
    }

    public void Invoke() {
      foreach (UnityAction call in listeners.ToArray()) {
        call();
      }
    }
  }

}

namespace UnityEngine.EventSystems {

  public class PointerEventData {
    public Vector2 delta;
  }

  public interface IBeginDragHandler {
    void OnBeginDrag(PointerEventData eventData);
  }

  public interface IDragHandler {
    void OnDrag(PointerEventData eventData);
  }

  public interface IEndDragHandler {
    void OnEndDrag(PointerEventData eventData);
  }

}

namespace UnityEngine.UI {

  using UnityEngine.EventSystems;

  public class Text : Behaviour {
    public string text = string.Empty;
    public Color color = Color.black;
  }

  public class Image : Behaviour {
    public Color color = Color.white;
    public Sprite overrideSprite;
  }

  public class Outline : Behaviour {
    public Color effectColor = Color.black;
  }

  public class Scrollbar : Behaviour {
    public float value;
  }

  public class ScrollRect : Behaviour {
    public Scrollbar horizontalScrollbar;
    public Scrollbar verticalScrollbar;

    /// <summary>
    /// Moves the scrollbars against the drag, by the drag's share of the view's size.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {
      Rect view = GetComponent<RectTransform>().rect;
      horizontalScrollbar.value = Math.Clamp(horizontalScrollbar.value - eventData.delta.x / view.width, 0f, 1f);
      verticalScrollbar.value = Math.Clamp(verticalScrollbar.value - eventData.delta.y / view.height, 0f, 1f);
    }
  }

  public class GridLayoutGroup : Behaviour {
    public RectOffset padding = new RectOffset();
    public Vector2 cellSize;
    public Vector2 spacing;
  }

  public class AspectRatioFitter : Behaviour {
  }

}

namespace UnityEngine.Analytics {

  /// <summary>
  /// Both overloads print the event, with its pairs as key=value, instead of sending it, and return
  /// nothing, unlike Unity, whose calls return an AnalyticsResult.
  /// </summary>
  public static class Analytics {
    public static void CustomEvent(string customEventName) {
      Console.WriteLine("[Analytics] " + customEventName);
    }

    public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
      foreach (KeyValuePair<string, object> pair in eventData) {
        customEventName += " " + pair.Key + "=" + pair.Value;
      }
      Console.WriteLine("[Analytics] " + customEventName);
    }
  }

}
