/*
 * BuyResult passes the packagegold entry at the given index to WorldMapUI.GoldSetting; an index
 * outside the list throws.
 */
using System.Collections.Generic;

public class SpecialItemPop : Parent_Pop
{
    public List<int> packagegold;

    public void BuyResult(int index)
    {
        WorldMapUI.instance.GoldSetting(packagegold[index]);
    }
}
