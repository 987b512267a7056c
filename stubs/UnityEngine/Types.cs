// Stand-in for the Unity engine: values, assets, time, input, scenes, log and sound, the members that src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear => new Color(0, 0, 0, 0);

        public static Color Lerp(Color from, Color to, float t) =>
            new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));

        /// <summary>
        /// This compares exactly, where Unity's Color equality allows a tiny tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;

        public static bool operator !=(Color x, Color y) => !(x == y);

        public override bool Equals(object other) => other is Color c && this == c;

        public override int GetHashCode() => (r, g, b, a).GetHashCode();

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        /// <summary>The length of the current frame in seconds, as the host gave it.</summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Alpha1 = 49, Alpha2, Alpha3, Alpha4
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public static class Application
    {
        /// <summary>Loads the scene that the host registered under this name at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.nextScene = name;

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());

        public static void LogError(object message) => Engine.Print("Error: " + message);
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float GetFloat(string property) => floats.TryGetValue(property, out var value) ? value : 0;

        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource
    {
        /// <summary>
        /// This prints the clip and the point instead of playing a sound, where Unity plays it
        /// through a temporary audio source.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Print("Sound: " + clip.name + " at " + position);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Component
    {
        public void SetTrigger(string trigger) => Engine.Print("Trigger: " + name + " " + trigger);
    }

    public class Animation : Component
    {
    }

    public class MeshCollider : Component
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class MultilineAttribute : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so nothing is added, whereas Unity adds the required component
        /// along with the behaviour.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
