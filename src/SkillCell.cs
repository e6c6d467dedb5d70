/*
 * Shows one main skill row in a table view: its name, description and bright icon, plus a
 * SkillIcon and a SkillItem for each sub-skill entry. The header button flips the isFold flag on
 * the cell data and reports a height of 160 when folded or 620 when unfolded through
 * onCellHeightChanged with rowNum, so the list can resize the row. Each SkillItem calls back into
 * UpdateView after an upgrade, which redraws the whole cell from the same data.
 */
using Tacticsoft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkillCell : TableViewCell
{
    public RectTransform rtf;
    //mainskill
    public Image iconImage;
    public Image arrowImage;
    public Text tipsText;
    //sub items
    public SkillIcon[] skillIcons;
    public SkillItem[] skillItems;

    public Button btn;
    public Text nameText;
    public Text nameText02;

    public int rowNum;


    public UnityAction<int, float> onCellHeightChanged;
    private SkillCellData data;

    private void Start()
    {
        btn.onClick.AddListener(() =>
        {
            data.isFold = !data.isFold;
            if (data.isFold)
            {
                onCellHeightChanged?.Invoke(rowNum,160);
            }
            else
            {
                onCellHeightChanged?.Invoke(rowNum, 620);
            }
            UpdateArrow();
        });

        foreach (var item in skillItems)
        {
            item.UpgradeAction = new UnityAction(UpdateView);
        }
    }

    private void UpdateArrow()
    {
        // A y scale of -1 flips the arrow vertically while the cell is unfolded.
        arrowImage.transform.localScale = new Vector3(1, data.isFold ? 1 : -1, 1);
    }

    public void UpdateView(SkillCellData data)
    {
        this.data = data;
        UpdateView();
    }

    private void UpdateView()
    {
        nameText.text = data.mainSkillData.name;
        nameText02.text = data.mainSkillData.name;

        tipsText.text = data.mainSkillData.miaoshu;

        //icon
        var iconName = data.mainSkillData.icon;

        iconName = iconName + "_bright";

        iconImage.sprite = SkillInfoManager.GetSprite(iconName);
        UpdateArrow();

        // The loop runs over skillIcons, so skillItemDatas must have at least that many entries
        // and skillItems must match by index.
        for (int i = 0; i < skillIcons.Length; i++)
        {
            UpdateSkillItem(i);
        }
    }

    private void UpdateSkillItem(int index)
    {
        var data = this.data.skillItemDatas[index];
        skillIcons[index].UpdateView(data);
        skillItems[index].UpdateView(data);
    }
}
