/*
 * Tracks idle gold production from one start moment kept two ways. A server timestamp decides
 * payouts, and a local Unix-seconds timestamp drives the displayed progress. Both are saved in
 * PlayerPrefs as strings, and zero means production hasn't started. InitServerTime and a
 * successful TakeGold both fetch server time over HTTP and reset both starts together, so both
 * clocks count from the same moment. Gold is paid per whole interval of the level's time, with
 * accumulation capped at maxtime seconds.
 */
using System;
using CoffeeBean;
using LitJson;
using UnityEngine;

public class HangUpData
{
    public int id;
    public string name;
    /// <summary>
    /// 产金间隔，单位：秒
    /// </summary>
    public int time;
    /// <summary>
    /// 产金数量，单位：金币
    /// </summary>
    public int gold;
    /// <summary>
    /// 产金上限，单位：秒
    /// </summary>
    public int maxtime;
}

public class HangUpInfoManager : CSingleton<HangUpInfoManager>, IMsgSender
{
    private HangUpData[] _hangUpDatas;
    private long _hangUpStartServerTime;
    private long _hangUpStartLocalTime;
    /// <summary>
    /// Nothing in this class changes it, so every lookup uses the first table row.
    /// </summary>
    private int _hangUpLevel = 1;

    const string HANG_UP_TIME_OF_SERVER = "HANG_UP_TIME_OF_SERVER";
    const string HANG_UP_TIME_OF_LOCAL = "HANG_UP_TIME_OF_LOCAL";

    protected override void LazyInit()
    {
        _hangUpDatas = ExcelData.ReadCSV<HangUpData>("CSV/Hang_up");
        ReadHangUpTimeOfServer();
        ReadHangUpTimeOfLocal();
    }

    private HangUpData GetHangUpData(int grade)
    {
        if (grade > 0 && grade <= _hangUpDatas.Length)
        {
            return _hangUpDatas[grade - 1];
        }

        Debug.LogError("not found HangUpData with grade=" + grade);
        return null;
    }

    public HangUpData GetHangUpData()
    {
        return GetHangUpData(_hangUpLevel);
    }

    /// <summary>
    /// Writes through to MoneyController and broadcasts UPDATE_GOLD with the new total so listeners
    /// refresh.
    /// </summary>
    public int GoldNum
    {
        get => MoneyController.AllGold;
        set
        {
            MoneyController.AllGold = value;
            CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATE_GOLD,
                MoneyController.AllGold, true);
        }
    }

    /// <summary>
    /// 读取服务器开始计算时间戳
    /// </summary>
    private void ReadHangUpTimeOfServer()
    {
        string result = PlayerPrefs.GetString(HANG_UP_TIME_OF_SERVER);
        if (result != null && result.Length > 0)
        {
            _hangUpStartServerTime = long.Parse(result);
        }
        else
        {
            // Zero marks production as not started; IsShowHangUp tests for it.
            _hangUpStartServerTime = 0;
        }
    }

    private void SaveHangUpTimeOfServer()
    {
        PlayerPrefs.SetString(HANG_UP_TIME_OF_SERVER, _hangUpStartServerTime.ToString());
    }

    /// <summary>
    /// 读取本地开始计算时间戳
    /// </summary>
    private void ReadHangUpTimeOfLocal()
    {
        string result = PlayerPrefs.GetString(HANG_UP_TIME_OF_LOCAL);
        if (result != null && result.Length > 0)
        {
            _hangUpStartLocalTime = long.Parse(result);
        }
        else
        {
            _hangUpStartLocalTime = 0;
        }
    }

    private void SaveHangUpTimeOfLocal()
    {
        PlayerPrefs.SetString(HANG_UP_TIME_OF_LOCAL, _hangUpStartLocalTime.ToString());
    }

    public bool IsShowHangUp()
    {
        return _hangUpStartServerTime > 0L;
    }

    /// <summary>
    /// 获得的金币数量
    /// </summary>
    private int _jackpotGoodNum;

    public int JackpotGoodNum => _jackpotGoodNum;

    /// <summary>
    /// 奖金池的奖池满额度于当前满额度的比值，0~1
    /// </summary>
    private float _jackpotProgress;

    public float JackpotProgress => _jackpotProgress;

    public void UpdateData()
    {
        HangUpData hangUpData = GetHangUpData();
        long diffTime = GetDiffTime();
        // Capped so progress never goes past 1: maxtime 3600 with 5400 s elapsed gives 3600 and
        // progress 1.
        diffTime = Math.Min(diffTime, hangUpData.maxtime);
        _jackpotGoodNum = CalGold(diffTime);
        _jackpotProgress = diffTime / (float)hangUpData.maxtime;
    }

    public long GetDiffTime()
    {
        // Follows the device clock, while TakeGold uses server time.
        return NowTimeOfLocal() - _hangUpStartLocalTime;
    }

    public long NowTimeOfLocal()
    {
        DateTime dt = DateTime.Now;
        dt = dt.ToUniversalTime(); //转为标准时区
        // 621355968000000000 is the tick count at the Unix epoch; dividing by 10,000,000 ticks per
        // second gives Unix seconds in UTC.
        return (dt.Ticks - 621355968000000000) / 10000000;
    }

    private int CalGold(long diffTime)
    {
        HangUpData hangUpData = GetHangUpData();
        diffTime = Math.Min(diffTime, hangUpData.maxtime);
        // Only whole intervals pay, using integer division. With time 60 and gold 5, 150 s elapsed
        // gives 150/60 = 2 intervals, so 10 gold; under 60 s gives 0.
        if (diffTime - hangUpData.time >= 0)
        {
            return (int)(diffTime / hangUpData.time * hangUpData.gold);
        }

        return 0;
    }

    public void TakeGold(Action<int> successAction)
    {
        GetServerTime((serverTime) =>
        {
            // The payout is based on server elapsed time, so the device clock doesn't affect the
            // amount.
            long diffTime = serverTime - _hangUpStartServerTime;
            int gold = CalGold(diffTime);
            if (gold > 0)
            {
                // Resetting both starts empties the pile. Any partial interval, and any time
                // beyond maxtime, is dropped.
                _hangUpStartServerTime = serverTime;
                _hangUpStartLocalTime = NowTimeOfLocal();
                SaveHangUpTimeOfServer();
                SaveHangUpTimeOfLocal();


                successAction?.Invoke(gold);
            }
            else
            {
                // Shows the seconds left until the first interval: time 60 with 45 s elapsed shows
                // 15.
                BannerTips.Show($"还剩{-(diffTime - GetHangUpData().time)}秒即可领取金币");
            }
        }, () => { BannerTips.Show("领取失败，请检查网络后重试"); });
    }

    /// <summary>
    /// Posts an empty object to the time-check endpoint and reads data.time when code is 1.
    /// errorAction is passed on to the HTTP layer.
    /// </summary>
    public static void GetServerTime(Action<long> action, Action errorAction = null)
    {
        PRIBETECHttp.Instance.PostRequest("/userapp/v1.Time/checkTime", new object(), responseStr =>
        {
            JsonData responseJson = JsonMapper.ToObject(responseStr);
            int code = (int)responseJson["code"];
            if (code == 1)
            {
                long time = (long)responseJson["data"]["time"];
                action.Invoke(time);
            }
        }, errorAction, true);
    }

    /// <summary>
    /// Starts production at the fetched server time and the matching local time, saves both, then
    /// runs the callback. No error callback is passed.
    /// </summary>
    public void InitServerTime(Action action)
    {
        GetServerTime((serverTime) =>
        {
            _hangUpStartServerTime = serverTime;
            _hangUpStartLocalTime = NowTimeOfLocal();
            SaveHangUpTimeOfServer();
            SaveHangUpTimeOfLocal();
            action?.Invoke();
        });
    }
}
