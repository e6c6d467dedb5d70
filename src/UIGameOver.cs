/*
 * Handles the player's death. The first death of a run opens a timed revival offer. When the offer
 * runs out, or on any later death, a death effect plays and the settlement screen credits the
 * run's rewards. imdead blocks repeated death calls until a revival or reset clears it.
 * ResurrectedrOne counts revivals, so only a run with none gets the offer. Revival, the tripled
 * reward and the return to the start screen all reset shared state in eventhings and GamepLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour
{
	public GameObject gameOverUI;                 //调时复活Ui
	public GameObject settlementUI;             //结算Ui
	public GameObject stateUI;             //状态Ui
	public Button tili_Button;           //体力按钮
	private readonly int resCoinCount = 200;         //续关所需金币
	int resCoinNow;        //当前续关所需金币
	public Button GuangGO_X3_button;              //结算广告倍率3按钮

	public Text timeDeadCountdown;          //调时复活倒数文字
	public Text topkill_text;              //最高击杀文字
	public Text nowkill_text;              //当前击杀文字
	public Button endGame_button;               //结束游戏按钮
													 //金币和钻石
	public Text levelcoin1;
	public Text zuanshi_text_JS;
	public int GetDiamonds;
	public static UIGameOver _UIGameOver;
	int countDownTime;//调时复活CD计数器
	internal bool imdead;//不是死亡状态 防止重复调用死亡动作
	internal int ResurrectedrOne;//调时复活次数
	public GameObject noTili_image;
	public GameObject noCoin_image;
	public Text GameCoin;
	public Text GameDiamonds;

	public GameObject gameoverBoomSpine;
	/// <summary>
	/// A second instance destroys only its own component, and the first one stays in _UIGameOver.
	/// </summary>
	void Awake()
	{
		countDownTime = ZalviniaSystem.deadTimeToTesurrection;
		if (_UIGameOver == null)
		{
			_UIGameOver = this;
		}
		else
		{
			Destroy(this);
		}
		tili_Button.onClick.AddListener(Jixugame_GGFUHUO);
		GuangGO_X3_button.onClick.AddListener(Jixugame_GGX3);
		endGame_button.onClick.AddListener(BlackButton);
		gameOverUI.SetActive(false);
		settlementUI.SetActive(false);
	}


	public void UiGameOver()
	{
		// Only the first call per death gets past this guard. With no revival used yet, the
		// player's collider is turned off and the offer is shown. Otherwise the call goes straight
		// to the death effect and settlement.
		if (imdead == false)
		{
			imdead = true;
			if (ResurrectedrOne == 0)
			{
				PlayerHP._playerHP.gameObject.GetComponent<CircleCollider2D>().enabled = false;
				gameOverUI.SetActive(true);
				countDownTime = ZalviniaSystem.deadTimeToTesurrection;
				timeDeadCountdown.text = (countDownTime).ToString() + "s";
				Time.timeScale = 0.01f;
				// This only runs when ResurrectedrOne is 0, so the price is 200 + 200 * 0 / 2 =
				// 200 coins.
				resCoinNow = resCoinCount + resCoinCount * ResurrectedrOne / 2;
				StartCoroutine(DeadCountdown());
				noTili_image.SetActive(false);
				noCoin_image.SetActive(false);
			}
			else
			{
				StartCoroutine(ShockWaveSpine());
			}
		}
	}

	/// <summary>
	/// Counts down one step per pass and then restarts itself. The 0.01 s wait is in scaled time,
	/// so at a time scale of 0.01 it lasts about one real second. A start of 5 shows 5s, 4s and so
	/// on down to 0s, then restores normal speed and moves on.
	/// </summary>
	IEnumerator DeadCountdown()
	{
		countDownTime--;
		yield return new WaitForSeconds(0.01f);
		timeDeadCountdown.text = (countDownTime).ToString() + "s";
		if (countDownTime <= 0)
		{
			countDownTime = 0;                       //首次调时复活时间结束转到结算UI
			gameOverUI.SetActive(false);
			Time.timeScale = 1;
			StartCoroutine(ShockWaveSpine());
		}
		else
		{
			StartCoroutine(DeadCountdown());
		}
	}

	/// <summary>
	/// The effect is parented under AllotherS so that DestroyAllCloneS removes it later. The heroes
	/// are destroyed and the player hidden at once, and settlement opens 1.7 s of scaled time
	/// later.
	/// </summary>
	IEnumerator ShockWaveSpine()
	{
		Instantiate(gameoverBoomSpine, eventhings.playercq.transform.position, Quaternion.identity, eventhings.AllotherS_GameObject.transform);
		GamepLevel._gamepLevel.StopAllCoroutines();
		eventhings.PlayerAllSpeed = 0;
		for (int i = eventhings.AllHeroS_GameObject.transform.childCount, j = 0; j < i; j++)
		{
			Destroy(eventhings.AllHeroS_GameObject.transform.GetChild(j).gameObject);
		}
		eventhings.heroTranS.Clear();
		eventhings.playercq.GetComponent<SpriteRenderer>().color = Color.clear;
		yield return new WaitForSeconds(1.7f);
		GoTosettlementUI();
	}

	/// <summary>
	/// The totals are displayed before this run's coins and diamonds are added, and the best kill
	/// is shown before it is updated.
	/// </summary>
	public void GoTosettlementUI()
	{
		float coinShare = 0.1f;
		GameCoin.text = ZalviniaSystem.ShortFormat(PlayerPrefs.GetInt("金币"));
		GameDiamonds.text = ZalviniaSystem.ShortFormat(PlayerPrefs.GetInt("钻石"));
		// Only a tenth of the run's coins is paid: 357 coins give (int)35.7 = 35.
		levelcoin1.text = ((int)(eventhings.playerCoins * coinShare)).ToString();//击杀金币*10%
		settlementUI.SetActive(true);                           //结算UI显示
		topkill_text.text = (PlayerPrefs.GetInt("击杀")).ToString();      //获取最高击杀
		nowkill_text.text = eventhings.playerkill.ToString();              //获取当前击杀
		GetDiamonds = GamepLevel._gamepLevel.councilDiamonds;
		zuanshi_text_JS.text = (GetDiamonds).ToString();
		PlayerPrefs.SetInt("钻石", PlayerPrefs.GetInt("钻石") + GetDiamonds);//结算获得的钻石加入总钻石
		PlayerPrefs.SetInt("金币", (int)(eventhings.playerCoins * coinShare) + PlayerPrefs.GetInt("金币"));
		if (Application.platform == RuntimePlatform.Android)
		{
			Umeng.Analytics.Event("HB_2001", eventhings.playerkill.ToString());
		}
		if (eventhings.playerkill > PlayerPrefs.GetInt("击杀"))
		{
			PlayerPrefs.SetInt("击杀", eventhings.playerkill);
			if (Application.platform == RuntimePlatform.Android)
			{
				Umeng.Analytics.Event("HB_2002", PlayerPrefs.GetInt("击杀").ToString());
			}
		}
		eventhings.playerkill = 0;                         //结束当局游戏时击杀赋值0，方便下局继续获取击杀
	}

	/// <summary>
	/// Returns to the start state after settlement. It zeroes the diamond tally, restores the
	/// collider and time scale, stops coroutines here and in GamepLevel, clears spawned objects,
	/// and resets the level, experience and revival count.
	/// </summary>
	public void BlackButton()
	{
		GetDiamonds = 0;
		GamepLevel._gamepLevel.councilDiamonds = 0;
		imdead = false;
		PlayerHP._playerHP.gameObject.GetComponent<CircleCollider2D>().enabled = true;
		Time.timeScale = 1;
		StopAllCoroutines();
		GamepLevel._gamepLevel.StopAllCoroutines();
		DestroyAllCloneS();
		eventhings.playercq.transform.position = Vector2.zero;
		FightCamera._fightCamera.GobackZero();
		GamepLevel._gamepLevel.myEXP = 0;
		GamepLevel._gamepLevel.gameEndlessLevel = 1;
		stateUI.SetActive(true);
		UIstat._uIstat.UIreduction();
		ResurrectedrOne = 0;
		settlementUI.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Also resets GamepLevel's buff counters. Each loop reads childCount once, and destruction is
	/// deferred to the end of the frame, so the indexes stay valid.
	/// </summary>
	public void DestroyAllCloneS()
	{
		GamepLevel._gamepLevel.allbuffS = 0;
		GamepLevel._gamepLevel.nowMaxheroBuff = 0;
		for (int i = eventhings.allbulletS_GameObject.transform.childCount, j = 0; j < i; j++)
		{
			Destroy(eventhings.allbulletS_GameObject.transform.GetChild(j).gameObject);
		}
		for (int i = eventhings.AllmonsterS_GameObject.transform.childCount, j = 0; j < i; j++)
		{
			Destroy(eventhings.AllmonsterS_GameObject.transform.GetChild(j).gameObject);
		}
		for (int i = eventhings.AllotherS_GameObject.transform.childCount, j = 0; j < i; j++)
		{
			Destroy(eventhings.AllotherS_GameObject.transform.GetChild(j).gameObject);
		}
	}

	/// <summary>
	/// Sets Example.ProcessControl to 1 before asking for a rewarded ad. Jixugame_GGX3 uses 2
	/// instead.
	/// </summary>
	public void Jixugame_GGFUHUO()                  //广告复活
	{
		Example.ProcessControl = 1;
		Example._example.ShowRewardAd();
	}

	/// <summary>
	/// Revives the player in place. Monsters are killed first, and StopAllCoroutines ends
	/// DeadCountdown so it cannot open settlement. HP returns to eventhings.playerhp and every hero
	/// gets NowInvincible. Raising ResurrectedrOne makes the next death skip the offer.
	/// </summary>
	public void Jixugame_Guanggao()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Umeng.Analytics.Event("HF_dj_001", GamepLevel._gamepLevel.gameEndlessLevel.ToString());
		}
		killAllmonster._killAllmonster.killallMonsStart();//复活时先杀死所有在场的怪物
		StopAllCoroutines();
		gameOverUI.SetActive(false);
		Time.timeScale = 1;
		PlayerHP._playerHP.myNowMeHP = eventhings.playerhp;
		eventhings.playercq.SendMessage("NowInvincible");
		if (eventhings.heroTranS.Count > 0)      //复活时所有主角无敌
		{
			foreach (var g in eventhings.heroTranS)
			{
				g.SendMessage("NowInvincible");
			}
		}
		imdead = false;
		ResurrectedrOne += 1;
	}

	public void Jixugame_GGX3()
	{
		Example.ProcessControl = 2;
		Example._example.ShowRewardAd();
	}

	/// <summary>
	/// GoTosettlementUI already paid the base share, so adding twice as much again makes three
	/// times in all. For example, 357 coins give 35 and then (int)71.4 = 71, for 106 in total.
	/// Diamonds are likewise added twice more.
	/// </summary>
	public void GGX3_Guanggao()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Umeng.Analytics.Event("JS_Sbjb_001", GamepLevel._gamepLevel.gameEndlessLevel.ToString());
		}
		float coinShare = 0.1f;
		PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") + (int)((eventhings.playerCoins * 2 * coinShare)));//结算倍率3
		PlayerPrefs.SetInt("钻石", PlayerPrefs.GetInt("钻石") + GetDiamonds * 2);                    //结算获得的钻石翻倍（*2）加入总钻石
		BlackButton();
	}

	/// <summary>
	/// The check is strict: with exactly resCoinNow coins, that is 200, the revival is refused and
	/// NOcoinnow runs.
	/// </summary>
	void Jixugame_coin()                  //金币复活
	{
		if (PlayerPrefs.GetInt("金币") > resCoinNow)
		{
			StopAllCoroutines();
			PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") - resCoinNow);
			gameOverUI.SetActive(false);
			Time.timeScale = 1;
			PlayerHP._playerHP.myNowMeHP = eventhings.playerhp;
			eventhings.playercq.SendMessage("NowInvincible");
			if (eventhings.heroTranS.Count > 0)      //复活时所有主角无敌
			{
				foreach (var g in eventhings.heroTranS)
				{
					g.SendMessage("NowInvincible");
				}
			}
			imdead = false;
			ResurrectedrOne += 1;
		}
		else
		{
			StartCoroutine(NOcoinnow());
		}
	}
	/// <summary>
	/// While the offer runs at a time scale of 0.01, this 0.003 s scaled wait lasts about 0.3 real
	/// seconds.
	/// </summary>
	IEnumerator NOcoinnow()
	{
		noTili_image.SetActive(false);
		noCoin_image.SetActive(true);
		yield return new WaitForSeconds(0.003f);
		noCoin_image.SetActive(false);
	}
	IEnumerator NOtilinow()
	{
		noTili_image.SetActive(true);
		noCoin_image.SetActive(false);
		yield return new WaitForSeconds(0.003f);
		noTili_image.SetActive(false);
	}
}
