// Stand-in for the Unity engine's built-in components: SpriteRenderer, ParticleSystem, Animator, AudioSource. They print what they play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public bool isPlaying { get; private set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Particle " + name + " plays at " + transform.position + " in " + m_StartColor.color);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }

        public float length { get; internal set; }
    }

    public class Animator : Component
    {
        public string stateName = "Idle";
        public float length = 1f;
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Ignores layerIndex and reports the public stateName and length fields, whereas Unity
            // reports the state actually playing on that layer.
            return new AnimatorStateInfo { shortNameHash = StringToHash(stateName), length = length };
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Only logs: the hash, layer and normalizedTime are ignored and stateName stays as it
            // is, whereas Unity switches to the state with that hash.
            Debug.Log("Animator " + name + " plays " + stateName);
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public void Rebind()
        {
            m_Bools.Clear();
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            Debug.Log("Sound " + clip.name + (loop ? " (loop)" : "") + " at volume " + volume);
        }
    }
}
