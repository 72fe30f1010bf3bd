// A plain stand-in for the game engine: what src/ calls, and Engine, the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeFieldAttribute : Attribute
{
}

public enum KeyCode
{
    A,
    D
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + Times(b + Times(a, -1f), Mathf.Clamp(t, 0f, 1f));

    internal static Vector3 Times(Vector3 v, float k) => new(v.x * k, v.y * k, v.z * k);
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random
{
    private static readonly System.Random random = new();

    /// <summary>
    /// The maximum is never returned here, unlike Unity, whose float Range includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, position = position };
        foreach (Component component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        Engine.scene.Add(copy);
        return copy;
    }

    /// <summary>
    /// Removal happens at once here, while Unity destroys the object only after the current update
    /// loop.
    /// </summary>
    public static void Destroy(GameObject gameObject) => Engine.scene.Remove(gameObject);
}

public class GameObject : Object
{
    public string tag;
    public Vector3 position;
    internal readonly List<Component> components = new();

    public GameObject(string name) => this.name = name;

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// Any tag gives null when nothing carries it, unlike Unity, which throws for a tag that is not
    /// defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    public bool enabled = true;

    /// <summary>
    /// Only WaitForSeconds may be yielded here, since Resume casts every yielded value to it. Unity
    /// also accepts null and other yield instructions.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
    public bool useGravity;

    public Vector3 position { get => gameObject.position; set => gameObject.position = value; }

    public void MovePosition(Vector3 position) => this.position = position;
}

public class Collider : Component
{
}

// The host's side: the live scene and its frame loop.
public static class Engine
{
    public static readonly List<GameObject> scene = new();
    internal static KeyCode[] pressed;
    private static float time;
    private static readonly HashSet<MonoBehaviour> started = new();
    private static readonly List<(float wake, IEnumerator routine)> coroutines = new();
    private static readonly HashSet<(Collider, Collider)> touching = new();

    public static void Load(params GameObject[] objects)
    {
        scene.Clear();
        scene.AddRange(objects);
        time = 0f;
        started.Clear();
        coroutines.Clear();
        touching.Clear();
    }

    public static void Step(float deltaTime, params KeyCode[] keys)
    {
        Time.deltaTime = deltaTime;
        pressed = keys;
        MonoBehaviour[] behaviours = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();
        Array.ForEach(behaviours.Where(started.Add).ToArray(), b => Call(b, "Start"));
        // FixedUpdate runs exactly once per Step here, while Unity runs it zero or more times per
        // frame on a fixed timestep.
        Array.ForEach(behaviours, b => Call(b, "FixedUpdate"));
        foreach (Rigidbody body in scene.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
        {
            body.position += Vector3.Times(body.velocity, deltaTime);
        }
        Collider[] colliders = scene.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
        touching.RemoveWhere(pair => !Touch(pair.Item1, pair.Item2));
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                if (Touch(colliders[i], colliders[j]) && touching.Add((colliders[i], colliders[j])))
                {
                    Enter(colliders[i], colliders[j]);
                    Enter(colliders[j], colliders[i]);
                }
            }
        }
        Array.ForEach(behaviours, b => Call(b, "Update"));
        time += deltaTime;
        var ready = coroutines.Where(c => c.wake <= time).ToList();
        coroutines.RemoveAll(ready.Contains);
        ready.ForEach(c => Resume(c.routine));
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((time + ((WaitForSeconds)routine.Current).seconds, routine));
        }
    }

    // Colliders are boxes of one unit around their objects' positions.
    private static bool Touch(Collider a, Collider b)
    {
        Vector3 p = a.gameObject.position, q = b.gameObject.position;
        return Math.Abs(p.x - q.x) < 1f && Math.Abs(p.y - q.y) < 1f && Math.Abs(p.z - q.z) < 1f;
    }

    private static void Enter(Collider collider, Collider other) =>
        Array.ForEach(collider.gameObject.components.OfType<MonoBehaviour>().ToArray(), b => Call(b, "OnTriggerEnter", other));

    private static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        if (scene.Contains(behaviour.gameObject))
        {
            // Only non-public methods are found here, whereas Unity calls these messages whatever
            // their access.
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }
}
