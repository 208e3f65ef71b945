// Stand-in for the Unity engine: input set by the host each frame, the cursor and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, LeftShift
    }

    public enum CursorLockMode
    {
        None, Locked, Confined
    }

    public static class Input
    {
        // Axis values for this frame, set by the host; a name not in here is not set up.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // The project's input settings: the key of each button.
        public static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>();

        // Keys that went down this frame (cleared at its end), and keys held.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown { get { return keysDown.Count > 0; } }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : throw new ArgumentException("Input Axis " + axisName + " is not setup");
        }

        public static bool GetButton(string buttonName)
        {
            return keysHeld.Contains(buttons[buttonName]);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return keysDown.Contains(buttons[buttonName]);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        // Raised by Quit, for the host to end the program.
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
