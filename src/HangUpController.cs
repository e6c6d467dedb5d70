/*
 * Shows the idle gold pile: fill progress, the gold waiting, and a cooldown animation paced to one
 * production interval. If idle timing has never started, fetching server time starts it and then
 * draws. A coroutine redraws once per interval. Taking gold first checks local elapsed time, then
 * lets HangUpInfoManager check against server time. On success it adds the gold, restarts the
 * interval loop and plays the coin effect.
 */
using System;
using System.Collections;
using CoffeeBean;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;


public class HangUpController : MonoBehaviour
{
    public Text goldNumText;
    public Text progressText;
    public Image progressImage;
    public Button takeBtn;
    public Button takeBtn02;
    public Button frameBtn;
    public GameObject frameObj;
    public SkeletonGraphic cdSkeleton;

    void Start()
    {
        if (!HangUpInfoManager.Instance.IsShowHangUp())
        {
            // Until a start time exists the frame stays hidden; the server-time fetch records the
            // start and then draws.
            HangUpInfoManager.Instance.InitServerTime(UpdateView);
        }

        takeBtn.onClick.AddListener(OnClickTake);
        takeBtn02.onClick.AddListener(OnClickTake);
        frameBtn.onClick.AddListener(OnClickTake);

        StartCoroutine(UpdateTime());
    }

    IEnumerator UpdateTime()
    {
        while (true)
        {
            UpdateView();
            TrackEntry track = cdSkeleton.AnimationState.SetAnimation(0, "time", true);
            int time = HangUpInfoManager.Instance.GetHangUpData().time;
            // Scales the time animation so one loop lasts one production interval: a 2-second clip
            // with a 60-second interval gives TimeScale 2/60.
            cdSkeleton.AnimationState.TimeScale = track.AnimationEnd / time;
            yield return new WaitForSeconds(time);
        }
    }

    private void OnClickTake()
    {
        long diffTime = HangUpInfoManager.Instance.GetDiffTime();
        HangUpData hangUpData = HangUpInfoManager.Instance.GetHangUpData();
        // Local time is only a pre-check; TakeGold decides using server time.
        if (diffTime > hangUpData.time)
        {
            HangUpInfoManager.Instance.TakeGold(new Action<int>((gold) =>
            {
                // Restarting the loop lines the redraw and cooldown animation up with the new
                // start time. It also stops any pending YanchiGun.
                StopAllCoroutines();
                StartCoroutine(UpdateTime());
                // Setting GoldNum also sends the gold-updated message.
                HangUpInfoManager.Instance.GoldNum += gold;
                 VFXUtil.PlayStar("Canvas-UIMain/logo-Image(Clone)/hangUp/frame", "Canvas-UIMain/Gold&Diamonds(Clone)/Gold-Image/Image", 0.5f, 5f);
                 StartCoroutine(YanchiGun());
            }));
        }
        else
        {
            BannerTips.Show($"还剩{hangUpData.time - diffTime}秒即可领取金币");
        }
    }
    IEnumerator YanchiGun()
    {
        // The delay lets the coin effect arrive before the counter rolls.
        yield return new WaitForSeconds(0.8f);
        GoldDiamondShowUI._me.GunGold();
    }

    private void UpdateView()
    {
        // The frame shows only once a start time has been recorded.
        frameObj.SetActive(HangUpInfoManager.Instance.IsShowHangUp());

        if (frameObj.activeSelf)
        {
            // Recomputes the pile and progress from local elapsed time before they are read.
            HangUpInfoManager.Instance.UpdateData();

            int goodNum = HangUpInfoManager.Instance.JackpotGoodNum;
            goldNumText.text = "X" + goodNum;

            float progress = HangUpInfoManager.Instance.JackpotProgress;
            if (progress >= 1f)
            {
                progressText.text = "已满";
                progressImage.fillAmount = 1f;
            }
            else
            {
                // For example, progress 0.4567 shows 45.7%.
                progressText.text = string.Format("{0:F1}%", HangUpInfoManager.Instance.JackpotProgress * 100);
                progressImage.fillAmount = HangUpInfoManager.Instance.JackpotProgress;
            }

            // Only takeBtn is disabled when the local estimate has no gold; the other two buttons
            // stay clickable and depend on OnClickTake's checks.
            takeBtn.interactable = goodNum > 0;
            cdSkeleton.gameObject.SetActive(progress < 1f);
        }
    }
}
