/*
 * Loads the game tables once, in the constructor, by deserializing the TableData text asset from
 * Resources. It then copies the localized texts, free rewards and shop list onto fields of the
 * same names. GetLocalizeText then reads from that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableDataManager
{
    public class FreeReward
    {
        public int cooltime;
        public int type;
        public int reward;
    }

    public class ShopData
    {
        public int gold;
        public int salegold;
    }

    public class TableData
    {
        public Dictionary<int, string> m_LocalizeText;
        public List<FreeReward> m_FreeRewardlist;
        public List<ShopData> m_ShopList;
    }

    public Dictionary<int, string> m_LocalizeText;
    public List<FreeReward> m_FreeRewardlist;
    public List<ShopData> m_ShopList;

    public TableDataManager()
    {
        TableData data = DataManager.Deserialize<TableData>(Resources.Load<TextAsset>("TableData").text);
        m_LocalizeText = data.m_LocalizeText;
        m_FreeRewardlist = data.m_FreeRewardlist;
        m_ShopList = data.m_ShopList;
    }

    public string GetLocalizeText(int id)
    {
        // An id missing from the table throws KeyNotFoundException rather than returning null.
        return m_LocalizeText[id];
    }
}
