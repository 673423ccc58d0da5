// Stand-in for the Unity engine, which can't run here: input, time, screen, log, gizmos and the
// components that only keep what is set on them (nothing is drawn or animated).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, A, D, G, R, S, W, Z, Space, LeftArrow, RightArrow, LeftShift, Mouse0 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        /// <summary>The keys held this frame; a key is down in the first frame it is held.</summary>
        internal static void Hold(params KeyCode[] keys)
        {
            pressed = new HashSet<KeyCode>(keys.Except(held));
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);
    }

    public static class Time
    {
        internal static int frameCount;
        public static float deltaTime => 0.02f;
        /// <summary>Seconds since the scene started, at the start of this frame.</summary>
        public static float time => frameCount * deltaTime;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>Stand-in only: the cubes drawn in the last frame.</summary>
        public static readonly List<(Vector3 center, Vector3 size, Color color)> cubes = new List<(Vector3, Vector3, Color)>();
        public static void DrawWireCube(Vector3 center, Vector3 size) => cubes.Add((center, size, color));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    /// <summary>A blank placeholder for art.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Stand-in only: the state last played.</summary>
        public string state;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
        public void Play(string stateName) => state = stateName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
