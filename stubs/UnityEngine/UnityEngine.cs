// A plain stand-in for the Unity engine, which these machines lack: only what the game's code calls,
// plus Player.RunFrame, which runs one frame. It renders nothing and plays no sound.
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

#endregion

namespace UnityEngine
{
  public class Object
  {
    public virtual string name { get; set; }

    public static GameObject Instantiate(GameObject original, Transform parent) {
      // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
      return original.Copy(parent);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public T GetComponent<T>() {
      return gameObject.GetComponent<T>();
    }

    internal Component Copy() {
      return (Component)MemberwiseClone();
    }
  }

  public class GameObject : Object
  {
    private readonly List<Component> components = new List<Component>();

    public GameObject(string name) {
      this.name = name;
      transform = new Transform();
      Attach(transform);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) {
      activeSelf = value;
    }

    public T AddComponent<T>() where T : Component {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type) {
      Component component = Attach((Component)Activator.CreateInstance(type));
      if (component is MonoBehaviour behaviour) Player.Add(behaviour);
      return component;
    }

    public T GetComponent<T>() {
      return GetComponents<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>() {
      return components.OfType<T>().ToArray();
    }

    private Component Attach(Component component) {
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    internal GameObject Copy(Transform parent) {
      GameObject copy = new GameObject(name) { activeSelf = activeSelf };
      copy.transform.SetParent(parent);
      // Copied components bypass Player.Add, so a MonoBehaviour inside a prefab gets no Awake,
      // Start or Update here, unlike Unity.
      foreach (Component component in components.Skip(1)) copy.Attach(component.Copy());
      for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.Copy(copy.transform);
      return copy;
    }
  }

  public class Transform : Component
  {
    private readonly List<Transform> children = new List<Transform>();
    private Transform parent;

    public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
    public Vector3 eulerAngles { get; set; }
    public Quaternion localRotation { get { return new Quaternion { eulerAngles = eulerAngles }; } }
    public int childCount { get { return children.Count; } }

    public Transform GetChild(int index) {
      return children[index];
    }

    public void SetParent(Transform parent) {
      this.parent?.children.Remove(this);
      this.parent = parent;
      parent?.children.Add(this);
    }

    public Transform Find(string path) {
      Transform found = this;
      foreach (string part in path.Split('/')) {
        found = found?.children.FirstOrDefault(child => child.name == part);
      }
      return found;
    }
  }

  public class MonoBehaviour : Component
  {
    public void StartCoroutine(IEnumerator routine) {
      Player.Start(routine);
    }
  }

  /// <summary>
  /// Not Unity's: the player's loop. RunFrame calls Start on new behaviours, Update on all, then
  /// resumes the due coroutines in the order they were started.
  /// </summary>
  public static class Player
  {
    private class Routine
    {
      public IEnumerator body;
      public float wakeAt;
    }

    private static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
    private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    private static readonly List<Routine> routines = new List<Routine>();

    internal static void Add(MonoBehaviour behaviour) {
      fresh.Add(behaviour);
      Call(behaviour, "Awake");
    }

    internal static void Start(IEnumerator body) {
      Routine routine = new Routine { body = body };
      if (Step(routine)) routines.Add(routine);
    }

    public static void RunFrame(float deltaTime) {
      Time.deltaTime = deltaTime;
      Time.time += deltaTime;
      MonoBehaviour[] starting = fresh.ToArray();
      fresh.Clear();
      foreach (MonoBehaviour behaviour in starting) Call(behaviour, "Start");
      behaviours.AddRange(starting);
      // Update runs on every behaviour, including those on inactive objects, unlike Unity, which
      // skips them.
      foreach (MonoBehaviour behaviour in behaviours.ToArray()) Call(behaviour, "Update");
      foreach (Routine routine in routines.ToArray()) {
        if (routine.wakeAt <= Time.time && !Step(routine)) routines.Remove(routine);
      }
    }

    private static bool Step(Routine routine) {
      if (!routine.body.MoveNext()) return false;
      WaitForSeconds wait = routine.body.Current as WaitForSeconds;
      routine.wakeAt = wait == null ? 0f : Time.time + wait.seconds;
      return true;
    }

    private static void Call(MonoBehaviour behaviour, string method) {
      BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
      behaviour.GetType().GetMethod(method, flags)?.Invoke(behaviour, null);
    }
  }

  public class WaitForEndOfFrame
  {
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) {
      this.seconds = seconds;
    }
  }

  public static class Time
  {
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
  }

  public static class Screen
  {
    public static int width { get; private set; } = 1920;
    public static int height { get; private set; } = 1080;

    public static void SetResolution(int width, int height, bool fullscreen) {
      Screen.width = width;
      Screen.height = height;
    }
  }

  public static class Application
  {
    /// <summary>
    /// Points to a "save" folder beside the program, unlike Unity, which uses a per-user data
    /// folder.
    /// </summary>
    public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "save"); } }
  }

  public static class Resources
  {
    /// <summary>
    /// Loads Resources/PATH.*, or null. A GameObject comes anew from a layout, one object a line:
    /// its path under the root, its components, "off" or "fill=N".
    /// </summary>
    public static T Load<T>(string path) where T : Object {
      string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
      string name = Path.GetFileName(path);
      string file = Directory.Exists(dir)
        ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
      if (file == null) return null;
      if (typeof(T) == typeof(AudioClip)) return new AudioClip { name = name } as T;
      // Every call builds a new root object from the file, unlike Unity, which returns the same
      // loaded asset each time.
      GameObject root = new GameObject(name);
      foreach (string line in File.ReadAllLines(file)) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) continue;
        int slash = words[0].LastIndexOf('/');
        GameObject go = new GameObject(words[0].Substring(slash + 1));
        go.transform.SetParent(slash < 0 ? root.transform : root.transform.Find(words[0].Substring(0, slash)));
        foreach (string word in words.Skip(1)) {
          if (word == "off") go.SetActive(false);
          else if (word.StartsWith("fill=")) {
            go.GetComponent<UI.Image>().fillAmount = float.Parse(word.Substring(5), CultureInfo.InvariantCulture);
          }
          else go.AddComponent(Type.GetType("UnityEngine.UI." + word));
        }
      }
      return root as T;
    }
  }

  public class AudioClip : Object
  {
  }

  /// <summary>The speaker's stand-in: Play and Stop each write one line.</summary>
  public class AudioSource : Component
  {
    public AudioClip clip;
    public bool loop;

    public void Play() {
      Console.WriteLine("audio: play " + clip?.name + (loop ? " loop" : ""));
    }

    public void Stop() {
      Console.WriteLine("audio: stop " + clip?.name);
    }
  }

  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }
  }

  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }
  }

  public struct Quaternion
  {
    public Vector3 eulerAngles { get; set; }
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public override string ToString() {
      return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
  }

  public struct Color32
  {
    private readonly Color color;

    public Color32(byte r, byte g, byte b, byte a) {
      color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    public static implicit operator Color(Color32 c) {
      return c.color;
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    public string name;
  }

  /// <summary>The scenes belong to the rest of the game: loading one only records its name.</summary>
  public static class SceneManager
  {
    private static Scene active;

    public static void LoadScene(string sceneName) {
      // Takes effect at once and keeps every object, unlike Unity, which loads the scene on a
      // later frame and unloads the current scene's objects.
      active = new Scene { name = sceneName };
    }

    public static Scene GetActiveScene() {
      return active;
    }
  }
}
