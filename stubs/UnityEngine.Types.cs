// Stand-in for the Unity engine's value types, assets, attributes and services (UnityEngine):
// vectors, colours, PlayerPrefs over a file, Resources over a folder, Application, Input, Time, Debug,
// Random, and AudioSource and ParticleSystem, which print what they are asked to do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

  [Serializable]
  public struct Vector2 {
    public float x;
    public float y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }

    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public static Vector2 one { get { return new Vector2(1, 1); } }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }
  }

  [Serializable]
  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 one { get { return new Vector3(1, 1, 1); } }

    public static Vector3 operator *(Vector3 v, float f) {
      return new Vector3(v.x * f, v.y * f, v.z * f);
    }
  }

  [Serializable]
  public struct Vector4 {
    public float x;
    public float y;
    public float z;
    public float w;
  }

  public struct Rect {
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height) {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }
  }

  [Serializable]
  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1f) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color black { get { return new Color(0, 0, 0); } }
    public static Color white { get { return new Color(1, 1, 1); } }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
    }
  }

  [Serializable]
  public class Gradient {
  }

  [Serializable]
  public class RectOffset {
    public int left;
    public int right;
    public int top;
    public int bottom;

    public RectOffset() {
    }

    public RectOffset(int left, int right, int top, int bottom) {
      this.left = left;
      this.right = right;
      this.top = top;
      this.bottom = bottom;
    }
  }

  public class Sprite : Object {
  }

  public class AudioClip : Object {
  }

  public class TextAsset : Object {
    public string text;
  }

  public enum SystemLanguage {
    English,
    Russian,
    Ukrainian,
    Unknown
  }

  public enum KeyCode {
    None,
    Escape
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public class SpaceAttribute : Attribute {
    public SpaceAttribute(float height) {
    }
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public class HeaderAttribute : Attribute {
    public HeaderAttribute(string header) {
    }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class RangeAttribute : Attribute {
    public RangeAttribute(float min, float max) {
    }
  }

  public class HideInInspector : Attribute {
  }

  public class SerializeField : Attribute {
  }

  public class CreateAssetMenuAttribute : Attribute {
    public string fileName;
    public string menuName;
    public int order;
  }

  public class DisallowMultipleComponent : Attribute {
  }

  public class SelectionBaseAttribute : Attribute {
  }

  public class RequireComponent : Attribute {
    public RequireComponent(Type type) {
    }
  }

  /// <summary>
  /// Values live in memory; Save writes them to PrefsFile, which is read back at the next start.
  /// </summary>
  public static class PlayerPrefs {
    private class Store {
      public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
      public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
    }

    private static string file = "playerprefs.json";
    private static Store store;

    /// <summary>
    /// The host's setting, not the engine's: the file that Save writes and the next start reads.
    /// </summary>
    public static string PrefsFile {
      get { return file; }
      set {
        file = value;
        store = null;
      }
    }

    private static Store Values {
      get {
        if (store == null) {
          store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }
        return store;
      }
    }

    public static int GetInt(string key) {
      int value;
      return Values.ints.TryGetValue(key, out value) ? value : 0;
    }

    public static void SetInt(string key, int value) {
      Values.ints[key] = value;
    }

    public static string GetString(string key) {
      string value;
      return Values.strings.TryGetValue(key, out value) ? value : string.Empty;
    }

    public static void SetString(string key, string value) {
      Values.strings[key] = value;
    }

    public static void DeleteAll() {
      store = new Store();
    }

    /// <summary>
    /// Only this call writes the file here, so values set without it are lost when the process
    /// ends, unlike Unity, which also writes them when the application quits.
    /// </summary>
    public static void Save() {
      File.WriteAllText(file, JsonSerializer.Serialize(Values));
    }
  }

  /// <summary>
  /// Loads from Engine.ResourcesPath: a .json or .txt file as a TextAsset, a .png as a Sprite.
  /// </summary>
  public static class Resources {
    public static Object Load(string path) {
      string file = Path.Combine(Engine.ResourcesPath, path);
      foreach (string extension in new[] { ".json", ".txt" }) {
        if (File.Exists(file + extension)) {
          return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + extension) };
        }
      }
      // A sprite keeps the whole path as its name here, while a text asset gets only the file
      // name, as Unity's loaded assets do.
      return File.Exists(file + ".png") ? new Sprite { name = path } : null;
    }

    public static T Load<T>(string path) where T : Object {
      return Load(path) as T;
    }

    /// <summary>
    /// Does nothing here, unlike Unity, which frees the asset's memory.
    /// </summary>
    public static void UnloadAsset(Object assetToUnload) {
    }

    public static void UnloadUnusedAssets() {
    }
  }

  public static class Application {
    public static string dataPath {
      get { return AppContext.BaseDirectory; }
    }

    public static SystemLanguage systemLanguage {
      get {
        switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
          case "en": return SystemLanguage.English;
          case "ru": return SystemLanguage.Russian;
          case "uk": return SystemLanguage.Ukrainian;
          default: return SystemLanguage.Unknown;
        }
      }
    }

    /// <summary>
    /// Only prints the address here, while Unity opens it with the system's browser or handler.
    /// </summary>
    public static void OpenURL(string url) {
      Console.WriteLine("[Application] OpenURL " + url);
    }

    /// <summary>
    /// Prints and raises QuitRequested, and the host must stop calling Engine.Frame itself, while
    /// Unity ends the player.
    /// </summary>
    public static void Quit() {
      Console.WriteLine("[Application] Quit");
      Engine.QuitRequested = true;
    }
  }

  public static class Input {
    public static bool GetKeyDown(KeyCode key) {
      return Engine.keysDown.Contains(key);
    }
  }

  public static class Time {
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
  }

  public static class Debug {
    public static void Log(object message) {
      Console.WriteLine("[Log] " + message);
    }

    public static void LogWarning(object message) {
      Console.WriteLine("[Warning] " + message);
    }

    public static void LogError(object message) {
      Console.WriteLine("[Error] " + message);
    }
  }

  public static class Random {
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// The maximum is excluded.
    /// </summary>
    public static int Range(int min, int max) {
      return random.Next(min, max);
    }
  }

  public class AudioSource : Behaviour {
    public AudioClip clip;

    public bool isPlaying { get; private set; }

    /// <summary>
    /// Only records the state and prints the action and the clip's name; no sound is produced,
    /// unlike Unity.
    /// </summary>
    private void Report(string action, bool playing) {
      isPlaying = playing;
      Console.WriteLine("[AudioSource] " + name + " " + action + (clip != null ? " " + clip.name : string.Empty));
    }

    public void Play() {
      Report("Play", true);
    }

    public void Pause() {
      Report("Pause", false);
    }

    public void Stop() {
      Report("Stop", false);
    }
  }

  /// <summary>
  /// A behaviour here (a component in the engine), so that it can play when it wakes.
  /// </summary>
  public class ParticleSystem : MonoBehaviour {
    internal Gradient colorBySpeedGradient;
    internal Gradient colorOverLifetimeGradient;

    /// <summary>
    /// False unless set here, unlike a new Unity particle system, which plays on awake by default.
    /// </summary>
    public bool playOnAwake;

    public bool isPlaying { get; private set; }

    private void Awake() {
      if (playOnAwake) {
        Play();
      }
    }

    public void Play() {
      isPlaying = true;
      Console.WriteLine("[ParticleSystem] " + name + " Play");
    }

    public void Stop() {
      isPlaying = false;
      Console.WriteLine("[ParticleSystem] " + name + " Stop");
    }

    public ColorBySpeedModule colorBySpeed {
      get { return new ColorBySpeedModule(this); }
    }

    public ColorOverLifetimeModule colorOverLifetime {
      get { return new ColorOverLifetimeModule(this); }
    }

    /// <summary>
    /// A module is a view on its system: setting color through a copy changes the system.
    /// </summary>
    public struct ColorBySpeedModule {
      private readonly ParticleSystem system;

      internal ColorBySpeedModule(ParticleSystem system) {
        this.system = system;
      }

      public Gradient color {
        get { return system.colorBySpeedGradient; }
        set { system.colorBySpeedGradient = value; }
      }
    }

    public struct ColorOverLifetimeModule {
      private readonly ParticleSystem system;

      internal ColorOverLifetimeModule(ParticleSystem system) {
        this.system = system;
      }

      public Gradient color {
        get { return system.colorOverLifetimeGradient; }
        set { system.colorOverLifetimeGradient = value; }
      }
    }
  }

}
