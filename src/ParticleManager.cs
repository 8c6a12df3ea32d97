/*
 * Moves the effect to a position with the given z and plays its particle systems, chosen by index
 * or all tinted with one colour. Either way it then calls BaseRestore's SetRestoreTime with
 * m_RestoreTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : BaseRestore
{
    public List<ParticleSystem> m_ListParticle;
    public float m_RestoreTime = 1.0f;

    public void Play(Vector3 pos, int index, float z)
    {
        transform.position = new Vector3(pos.x, pos.y, z);

        // Every system plays when there are fewer than two or the index is outside the list;
        // otherwise only that one plays, so index 2 of six plays only the third.
        bool all = m_ListParticle.Count < 2 || index < 0 || index >= m_ListParticle.Count;
        for (int i = 0; i < m_ListParticle.Count; i++)
        {
            if (all || i == index)
                m_ListParticle[i].Play();
            else
                m_ListParticle[i].Stop();
        }

        SetRestoreTime(m_RestoreTime);
    }

    public void Play(Vector3 pos, Color color, float z)
    {
        transform.position = new Vector3(pos.x, pos.y, z);

        for (int i = 0; i < m_ListParticle.Count; i++)
        {
            var main = m_ListParticle[i].main;
            main.startColor = color;
            m_ListParticle[i].Play();
        }

        SetRestoreTime(m_RestoreTime);
    }
}
