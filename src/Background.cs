/*
 * Picks this object's background sprite each time it is enabled, from the stage part held by the
 * StageItemManager singleton. Awake caches the SpriteRenderer so OnEnable can assign a sprite from
 * m_ListBG by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Background : MonoBehaviour
{
    public List<Sprite>     m_ListBG;
    public SpriteRenderer   m_Renderer;

    void Awake()
    {
        // Replaces any renderer assigned in the inspector.
        m_Renderer = GetComponent<SpriteRenderer>();
    }
    private void OnEnable()
    {
        // Parts 0, 2 and 6 share index 2, and parts outside 0–7 fall back to index 0, so m_ListBG
        // needs at least five sprites.
        switch (StageItemManager.Instance.nowPart)
        {
            case 0:
                m_Renderer.sprite = m_ListBG[2];
                break;
            case 1:
            case 5:
                m_Renderer.sprite = m_ListBG[1];
                break;
            case 2:
            case 6:
                m_Renderer.sprite = m_ListBG[2];
                break;
            case 3:
            case 7:
                m_Renderer.sprite = m_ListBG[3];
                break;
            case 4:
                m_Renderer.sprite = m_ListBG[4];
                break;
            default:
                m_Renderer.sprite = m_ListBG[0];
                break;
        }
    }
}
