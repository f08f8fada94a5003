// Stand-in for the game engine (UnityEngine): only the members the mod, the example and the other stubs call.
using System;
using System.Collections.Generic;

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

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 1E-05f ? this * (1f / magnitude) : new Vector2(0f, 0f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static Vector2 operator *(float d, Vector2 a) => a * d;

        public override string ToString() => $"({x:0.###}, {y:0.###})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public enum KeyCode
    {
        C = 99,
        Joystick1Button3 = 353
    }

    public class MonoBehaviour
    {
    }

    public static class Input
    {
        /// <summary>
        /// The keys held this frame; the game loop sets them.
        /// </summary>
        public static HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => HeldKeys.Contains(key);
    }
}
