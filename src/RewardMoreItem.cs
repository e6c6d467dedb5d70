/*
 * One reward slot on the multi-box screen. RewardMoreItemData records whether the reward is
 * already taken and whether it needs an ad. UpdateView shows the bug animation, gold icon or gem
 * icon for reward type 1, 2 or 3, and the taken mark. It shows the ad button only while an ad
 * reward is still untaken. The ad button records this item in static fields on Example before
 * showing the ad, and GGTakenReward grants the reward and refreshes the view.
 */
using CoffeeBean;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class RewardMoreItemData
{
	public bool take_flag;
	public bool video_flag;
	public RewardLvData rewardLvData;
}

public class RewardMoreItem : MonoBehaviour
{
	public SkeletonGraphic bugSkeleton;
	public Text nameText;
	
	public GameObject goldIconObj;
	public GameObject gemIconObj;
	public GameObject rightObj;
	public GameObject takeTipsObj;
	
	public Button adBtn;
	
	public RewardMoreItemData data { get; private set;}
	
	private BugGradeController bugGradeController;

	void Awake()
	{
		bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
	}
	
	void Start ()
	{
		adBtn.onClick.AddListener(OnClickAdBtn);
	}

	void OnClickAdBtn()
	{
		// Disabled at once so the ad cannot be requested twice for this slot.
		adBtn.interactable = false;
		Example._example.LoadRewardAd();	
		Example.ProcessControl = 4;
		Example.rewardMoreItem = this;
		Example._example.ShowRewardAd();
	}
	
	public void GGTakenReward()
	{
		CSingleton<SnakeInfoManager>.Instance.TakenReward(data.rewardLvData);
		// Marking the reward taken hides the ad button on the refresh below.
		data.take_flag = true;
		UpdateView();
        if (Application.platform == RuntimePlatform.Android)
            Umeng.Analytics.Event("guoguan_baobao01", nameText.text);
    }
	
	public void SetData(RewardMoreItemData data)
	{
		this.data = data;
		UpdateView();
	}
	
	void UpdateView()
	{
		bugSkeleton.gameObject.SetActive(data.rewardLvData.type == 1);
		goldIconObj.gameObject.SetActive(data.rewardLvData.type == 2);
		gemIconObj.gameObject.SetActive(data.rewardLvData.type == 3);
		rightObj.gameObject.SetActive(data.take_flag);
		takeTipsObj.gameObject.SetActive(data.take_flag);
		adBtn.gameObject.SetActive(data.video_flag && !data.take_flag);
		
		if (bugSkeleton.gameObject.activeSelf)
		{
			var itemData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(data.rewardLvData.goods);
			bugSkeleton.AnimationState.SetAnimation(0,itemData.anim_name + "_idle",true);
			bugGradeController.SetGrade(1);
		}		
		
		// Any other type value leaves the name empty.
		var nameString = "";
		switch (data.rewardLvData.type)
		{
			case 1:
				nameString = data.rewardLvData.name;
				break;
			case 2:
				nameString = string.Format("x{0}",data.rewardLvData.reward);
				break;
			case 3:
				nameString = string.Format("x{0}",data.rewardLvData.reward);
				break;
		}
		nameText.text = nameString;		
	}
}
