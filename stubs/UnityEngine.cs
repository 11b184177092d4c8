// A stand-in for the Unity engine, which these machines don't have: only the members that src/, the
// example and the tests call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    bool destroyed;
    internal virtual bool Gone => destroyed;

    static bool IsNull(Object o) => (object)o == null || o.Gone;

    // A destroyed object compares equal to null, as in the engine.
    public static bool operator ==(Object a, Object b) => IsNull(a) && IsNull(b) || ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => this == other as Object;
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Unity clones the original with its components and children, but this stub makes a bare
    /// object that only takes the name with "(Clone)" added.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var copy = new GameObject(original.name + "(Clone)");
        copy.transform.SetParent(parent);
        return copy;
    }

    // A destroyed GameObject leaves its parent, and its components and children count as destroyed too.
    public static void Destroy(Object obj)
    {
        // This takes effect at once here, whereas Unity destroys the object only after the current
        // update loop.
        obj.destroyed = true;
        (obj as GameObject)?.transform.SetParent(null);
    }
}

public sealed class GameObject : Object
{
    readonly List<Component> components = new List<Component>();
    public string name;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    internal override bool Gone => base.Gone || transform.parent?.Gone == true;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    // How the host calls Start, Update and FixedUpdate, public or private, on each component.
    public void SendMessage(string methodName)
    {
        // When no component has the method, nothing happens here, whereas Unity by default logs an
        // error for a message with no receiver.
        foreach (var component in components.ToArray())
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal override bool Gone => base.Gone || gameObject.Gone;
}

public class MonoBehaviour : Component { }

public class ScriptableObject : Object { }

public sealed class Transform : Component
{
    readonly List<Transform> children = new List<Transform>();
    public Vector3 position;
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent { get; private set; }
    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    // Both in self space: along and about the transform's own axes.
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 one => new Vector2(1, 1);
}

public struct Vector2Int
{
    public int x, y;
    public Vector2Int(int x, int y) => (this.x, this.y) = (x, y);
    public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public Vector3 normalized => this * (x == 0 && y == 0 && z == 0 ? 0 : 1 / MathF.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float degrees, Vector3 axis)
    {
        var v = axis.normalized * MathF.Sin(degrees * MathF.PI / 360);
        return new Quaternion(v.x, v.y, v.z, MathF.Cos(degrees * MathF.PI / 360));
    }

    // Applied z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
        return new Vector3(p.x, p.y, p.z);
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    // max is left out.
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    /// <summary>
    /// The step is fixed in this stub, whereas Unity sets deltaTime anew for each frame.
    /// </summary>
    public static float deltaTime = 0.02f;
}

// The input of the current frame, as the host sets it.
public static class Input
{
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    /// <summary>
    /// This returns the same value as GetAxis here, whereas in Unity GetAxisRaw leaves out the
    /// smoothing that GetAxis applies.
    /// </summary>
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
}

public enum KeyCode { R }

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
    public int order;
}
