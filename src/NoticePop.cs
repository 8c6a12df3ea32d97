/// <summary>
/// Notice popup: notice_setting puts text in lb_Notice and keeps an optional callback, which
/// MoveToBottom runs once after closing.
/// </summary>
public class NoticePop : Parent_Pop
{
    public UILabel lb_Notice;

    private System.Action m_Callback;

    public void notice_setting(string text, System.Action callback = null)
    {
        lb_Notice.text = text;
        m_Callback = callback;
    }

    public override void MoveToBottom()
    {
        base.MoveToBottom();

        System.Action callback = m_Callback;
        // The field is cleared before the call, so the callback runs at most once and may set up a
        // new notice without losing it.
        m_Callback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
