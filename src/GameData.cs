/// <summary>
/// Holds the player's saved values and moves them to and from SecurityPlayerPrefs, one key per
/// field. AdsFreeChk is stored under addfreechk and LoginChk under Login, so these keys must stay
/// unchanged for saved data to load. Loading falls back to 0 or false for a key never saved, except
/// GamePlayFirst, which takes the playfirst argument; GameManager passes true, so a first run
/// starts with GamePlayFirst set.
/// </summary>
public class GameData
{
    public int MyGold;
    public int MyStar;
    public bool LoginChk;
    public bool AdsFreeChk;
    public bool GamePlayFirst;
    public int FreeRewardnowindex;
    public int NowMissionLevel;

    public void SaveData_PlayerPrefs()
    {
        SecurityPlayerPrefs.SetInt("MyGold", MyGold);
        SecurityPlayerPrefs.SetInt("MyStar", MyStar);
        SecurityPlayerPrefs.SetBool("Login", LoginChk);
        SecurityPlayerPrefs.SetBool("addfreechk", AdsFreeChk);
        SecurityPlayerPrefs.SetBool("GamePlayFirst", GamePlayFirst);
        SecurityPlayerPrefs.SetInt("FreeRewardnowindex", FreeRewardnowindex);
        SecurityPlayerPrefs.SetInt("NowMissionLevel", NowMissionLevel);
    }

    public void LoadData_PlayerPrefs(bool playfirst)
    {
        MyGold = SecurityPlayerPrefs.GetInt("MyGold", 0);
        MyStar = SecurityPlayerPrefs.GetInt("MyStar", 0);
        LoginChk = SecurityPlayerPrefs.GetBool("Login", false);
        AdsFreeChk = SecurityPlayerPrefs.GetBool("addfreechk", false);
        GamePlayFirst = SecurityPlayerPrefs.GetBool("GamePlayFirst", playfirst);
        FreeRewardnowindex = SecurityPlayerPrefs.GetInt("FreeRewardnowindex", 0);
        NowMissionLevel = SecurityPlayerPrefs.GetInt("NowMissionLevel", 0);
    }
}
