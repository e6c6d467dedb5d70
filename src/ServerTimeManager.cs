using System;
using CoffeeBean;
using LitJson;
using UnityEngine;

/// <summary>
/// Server time from the game server's checkTime. After one answer the stamp advances with the
/// local clock; before any answer it falls back to the local clock.
/// </summary>
public class ServerTimeManager : CSingleton<ServerTimeManager>
{
    private long _serverStamp;
    private DateTime _localAtAnswer;

    public bool InitServerFlag { get; private set; }

    /// <summary>
    /// Unix seconds.
    /// </summary>
    public long CurrentStamp
    {
        get
        {
            if (!InitServerFlag)
            {
                return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            return _serverStamp + (long)(DateTime.UtcNow - _localAtAnswer).TotalSeconds;
        }
    }

    /// <summary>
    /// Local time of CurrentStamp.
    /// </summary>
    public DateTime CurrentDateTime => CurrentStamp.UnixTimeStamp2DateTime();

    /// <summary>
    /// Asks the server once; on a good answer sets the time and calls action. A failed request
    /// only logs, and action is not called.
    /// </summary>
    public void InitServerTime(Action action)
    {
        PRIBETECHttp.Instance.PostRequest("/userapp/v1.Time/checkTime", new object(), responseStr =>
        {
            JsonData responseJson = JsonMapper.ToObject(responseStr);
            if ((int)responseJson["code"] == 1)
            {
                _serverStamp = (long)responseJson["data"]["time"];
                _localAtAnswer = DateTime.UtcNow;
                InitServerFlag = true;
                action?.Invoke();
            }
            else
            {
                Debug.LogWarning("checkTime answered code " + responseJson["code"]);
            }
        }, () => { Debug.LogWarning("checkTime failed"); }, true);
    }
}
