/*
 * Called when the reward gold effect ends, it starts the count-up in the open shop popup or on the
 * world map.
 */
using UnityEngine;

public class dailyrewardgoldani : MonoBehaviour
{
    public WorldMapUI m_worldmap;

    public void rewardgoldaniend()
    {
        if (Popup_Manager.INSTANCE.shoppopchk)
        {
            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().AddMyGold();
            return;
        }
        m_worldmap.AddMyGold();
    }
}
