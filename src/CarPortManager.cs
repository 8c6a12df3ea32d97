/*
 * Car port screen script: it registers itself in the static Instance at Awake, and
 * MyFoodTruckSetting copies the player's gold from GameManager's data into the MyGold label.
 */
using UnityEngine;

public class CarPortManager : MonoBehaviour
{
    public static CarPortManager Instance;

    public UISprite SuperSaleIcon;
    public UILabel MyGold;

    void Awake()
    {
        Instance = this;
    }

    public void MyFoodTruckSetting()
    {
        MyGold.text = GameManager.Instance.m_GameData.MyGold.ToString();
    }
}
