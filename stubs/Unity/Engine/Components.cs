// Stand-in for the Unity engine: assets and components that only keep the values set on them
// (sprites, textures, audio, animator parameters, curves, camera, colliders, canvas group).
// Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { name = texture?.name };
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>
    /// Keeps its parameters, and the triggers that are set and not yet reset.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public readonly HashSet<string> Triggers = new HashSet<string>();

        public void SetBool(string name, bool value) => Parameters[name] = value;

        public bool GetBool(string name) => Parameters.TryGetValue(name, out var v) && (bool)v;

        public void SetInteger(string name, int value) => Parameters[name] = value;

        public int GetInteger(string name) => Parameters.TryGetValue(name, out var v) ? (int)v : 0;

        public void SetFloat(string name, float value) => Parameters[name] = value;

        public void SetTrigger(string name) => Triggers.Add(name);

        public void ResetTrigger(string name) => Triggers.Remove(name);
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Evaluated piecewise linearly between its keys and clamped at both ends.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            var sorted = keys.OrderBy(k => k.time).ToArray();
            if (time <= sorted[0].time)
            {
                return sorted[0].value;
            }
            for (int i = 1; i < sorted.Length; i++)
            {
                if (time <= sorted[i].time)
                {
                    var a = sorted[i - 1];
                    var b = sorted[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return sorted[sorted.Length - 1].value;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        public float orthographicSize { get; set; } = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class Renderer : Component
    {
        public Bounds bounds { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}
