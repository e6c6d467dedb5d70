/*
 * Popup for a single bug reward. Init grants the first reward entry for the given id through
 * SnakeInfoManager, then shows that bug's idle animation, name and description at grade 1. The
 * grade marker is built in Awake, so it exists before Init calls UpdateView.
 */
using CoffeeBean;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class RewardBugController : MonoBehaviour
{
	public SkeletonGraphic bugSkeleton;
	public Text bugNameText;
	public Text detailText;
	public Button bgBtn;
	
	private RewardLvData rewardLvData;
	private BugGradeController bugGradeController;
	
	void Awake()
	{
		bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
	}
	
	void Start()
	{
		bgBtn.onClick.AddListener(OnClickClose);
		VFXUtil.PlayOnceVFX("Prefab/VFX/ribbon",transform.Find("frame/title"),3.0f,new Vector2(0,-0.5f));
	}
	
	public void Init(int rewardId)
	{
		var rewardLvDatas = CSingleton<SnakeInfoManager>.Instance.GetRewardLvDatas(rewardId);
		// Only the first entry is used, and an empty list throws here.
		rewardLvData = rewardLvDatas[0];
		
		CSingleton<SnakeInfoManager>.Instance.TakenReward(rewardLvData);
		UpdateView();
	}

	void UpdateView()
	{
		var itemData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(rewardLvData.goods);
		bugSkeleton.AnimationState.SetAnimation(0, itemData.anim_name + "_idle", true);
		
		bugNameText.text = itemData.name;
		detailText.text = itemData.miaoshu;
		
		bugGradeController.SetGrade(1);
	}
	
	void OnClickClose()
	{
		Destroy(gameObject);
	}
}
