// Stand-in for the Unity engine's scene (UnityEngine): GameObjects, components and their lifecycle
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), Instantiate, Destroy and FindObjectOfType.
// There is no renderer. The Engine class at the end is this stand-in's host API, not the engine's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

  public class Object {
    private string objectName;
    [NonSerialized] internal bool destroyed;

    public virtual string name {
      get { return objectName; }
      set { objectName = value; }
    }

    /// <summary>
    /// Only a GameObject can be cloned here, and passing a component throws InvalidCastException,
    /// unlike Unity, which copies the component's whole object and returns the copied component.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object {
      return (T)(Object)Engine.Clone((GameObject)(Object)original);
    }

    public static void Destroy(Object obj, float t = 0f) {
      Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
    }

    /// <summary>
    /// Only MonoBehaviours are searched here, so a Transform, Text or AudioSource is never found,
    /// unlike Unity, which looks through every loaded object of the type.
    /// </summary>
    public static Object FindObjectOfType(Type type) {
      foreach (MonoBehaviour behaviour in Engine.behaviours) {
        if (type.IsInstanceOfType(behaviour) && behaviour.gameObject.IsLive) {
          return behaviour;
        }
      }
      return null;
    }

    // A destroyed object equals null, as in the engine.
    public static bool operator ==(Object a, Object b) {
      bool aNull = (object)a == null || a.destroyed;
      bool bNull = (object)b == null || b.destroyed;
      return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) {
      return !(a == b);
    }

    public override bool Equals(object other) {
      return other is Object o ? this == o : other == null && destroyed;
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }

  public sealed class GameObject : Object {
    [NonSerialized] internal readonly List<Component> components = new List<Component>();
    [NonSerialized] internal bool active = true;
    [NonSerialized] internal bool prefab;

    public Transform transform { get; private set; }

    /// <summary>
    /// A new object is a scene root; with RectTransform among the types it gets a RectTransform.
    /// </summary>
    public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0) {
      foreach (Type type in components) {
        if (type != typeof(RectTransform)) {
          AddComponent(type);
        }
      }
    }

    internal GameObject(string name, bool rect) {
      this.name = name;
      transform = rect ? new RectTransform() : new Transform();
      Attach(transform);
      Engine.objects.Add(this);
    }

    public bool activeSelf {
      get { return active; }
    }

    public bool activeInHierarchy {
      get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    internal bool InScene {
      get { return !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene); }
    }

    /// <summary>
    /// Part of the loaded scene (not a prefab) and active in the hierarchy.
    /// </summary>
    internal bool IsLive {
      get { return InScene && activeInHierarchy; }
    }

    public void SetActive(bool value) {
      if (value == active) {
        return;
      }
      List<MonoBehaviour> before = Engine.LiveIn(this);
      active = value;
      Engine.LiveChanged(this, before);
    }

    public T GetComponent<T>() where T : class {
      foreach (Component component in components) {
        if (component is T found) {
          return found;
        }
      }
      return null;
    }

    public T AddComponent<T>() where T : Component {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type) {
      Component component = (Component)Activator.CreateInstance(type);
      Attach(component);
      if (IsLive && component is MonoBehaviour behaviour) {
        Engine.Wake(behaviour);
      }
      return component;
    }

    internal void Attach(Component component) {
      component.gameObject = this;
      components.Add(component);
      if (component is MonoBehaviour behaviour) {
        Engine.behaviours.Add(behaviour);
      }
    }

    /// <summary>
    /// "/Name" finds a root object; a plain name finds any active object of the scene.
    /// </summary>
    public static GameObject Find(string name) {
      bool root = name.StartsWith("/");
      name = name.TrimStart('/');
      foreach (GameObject gameObject in Engine.objects) {
        if (gameObject.name == name && gameObject.IsLive && (!root || gameObject.transform.parent == null)) {
          return gameObject;
        }
      }
      return null;
    }
  }

  public class Component : Object {
    [NonSerialized] private GameObject owner;

    public GameObject gameObject {
      get { return owner; }
      internal set { owner = value; }
    }

    public Transform transform {
      get { return owner.transform; }
    }

    public override string name {
      get { return owner.name; }
      set { owner.name = value; }
    }

    public T GetComponent<T>() where T : class {
      return owner.GetComponent<T>();
    }
  }

  public class Transform : Component {
    [NonSerialized] private Transform parentTransform;
    [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localScale = Vector3.one;
    public Vector3 localPosition;

    public Transform parent {
      get { return parentTransform; }
    }

    public int childCount {
      get { return children.Count; }
    }

    public Transform GetChild(int index) {
      return children[index];
    }

    /// <summary>
    /// worldPositionStays is ignored, so localPosition and localScale stay as they were, unlike
    /// Unity, which by default changes them so the world position and scale are kept.
    /// </summary>
    public void SetParent(Transform newParent, bool worldPositionStays = true) {
      List<MonoBehaviour> before = Engine.LiveIn(gameObject);
      if (parentTransform != null) {
        parentTransform.children.Remove(this);
      }
      parentTransform = newParent;
      if (newParent != null) {
        newParent.children.Add(this);
      }
      Engine.LiveChanged(gameObject, before);
    }

    /// <summary>
    /// A direct child by name, inactive ones too.
    /// </summary>
    public Transform Find(string name) {
      // A path such as "a/b" matches no child here, unlike Unity, which walks the path down the
      // hierarchy.
      return children.Find(child => child.name == name);
    }
  }

  public class RectTransform : Transform {
    public Vector2 anchorMin;
    public Vector2 anchorMax = Vector2.one;
    public Vector2 offsetMin;
    public Vector2 offsetMax;
    public Vector3 anchoredPosition3D;

    /// <summary>
    /// The size follows from the parent's rect, the anchors and the offsets; a root has the screen's.
    /// </summary>
    public Rect rect {
      get {
        RectTransform parentRect = parent as RectTransform;
        if (parentRect == null) {
          return new Rect(0, 0, Engine.screenWidth, Engine.screenHeight);
        }
        Rect p = parentRect.rect;
        // x and y are always 0 here, while Unity places the rect relative to the pivot.
        return new Rect(0, 0,
          p.width * (anchorMax.x - anchorMin.x) + offsetMax.x - offsetMin.x,
          p.height * (anchorMax.y - anchorMin.y) + offsetMax.y - offsetMin.y);
      }
    }
  }

  public class Behaviour : Component {
    private bool isEnabled = true;

    public bool enabled {
      get { return isEnabled; }
      set {
        if (value == isEnabled) {
          return;
        }
        isEnabled = value;
        MonoBehaviour behaviour = this as MonoBehaviour;
        if (behaviour != null && behaviour.awoken && gameObject.IsLive) {
          Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
        }
      }
    }
  }

  public class Coroutine {
  }

  public class MonoBehaviour : Behaviour {
    [NonSerialized] internal bool awoken;
    [NonSerialized] internal bool started;

    /// <summary>
    /// Runs to the first yield now and one step a frame after that.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine) {
      // The value a step yields is ignored, and each later step waits exactly one frame, unlike
      // Unity, where a yielded WaitForSeconds or nested routine sets the wait.
      if (routine.MoveNext()) {
        Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
      }
      return new Coroutine();
    }
  }

  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject {
      // Awake and OnEnable are not called on the new instance here, unlike Unity.
      return Activator.CreateInstance<T>();
    }
  }

  /// <summary>
  /// The host's part, not the engine's: frames, keys, the screen size, files, and unloading the scene.
  /// </summary>
  public static class Engine {
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
    internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
    internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    private static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
    private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
    internal static float screenWidth = 1280;
    internal static float screenHeight = 720;

    public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

    public static bool QuitRequested { get; internal set; }

    /// <summary>
    /// A prefab: not part of the scene, so it is neither found, woken, started nor updated.
    /// </summary>
    public static GameObject Prefab(string name, bool rect = true) {
      return new GameObject(name, rect) { prefab = true };
    }

    public static void Press(KeyCode key) {
      keysPressed.Add(key);
    }

    /// <summary>
    /// Starts what has not started, updates what was live when the frame began, steps the
    /// coroutines and carries out the destroys that are due.
    /// </summary>
    public static void Frame(float deltaTime = 0.02f) {
      Time.deltaTime = deltaTime;
      Time.time += deltaTime;
      keysDown.UnionWith(keysPressed);
      keysPressed.Clear();
      StartPending();
      foreach (MonoBehaviour behaviour in behaviours.FindAll(IsRunning)) {
        if (IsRunning(behaviour)) {
          // Only Update runs each frame, and LateUpdate and FixedUpdate are never called here,
          // unlike Unity.
          Call(behaviour, "Update");
        }
      }
      foreach (var coroutine in coroutines.ToArray()) {
        // A coroutine is dropped once its behaviour is disabled, unlike Unity, where disabling the
        // script leaves it running and only deactivating or destroying the object stops it.
        if (!IsRunning(coroutine.Key) || !coroutine.Value.MoveNext()) {
          coroutines.Remove(coroutine);
        }
      }
      foreach (var due in destroys.FindAll(d => d.Value <= Time.time)) {
        destroys.Remove(due);
        DestroyNow(due.Key);
      }
      keysDown.Clear();
    }

    public static void SetScreenSize(float width, float height) {
      screenWidth = width;
      screenHeight = height;
      foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
        if (behaviour.awoken && behaviour.gameObject.IsLive) {
          Call(behaviour, "OnRectTransformDimensionsChange");
        }
      }
    }

    /// <summary>
    /// Destroys every object of the scene, as loading another scene does.
    /// </summary>
    public static void Unload() {
      foreach (GameObject gameObject in objects.ToArray()) {
        if (gameObject.transform.parent == null) {
          DestroyNow(gameObject);
        }
      }
      destroys.Clear();
      coroutines.Clear();
      QuitRequested = false;
    }

    private static bool IsRunning(MonoBehaviour behaviour) {
      return behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.IsLive;
    }

    private static void StartPending() {
      List<MonoBehaviour> pending;
      while ((pending = behaviours.FindAll(b => b.awoken && !b.started && b.enabled && b.gameObject.IsLive)).Count > 0) {
        foreach (MonoBehaviour behaviour in pending) {
          behaviour.started = true;
          Call(behaviour, "Start");
        }
      }
    }

    internal static void Call(MonoBehaviour behaviour, string method) {
      Type type = behaviour.GetType();
      string key = type.FullName + "." + method;
      MethodInfo info;
      if (!methods.TryGetValue(key, out info)) {
        for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType) {
          info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        }
        methods[key] = info;
      }
      try {
        if (info != null) {
          info.Invoke(behaviour, null);
        }
      } catch (TargetInvocationException e) {
        // An exception from a message escapes to the host and ends the frame here, unlike Unity,
        // which logs it and goes on with the other scripts.
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
      }
    }

    internal static void Wake(MonoBehaviour behaviour) {
      if (!behaviour.awoken) {
        behaviour.awoken = true;
        Call(behaviour, "Awake");
      }
      if (behaviour.enabled && !behaviour.destroyed) {
        Call(behaviour, "OnEnable");
      }
    }

    private static IEnumerable<MonoBehaviour> Tree(GameObject gameObject) {
      foreach (Component component in gameObject.components.ToArray()) {
        if (component is MonoBehaviour behaviour) {
          yield return behaviour;
        }
      }
      foreach (Transform child in gameObject.transform.children.ToArray()) {
        foreach (MonoBehaviour behaviour in Tree(child.gameObject)) {
          yield return behaviour;
        }
      }
    }

    /// <summary>
    /// Wakes and enables, or disables, what an activation or a move switched on or off.
    /// </summary>
    internal static void LiveChanged(GameObject gameObject, List<MonoBehaviour> before) {
      foreach (MonoBehaviour behaviour in Tree(gameObject)) {
        bool wasLive = before.Contains(behaviour);
        if (!wasLive && behaviour.gameObject.IsLive) {
          Wake(behaviour);
        } else if (wasLive && !behaviour.gameObject.IsLive && behaviour.awoken && behaviour.enabled) {
          Call(behaviour, "OnDisable");
        }
      }
    }

    internal static List<MonoBehaviour> LiveIn(GameObject gameObject) {
      return new List<MonoBehaviour>(Tree(gameObject)).FindAll(behaviour => behaviour.gameObject.IsLive);
    }

    private static void DestroyNow(Object obj) {
      GameObject gameObject = obj as GameObject;
      if (obj.destroyed) {
        return;
      }
      if (gameObject == null) {
        Component component = (Component)obj;
        Finish(component);
        component.gameObject.components.Remove(component);
        return;
      }
      foreach (Transform child in gameObject.transform.children.ToArray()) {
        DestroyNow(child.gameObject);
      }
      foreach (Component component in gameObject.components) {
        Finish(component);
      }
      gameObject.destroyed = true;
      gameObject.transform.SetParent(null);
      objects.Remove(gameObject);
    }

    private static void Finish(Component component) {
      MonoBehaviour behaviour = component as MonoBehaviour;
      if (behaviour != null && behaviour.awoken) {
        if (behaviour.enabled && behaviour.gameObject.IsLive) {
          Call(behaviour, "OnDisable");
        }
        Call(behaviour, "OnDestroy");
      }
      component.destroyed = true;
      behaviours.Remove(behaviour);
    }

    /// <summary>
    /// Copies the hierarchy as the engine does: the engine's own components whole, a script's public
    /// and [SerializeField] fields, with references into the copied hierarchy pointing at the copy.
    /// </summary>
    internal static GameObject Clone(GameObject original) {
      var map = new Dictionary<Object, Object>();
      GameObject clone = CloneTree(original, map);
      clone.name = original.name + "(Clone)";
      foreach (var pair in map) {
        if (pair.Key is Component) {
          CopyFields(pair.Key, pair.Value, map);
        }
      }
      LiveChanged(clone, new List<MonoBehaviour>());
      return clone;
    }

    private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map) {
      GameObject clone = new GameObject(original.name, original.transform is RectTransform);
      clone.active = original.active;
      map[original] = clone;
      map[original.transform] = clone.transform;
      foreach (Component component in original.components) {
        if (component != original.transform) {
          Component copy = (Component)Activator.CreateInstance(component.GetType());
          clone.Attach(copy);
          map[component] = copy;
        }
      }
      foreach (Transform child in original.transform.children) {
        CloneTree(child.gameObject, map).transform.SetParent(clone.transform);
      }
      return clone;
    }

    private static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
      for (Type type = from.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType) {
        bool engineType = type.Assembly == typeof(Engine).Assembly;
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          bool serialized = engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
          if (serialized && !field.IsDefined(typeof(NonSerializedAttribute), false) && (engineType || !typeof(Delegate).IsAssignableFrom(field.FieldType))) {
            field.SetValue(to, CopyValue(field.GetValue(from), map));
          }
        }
      }
    }

    private static object CopyValue(object value, Dictionary<Object, Object> map) {
      if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum) {
        return value;
      }
      Object obj = value as Object;
      if ((object)obj != null) {
        Object copy;
        return map.TryGetValue(obj, out copy) ? copy : obj;
      }
      Type type = value.GetType();
      Array array = value as Array;
      if (array != null) {
        Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
        for (int i = 0; i < array.Length; i++) {
          copy.SetValue(CopyValue(array.GetValue(i), map), i);
        }
        return copy;
      }
      IList list = value as IList;
      if (list != null) {
        IList copy = (IList)Activator.CreateInstance(type);
        foreach (object item in list) {
          copy.Add(CopyValue(item, map));
        }
        return copy;
      }
      if (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Engine).Assembly) {
        object copy = Activator.CreateInstance(type);
        CopyFields(value, copy, map);
        return copy;
      }
      return value;
    }
  }

}
