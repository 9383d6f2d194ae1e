// A plain stand-in for the Unity engine, which cannot run here: only the members that the game's
// scripts and the example's host call, doing their real work without a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host's part: the scene's objects and their frames, at 60 a second.</summary>
public static class Engine
{
    public static List<GameObject> scene = new();
    static List<IEnumerator> routines = new();

    public static void NewScene()
    {
        scene.Clear();
        routines.Clear();
    }

    /// <summary>Runs one frame with these touches: Start and Update, then the coroutines.</summary>
    public static void Frame(params Touch[] touches)
    {
        Input.touches = touches;
        // Each frame lasts exactly timeScale / 60 seconds in this stub, unlike Unity, where
        // deltaTime follows the real time between frames.
        Time.deltaTime = Time.timeScale / 60f;
        Time.time += Time.deltaTime;
        foreach (GameObject o in scene.ToArray())
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                // Only the object's own activeSelf is checked and behaviours have no enabled flag,
                // unlike Unity, which also skips objects under an inactive parent and disabled
                // behaviours.
                if (o.activeSelf) b.Tick();
            }
        }
        foreach (IEnumerator r in routines.ToArray())
        {
            if (!(r.Current is WaitForSeconds w) || w.until <= Time.time) Step(r);
        }
    }

    internal static void Step(IEnumerator routine)
    {
        routines.Remove(routine);
        if (routine.MoveNext()) routines.Add(routine);
    }
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        return Copy(original, null, position, rotation.eulerAngles);
    }

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        return Copy(original, parent, parent.position + original.transform.position, original.transform.eulerAngles);
    }

    static GameObject Copy(GameObject original, Transform parent, Vector3 position, Vector3 angles)
    {
        GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.eulerAngles = angles;
        foreach (Component c in original.components)
        {
            Component clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        // The copy is always active and gets Awake at once, unlike Unity, where a copy keeps the
        // original's active state and an inactive copy gets no Awake until it is activated.
        foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>()) b.Call("Awake");
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    public bool activeSelf = true;
    public List<Component> components = new();

    /// <summary>An asset, such as a prefab, stays out of the scene: only its copies are in it.</summary>
    public GameObject(string name, bool asset = false)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        if (!asset) Engine.scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        if (Engine.scene.Contains(this)) (c as MonoBehaviour)?.Call("Awake");
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindGameObjectWithTag(string tag)
    {
        return Engine.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;
    /// <summary>
    /// Position is a plain world position and a child does not follow its parent, unlike Unity,
    /// where moving a parent moves its children.
    /// </summary>
    public Transform parent;
}

public class MonoBehaviour : Component
{
    bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);

    internal void Call(string message)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    internal void Tick()
    {
        if (!started)
        {
            started = true;
            Call("Start");
        }
        Call("Update");
    }

    public override string ToString()
    {
        return GetType().Name + string.Concat(GetType().GetFields().Where(f => f.FieldType.IsPrimitive).Select(f => " " + f.Name + "=" + f.GetValue(this)));
    }
}

public class WaitForSeconds
{
    internal float until;

    public WaitForSeconds(float seconds) => until = Time.time + seconds;
}

public static class Time
{
    public static float timeScale = 1f;
    public static float deltaTime;
    public static float time;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 up => new Vector2(0, 1);

    public static float Angle(Vector2 from, Vector2 to)
    {
        double cos = (from.x * to.x + from.y * to.y) / Math.Sqrt((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
        return double.IsNaN(cos) ? 0 : (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
    }

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public class Camera : Component
{
    public float orthographicSize;
    public int pixelWidth, pixelHeight;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    /// <summary>For an orthographic camera: the screen's pixel height spans twice its size.</summary>
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float unit = 2 * orthographicSize / pixelHeight;
        return transform.position + new Vector3((p.x - pixelWidth / 2f) * unit, (p.y - pixelHeight / 2f) * unit, p.z);
    }
}

public enum TouchPhase
{
    Began,
    Moved
}

public struct Touch
{
    public Vector2 position;
    public TouchPhase phase;
}

public static class Input
{
    internal static Touch[] touches = new Touch[0];

    public static int touchCount => touches.Length;

    public static Touch GetTouch(int index) => touches[index];
}

public class Animator : Component
{
    public Dictionary<string, int> integers = new();

    public void SetInteger(string name, int value) => integers[name] = value;

    public override string ToString() => "Animator" + string.Concat(integers.Select(p => $" {p.Key}={p.Value}"));
}

public class AudioSource : Component
{
    public AudioClip clip;
    public int plays;

    public void Play() => plays++;

    public override string ToString() => $"AudioSource {clip?.name} played {plays}";
}

public class ParticleSystem : Component
{
    public int plays;

    public void Play() => plays++;

    public override string ToString() => $"ParticleSystem played {plays}";
}

public class AudioClip : Object
{
}

public class AnimationClip : Object
{
}

public class Sprite : Object
{
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class HideInInspector : Attribute
{
}
