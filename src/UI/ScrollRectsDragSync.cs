/*
 * Two ScrollRects each carry this component, with secondScrollRect pointing at the other. A drag
 * moves this ScrollRect and then copies its horizontal and vertical scrollbar values to the
 * partner. The begin-drag and end-drag flags let only one side lead at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenleZo.FindDiff.UI {

  // Синхронизация между двумя ScrollRect-ами по событию Drag
  // Необходимо если есть два ScroollRect-а и они показывают один и тот же контент, но в другом вьюпорте
  [RequireComponent(typeof(ScrollRect))]
  public class ScrollRectsDragSync : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public ScrollRect secondScrollRect;
    private ScrollRectsDragSync secondScrollRectsDragSync;

    public bool IsDragActive { get { return isDragActive; } }

    private bool isDragActive;

    private ScrollRect scrollRect;

    void Start() {
      scrollRect = GetComponent<ScrollRect>();
      // The partner must carry this component too, and both ScrollRects need both scrollbars,
      // because the drag handler reads and writes them.
      secondScrollRectsDragSync = secondScrollRect.gameObject.GetComponent<ScrollRectsDragSync>();
      isDragActive = false;
    }

    public void OnDrag(PointerEventData data) {
      // While the partner is the one being dragged, this side ignores the event, so the two never
      // push values back and forth.
      if (secondScrollRectsDragSync.IsDragActive) {
        return;
      }

      scrollRect.OnDrag(data);
      secondScrollRect.horizontalScrollbar.value = scrollRect.horizontalScrollbar.value;
      secondScrollRect.verticalScrollbar.value = scrollRect.verticalScrollbar.value;
    }

    public void OnBeginDrag(PointerEventData data) {
      if (secondScrollRectsDragSync.IsDragActive) {
        return;
      }

      // Marks this side as the leader until its drag ends, which blocks the partner's handlers.
      isDragActive = true;
    }

    public void OnEndDrag(PointerEventData data) {
      if (secondScrollRectsDragSync.IsDragActive) {
        return;
      }

      isDragActive = false;
    }
  }

}
