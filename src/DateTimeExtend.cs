using System;
using UnityEngine;

public static class DateTimeExtend
{
    /// <summary>
    /// 获取当天是当年的第几周
    /// </summary>
    public static int WeekOfYear(this DateTime dateTime)
    {
        // Weeks are counted from DayOfYear: days 1 to 7 give week 1 and day 8 gives week 2.
        int i = (dateTime.DayOfYear - 1) / 7;
        return i + 1;
    }

    /// <summary>
    /// DateTime时间格式转换为Unix时间戳格式
    /// </summary>
    /// <param name="dateTime"> DateTime时间格式</param>
    /// <returns>Unix时间戳格式</returns>
    public static long ToUnixTimeStamp(this DateTime dateTime)
    {
        // The epoch is converted with the current time zone, so a local dateTime gives a standard
        // timestamp; fractional seconds are truncated.
        var dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (long)(dateTime - dt).TotalSeconds;
    }

    /// <summary>
    /// Unix时间戳格式转换为DateTime时间格式
    /// </summary>
    /// <param name="unixTimeStamp">Unix时间戳格式</param>
    /// <returns>DateTime时间格式</returns>
    public static DateTime UnixTimeStamp2DateTime(this long unixTimeStamp)
    {
        // Inverse of ToUnixTimeStamp; the result is in local time.
        return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(unixTimeStamp);
    }
}
