/*
 * Static helpers for countdowns: reading the local clock time, measuring the whole seconds between
 * two DateTimes, and formatting a seconds count as a short text such as "1h 02m 05s".
 */
using System;

public class ZTimeManager
{
    public static DateTime GetCurrentRealTime()
    {
        return DateTime.Now;
    }
    public static long CaculateTime(DateTime oldTime, DateTime newTime)
    {
        TimeSpan ts = newTime - oldTime;
        // Milliseconds are dropped. For example, 1 day 2 h 3 min 4 s gives 93784.
        long result = ts.Days * 24 * 60 * 60 + ts.Hours * 60 * 60 + ts.Minutes * 60 + ts.Seconds;
        // The sign is removed, so the order of the two arguments does not matter.
        if (result >= 0)
        {
            return result;
        }
        else
        {
            return -result;
        }
    }
    public static string ShowTime(long remainingTime)
    {
        string strTime = string.Empty;
        // Values under 60, negatives included, print as plain seconds.
        if (remainingTime < 60)
        {
            //hien thi giay
            strTime = remainingTime.ToString() + " s";
        }
        else if (remainingTime >= 60 && remainingTime < 3600)
        {
            //hien thi phut
            long minutes = remainingTime / 60;
            // 125 gives 2 and 5, which prints as 2m 05s.
            long seconds = remainingTime - minutes * 60;
            if (seconds >= 10)
            {
                strTime = minutes.ToString() + "m " + seconds.ToString() + "s";
            }
            else
            {
                strTime = minutes.ToString() + "m 0" + seconds.ToString() + "s";
            }
        }
        else if (remainingTime >= 3600 && remainingTime < 86400)
        {
            //hien thi gio
            long hours = remainingTime / 3600;
            // 3725 gives 1 h, 2 min and 5 s, which prints as 1h 02m 05s.
            long minutes = (remainingTime - hours * 3600) / 60;
            long seconds = remainingTime - hours * 3600 - minutes * 60;
            // With zero minutes the minutes part is left out, so 3605 prints as 1h 05s.
            if (minutes == 0)
            {
                if (seconds >= 10)
                {
                    strTime = hours.ToString() + "h " + seconds.ToString() + "s";
                }
                else
                {
                    strTime = hours.ToString() + "h 0" + seconds.ToString() + "s";
                }
            }
            else if (minutes < 10)
            {
                if (seconds >= 10)
                {
                    strTime = hours.ToString() + "h 0" + minutes.ToString() + "m " + seconds.ToString() + "s";
                }
                else
                {
                    strTime = hours.ToString() + "h 0" + minutes.ToString() + "m 0" + seconds.ToString() + "s";
                }
            }
            else
            {
                if (seconds >= 10)
                {
                    strTime = hours.ToString() + "h " + minutes.ToString() + "m " + seconds.ToString() + "s";
                }
                else
                {
                    strTime = hours.ToString() + "h " + minutes.ToString() + "m 0" + seconds.ToString() + "s";
                }
            }

        }
        // For 86400 or more, no branch matches and the empty string is returned.
        return strTime;
    }
}
