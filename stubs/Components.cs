// Stand-in for the Unity engine: values, input, time, preferences, built-in components, UI, mixer and scene loading; each keeps what is set on it, with no rendering, sound or gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

        public static implicit operator Color(Vector4 v) => new(v.x, v.y, v.z, v.w);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Touch
    {
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts one sixtieth of a second times timeScale here, unlike Unity, where
        /// deltaTime follows the measured frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonDown, buttonUp;

        /// <summary>
        /// The button number is ignored here, unlike Unity, which reports the left, right and
        /// middle buttons separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => buttonDown;

        public static bool GetMouseButtonUp(int button) => buttonUp;
    }

    public static class PlayerPrefs
    {
        public static Dictionary<string, float> values = new();

        public static int GetInt(string key) => (int)GetFloat(key);

        public static float GetFloat(string key) => values.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first object with a Camera, active or not and whatever its tag, unlike Unity,
        /// which looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3((position.x - 270) / 96, (position.y - 480) / 96, position.z);
    }

    public class Material : Object
    {
        public Color color = new(1, 1, 1);

        public override string ToString() => color.ToString();
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Behaviour
    {
        Material own;
        public Material material => own ??= new();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public Vector3 start, end;

        public void SetPosition(int index, Vector3 position)
        {
            if (index == 0) start = position;
            else end = position;
        }
    }

    public class Animator : Behaviour
    {
        public string state;
        public Dictionary<string, bool> values = new();

        public void Play(string stateName) => state = stateName;

        public void SetBool(string name, bool value) => values[name] = value;

        public void SetTrigger(string name) => values[name] = true;
    }

    public class AudioSource : Behaviour
    {
        public bool played;

        public void Play() => played = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity = new(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
    }

    public class DistanceJoint2D : Behaviour
    {
        public float distance;
        Vector2 anchor;

        public Vector2 connectedAnchor
        {
            get => anchor;
            set
            {
                anchor = value;
                distance = Vector2.Distance(transform.position, value);
            }
        }

        internal void Pull()
        {
            Vector3 p = transform.position;
            float d = Vector2.Distance(p, anchor);
            if (d > distance) transform.position = new(anchor.x + (p.x - anchor.x) * distance / d, anchor.y + (p.y - anchor.y) * distance / d, p.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public float radius;
        public bool isTrigger;

        internal bool Touches(Collider2D other) => other != this && (isTrigger || other.isTrigger) && (GetComponent<Rigidbody2D>() ?? other.GetComponent<Rigidbody2D>()) != null
            && Vector2.Distance(transform.position, other.transform.position) < radius + other.radius;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = new(1, 1, 1);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }

    public class Slider : Behaviour
    {
        float current;
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            // No minimum or maximum applies here, unlike Unity's Slider, which clamps to its range
            // (0 to 1 by default); a value of -20 is kept as set.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged(value);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public Dictionary<string, float> values = new();

        public void SetFloat(string name, float value) => values[name] = value;

        public override string ToString() => string.Join(" ", values);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadSceneAsync(string sceneName) => Engine.next = sceneName;
    }
}
