/*
 * Keeps a stack of open popup indexes. Popup_Push shows popup_list[popup_index] and pushes that
 * index. Popup_Pop hides the top one and sets popup_index to the new top, or to -1 when none is
 * open.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_Manager : MonoBehaviour
{
    public static Popup_Manager INSTANCE;

    public List<GameObject> popup_list;
    public int popup_index = -1;

    public bool shoppopchk;
    public bool addfree_popupchk;
    public bool add_displaychk;

    private List<int> m_OpenList = new List<int>();

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// popup_index must hold the popup's slot before this call.
    /// </summary>
    public void Popup_Push()
    {
        m_OpenList.Add(popup_index);
        popup_list[popup_index].SetActive(true);
    }

    public void Popup_Pop()
    {
        if (m_OpenList.Count > 0)
        {
            int top = m_OpenList[m_OpenList.Count - 1];
            m_OpenList.RemoveAt(m_OpenList.Count - 1);
            popup_list[top].SetActive(false);
        }

        popup_index = m_OpenList.Count > 0 ? m_OpenList[m_OpenList.Count - 1] : -1;
    }
}
