/*
 * The constructor sets freecoinchk while the saved FreeCoinTime tick count is still ahead of now;
 * RefreshTimer formats the time left.
 */
using System;

public class TimeManager
{
    public bool freecoinchk;
    public long m_freecointime;
    public bool supersaletimechk;

    public TimeManager()
    {
        m_freecointime = SecurityPlayerPrefs.GetLong("FreeCoinTime", 0);
        freecoinchk = m_freecointime > DateTime.Now.Ticks;
    }

    public string RefreshTimer(long endTicks, int parts)
    {
        TimeSpan left = new TimeSpan(Math.Max(endTicks - DateTime.Now.Ticks, 0));

        if (parts == 3)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
        // Any parts value but 3 gives total minutes, so 1 h 30 min 5 s shows as 90:05; past end
        // times show 00:00.
        return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }
}
