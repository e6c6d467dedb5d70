// Stand-in for the Pangle ad SDK (ByteDance.Union): rewarded video ads served by a local stand-in ad service.
using System;
using System.Collections.Generic;
using ByteDance.Union;

namespace ByteDance.Union
{
    public enum AdOrientation { Vertical = 1, Horizontal = 2 }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }

    /// <summary>What an ad request asks for.</summary>
    public sealed class AdSlot
    {
        public string CodeId { get; private set; }
        public bool SupportDeepLink { get; private set; }
        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public string RewardName { get; private set; }
        public int RewardAmount { get; private set; }
        public string UserID { get; private set; }
        public string MediaExtra { get; private set; }
        public AdOrientation Orientation { get; private set; }

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();
            public Builder SetCodeId(string codeId) { slot.CodeId = codeId; return this; }
            public Builder SetSupportDeepLink(bool support) { slot.SupportDeepLink = support; return this; }
            public Builder SetImageAcceptedSize(int width, int height) { slot.ImageWidth = width; slot.ImageHeight = height; return this; }
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string userId) { slot.UserID = userId; return this; }
            public Builder SetMediaExtra(string extra) { slot.MediaExtra = extra; return this; }
            public Builder SetOrientation(AdOrientation orientation) { slot.Orientation = orientation; return this; }
            public AdSlot Build() => slot;
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative() => new AdNative();
        public static void RequestPermissionIfNecessary() { }
    }

    public sealed class AdNative
    {
        /// <summary>Asks the ad service for a rewarded video; the listener hears back on a later frame.</summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
            => UnityStandIn.AdService.Load(adSlot, listener);
    }

    /// <summary>A loaded rewarded video; ShowRewardVideoAd plays it through once.</summary>
    public sealed class RewardVideoAd
    {
        internal readonly AdSlot slot;
        internal IRewardAdInteractionListener interactionListener;
        internal IAppDownloadListener downloadListener;
        internal bool shown;

        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }

        /// <summary>Whether the video has been downloaded (the game sets it on OnRewardVideoCached).</summary>
        public bool IsDownloaded { get; set; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) => interactionListener = listener;
        public void SetDownloadListener(IAppDownloadListener listener) => downloadListener = listener;
        public void ShowRewardVideoAd() => UnityStandIn.AdService.Show(this);
    }

    // Ad kinds the game only declares fields of.
    public sealed class ExpressRewardVideoAd { }
    public sealed class FullScreenVideoAd { }
    public sealed class NativeAd { }
    public sealed class BUSplashAd { }
    public sealed class BUExpressSplashAd { }
    public class ExpressAd { public int handle; }

    public sealed class NativeAdManager
    {
        static readonly NativeAdManager instance = new NativeAdManager();
        public static NativeAdManager Instance() => instance;
        public void DestoryExpressAd(int handle) { }
    }
}

namespace UnityStandIn
{
    /// <summary>The stand-in ad server: every load succeeds on the next frame (loaded, then cached)
    /// unless a test set FailNextLoad; a shown ad plays through on the next frame: OnAdShow,
    /// OnVideoComplete, OnRewardVerify(true, amount, name; false once a test set UnverifiedNextShow), OnAdClose.</summary>
    public static class AdService
    {
        /// <summary>Makes the next load fail with OnError (then resets itself).</summary>
        public static bool FailNextLoad;
        /// <summary>Makes the next shown ad report its reward unverified, as when the viewer skips it (then resets itself).</summary>
        public static bool UnverifiedNextShow;
        public static int Loads, Shows;

        static readonly List<(int frame, Action action)> pending = new List<(int, Action)>();
        static int lastFrame;
        static AdService() { Engine.Frame += Tick; }

        internal static void Load(AdSlot slot, IRewardVideoAdListener listener)
        {
            Loads++;
            bool fail = FailNextLoad;
            FailNextLoad = false;
            Post(() =>
            {
                if (fail) { Call(() => listener.OnError(-1, "no ad (stand-in ad service)")); return; }
                var ad = new RewardVideoAd(slot);
                Call(() => listener.OnRewardVideoAdLoad(ad));
                Call(() => listener.OnRewardVideoCached());
            });
        }

        internal static void Show(RewardVideoAd ad)
        {
            if (ad.shown) return;
            ad.shown = true;
            Shows++;
            bool verified = !UnverifiedNextShow;
            UnverifiedNextShow = false;
            Post(() =>
            {
                var l = ad.interactionListener;
                if (l == null) return;
                Call(l.OnAdShow);
                Call(l.OnVideoComplete);
                Call(() => l.OnRewardVerify(verified, ad.slot.RewardAmount, ad.slot.RewardName));
                Call(l.OnAdClose);
            });
        }

        static void Post(Action a)
        {
            if (UnityEngine.Time.frameCount < lastFrame) { pending.Clear(); lastFrame = UnityEngine.Time.frameCount; }   // reset since
            pending.Add((UnityEngine.Time.frameCount, a));
        }

        static void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { UnityEngine.Debug.LogError(e.ToString()); }
        }

        static void Tick()
        {
            if (UnityEngine.Time.frameCount < lastFrame) pending.Clear();   // the engine was reset
            lastFrame = UnityEngine.Time.frameCount;
            var due = pending.FindAll(p => p.frame < lastFrame);
            pending.RemoveAll(p => p.frame < lastFrame);
            foreach (var p in due) p.action();
        }
    }
}
