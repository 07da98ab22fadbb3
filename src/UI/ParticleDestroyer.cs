/*
 * Plays a particle system and removes its GameObject later.
 */
using UnityEngine;

namespace FenleZo.FindDiff.UI {

  public class ParticleDestroyer : MonoBehaviour {
    [Range(0.5f, 30)]
    public float destroyDelay;

    private ParticleSystem particleSystem;
    /// <summary>
    /// A value of zero or less means no countdown is running.
    /// </summary>
    private float leftDuration = 0;

    /// <summary>
    /// Stops emission when the countdown ends and destroys the object after destroyDelay.
    /// </summary>
    void Update() {
      if (leftDuration > 0) {
        leftDuration -= Time.deltaTime;
        if (leftDuration <= 0) {
          ScheduleDestroy();
        }
      }
    }

    void Init() {
      if (particleSystem == null) {
        particleSystem = GetComponent<ParticleSystem>();
      }
    }

    /// <summary>
    /// With duration 2 and destroyDelay 1.5, emission stops after about 2 s and the object is
    /// destroyed at about 3.5 s.
    /// </summary>
    public void LaunchAndScheduleDestroy(float duration) {
      Init();

      particleSystem.Play();

      leftDuration = duration;
    }

    /// <summary>
    /// A zero duration stops emission now and destroys after destroyDelay alone. A non-zero
    /// duration leaves the system playing and destroys after duration plus destroyDelay.
    /// </summary>
    public void ScheduleDestroy(float duration = 0) {
      Init();

      if (duration == 0) {
        particleSystem.Stop();
      }

      Object.Destroy(gameObject, duration + destroyDelay);
    }
  }

}
