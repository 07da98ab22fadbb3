// Small working replacement for the SmartLocalization library (SmartLocalization.LanguageManager): a
// language is one JSON object of key to text, read from Localization/<code> in the game's resources.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization {

  public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

  public class LanguageManager {
    private static LanguageManager instance;
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    public event ChangeLanguageEventHandler OnChangeLanguage;

    public static LanguageManager Instance {
      get {
        if (instance == null) {
          instance = new LanguageManager();
          instance.Load("en");
        }
        return instance;
      }
    }

    public static bool HasInstance {
      get { return instance != null; }
    }

    private bool Load(string languageCode) {
      TextAsset file = Resources.Load<TextAsset>("Localization/" + languageCode);
      if (file == null) {
        return false;
      }
      texts = JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
      return true;
    }

    /// <summary>
    /// A language that has no file keeps the current one.
    /// </summary>
    public void ChangeLanguage(string languageCode) {
      if (!Load(languageCode)) {
        Debug.LogWarning("No language " + languageCode + "; the current one stays.");
        return;
      }
      if (OnChangeLanguage != null) {
        OnChangeLanguage(this);
      }
    }

    /// <summary>
    /// A key that the language lacks gives the key itself.
    /// </summary>
    public string GetTextValue(string key) {
      string text;
      return texts.TryGetValue(key, out text) ? text : key;
    }
  }

}
