/*
 * Plays sounds through one AudioSource made on a new GameObject at the first call; each call loads
 * the named Resources clip and replaces whatever was playing.
 */
using UnityEngine;

public class SoundManager
{
    private AudioSource m_Source;

    public void PlayEffect(string name, bool loop, float volume)
    {
        if (m_Source == null)
        {
            m_Source = new GameObject("SoundManager").AddComponent<AudioSource>();
        }

        m_Source.clip = Resources.Load<AudioClip>(name);
        m_Source.loop = loop;
        m_Source.volume = volume;
        m_Source.Play();
    }
}
