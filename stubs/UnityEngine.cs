// Stand-in for the Unity engine: only what the scripts, the example and the tests call. No rendering,
// animation, collision detection or physics solver; the example does the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public static Vector3 right => new Vector3 { x = 1 };

    public static Vector3 operator *(float d, Vector3 a) => new Vector3 { x = d * a.x, y = d * a.y, z = d * a.z };

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3 { x = a.x + b.x, y = a.y + b.y, z = a.z + b.z };

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + Math.Clamp(t, 0, 1) * (b + -1 * a);

    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public static class Time
{
    public static float timeScale = 1;
}

// The input device's stand-in: the host sets what it reports for the coming frame.
public static class Input
{
    public static float horizontal;
    public static string[] buttonsDown = { }, buttonsUp = { };

    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

    public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);

    public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : 0;
}

public class SerializeField : Attribute
{
}

public class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent)
    {
    }
}

public class GameObject
{
    private readonly List<Component> _components = new();
    public string tag;
    public readonly Transform transform;

    /// <summary>
    /// Unity's constructor sets the object's name and leaves the tag "Untagged"; this stub stores
    /// the argument as the tag instead.
    /// </summary>
    public GameObject(string tag)
    {
        this.tag = tag;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        _components.Add(component);
        return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    // Calls the method on each component that has it, private or not, as the engine sends its messages.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component component in _components)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    /// <summary>
    /// A plain field here, unlike Unity's position property, which returns a copy; so a single
    /// coordinate can be assigned in place. Velocity below is the same.
    /// </summary>
    public Vector3 position;
}

public class Collider : Component
{
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
}

public class MeshRenderer : Component
{
    public Material material;
}

public class Material
{
    public string name;
}

public class Animator : Component
{
    private readonly Dictionary<string, int> _integers = new();

    public void SetInteger(string name, int value) => _integers[name] = value;

    public int GetInteger(string name) => _integers.GetValueOrDefault(name);
}
