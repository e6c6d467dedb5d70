/*
 * Holds one sub-skill's current and next level rows and lets the player buy the next level.
 * OnClickUpgrade pays the current row's gold from a PlayerPrefs balance chosen by goldtype. It
 * then saves the next row's level through SkillInfoManager.SetSkillLv, advances the SkillItemData
 * in place and calls UpgradeAction so the owning cell redraws. UpdateView shows the name,
 * description, number, cost and currency icon, and disables the button at max level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkillItemData
{
    public SkillData currentSkillData;
    public SkillData nextSkillData;

    public SkillItemData(SkillData currentSkillData)
    {
        this.currentSkillData = currentSkillData;
        UpdateNextSkilData();
    }

    public void UpdateNextSkilData()
    {
        // A null result marks the current row as the highest level.
        nextSkillData = SkillInfoManager.GetSkillData(currentSkillData.mainId, currentSkillData.subId, currentSkillData.lv + 1);
    }
}

public class SkillItem : MonoBehaviour
{
    public SkillIcon skillIcon;

    public Text text1;
    public Text text2;
    public Text text3;
    public Image consumeIconImage;
    public Text consumeNumText;

    public Button btn;

    //提示“金币不足”和“点券不足”
    public GameObject NOmoney;
    public Text nomoneyText;

    private SkillItemData data;

    public UnityAction UpgradeAction;

    private void Start()
    {
        btn.onClick.AddListener(OnClickUpgrade);
    }

    private void OnClickUpgrade()
    {
        var currentSkillData = this.data.currentSkillData;
        var nextSkillData = this.data.nextSkillData;

        if (nextSkillData == null) { return; }

        var 金币 = PlayerPrefs.GetInt("金币");
        var 钻石 = PlayerPrefs.GetInt("钻石");
        // The cost is the current row's gold. A goldtype other than 1 or 2 matches neither branch,
        // so the click does nothing.
        if (currentSkillData.goldtype == 1  )
        {
            if (currentSkillData.gold <= 金币)
            {
                // Example: a gold cost of 500 against a balance of 1200 saves 700. The level then
                // becomes nextSkillData.lv and a new next row is looked up.
                PlayerPrefs.SetInt("金币", 金币 - currentSkillData.gold);
                UIstat._uIstat.ShowCoinVitalityTxtvitality();   //刷新图标和数字
                SkillInfoManager.SetSkillLv(nextSkillData);
                this.data.currentSkillData = nextSkillData;
                this.data.UpdateNextSkilData();
                UpgradeAction?.Invoke();
            }
            else
            {
                StartCoroutine(ShowNoMoney("金币"));
            }
        }
        else if (currentSkillData.goldtype == 2)  
        {
            if (currentSkillData.gold <= 钻石)
            {
                PlayerPrefs.SetInt("钻石", 钻石 - currentSkillData.gold);
                UIstat._uIstat.ShowCoinVitalityTxtvitality();   //刷新图标和数字
                SkillInfoManager.SetSkillLv(nextSkillData);
                this.data.currentSkillData = nextSkillData;
                this.data.UpdateNextSkilData();
                UpgradeAction?.Invoke();
            }
            else
            {
                StartCoroutine(ShowNoMoney("钻石"));
            }
        }
    }

    //显示不足的需求物资
    private IEnumerator ShowNoMoney(string str)
    {
        NOmoney.SetActive(true);
        nomoneyText.text = str + "不足";
        // The shortfall notice stays visible for 0.2 s.
        yield return new WaitForSeconds(0.2f);
        NOmoney.SetActive(false);
    }


    public void UpdateView(SkillItemData data)
    {
        this.data = data;
        UpdateView();
    }

    private void UpdateView()
    {
        skillIcon.UpdateView(data);

        var currentSkillData = data.currentSkillData;
        var nextSkillData = data.nextSkillData;
        text1.text = currentSkillData.name;
        text2.text = currentSkillData.miaoshu;
        text3.text = currentSkillData.number;

        var isMax = nextSkillData == null;

        btn.interactable = !isMax;
        // Shows the cost of the next upgrade, or the max-level label when no upgrade remains.
        consumeNumText.text = isMax ? "满级" : ZalviniaSystem.ShortFormat(currentSkillData.gold);

        string iconName = "gold";
        // goldtype 2 uses the jewel icon; any other value shows gold.
        if (currentSkillData.goldtype == 2)
        {
            iconName = "jewel";
        }
        consumeIconImage.sprite = SkillInfoManager.GetSprite(iconName);
    }

}
