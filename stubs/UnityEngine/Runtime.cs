// Stands in for the Unity engine: input, time, cursor, log and the inspector's attribute.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    LeftShift
}

// Axes, buttons and keys of the current frame, as the host gives them.
public static class Input
{
    private static Dictionary<string, float> axes = new Dictionary<string, float>();
    private static HashSet<string> held = new HashSet<string>();
    private static HashSet<string> pressed = new HashSet<string>();

    // Gives the next frame its axes and the names of the buttons and keys held.
    public static void SetFrame(Dictionary<string, float> frameAxes, ICollection<string> frameHeld)
    {
        axes = frameAxes;
        pressed = new HashSet<string>(frameHeld);
        pressed.ExceptWith(held);
        held = new HashSet<string>(frameHeld);
    }

    public static float GetAxis(string axisName)
    {
        // Unset axes read 0 here; Unity throws for an axis not set up.
        return axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static bool GetButton(string buttonName)
    {
        return held.Contains(buttonName);
    }

    // True only on the first frame the button is held.
    public static bool GetButtonDown(string buttonName)
    {
        return pressed.Contains(buttonName);
    }

    public static bool GetKey(KeyCode key)
    {
        return held.Contains(key.ToString());
    }

    // The mouse wheel, given as the axis Scroll.
    public static Vector2 mouseScrollDelta { get { return new Vector2 { y = GetAxis("Scroll") }; } }
}

public static class Time
{
    /// <summary>
    /// Fixed; Unity's varies by frame.
    /// </summary>
    public static float deltaTime = 1f / 60;
}

public enum CursorLockMode
{
    Locked
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public class SerializeField : Attribute
{
}
