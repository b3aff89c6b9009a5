/*
 * A plain stand-in for the Unity engine, not the engine: no frame loop, rendering or physics.
 * Positions are translations only; rotations are kept but turn nothing.
 */
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
public class SerializeField : System.Attribute { }

public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }

public enum ForceMode { Impulse }

public struct Vector3
{
    public float x, y, z;
    public static readonly Vector3 zero = new Vector3();

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

    public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Quaternion
{
    public Vector3 eulerAngles;
    public static readonly Quaternion identity = new Quaternion();
}

public static class Random
{
    private static readonly System.Random _random = new System.Random();

    public static float value { get { return (float)_random.NextDouble(); } }

    public static float Range(float min, float max) { return min + (max - min) * value; }
}

public class Object
{
    protected static readonly List<Component> _scene = new List<Component>();

    /// <summary>
    /// Only a null check here; in Unity a destroyed object also counts as false.
    /// </summary>
    public static implicit operator bool(Object obj) { return obj != null; }

    /// <summary>
    /// Copies are shallow member copies that keep the name; Unity appends (Clone) to the copy's
    /// name.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        Dictionary<Object, object> copies = new Dictionary<Object, object>();
        foreach (Component component in ((GameObject)original).GetComponentsInChildren<Component>(true))
        {
            if (component is Transform)
                copies[component.gameObject] = component.gameObject.MemberwiseClone();
            copies[component] = component.MemberwiseClone();
            _scene.Add((Component)copies[component]);
        }
        foreach (object copy in copies.Values)
            foreach (FieldInfo field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Object value = field.GetValue(copy) as Object;
                if (value && copies.ContainsKey(value))
                    field.SetValue(copy, copies[value]);
            }
        GameObject root = (GameObject)copies[original];
        root.transform.position = position;
        root.transform.localRotation = rotation;
        return root;
    }
}

public class GameObject : Object
{
    public string name;
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        activeSelf = true;
        transform = AddComponent<Transform>();
    }

    public bool activeSelf { get; private set; }

    public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        _scene.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        foreach (Component component in _scene)
            if (component.gameObject == this && component is T)
                return (T)(object)component;
        return default(T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> found = new List<T>();
        foreach (Component component in _scene)
            if (component.gameObject == this && component is T && (includeInactive || activeInHierarchy))
                found.Add((T)(object)component);
            else if (component is Transform && ((Transform)component).parent == transform)
                found.AddRange(component.gameObject.GetComponentsInChildren<T>(includeInactive));
        return found.ToArray();
    }

    public void SetActive(bool value)
    {
        bool wasActive = activeInHierarchy;
        activeSelf = value;
        if (wasActive || !activeInHierarchy)
            return;
        // A MonoBehaviour without a non-public OnEnable makes this throw here; Unity simply skips
        // it.
        foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>())
            script.GetType().GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, null);
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }

    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

    public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
}

public class MonoBehaviour : Component
{
    // Nothing schedules Invoke here, so there is nothing to cancel.
    public void CancelInvoke() { }
}

public class Transform : Component
{
    private Transform _parent;
    public Vector3 localPosition;
    public Quaternion localRotation;

    public Transform parent
    {
        get { return _parent; }
        set
        {
            Vector3 world = position;
            _parent = value;
            position = world;
        }
    }

    public Vector3 position
    {
        get { return _parent ? _parent.position + localPosition : localPosition; }
        set { localPosition = _parent ? value - _parent.position : value; }
    }

    public Vector3 eulerAngles { set { localRotation.eulerAngles = value; } }

    /// <summary>
    /// Gives the direction back unchanged; Unity rotates it by the transform's rotation.
    /// </summary>
    public Vector3 TransformDirection(Vector3 direction) { return direction; }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public Vector3 angularVelocity;

    /// <summary>
    /// Mode and mass are ignored and the velocity changes at once; Unity applies an impulse as
    /// force divided by mass in the next physics step.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }

    public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity = angularVelocity + torque; }
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Does nothing here; Unity removes the live particles.
    /// </summary>
    public void Clear(bool withChildren) { }

    public void Stop(bool withChildren) { isPlaying = false; }

    public void Play(bool withChildren) { isPlaying = true; }
}
}
