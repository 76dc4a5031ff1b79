// Stand-in for the Unity engine: only what the scripts in src/Assets and the start call, with Unity's names and
// meaning. No rendering, audio or collision response: it prints what would be seen and heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;
    static bool Gone(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Gone(a) && Gone(b) || ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    /// <summary>
    /// Only GameObjects are queued for destruction. Destroying a component does nothing in this
    /// stub, whereas Unity removes that component from its object.
    /// </summary>
    public static void Destroy(Object obj) { if (obj is GameObject g) Host.dying.Add(g); }
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    /// <summary>
    /// The clone gets shallow copies of every component after the prefab's Transform, and no Awake
    /// runs here, whereas Unity calls Awake on an active clone's scripts at once.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var g = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
        (g.transform.position, g.transform.rotation) = (position, rotation);
        foreach (var c in original.components.Skip(1))
        {
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = g;
            g.components.Add(copy);
        }
        return g;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new();
    internal bool active = true, kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public bool activeSelf => active;
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Host.objects.Find(o => o.active && o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(o => o.active && o.tag == tag);

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// Every script is asked in turn, and nothing happens when none has the method, whereas Unity's
    /// default logs an error for a message with no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
    public static void print(object message) => Debug.Log(message);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 forward => rotation * Vector3.forward;
    public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
}

/// <summary>
/// Bodies here have no gravity, whereas Unity's Rigidbody falls by default. AddForce changes
/// velocity at once, as a force on mass 1 over a 0.02 step would. Unity applies the force in its
/// next physics step and divides it by the body's mass.
/// </summary>
public class Rigidbody : Component
{
    public Vector3 velocity;
    public void AddForce(Vector3 force) => velocity += force * 0.02f;
}

public class Collider : Component
{
    public bool enabled = true, isTrigger;
    internal virtual float Radius => 0;
    internal virtual Vector3 Half => default;
}

public class SphereCollider : Collider { public float radius = 0.5f; internal override float Radius => radius; }
public class BoxCollider : Collider { public Vector3 size = new(1, 1, 1); internal override Vector3 Half => size * 0.5f; }

public class Collision { public Collider collider; }
public class AudioClip : Object { }
public class Font : Object { }

public class Animation : Behaviour
{
    public void Play(string animation) => Debug.Log("animation: " + animation);
    public void PlayQueued(string animation) => Play(animation);
}

public class AudioSource : Behaviour
{
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("sound: " + clip.name);
}

public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new(0, 0, 0, 1);

    static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float half = angle * MathF.PI / 360, s = MathF.Sin(half);
        return new(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
    }

    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

    // upwards is the world's up, the only one the scripts pass
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        var f = forward.normalized;
        return Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new(q.x, q.y, q.z), t = Cross(u, v) * 2;
        return v + t * q.w + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
    public override string ToString() => $"({x}, {y}, {width}, {height})";
}

public class GUIStyle { public int fontSize; public Font font; public GUIStyle(string styleName) { } }

public static class GUI
{
    /// <summary>
    /// Nothing is drawn. The label and rectangle are recorded, and the call returns true in the
    /// frame of a pending click inside the rectangle, edges included.
    /// </summary>
    public static bool Button(Rect r, string text, GUIStyle style)
    {
        Host.buttons.Add(text + " " + r);
        return Host.click is (float x, float y) && x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height;
    }
}

public enum KeyCode { None, Escape, JoystickButton0, JoystickButton7, Joystick1Button1, Joystick2Button1, Joystick3Button1, Joystick4Button1 }
public enum CursorLockMode { None, Locked }

public static class Input
{
    internal static Dictionary<string, float> axes = new();
    internal static HashSet<KeyCode> keys = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
}

public static class Time { public static float time, deltaTime, timeScale = 1; }
public static class Cursor { public static CursorLockMode lockState; public static bool visible = true; }
public static class Screen { public const int width = 1280, height = 720; }
/// <summary>
/// This only sets Host.quit and the frames go on, whereas Unity ends the player.
/// </summary>
public static class Application { public static void Quit() => Host.quit = true; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

// The host's side: the engine's frames, scenes and prefabs, and the player's input.
public static class Host
{
    public static readonly List<GameObject> objects = new();
    public static readonly List<string> buttons = new();
    public static string scene;
    public static bool quit;
    internal static readonly List<GameObject> dying = new();
    internal static string next;
    internal static (float, float)? click;
    static readonly Dictionary<string, Action> scenes = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake, int frame)> routines = new();
    static HashSet<(Collider, Collider)> touching = new();
    static int frame;

    public static void Scene(string name, Action build) => scenes[name] = build;
    public static void Axis(string name, float value) => Input.axes[name] = value;
    public static void Press(KeyCode key) => Input.keys.Add(key);
    public static void Click(float x, float y) => click = (x, y);

    public static GameObject Prefab(string name)
    {
        var g = new GameObject(name);
        objects.Remove(g);
        return g;
    }

    public static void Run(float seconds)
    {
        for (int i = (int)MathF.Round(seconds / 0.02f); i > 0; i--) Step();
    }

    /// <summary>
    /// A frame runs Start, Update, coroutines and OnGUI but never Awake, FixedUpdate or LateUpdate,
    /// which Unity also calls.
    /// </summary>
    public static void Step()
    {
        frame++;
        Time.time += Time.deltaTime = 0.02f * Time.timeScale;
        foreach (var b in Live(false))
        {
            b.started = true;
            Call(b, "Start");
        }
        Physics();
        foreach (var b in Live(true)) Call(b, "Update");
        foreach (var r in routines.ToList())
            if (r.owner.gameObject.destroyed || !r.owner.gameObject.active) routines.Remove(r);
            else if (frame > r.frame && Time.time >= r.wake)
            {
                routines.Remove(r);
                Resume(r.owner, r.routine);
            }
        buttons.Clear();
        foreach (var b in Live(true)) Call(b, "OnGUI");
        for (; dying.Count > 0; dying.RemoveAt(0)) Kill(dying[0]);
        if (next != null)
        {
            objects.Where(o => !o.kept).ToList().ForEach(Kill);
            (scene, next) = (next, null);
            Debug.Log("scene: " + scene);
            if (scenes.TryGetValue(scene, out var build)) build();
            else Debug.Log("no scene is registered as " + scene + ": it is empty");
        }
        Input.keys.Clear();
        click = null;
    }

    static List<MonoBehaviour> Live(bool started) => objects.Where(o => o.active)
        .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.started == started).ToList();

    /// <summary>
    /// Trigger and collision messages go between any two enabled colliders that overlap, even when
    /// neither has a Rigidbody, which Unity requires. No Exit messages are ever sent.
    /// </summary>
    static void Physics()
    {
        var live = objects.Where(o => o.active).SelectMany(o => o.components).ToList();
        foreach (var body in live.OfType<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
        var colliders = live.OfType<Collider>().Where(c => c.enabled).ToList();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                Vector3 d = a.transform.position - b.transform.position, h = a.Half + b.Half;
                if (new Vector3(Gap(d.x, h.x), Gap(d.y, h.y), Gap(d.z, h.z)).magnitude > a.Radius + b.Radius) continue;
                now.Add((a, b));
                bool trigger = a.isTrigger || b.isTrigger;
                string message = (trigger ? "OnTrigger" : "OnCollision") + (touching.Contains((a, b)) ? "Stay" : "Enter");
                a.gameObject.SendMessage(message, trigger ? b : new Collision { collider = b });
                b.gameObject.SendMessage(message, trigger ? a : new Collision { collider = a });
            }
        touching = now;
    }

    static float Gap(float distance, float halves) => MathF.Max(0, MathF.Abs(distance) - halves);

    static void Kill(GameObject g)
    {
        if (g.destroyed) return;
        g.destroyed = true;
        g.components.ForEach(c => c.destroyed = true);
        objects.Remove(g);
        foreach (var b in g.components.OfType<MonoBehaviour>()) Call(b, "OnDestroy");
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0, frame));
    }

    internal static void Call(MonoBehaviour b, string method, object arg = null)
    {
        var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length > 0 ? new[] { arg } : null, null);
    }
}
