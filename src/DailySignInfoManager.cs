/*
 * Holds the weekly sign-in rewards read from a CSV table and the per-day taken flags. The flags
 * are saved in PlayerPrefs as a JSON int array, along with the week's start timestamp and the
 * weekday the week starts on. LazyInit reads the table first, then the timestamp and flags, then
 * InitData joins them into item records; the order matters because the default flag array and the
 * records are both sized from the table. PayReward grants currency or a bug and saves the flag.
 * IsSameWeek and ResetData roll the week over, and IsTakeFinish waits for server time before
 * reporting on today.
 */
using System;
using CoffeeBean;
using LitJson;
using UnityEngine;

/// <summary>
/// One slot of the panel: its table row, plus whether it was taken this week, kept in step with
/// takeStates.
/// </summary>
public class DailySignItemData
{
    /// <summary>
    /// 从1开始第几天
    /// </summary>
    public int day;

    public DailySignData dailySignData;
    public bool take_flag;
}

public class DailySignInfoManager : CSingleton<DailySignInfoManager>
{
    private DailySignData[] _dailySignDatas;
    private DailySignItemData[] _dailySignItemDatas;
    /// <summary>
    /// Unix timestamp of the current week's start, compared with server time by IsSameWeek.
    /// </summary>
    private long flushTimeStamp;

    /// <summary>
    /// 0待领取，1已领取
    /// </summary>
    private int[] takeStates;

    const string DAILY_SIGN_FIRST_DAY_OF_WEEK = "DAILY_SIGN_FIRST_DAY_OF_WEEK";
    const string DAILY_SIGN_FLUSH_TIME_STAMP = "DAILY_SIGN_FLUSH_TIME_STAMP";
    const string DAILY_SIGN_TAKE_STATES = "DAILY_SIGN_TAKE_STATES";

    protected override void LazyInit()
    {
        _dailySignDatas = ExcelData.ReadCSV<DailySignData>("CSV/qirqiandao_lv");
        ReadFlushTimeStampData();
        ReadTakeStates();
        InitData();
    }

    public DailySignData[] GetDailySignDatas => _dailySignDatas;

    /// <summary>
    /// 从1开始第几天
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    public DailySignData GetDailySignData(int day)
    {
        // Days outside 1 to the table length log an error and return null.
        if (day > 0 && day <= _dailySignDatas.Length)
        {
            return _dailySignDatas[day - 1];
        }

        Debug.LogError("not found DailySignData with day==>" + day);
        return null;
    }

    /// <summary>
    /// 某一周开始的第一天，0~6，0：周一
    /// </summary>
    public int FirstDayOfWeek
    {
        // Set on the first read, then stored. DayOfWeek is converted to a Monday-0 value, so
        // Sunday (0) becomes (0+6)%7 = 6 and Monday (1) becomes 0. Later reads return that stored
        // weekday.
        get
        {
            if (PlayerPrefs.HasKey(DAILY_SIGN_FIRST_DAY_OF_WEEK))
            {
                return PlayerPrefs.GetInt(DAILY_SIGN_FIRST_DAY_OF_WEEK);
            }

            //从0开始第几天
            int firstDay = (Convert.ToInt32(ServerTimeManager.Instance.CurrentDateTime.DayOfWeek) + 6) % 7;
            PlayerPrefs.SetInt(DAILY_SIGN_FIRST_DAY_OF_WEEK, firstDay);
            return firstDay;
        }
    }

    /// <summary>
    /// 上次刷新时间戳
    /// </summary>
    private void ReadFlushTimeStampData()
    {
        string result = PlayerPrefs.GetString(DAILY_SIGN_FLUSH_TIME_STAMP);
        // An empty saved string means no week has started yet.
        if (result != null && result.Length > 0)
        {
            flushTimeStamp = long.Parse(result);
        }
        else
        {
            // With nothing saved, the week counts from now, and is saved so later launches count
            // from the same start.
            flushTimeStamp = ServerTimeManager.Instance.CurrentStamp;
            SaveFlushTimeStampData();
        }
    }

    /// <summary>
    /// 上次刷新时间戳
    /// </summary>
    private void SaveFlushTimeStampData()
    {
        PlayerPrefs.SetString(DAILY_SIGN_FLUSH_TIME_STAMP, flushTimeStamp.ToString());
    }

    /// <summary>
    /// 读签到状态数据
    /// </summary>
    private void ReadTakeStates()
    {
        string result = PlayerPrefs.GetString(DAILY_SIGN_TAKE_STATES);
        if (result != null && result.Length > 0)
        {
            takeStates = JsonMapper.ToObject<int[]>(result);
        }
        else
        {
            // With no saved flags there is one zero per table row, so every day starts untaken.
            takeStates = new int[_dailySignDatas.Length];
        }
    }

    private void SaveTakeStates()
    {
        PlayerPrefs.SetString(DAILY_SIGN_TAKE_STATES, JsonMapper.ToJson(takeStates));
    }

    /// <summary>
    /// 初始化每日签到数据
    /// </summary>
    private void InitData()
    {
        int len = _dailySignDatas.Length;
        _dailySignItemDatas = new DailySignItemData[len];
        for (int i = 0; i < len; i++)
        {
            DailySignItemData itemData = new DailySignItemData();
            itemData.day = i + 1;
            itemData.dailySignData = _dailySignDatas[i];
            // Only a stored 1 counts as taken.
            itemData.take_flag = takeStates[i] == 1;
            _dailySignItemDatas[i] = itemData;
        }
    }

    public DailySignItemData[] GetDailySignItemDatas => _dailySignItemDatas;

    /// <summary>
    /// Uses the same day mapping as the panel. With the week starting Monday and today Sunday (0):
    /// (0+6-0)%7+1 = 7, so index 6 is checked.
    /// </summary>
    private bool IsTodayFinish()
    {
        //返回从1开始的今天
        int day = Convert.ToInt32(ServerTimeManager.Instance.CurrentDateTime.DayOfWeek);
        int today = ((day + 6 - FirstDayOfWeek) % 7) + 1;
        return takeStates[today - 1] == 1;
    }

    /// <summary>
    /// Answers asynchronously. If server time isn't known yet, it asks ServerTimeManager to fetch
    /// it and calls itself again from the callback. Once the time is known, a finished week is
    /// cleared before today's flag is read, so a stale week reports false.
    /// </summary>
    public void IsTakeFinish(Action<bool> action)
    {
        if (ServerTimeManager.Instance.InitServerFlag)
        {
            if (!DailySignInfoManager.Instance.IsSameWeek())
            {
                DailySignInfoManager.Instance.ResetData();
            }

            action?.Invoke(IsTodayFinish());
        }
        else
        {
            ServerTimeManager.Instance.InitServerTime(()=> { IsTakeFinish(action); });
        }
    }

    /// <summary>
    /// day is 1-based and mul scales the row amount: a row of 100 gold with mul 3 adds 300. Type 3
    /// passes the bug id, 1 and mul to SnakeInfoManager. Any other type grants nothing but still
    /// marks the day taken. Both the item record and takeStates are updated; only takeStates is
    /// saved.
    /// </summary>
    public void PayReward(int day,int mul)
    {
        DailySignData dailySignData = _dailySignDatas[day - 1];
        DailySignItemData itemData = _dailySignItemDatas[day - 1];
        int num = dailySignData.num * mul;
        switch (dailySignData.type)
        {
            case 1:
                MoneyController.AllGold += num;
                break;
            case 2:
                MoneyController.AllDiamonds += num;
                break;
            case 3:
                SnakeInfoManager.Instance.TakeRewardBug(dailySignData.bugbao, 1, mul);
                break;
        }

        itemData.take_flag = true;

        takeStates[day - 1] = 1;
        SaveTakeStates();
    }

    /// <summary>
    /// Treats it as the same week when the year matches and the day-of-year gap is under 7. A week
    /// started on day 100 stays current through day 106 and ends on day 107. A start in an earlier
    /// year counts as a new week.
    /// </summary>
    public bool IsSameWeek()
    {
        DateTime flushTime = flushTimeStamp.UnixTimeStamp2DateTime();
        DateTime curTime = ServerTimeManager.Instance.CurrentDateTime;
        if (flushTime.Year == curTime.Year && curTime.DayOfYear - flushTime.DayOfYear < 7)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts a new week at the current server time, clears the flags in both arrays and saves both
    /// keys. FirstDayOfWeek is not changed, so the day mapping keeps its first weekday.
    /// </summary>
    public void ResetData()
    {
        flushTimeStamp = ServerTimeManager.Instance.CurrentStamp;
        for (int i = 0; i < takeStates.Length; i++)
        {
            takeStates[i] = 0;
            _dailySignItemDatas[i].take_flag = false;
        }

        SaveFlushTimeStampData();
        SaveTakeStates();
    }
}
