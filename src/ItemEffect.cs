/*
 * Pooled effect that plays one of several particle systems at a board position, then sends itself
 * back to ObjectPool after a fixed delay. Each entry point first calls Reset to move the object
 * and stop all six systems, so an instance reused from the pool never carries particles over from
 * its last use. It then plays one system and schedules Restore with Invoke.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ItemEffect : MonoBehaviour
{
    public ParticleSystem touch;
    public ParticleSystem Switching_Circle;
    public ParticleSystem Switching_Shine;
    public ParticleSystem brustRing;

    public ParticleSystem Powder;
    public ParticleSystem Flash;

    public List<Material> m_ListPieceMat = new List<Material>();
    /// <summary>
    /// BrustEffect indexes this in the order ORANGE, RED, YELLOW, PURPLE, BLUE, GREEN, so it needs
    /// at least six entries set in the inspector.
    /// </summary>
    public List<Color> m_ListColor = new List<Color>();

    public void Reset(Vector3 pos)
    {
        transform.position = pos;

        touch.Stop();
        Switching_Circle.Stop();
        Switching_Shine.Stop();
        brustRing.Stop();
        Powder.Stop();
        Flash.Stop();
    }

    public void TouchEffect(GameObject target)
    {
        // Adds -1 to the target's z, whereas the burst methods set z to -1 outright.
        Reset(target.transform.position + new Vector3(0, 0, -1));

        touch.Play();
        // Invoke finds Restore by name, so renaming that method breaks the return to the pool.
        Invoke("Restore", 1f);
    }

    public void SwitchEffect(Vector3 pos)
    {
        Reset(pos + new Vector3(0, 0, -1));

        Switching_Shine.Play();
        Invoke("Restore", 1f);
    }

    public void BrustEffect(Vector3 pos, ColorType color)
    {
        Reset(new Vector3(pos.x, pos.y, -1f));

        var powderMain = Powder.main;
        // A color outside the six cases leaves startColor as it was, which for a pooled instance
        // is the color of its previous burst.
        switch (color)
        {
            case ColorType.ORANGE:
                powderMain.startColor = m_ListColor[0];
                break;
            case ColorType.RED:
                powderMain.startColor = m_ListColor[1];
                break;
            case ColorType.YELLOW:
                powderMain.startColor = m_ListColor[2];
                break;
            case ColorType.PURPLE:
                powderMain.startColor = m_ListColor[3];
                break;
            case ColorType.BLUE:
                powderMain.startColor = m_ListColor[4];
                break;
            case ColorType.GREEN:
                powderMain.startColor = m_ListColor[5];
                break;
            default:
                break;
        }

        Powder.Play();
        // The 1.5 second delay gives the powder longer than the 1 second used by the touch and
        // switch effects before the object goes back to the pool.
        Invoke("Restore", 1.5f);
    }

    public void BrustEffect_NotPiece(Vector3 pos, ColorType color)
    {
        Reset(new Vector3(pos.x, pos.y, -1f));

        var powderMain = Powder.main;
        switch (color)
        {
            case ColorType.ORANGE:
                powderMain.startColor = m_ListColor[0];
                break;
            case ColorType.RED:
                powderMain.startColor = m_ListColor[1];
                break;
            case ColorType.YELLOW:
                powderMain.startColor = m_ListColor[2];
                break;
            case ColorType.PURPLE:
                powderMain.startColor = m_ListColor[3];
                break;
            case ColorType.BLUE:
                powderMain.startColor = m_ListColor[4];
                break;
            case ColorType.GREEN:
                powderMain.startColor = m_ListColor[5];
                break;
            default:
                break;
        }

        Powder.Play();
        Invoke("Restore", 1.5f);
    }


    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
