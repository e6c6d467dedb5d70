// Stand-in for the maker's HTTP client (PRIBETECHttp, global namespace as src names it): posts to the stand-in game server.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Posts a request to the game server; the reply (or the failure) arrives on the next frame.</summary>
public class PRIBETECHttp
{
    static PRIBETECHttp instance;
    public static PRIBETECHttp Instance => instance ??= new PRIBETECHttp();


    static readonly List<(int frame, Action action)> pending = new List<(int, Action)>();
    static int lastFrame;
    static PRIBETECHttp() { UnityStandIn.Engine.Frame += Tick; }

    /// <summary>Sends body to path. onSuccess gets the response text; onError runs when the server
    /// cannot be reached. (The last flag is passed through to the server unused.)</summary>
    public void PostRequest(string path, object body, Action<string> onSuccess, Action onError, bool flag)
    {
        string reply = UnityStandIn.GameServer.Post(path, body);
        if (Time.frameCount < lastFrame) pending.Clear();   // the engine was reset: drop what was asked before
        lastFrame = Time.frameCount;
        pending.Add((Time.frameCount, () =>
        {
            if (reply == null) onError?.Invoke();
            else onSuccess?.Invoke(reply);
        }));
    }

    static void Tick()
    {
        if (Time.frameCount < lastFrame) pending.Clear();   // the engine was reset
        lastFrame = Time.frameCount;
        var due = pending.FindAll(p => p.frame < lastFrame);
        pending.RemoveAll(p => p.frame < lastFrame);
        foreach (var p in due)
        {
            try { p.action(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }
    }
}
