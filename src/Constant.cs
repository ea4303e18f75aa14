/*
 * Static helpers: empty-string checks, the current Unix time, whether two second timestamps fall
 * on different local days, group names and new transaction ids.
 */
using System;

public class Constant
{
    public static bool IsNullStr(string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// Unix time, in seconds when isSecond, else in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool isSecond)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return isSecond ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }

    //两个时间戳(秒)是否在本地的不同日期
    public static bool IsDiffDate(long time1, long time2)
    {
        // Dates come from the machine's local time zone, so two times only minutes apart across
        // local midnight count as different days.
        DateTime date1 = DateTimeOffset.FromUnixTimeSeconds(time1).LocalDateTime.Date;
        DateTime date2 = DateTimeOffset.FromUnixTimeSeconds(time2).LocalDateTime.Date;
        return date1 != date2;
    }

    //玩家分组对应的渠道名
    public static string GetGroup(int group)
    {
        return "group_" + group;
    }

    public static string GetTransId()
    {
        // The N format gives 32 hex digits with no hyphens.
        return Guid.NewGuid().ToString("N");
    }
}
