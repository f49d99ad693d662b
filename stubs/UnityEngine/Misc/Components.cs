// Stand-in for UnityEngine audio, particle, light, renderer and camera components (stores only; engine stand-in run headless by host/).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { SolidColor = 2 }

    /// <summary>Stores settings; isPlaying is true from Play until Stop. No sound.</summary>
    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>Stores its main-module start colour; no particles are simulated.</summary>
    public class ParticleSystem : Component
    {
        internal MinMaxGradient m_StartColor = Color.white;
        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }

        /// <summary>A view on its ParticleSystem: setters write through to the owner, as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_PS;

            internal MainModule(ParticleSystem ps) { m_PS = ps; }

            public MinMaxGradient startColor { get => m_PS.m_StartColor; set => m_PS.m_StartColor = value; }
        }

        public MainModule main => new MainModule(this);
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();

        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f));
        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }

        /// <summary>Sets up to positionCount positions, as Unity does.</summary>
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Count; i++) m_Positions[i] = positions[i];
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
    }
}
