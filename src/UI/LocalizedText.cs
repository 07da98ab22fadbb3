/*
 * Fills a Text component from a localization key and re-fills it whenever LanguageManager reports
 * a language change. Start subscribes and applies once, and OnDestroy unsubscribes only if a
 * manager instance still exists.
 */
namespace FenleZo.FindDiff.UI {

  using SmartLocalization;
  using UnityEngine;
  using UnityEngine.UI;

  public class LocalizedText : MonoBehaviour {
    public string textKey =
      "Global.REPLACE_ME";

    public string[] parameters;

    private Text textComponent;

    void Start() {
      textComponent = transform.GetComponent<Text>();

      LanguageManager lm = LanguageManager.Instance;

      lm.OnChangeLanguage += OnChangeLanguage;

      OnChangeLanguage(lm);
    }

    void OnDestroy() {
      if (LanguageManager.HasInstance) {
        LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
      }
    }

    void OnChangeLanguage(LanguageManager languageManager) {
      UpdateTexts();
    }

    public void UpdateTexts() {
      // Fetched lazily so UpdateTexts also works before Start has run.
      if (textComponent == null) {
        textComponent = transform.GetComponent<Text>();
      }

      // The localized value is a format string, so "Level {0}" with parameters ["3"] gives "Level
      // 3".
      textComponent.text = string.Format(LanguageManager.Instance.GetTextValue(textKey), parameters);
    }
  }

}
