// Stand-in for the Unity engine's API (not Unity's code): values, input, time and the application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(float d, Vector2 a) => new Vector2(d * a.x, d * a.y);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum KeyCode
    {
        Escape,
        Space,
        R,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
    }

    // The host sets the keys held in each frame through Engine.Frame.
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            down = new HashSet<KeyCode>(keys.Where(key => !held.Contains(key)));
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Time
    {
        // One fixed step a frame.
        public static float deltaTime => 0.02f;
    }

    public static class Application
    {
        // The host hears Quit through this event and ends the program.
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Returns min to max - 1.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class MissingReferenceException : Exception
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
