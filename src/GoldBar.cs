/*
 * Shows the player's gold count and keeps it current through UPDATE_GOLD messages, which it
 * receives only while enabled. Start reads the starting amount from SnakeInfoManager. Each message
 * either appends a 0.4-second count tween to a reusable sequence, or replaces the sequence and
 * sets the text at once. mOldGoldNum holds the last value shown or targeted, so the next tween
 * starts from there.
 */
using System;
using CoffeeBean;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoldBar : MonoBehaviour, IMsgReceiver
{
	public Text goldNumText;
	public Button goldBtn;
	
	private int mOldGoldNum;
	private Sequence mGoldNumSequence;
	
	
	void Start ()
	{
		mGoldNumSequence = DOTween.Sequence();
		// Auto-kill is off so the sequence is not destroyed when it completes; OnDestroy and the
		// non-animated path kill it explicitly.
		mGoldNumSequence.SetAutoKill(false);
		goldBtn.onClick.AddListener(OnClickGold);
		mOldGoldNum = CSingleton<SnakeInfoManager>.Instance.GoldNum;
		UpdateView();
	}

	void OnDestroy()
	{
		mGoldNumSequence.Kill(false);
	}

	void OnEnable()
	{
		CMsgDispatcher.AddMessageHandler(this, ECustomMessageType.UPDATE_GOLD, UpdateGold);
	}
	
	void OnDisable()
	{
		CMsgDispatcher.RemoveMessageHandler(this, ECustomMessageType.UPDATE_GOLD);
	}
	
	void UpdateGold(params object[] param)
	{
		int goldNum = CSingleton<SnakeInfoManager>.Instance.GoldNum;
		bool useAni = false;
		// No parameters uses the manager's value, one parameter is the new amount, and a second
		// one is the animation flag.
		if (param.Length==1)
		{
			goldNum = (int)param[0];
		}
		else if (param.Length == 2)
		{
			goldNum = (int)param[0];
			useAni = (bool)param[1];
		}
		
		if (useAni)
		{
			mGoldNumSequence.Append(DOTween.To((value) =>
			{
				var showValue = Math.Floor(value);
				goldNumText.text = showValue + "";
			}, mOldGoldNum, goldNum, 0.4f));
			mOldGoldNum = goldNum;
		}
		else
		{
			mOldGoldNum = goldNum;
			mGoldNumSequence.Kill(false);
			mGoldNumSequence = DOTween.Sequence();
			mGoldNumSequence.SetAutoKill(false);
			UpdateView();
		}
	}
	
	void UpdateView()
	{
		goldNumText.text = mOldGoldNum.ToString();
	}
	
	void OnClickGold()
	{
	}
}
