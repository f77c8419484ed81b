// Stands in for the Unity engine: game objects, their components and the frame that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    public string name;
    public Transform transform;

    private List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour)
        {
            PlayerLoop.behaviours.Add(behaviour);
        }
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        return components.OfType<T>().FirstOrDefault();
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }

    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>() where T : Component
    {
        return gameObject.GetComponent<T>();
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    // Whether Start has run.
    internal bool started;
}

// Position and rotation, relative to the parent or, with none, to the world. There is no scale.
public class Transform : Component
{
    public Vector3 localPosition;

    private Quaternion localRotation = Quaternion.Euler(0, 0, 0);
    private Transform parent;
    private List<Transform> children = new List<Transform>();

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
        set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
    }

    public Quaternion rotation
    {
        get { return parent == null ? localRotation : parent.rotation * localRotation; }
        set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
    }

    public int childCount { get { return children.Count; } }

    public Transform GetChild(int index)
    {
        return children[index];
    }

    // Keeps the local position and rotation: the scripts and the start pass false.
    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        parent?.children.Remove(this);
        parent = newParent;
        parent?.children.Add(this);
    }

    public Vector3 TransformDirection(Vector3 direction)
    {
        return rotation * direction;
    }

    // Turns forward toward the target, keeping up above.
    public void LookAt(Transform target)
    {
        Vector3 to = target.position - position;
        float degrees = 180 / MathF.PI;
        rotation = Quaternion.Euler(-MathF.Atan2(to.y, MathF.Sqrt(to.x * to.x + to.z * to.z)) * degrees, MathF.Atan2(to.x, to.z) * degrees, 0);
    }
}

// The engine's frame: Start once on each enabled behaviour before its first Update, then Update
// on each enabled behaviour, in the order the components were added.
public static class PlayerLoop
{
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

    // Drops every behaviour and all input, for a fresh scene.
    public static void Clear()
    {
        behaviours.Clear();
        Input.SetFrame(new Dictionary<string, float>(), new string[0]);
    }

    public static void RunFrame()
    {
        // A component added during Start or Update changes this list mid-loop and throws here;
        // Unity allows it.
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.enabled && !behaviour.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.enabled))
        {
            Call(behaviour, "Update");
        }
    }

    // The scripts' Start and Update are private: found by name, as the engine does.
    private static void Call(MonoBehaviour behaviour, string name)
    {
        MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        // An exception from Start or Update ends the frame and reaches the caller; Unity logs it
        // and goes on.
        method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
