// Stand-in for UnityEngine.Rect, Bounds, LayerMask, Keyframe and AnimationCurve (engine stand-in run headless by host/).
using System;

namespace UnityEngine
{
    /// <summary>Size only (the game reads no position).</summary>
    public struct Rect
    {
        public float width;
        public float height;

        internal Rect(float width, float height) { this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
    }

    /// <summary>Size only (the game reads no centre).</summary>
    public struct Bounds
    {
        internal Bounds(Vector3 size) { this.size = size; }

        public Vector3 size { get; }
    }

    public struct LayerMask
    {
        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };

        private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Game" };

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }

    /// <summary>Keeps nothing: the game only builds keys to hand an AnimationCurve to LineRenderer.widthCurve.</summary>
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
        }
    }

    /// <summary>Keeps nothing: nothing evaluates a curve here.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys)
        {
        }
    }
}
