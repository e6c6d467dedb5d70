/*
 * Runs a three-card lucky draw: the paid start button rolls new cards, and clicking a card focuses
 * it for a battle preview, while a second click on the same card buys it. Gold, level, draw
 * weights, unlock data and the saved slots all come from SnakeInfoManager. A bought grade 1 card
 * becomes a bug through BugsController when capacity is free, and higher grades are sent out as a
 * synthesis message. The reveal runs as a coroutine that blocks input until all cards are shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CoffeeBean;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xft;
using Random = UnityEngine.Random;

public class BugLuckyController : MonoBehaviour, IMsgSender
{
	/// <summary>
	/// Gold taken for each draw from the start button, separate from the price of buying a single
	/// card.
	/// </summary>
	private const int COST_NUM = 100;
	public BugCard[] bugCards;
	public Text costNumText;
	public GameObject zoomInBtn, zoomOutBtn;

	public GameObject greyBgObj;

	public GameObject detailFrameObj;

	public Image bgFrameImage;

	public Button luckyStartBtn;
	public BugsController bugsController;
	public GameObject buyBugCapacityTipsObj;
	public GameObject blockObj;
	/// <summary>
	/// Reveal effects, one per card slot, built the first time a slot is revealed and reused on
	/// later draws.
	/// </summary>
	private List<XffectComponent> fxList;
	private bool detail_flag;

	/// <summary>
	/// Card clicked once and waiting for a second click to buy it, or null.
	/// </summary>
	private BugCard focusBugCard;
	private float touchDownLuckyTime;

	private void Start()
	{
		gameObject.transform.parent.gameObject.name = "bugLucky";
		fxList = new List<XffectComponent>(3);
		detail_flag = false;
		costNumText.text = COST_NUM.ToString();
		foreach (var bugCard in bugCards)
		{
			bugCard.clickAction += OnClickBugCard;
		}

		// Saved cards are restored only when their count matches the slot count, so a mismatched
		// save leaves the slots untouched.
		var bugCardDataList = SnakeInfoManager.Instance.ReadBugCardDataList();
		if (bugCardDataList != null && bugCardDataList.Length == bugCards.Length)
		{
			for (var i = 0; i < bugCardDataList.Length; i++)
			{
				var bugCardData = bugCardDataList[i];
				if (bugCardData != null)
				{
					bugCardData.focusFlag = false;
				}

				bugCards[i].SetData(bugCardData);
			}
		}

		luckyStartBtn.onClick.AddListener(OnClickLuckyStart);
		greyBgObj.GetComponent<Button>().onClick.AddListener(OnClickGreyBg);

		var zoomVisible = false;
		zoomInBtn.SetActive(zoomVisible);
		zoomOutBtn.SetActive(zoomVisible);
		UpdateView();
	}

	private void OnDestroy()
	{
		// The card effects are created without a parent, so they are removed with this screen.
		foreach (var xFxComponent in fxList)
		{
			if (xFxComponent != null) Destroy(xFxComponent.transform.parent.gameObject);
		}
	}

	private void OnClickGreyBg() {
		detail_flag = false;
		if (focusBugCard != null)
		{
			focusBugCard.data.focusFlag = false;
			focusBugCard.UpdateView();
			focusBugCard = null;

		}

		UpdateView();
	}

	/// <summary>
	/// Turns a card into a bug, empties its slot and saves the slot list.
	/// </summary>
	private void AddBug(BugCard bugCard)
	{
		// Higher grades skip the capacity check and go out one grade lower, so a grade 3 card is
		// sent as grade 2.
		if (bugCard.data.grade > 1)
		{
			CMsgDispatcher.DispatchMessage(this, ECustomMessageType.BUGSYNTHESIS, new BugData(bugCard.data.id, bugCard.data.grade-1));
			bugCard.SetData(null);
			SaveBugCardDataList();
			return;
		}
		// With no free capacity the card stays in its slot and only the capacity tip is shown.
		if (SnakeInfoManager.Instance.HasIdleCapacity())
		{
			bugsController.AddBug(bugCard.data.id, 1, false);
			bugCard.SetData(null);
			SaveBugCardDataList();
		}
		else
		{
			buyBugCapacityTipsObj.SetActive(true);
		}
		
	}

	/// <summary>
	/// 领取奖励
	/// </summary>
	public void GG_Getbug(BugCard bugCard)
	{
		// The bug is added 0.1 seconds later through a tween sequence, not during this call.
		var gg_sq_01 = DOTween.Sequence();
		gg_sq_01.AppendInterval(0.1F);
		gg_sq_01.AppendCallback(() =>
		{
			AddBug(bugCard);
		});
		if (Application.platform == RuntimePlatform.Android)
		{

			//友盟统计抽箱id
			Umeng.Analytics.Event("choujiang_bb01", bugCard.data.id.ToString());
			
		}
	}

	/// <summary>
	/// Video cards go to a rewarded ad and take no gold here; other cards are priced from the draw
	/// record's gold and the card grade.
	/// </summary>
	private void HandleBuy(BugCard bugCard)
	{
		// 视频抽虫
		if (bugCard.data.videoFlag)
		{
			Example._example.LoadRewardAd();
			Example.ProcessControl = 5;
			Example.bugLuckyController = this;
			Example.bugCard = bugCard;
			Example._example.ShowRewardAd();
			return;
		}

		// A grade 1 card needs free capacity; without it no gold is taken.
		if (bugCard.data.grade == 1 && !SnakeInfoManager.Instance.HasIdleCapacity())
		{
			buyBugCapacityTipsObj.SetActive(true);
			return;
		}
		// Gold is taken only after the capacity check passes, and AddBug then clears the slot.
		var cost = BugCardData.GetPrice(SnakeInfoManager.Instance.GetLuckyDrawData(bugCard.data.id).gold, bugCard.data.grade);
		if (SnakeInfoManager.Instance.GoldNum >= cost)
		{
			SnakeInfoManager.Instance.GoldNum -= cost;
			AddBug(bugCard);
		}
		else
		{
			BannerTips.Show("金币不足");
		}
	}

	/// <summary>
	/// A first click focuses a card and opens detail mode, a click on another card moves the focus,
	/// and a second click on the focused card clears focus and buys it.
	/// </summary>
	private void OnClickBugCard(BugCard bugCard)
	{
		if (focusBugCard == bugCard)
		{
			focusBugCard = null;
			detail_flag = false;

			bugCard.data.focusFlag = false;
			bugCard.UpdateView();
			HandleBuy(bugCard);
		}
		else
		{
			detail_flag = true;
			if (focusBugCard != null)
			{
				focusBugCard.data.focusFlag = false;
				focusBugCard.UpdateView();
			}
			focusBugCard = bugCard;
			if (focusBugCard != null)
			{
				focusBugCard.data.focusFlag = true;
				focusBugCard.UpdateView();
			}
		}
		UpdateView();
	}

	private void UpdateView()
	{

		greyBgObj.SetActive(detail_flag);
		bgFrameImage.enabled = !detail_flag;
		luckyStartBtn.gameObject.SetActive(!detail_flag);
		if (detail_flag)
		{
			// detail_flag is true only while focusBugCard is set, since both click handlers change
			// them together.
			MiniFightControl.ShowBattle(focusBugCard.data.id, 1);
		}
		else
		{
			MiniFightControl.CloseBattle();
		}
	}

	private void OnClickLuckyStart()
	{

		// Clicks within 0.8 real seconds of the last accepted click are refused.
		if (Time.realtimeSinceStartup - touchDownLuckyTime < 0.8f)
		{
			BannerTips.Show("点得太快了");
			return;
		}

		// The time is stored before the gold check, so a click without enough gold also starts the
		// wait.
		touchDownLuckyTime = Time.realtimeSinceStartup;
		
		
		if (SnakeInfoManager.Instance.GoldNum >= COST_NUM)
		{
			SnakeInfoManager.Instance.GoldNum -= COST_NUM;
		}
		else
		{
			BannerTips.Show("金币不足");
			return;
		}
		
		var bugCardDataList = new List<BugCardData>(3);

		var currentLv = SnakeInfoManager.Instance.CurrentLv;
		// The draw pool holds records whose role is unlocked at the current level and has a
		// non-empty animation name.
		var unlockedIds = SnakeInfoManager.Instance.GetLuckyDrawDatas().Where(it =>
		{
			var roleUnlockData = SnakeInfoManager.Instance.GetRoleUnlockData(it.id);
			return currentLv >= roleUnlockData.unlock && roleUnlockData.anim_name.Length > 0;
		}).Select(it => it.id).ToList();

		var pt1 = new List<int>();
		var pt2 = new List<int>();

		var cardPtCount = pt1.Count + pt2.Count;
		var ptCard = 0;
		for (var i = 0; i < 3; i++)
		{
			if (i == 2 && ptCard == 0 && cardPtCount > 0)
			{
				var listPt = pt1;
				var pt = 2;
				
				if (pt1.Count > 0 && pt2.Count > 0)
				{
					if (Random.Range(0, 100) % 2 == 0)
					{
						listPt = pt2;
						pt = 3;
					}
				}
				else if (pt2.Count > 0)
				{
					listPt = pt2;
					pt = 3;
				}

				var ptIndex = Random.Range(0, listPt.Count);

				var data = new BugCardData
				{
					id = listPt[ptIndex],
					grade = pt,
					focusFlag = false,
					videoFlag = false
				};
				bugCardDataList.Add(data);
				listPt.RemoveAt(ptIndex);
				cardPtCount--;
				ptCard++;
				
			}else if (cardPtCount > 0 && Random.Range(0, 100) < 30)
			{
				var listPt = pt1;
				var pt = 2;
				
				if (pt1.Count > 0 && pt2.Count > 0)
				{
					if (Random.Range(0, 100) % 2 == 0)
					{
						listPt = pt2;
						pt = 3;
					}
				}
				else if (pt2.Count > 0)
				{
					listPt = pt2;
					pt = 3;
				}
				var ptIndex = Random.Range(0, listPt.Count);
				var data = new BugCardData
				{
					id = listPt[ptIndex],
					grade = pt,
					focusFlag = false,
					videoFlag = false
				};
				bugCardDataList.Add(data);
				listPt.RemoveAt(ptIndex);
				cardPtCount--;
				ptCard++;
			}
			else
			{
				// Weighted pick over the pool: with weights 50, 30 and 20 the sum is 100, and a
				// roll of 65 passes 50 and stops at 80, choosing the second id.
				var sum = 0;
				foreach (var id in unlockedIds)
				{
					sum += SnakeInfoManager.Instance.GetLuckyDrawData(id).probability;
				}
				var rand = Random.Range(0, sum);
				var index = 0;
				var tempSum = 0;
				for (var j = 0; j < unlockedIds.Count; j++)
				{
					tempSum += SnakeInfoManager.Instance.GetLuckyDrawData(unlockedIds[j]).probability;
					if (rand < tempSum)
					{
						index = j;
						break;
					}
				}

				var data = new BugCardData
				{
					id = unlockedIds[index],
					grade = 1,
					focusFlag = false,
					videoFlag = false
				};
				bugCardDataList.Add(data);
			}
		}

		if (currentLv > 3)
		{
			SnakeInfoManager.Instance.LuckyCount++;
			var luckyCount = SnakeInfoManager.Instance.LuckyCount;
			// Draw counts 1, 3 and 8, then 10, 15, 20 and so on, get a video card of the highest
			// colour.
			if (luckyCount == 1 || luckyCount == 3 || luckyCount == 8 || (luckyCount > 8 && luckyCount % 5 == 0))
			{
				var maxColour = 0;
				foreach (var id in unlockedIds)
				{
					maxColour = Mathf.Max(SnakeInfoManager.Instance.GetRoleUnlockData(id).colour, maxColour);
				}

				// Colour is capped at 3, so with unlocked colours 1, 2 and 4 the cap gives 3 and
				// only the colour 4 id qualifies.
				maxColour = Mathf.Min(3, maxColour);
				var topColourIds = unlockedIds.Where(it => SnakeInfoManager.Instance.GetRoleUnlockData(it).colour >= maxColour)
					.ToList();
				var newId = topColourIds[Random.Range(0, topColourIds.Count)];
				var gradeOneCards = bugCardDataList.Where(it => it.grade == 1).ToList();
				BugCardData target;
				// A grade 1 card is preferred for the swap, so higher grade cards keep their id.
				if (gradeOneCards.Count > 0)
				{
					target = gradeOneCards[Random.Range(0, gradeOneCards.Count)];
				}
				else
				{
					target = bugCardDataList[Random.Range(0, bugCardDataList.Count)];
				}

				target.id = newId;
				target.videoFlag = true;
			}
			else if (Random.Range(0, 100) < 20)
			{
				// Otherwise a 20 percent roll marks the card with the highest draw gold as a video
				// card; on ties the earlier card wins because the compare is strict.
				var firstData = bugCardDataList[0];
				var cost = SnakeInfoManager.Instance.GetLuckyDrawData(firstData.id).gold;
				for (var i = 1; i < bugCardDataList.Count; i++)
				{
					var newCost =
						SnakeInfoManager.Instance.GetLuckyDrawData(bugCardDataList[i].id).gold;
					if (cost < newCost)
					{
						cost = newCost;
						firstData = bugCardDataList[i];
					}
				}

				firstData.videoFlag = true;
			}
		}

		StartCoroutine(ResetLuckyData(bugCardDataList));
	}

	/// <summary>
	/// Reveals the cards behind blockObj: all slots are emptied first, then each one gets its
	/// effect and, 0.15 seconds later, its data.
	/// </summary>
	private IEnumerator ResetLuckyData(List<BugCardData> bugCardDataList)
	{
		blockObj.SetActive(true);
		for (var i = 0; i < bugCardDataList.Count; i++)
		{
			bugCards[i].SetData(null);
		}

		for (var i = 0; i < bugCardDataList.Count; i++)
		{
			if (i >= fxList.Count)
			{
				var cardTransform = bugCards[i].transform;
				var fxPrefab = Resources.Load<Transform>("Prefab/VFX/fx");
				var fxTransform = Instantiate(fxPrefab);
				var worldPoint = cardTransform.GetUIWorldPoint();
				worldPoint.z = 0;
				fxTransform.position = worldPoint;
				// The list keeps the child component, and OnDestroy removes the instantiated root
				// through that child's parent.
				fxList.Add(fxTransform.GetChild(0).GetComponent<XffectComponent>());
			}

			fxList[i].Scale = (0.55f * SnakeInfoManager.Instance.scaleFactor);
			fxList[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.15f);
			bugCards[i].SetData(bugCardDataList[i]);

			yield return new WaitForSeconds(0.15f);


		}

		SaveBugCardDataList();
		yield return new WaitForSeconds(0.3f);
		// The effects are reset and hidden 0.3 seconds after the last card, and only then is input
		// unblocked.
		foreach (var xFxComponent in fxList)
		{
			xFxComponent.Reset();
			xFxComponent.DeActive();
		}

		blockObj.SetActive(false);
	}

	/// <summary>
	/// Saves each slot's data in slot order, with null for emptied slots.
	/// </summary>
	private void SaveBugCardDataList()
	{

		SnakeInfoManager.Instance.SaveBugCardDataList(bugCards.Select(it => it.data).ToArray());
	}
}
