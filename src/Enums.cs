/// <summary>
/// Enums shared by the scripts. PopupIndex names only some popup slots, and its values are indexes
/// into Popup_Manager.popup_list. ColorType's None is 0, so the colours run from 1.
/// </summary>
public enum LoadingType
{
    Circle,
    Icon,
}

public enum ColorType
{
    None,
    RED,
    YELLOW,
    GREEN,
    BLUE,
    PURPLE,
    ORANGE,
}

public enum ProductKind
{
    gold_1,
    gold_2,
    gold_3,
    gold_4,
    gold_5,
    gold_6,
    free_ads,
    package_1,
    package_2,
    package_3,
    package_4,
}

public enum PopupIndex
{
    Shop = 2,
    LevelFailChange = 7,
    Notice = 33,
    SpecialItem = 35,
    GameCenter = 40,
}

public enum GAMESTATE
{
    WorldMap,
    CarPort,
}
