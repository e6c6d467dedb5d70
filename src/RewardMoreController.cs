/*
 * Multi-box reward screen. Init rolls one weighted reward per item, grants the randomly chosen
 * free one at once and marks the rest as ad rewards. After short delays the free box bursts open,
 * then the others, and each item appears half a second after its box bursts. The background closes
 * the screen only once the tap hint, shown together with the ad items, is active.
 */
using CoffeeBean;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RewardMoreController : MonoBehaviour
{
	public RewardMoreBox[] rewardMoreBoxes;
	public RewardMoreItem[] rewardMoreItems;
	public GameObject boxsObj;
	public GameObject itemsObj;
	public GameObject boxTouchTipsObj;
	public GameObject touchTipsObj;
	public Button bgBtn;
	
	private int freeIdx;
	
	void Start ()
	{		
		boxsObj.SetActive(true);
		itemsObj.SetActive(true);
		touchTipsObj.SetActive(false);
		// The loop uses the item count to index the boxes, so there must be at least as many boxes
		// as items.
		for (int i = 0; i < rewardMoreItems.Length; i++)
		{
			rewardMoreBoxes[i].gameObject.SetActive(true);
			rewardMoreItems[i].gameObject.SetActive(false);
		}
		
		bgBtn.onClick.AddListener(OnClickBg);
		
		VFXUtil.PlayOnceVFX("Prefab/VFX/ribbon",transform.Find("frame/title"),3.0f,new Vector2(0,-0.5f));
	}
	
	void OnClickBg()
	{
		if (touchTipsObj.activeSelf)
		{
			Destroy(gameObject);		
		}		
	}
	
	public void Init(int rewardId)
	{
		var rewardLvDatas = CSingleton<SnakeInfoManager>.Instance.GetRewardLvDatas(rewardId);
		//奖励的数量和盒子的数量一致
		var count = rewardMoreItems.Length;
		
		//从盒子中选择一个作为1免费奖励
		freeIdx = Random.Range(0,count);
		for (int i = 0; i < count; i++)
		{
			var probabilitySum = 0;
			foreach (var item1 in rewardLvDatas)
			{
				probabilitySum += item1.probability;
			}
			
			// Weighted pick: weights 10 and 30 give a total of 40, so r from 0 to 9 picks the
			// first entry and r from 10 to 39 picks the second.
			var r = Random.Range(0, probabilitySum);
			probabilitySum = 0;
			// With all weights zero, r is 0 and no entry matches, which leaves this null.
			RewardLvData rewardLvData = null;
			foreach (var item in rewardLvDatas)
			{
				probabilitySum += item.probability;	
				if (r < probabilitySum)
				{
					rewardLvData = item;
					break;
				}
			}
			
			var data = new RewardMoreItemData()
			{
				take_flag = i == freeIdx,
				video_flag = i != freeIdx,
				rewardLvData = rewardLvData
			};
			rewardMoreItems[i].SetData(data);
		}
		
		//把免费奖励领了
		CSingleton<SnakeInfoManager>.Instance.TakenReward(rewardMoreItems[freeIdx].data.rewardLvData);
		//隔0.35秒后打开免费物品
		StartCoroutine(BugDisplay.DelayTime(0.35f,ShowFreeItem));
	}

	void ShowItem(int index)
	{
		rewardMoreBoxes[index].Boom();
		StartCoroutine(BugDisplay.DelayTime(0.5f, () =>
		{
			rewardMoreItems[index].gameObject.SetActive(true);
		}));
	}
	
	void ShowFreeItem()
	{
		boxTouchTipsObj.SetActive(false);
		ShowItem(freeIdx);
		//隔1.0秒后打开激励物品
		StartCoroutine(BugDisplay.DelayTime(1f,ShowAdItems));
	}
	
	void ShowAdItems()
	{
		touchTipsObj.SetActive(true);
		for (int i = 0; i < rewardMoreItems.Length; i++)
		{
			if (i == freeIdx) continue;
			ShowItem(i);
		}
	}
}
