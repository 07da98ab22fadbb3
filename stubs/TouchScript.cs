// Stand-in for the TouchScript gesture library (TouchScript.Gestures.TransformGesture): the host feeds a
// two-finger pinch, and the gesture reports its scale and raises Transformed.
using System;
using UnityEngine;

namespace TouchScript.Gestures {

  public class TransformGesture : MonoBehaviour {
    public float DeltaScale { get; private set; } = 1f;

    public event EventHandler<EventArgs> Transformed;

    /// <summary>
    /// The host's part: the distance between the two fingers before and after the move.
    /// </summary>
    public void Pinch(float distanceBefore, float distanceAfter) {
      DeltaScale = distanceAfter / distanceBefore;
      if (Transformed != null) {
        Transformed(this, EventArgs.Empty);
      }
    }
  }

}
