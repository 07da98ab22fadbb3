/*
 * Colors whichever of Image, Text, Outline and ParticleSystem sit on the same object, using colors
 * and gradients looked up by name in the user's theme config. Init must run before ApplyTheme:
 * with no components found, every branch is skipped. ApplyTheme can be called again to re-apply
 * the theme after Start. Each target is set only when its component exists and its name field is
 * non-empty, so empty names leave that target as it is.
 */
namespace FenleZo.FindDiff.UI {

  using Model.Manager;
  using UnityEngine;
  using UnityEngine.UI;

  public class ThemeController : MonoBehaviour {
    public string imageColorName = string.Empty;
    public string textColorName = string.Empty;
    public string outlineColorName = string.Empty;
    public string particleSystemColorBySpeedName = string.Empty;
    public string particleSystemColorOverLifetime = string.Empty;

    private Image image;
    private Text text;
    private Outline outline;
    private ParticleSystem particleSystem;

    void Start() {
      Init();
      ApplyTheme();
    }

    /// <summary>
    /// Each missing component is stored as null, which disables its branch in ApplyTheme.
    /// </summary>
    public void Init() {
      image = GetComponent<Image>();
      text = GetComponent<Text>();
      outline = GetComponent<Outline>();
      particleSystem = GetComponent<ParticleSystem>();
    }

    public void ApplyTheme() {
      if (image != null && imageColorName != string.Empty) {
        image.color = User.Instance.themeConfig.GetColorByName(imageColorName);
      }

      if (text != null && textColorName != string.Empty) {
        text.color = User.Instance.themeConfig.GetColorByName(textColorName);
      }

      if (outline != null && outlineColorName != string.Empty) {
        outline.effectColor = User.Instance.themeConfig.GetColorByName(outlineColorName);
      }

      if (particleSystem != null && particleSystemColorBySpeedName != string.Empty) {
        // Particle modules are structs that write through to the system, so setting color on this
        // local copy still changes the particles.
        ParticleSystem.ColorBySpeedModule colorModule = particleSystem.colorBySpeed;

        colorModule.color = User.Instance.themeConfig.GetGradientByName(particleSystemColorBySpeedName);
      }

      // Independent of the color-by-speed setting: both gradients can be applied to the same
      // system.
      if (particleSystem != null && particleSystemColorOverLifetime != string.Empty) {
        ParticleSystem.ColorOverLifetimeModule colorModule = particleSystem.colorOverLifetime;

        colorModule.color = User.Instance.themeConfig.GetGradientByName(particleSystemColorOverLifetime);
      }
    }
  }

}
