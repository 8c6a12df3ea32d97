using UnityEngine;

public class dailyrewardgoldani : MonoBehaviour
{
    public WorldMapUI m_worldmap;

    public void rewardgoldaniend()
    {
        if (Popup_Manager.INSTANCE.shoppopchk)
        {
            Popup_Manager.INSTANCE.popup_list[2].GetComponent<ShopPop>().AddMyGold();
            return;
        }
        m_worldmap.AddMyGold();
    }
}
