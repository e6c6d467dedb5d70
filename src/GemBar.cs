/*
 * Shows the gem count in a UI text. While enabled, it listens for UPDATE_DIAMOND messages and
 * either counts the number up or down by tween or sets it at once. mOldGemNum holds the last
 * target value, which is where the next tween starts.
 */
using System;
using CoffeeBean;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GemBar : MonoBehaviour, IMsgReceiver
{
    public Text gemNumText;
    public Button gemBtn;

    Sequence mGemNumSequence;
    int mOldGemNum;

    void Start()
    {
        mGemNumSequence = DOTween.Sequence();
        // Auto-kill is off, so the sequence survives completion and later updates can append to
        // it.
        mGemNumSequence.SetAutoKill(false);

        gemBtn.onClick.AddListener(OnClickGem);

        mOldGemNum = SnakeInfoManager.Instance.GemNum;
        UpdateView();
    }

    void OnDestroy()
    {
        mGemNumSequence.Kill(false);
    }

    void OnEnable()
    {
        CMsgDispatcher.AddMessageHandler(this, ECustomMessageType.UPDATE_DIAMOND, UpdateGem);
    }

    void OnDisable()
    {
        CMsgDispatcher.RemoveMessageHandler(this, ECustomMessageType.UPDATE_DIAMOND);
    }

    void UpdateGem(params object[] param)
    {
        int newGemNum = SnakeInfoManager.Instance.GemNum;
        bool useAni = false;
        // No arguments uses the manager's value; one gives an int count; two add a bool that turns
        // animation on. Any other count uses the manager's value without animation.
        if (param.Length == 1)
        {
            newGemNum = (int)param[0];
        }
        else if (param.Length == 2)
        {
            newGemNum = (int)param[0];
            useAni = (bool)param[1];
        }

        if (useAni)
        {
            // Flooring makes 10→25 over 0.4 seconds show whole numbers 10, 11 … 25.
            mGemNumSequence.Append(DOTween.To(x => { double floorValue = Math.Floor(x); gemNumText.text = floorValue + ""; }, mOldGemNum, newGemNum, 0.4f));
            mOldGemNum = newGemNum;
        }
        else
        {
            mOldGemNum = newGemNum;
            // The queued tweens are killed so they cannot later overwrite the value that was set
            // directly.
            mGemNumSequence.Kill(false);
            mGemNumSequence = DOTween.Sequence();
            mGemNumSequence.SetAutoKill(false);
            UpdateView();
        }
    }

    void UpdateView()
    {
        gemNumText.text = mOldGemNum.ToString();
    }

    void OnClickGem()
    {

    }
}
