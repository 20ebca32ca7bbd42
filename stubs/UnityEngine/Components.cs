// Stand-in for the Unity engine's built-in components and assets: Collider, Camera, Light, SpriteRenderer,
// Sprite, Texture2D, AudioClip, AudioSource, ParticleSystem, AnimationCurve and CanvasGroup.
// Nothing is drawn or heard: each keeps the state that the game's scripts set and read.
using System;

namespace UnityEngine
{
    /// <summary>A trigger with a stand-in radius: two that come within the sum of their radii touch.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Unity's Collider base class has no radius; in this stub every collider carries one, as a
        /// sphere collider would.
        /// </summary>
        public float radius = 0.5f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.tag == "MainCamera") return camera;
                return null;
            }
        }

        /// <summary>A flat view 20 units wide and 11.25 high, centred on the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Unlike Unity, this ignores the camera's rotation and fieldOfView, so the viewport
            // always spans the same fixed area.
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / 20f + 0.5f, offset.y / 11.25f + 0.5f, offset.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays for its clip's length in game time; isPlaying and time follow it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        [NonSerialized] private double m_StartedAt = double.NaN;
        [NonSerialized] private double m_PausedAt = double.NaN;

        private double Played
        {
            get
            {
                if (double.IsNaN(m_StartedAt)) return double.NaN;
                return (double.IsNaN(m_PausedAt) ? Time.s_Time : m_PausedAt) - m_StartedAt;
            }
        }

        public bool isPlaying
        {
            get
            {
                double played = Played;
                return clip != null && double.IsNaN(m_PausedAt) && played >= 0 && (loop || played < clip.length);
            }
        }

        public float time
        {
            get
            {
                double played = Played;
                if (clip == null || double.IsNaN(played) || played < 0) return 0f;
                return (float)(loop ? played % clip.length : Math.Min(played, clip.length));
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (!double.IsNaN(m_PausedAt) && delay == 0f && !double.IsNaN(m_StartedAt))
                m_StartedAt += Time.s_Time - m_PausedAt;
            else
                m_StartedAt = Time.s_Time + delay;
            m_PausedAt = double.NaN;
            if (clip != null) Engine.Sounds.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Engine.Sounds.Add(oneShot.name);
        }

        public void Pause() { if (isPlaying) m_PausedAt = Time.s_Time; }

        public void Stop() { m_StartedAt = m_PausedAt = double.NaN; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private bool m_Emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// These three do nothing in this stub, unlike Unity, which starts, stops or advances the
        /// particle simulation.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Simulate(float t, bool withChildren, bool restart) { }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_Emitting; } set { m_System.m_Emitting = value; } }
        }
    }

    public class AnimationCurve { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
