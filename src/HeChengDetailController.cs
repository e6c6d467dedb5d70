/*
 * Popup that previews turning three bugs of one grade into that bug one grade higher, paid for
 * with gold or by watching a reward ad. SetData must be called after creation. It fills the three
 * input slots and the top result slot with bug prefabs, and it sets the gold price for the next
 * grade. TakeReward sends a BUGSYNTHESIS message carrying the input bug data and closes the popup.
 */
using CoffeeBean;
using UnityEngine;
using UnityEngine.UI;

public class HeChengDetailController : MonoBehaviour, IMsgSender
{
	public Transform topItemtf;
	public Transform item1Tf;
	public Transform item2Tf;
	public Transform item3Tf;
	public Button videoBtn;
	public Button goldBtn;
	public Button bgBtn;
	
	public Text goldText;
	
	private BugData bugData;
	private int goldPrice;
	
	void Start ()
	{
		videoBtn.onClick.AddListener(OnClickVideo);
		goldBtn.onClick.AddListener(OnClickGold);
		bgBtn.onClick.AddListener(OnClickClose);
	}

	void OnClickClose()
	{
		Destroy(gameObject);
	}

	public void TakeReward()
	{
		// The message carries the input grade, not the raised one shown in the top slot.
		CMsgDispatcher.DispatchMessage(this,ECustomMessageType.BUGSYNTHESIS,bugData);
		Destroy(gameObject);
	}
	
	void OnClickVideo()
	{
		Example._example.LoadRewardAd();
		// Static fields on Example record this controller before the ad is shown.
		Example.ProcessControl = 6;
		Example.heChengDetailController = this;
		Example._example.ShowRewardAd();
	}
	
	void OnClickGold()
	{
		// A price of zero or less, which is also the value before SetData runs, disables gold
		// payment.
		if (goldPrice<=0)
		{
			return;	
		}
		
		if ( CSingleton<SnakeInfoManager>.Instance.GoldNum < goldPrice )
		{
			BannerTips.Show("金币不足");
			return;
		}
		
		// The button is disabled before gold is deducted, so a repeat click before the deferred
		// Destroy takes effect is ignored.
		goldBtn.interactable = false;
		CSingleton<SnakeInfoManager>.Instance.GoldNum -= goldPrice;
		TakeReward();
        if (Application.platform == RuntimePlatform.Android)
            Umeng.Analytics.Event("hecheng_002", bugData.id.ToString());

    }

	public void SetData(BugData bugData)
	{
		this.bugData = bugData;
		UpdateView();
	}
	
	void UpdateView()
	{
		var itemData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(bugData.id);
		
		var topBug = Instantiate<Bug>(Resources.Load<Bug>("Prefab/Snack/bug_"+itemData.anim_name),topItemtf);
		var topBugData = new BugData(bugData.id,bugData.grade+1);
		topBug.SetData(topBugData);
		
		Instantiate<Bug>(Resources.Load<Bug>("Prefab/Snack/bug_"+itemData.anim_name),item1Tf).SetData(bugData);	
		Instantiate<Bug>(Resources.Load<Bug>("Prefab/Snack/bug_"+itemData.anim_name),item2Tf).SetData(bugData);	
		Instantiate<Bug>(Resources.Load<Bug>("Prefab/Snack/bug_"+itemData.anim_name),item3Tf).SetData(bugData);	
		
		var luckyDrawData = CSingleton<SnakeInfoManager>.Instance.GetLuckyDrawData(bugData.id);
		// Example: a grade 2 input asks BugCardData.GetPrice for the grade 3 price of that bug's
		// lucky-draw gold value.
		goldPrice = BugCardData.GetPrice(luckyDrawData.gold,bugData.grade + 1);
		goldText.text = goldPrice.ToString();
	}	
}
