/*
 * Drives the five-icon hero screen. OnEnable copies ZalviniaSystem.playerStartID into CheckID and
 * replays the matching buttonN handler, which moves CheckBox onto that icon and writes its
 * description. Ownership of heroes 2–5 is a PlayerPrefs flag (蓝有, 紫有, 红有, 绿有) equal to 1, while
 * hero 1 needs none. Buy_Button spends the PlayerPrefs "金币" balance on the CheckID hero, sets its
 * flag and reruns its handler, and GetBBcolor then tints every owned icon white.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Hero picker: CheckID is the highlighted icon. Only an owned hero becomes
/// ZalviniaSystem.playerStartID. Picking an unowned one shows its price and the buy button instead.
/// </summary>
public class UI_HeroUpbroad : MonoBehaviour {

	public GameObject CheckBox;
	/// <summary>
	/// Shows the active hero's idle animation; it changes only when an owned hero is picked, so it
	/// can differ from the highlighted icon.
	/// </summary>
	public GameObject NowIcon;
	public RectTransform Icon1Pos;
	public RectTransform Icon2Pos;
	public RectTransform Icon3Pos;
	public RectTransform Icon4Pos;
	public RectTransform Icon5Pos;

	public Button Icon1;
	public Button Icon2;
	public Button Icon3;
	public Button Icon4;
	public Button Icon5;

	public Text myHeroText;
	public GameObject buyButton;
	public Text buyGoldCount_text01;
	public Text buyGoldCount_text02;

	/// <summary>
	/// Every handler shows exactly one of hasButton and buyButton: hasButton for an owned hero,
	/// buyButton for an unowned one.
	/// </summary>
	public GameObject hasButton;

	/// <summary>
	/// Each is enabled right after the matching hero 2–5 is bought.
	/// </summary>
	public SkeletonGraphic s2;
	public SkeletonGraphic s3;
	public SkeletonGraphic s4;
	public SkeletonGraphic s5;

	/// <summary>
	/// The hero Buy_Button acts on: set by button2–button5 and by OnEnable, never by button1.
	/// </summary>
	int CheckID;

	// Use this for initialization
	void Start () {
		Icon1.onClick.AddListener(button1);
		Icon2.onClick.AddListener(button2);
		Icon3.onClick.AddListener(button3);
		Icon4.onClick.AddListener(button4);
		Icon5.onClick.AddListener(button5);

		buyButton.GetComponent<Button>().onClick.AddListener(Buy_Button);

		// Tints icons already owned from earlier sessions.
		GetBBcolor();
	}

	void Buy_Button(){
		Audio_Controller._myAUD.ButtonMp3Play();
		// There is no case for hero 1, which button1 treats as owned without any flag.
		switch (CheckID)
		{
			case 2:
				// Example: with 500 in "金币" and blue02bb at 300, the balance becomes 200, the
				// label shows 200 and 蓝有 is set; with 200 the purchase fails and only the NoCoin
				// message appears.
				if(PlayerPrefs.GetInt("金币")>=eventhings.blue02bb){
					PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币")-eventhings.blue02bb);
					UIstat._uIstat.coinTxt.text = ( PlayerPrefs.GetInt("金币")).ToString();
					PlayerPrefs.SetInt("蓝有",1);
					// The flag must be set first: button2 then takes its owned branch, making hero
					// 2 the playerStartID and swapping buyButton for hasButton.
					button2();
					s2.enabled = true;
				}else{
					NoCoin._noCoin.ShowMeNoMoney();
				}
			break;
			case 3:
			if(PlayerPrefs.GetInt("金币")>=eventhings.purple03bb){
					PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币")-eventhings.purple03bb);
					UIstat._uIstat.coinTxt.text = ( PlayerPrefs.GetInt("金币")).ToString();
					PlayerPrefs.SetInt("紫有",1);
					button3();
					s3.enabled = true;
				}else{
					NoCoin._noCoin.ShowMeNoMoney();
				}
			break;
			case 4:
			if(PlayerPrefs.GetInt("金币")>=eventhings.red04bb){
					PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币")-eventhings.red04bb);
					UIstat._uIstat.coinTxt.text = ( PlayerPrefs.GetInt("金币")).ToString();
					PlayerPrefs.SetInt("红有",1);
					button4();
					s4.enabled = true;
				}else{
					NoCoin._noCoin.ShowMeNoMoney();
				}
			break;
			case 5:
			if(PlayerPrefs.GetInt("金币")>=eventhings.green05bb){
					PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币")-eventhings.green05bb);
					UIstat._uIstat.coinTxt.text = ( PlayerPrefs.GetInt("金币")).ToString();
					PlayerPrefs.SetInt("绿有",1);
					button5();
					s5.enabled = true;
				}else{
					NoCoin._noCoin.ShowMeNoMoney();
				}
			break;
		}

		// Runs after every purchase attempt so the newly owned icon turns white.
		GetBBcolor();

	}

	/// <summary>
	/// Only ever sets white; colours of unowned icons are never changed here, and icon 1 is not
	/// touched.
	/// </summary>
	void GetBBcolor(){
		if(PlayerPrefs.GetInt("蓝有") == 1){
			Icon2.gameObject.GetComponent<SkeletonGraphic>().color = Color.white;
		}
		if(PlayerPrefs.GetInt("紫有") == 1){
			Icon3.gameObject.GetComponent<SkeletonGraphic>().color = Color.white;
		}
		if(PlayerPrefs.GetInt("红有") == 1){
			Icon4.gameObject.GetComponent<SkeletonGraphic>().color = Color.white;
		}
		if(PlayerPrefs.GetInt("绿有") == 1){
			Icon5.gameObject.GetComponent<SkeletonGraphic>().color = Color.white;
		}
	}

	/// <summary>
	/// Runs every time the panel is shown; an ID outside 1–5 replays no handler, leaving CheckBox
	/// and the text as they were.
	/// </summary>
	void OnEnable(){
		CheckID = ZalviniaSystem.playerStartID;
		GetBBcolor();
		switch (ZalviniaSystem.playerStartID)
		{
			case 1:
			button1();
			break;
			case 2:
			button2();
			break;
			case 3:
			button3();
			break;
			case 4:
			button4();
			break;
			case 5:
			button5();
			break;
		}
	}
	/// <summary>
	/// Handlers button2–button5 share this shape; only the owned branch changes playerStartID, so
	/// highlighting an unowned hero keeps the current one.
	/// </summary>
	void button5(){
		CheckBox.GetComponent<RectTransform>().position = Icon5Pos.position;
		myHeroText.text = "\n<color=#BE7947>绿色宝宝:</color><color=#F67278>(叠加伤害）</color>\n发射毒液持续叠加造成<color=#00ff00>100%伤害</color>";
		Audio_Controller._myAUD.Button02Mp3Play();
		CheckID = 5;
		if(PlayerPrefs.GetInt("绿有") == 1){
			NowIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0 ,"green_idle" ,true);
			ZalviniaSystem.playerStartID = 5;
			// Counts how often hero 5 is made active, including the replay from OnEnable and the
			// call after a purchase.
			PlayerPrefs.SetInt("绿5",PlayerPrefs.GetInt("绿5")+1);
			hasButton.SetActive(true);
			buyButton.SetActive(false);
		}else{
			hasButton.SetActive(false);
			buyButton.SetActive(true);
			buyGoldCount_text01.text = buyGoldCount_text02.text = eventhings.green05bb.ToString();
		}
	}
	void button4(){
		CheckBox.GetComponent<RectTransform>().position = Icon4Pos.position;
		myHeroText.text = "\n<color=#BE7947>火焰宝宝:</color><color=#F67278>(超高攻击）</color>\n对范围内敌人造成<color=#00ff00>300%</color>伤害";
		Audio_Controller._myAUD.Button02Mp3Play();
		CheckID = 4;
		if(PlayerPrefs.GetInt("红有") == 1){
			NowIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0 ,"red_idle" ,true);
			ZalviniaSystem.playerStartID = 4;
			PlayerPrefs.SetInt("红4",PlayerPrefs.GetInt("红4")+1);
			hasButton.SetActive(true);
			buyButton.SetActive(false);
		}else{
			hasButton.SetActive(false);
			buyButton.SetActive(true);
			buyGoldCount_text01.text = buyGoldCount_text02.text = eventhings.red04bb.ToString();
		}
	}
	void button3(){
		CheckBox.GetComponent<RectTransform>().position = Icon3Pos.position;
		myHeroText.text = "\n<color=#BE7947>闪电宝宝:</color><color=#F67278>(弹射攻击）</color>\n对多个敌人弹射造成<color=#00ff00>400%</color>伤害";
		Audio_Controller._myAUD.Button02Mp3Play();
		CheckID = 3;
		if(PlayerPrefs.GetInt("紫有") == 1){
			NowIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0 ,"purple_idle" ,true);
			ZalviniaSystem.playerStartID = 3;
			PlayerPrefs.SetInt("紫3",PlayerPrefs.GetInt("紫3")+1);
			hasButton.SetActive(true);
			buyButton.SetActive(false);
		}else{
			hasButton.SetActive(false);
			buyButton.SetActive(true);
			buyGoldCount_text01.text = buyGoldCount_text02.text = eventhings.purple03bb.ToString();
		}
	}
	 void button2(){
		CheckBox.GetComponent<RectTransform>().position = Icon2Pos.position;
		myHeroText.text = "\n<color=#BE7947>冰冻宝宝:</color><color=#F67278>(范围减速）</color>\n对范围内敌人造成<color=#00ff00>100%</color>伤害并降低移动速度<color=#00ff00>30%</color>伤害";
		Audio_Controller._myAUD.Button02Mp3Play();
		CheckID = 2;
		if(PlayerPrefs.GetInt("蓝有") == 1){
			NowIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0 ,"blue_idle" ,true);
			ZalviniaSystem.playerStartID = 2;
			PlayerPrefs.SetInt("蓝2",PlayerPrefs.GetInt("蓝2")+1);
			hasButton.SetActive(true);
			buyButton.SetActive(false);
		}else{
			hasButton.SetActive(false);
			buyButton.SetActive(true);
			buyGoldCount_text01.text = buyGoldCount_text02.text = eventhings.blue02bb.ToString();
		}
	}
	/// <summary>
	/// Hero 1 is always usable: with no ownership check it always becomes playerStartID and the buy
	/// button stays hidden.
	/// </summary>
	void button1(){
		CheckBox.GetComponent<RectTransform>().position = Icon1Pos.position;
		NowIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0 ,"yellow_idle" ,true);
		ZalviniaSystem.playerStartID = 1;
		PlayerPrefs.SetInt("黄1",PlayerPrefs.GetInt("黄1")+1);
		myHeroText.text = "\n<color=#BE7947>黄色宝宝:</color><color=#F67278>(单体伤害）</color>\n快速喷射子弹，造成<color=#00ff00>100%</color>伤害";
		Audio_Controller._myAUD.Button02Mp3Play();
		hasButton.SetActive(true);
		buyButton.SetActive(false);
	}
}
