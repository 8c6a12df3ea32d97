/// <summary>
/// On closing, hands out pending coupon gold once: when GameManager's m_coupongoldechk is set, it
/// clears the flag and passes m_coupongold to WorldMapUI.GoldSetting.
/// </summary>
public class OptionPop : Parent_Pop
{
    public UILabel lb_InputField;

    public override void MoveToBottom()
    {
        base.MoveToBottom();

        if (GameManager.Instance.m_coupongoldechk)
        {
            GameManager.Instance.m_coupongoldechk = false;
            WorldMapUI.instance.GoldSetting(GameManager.Instance.m_coupongold);
        }
    }
}
