/*
 * Builds one collapsible skill cell: a main skill plus three sub-skill items for grades 1 to 3,
 * each at the level saved for it.
 */
using UnityEngine;

public class SkillCellData
{
    /// <summary>
    /// 是否有锁
    /// </summary>
    public bool isLock;
    /// <summary>
    /// 当前被折叠的储存
    /// </summary>
    public bool isFold;
    public SkillData mainSkillData;
    public SkillItemData[] skillItemDatas;

    public SkillCellData(SkillData mainSkillData)
    {
        // Cells start folded.
        isFold = true;
        this.mainSkillData = mainSkillData;
        SkillItemData[] skillItemDataArray = new SkillItemData[3];
        for (int i = 0; i < 3; i++)
        {
            int grade = i + 1;
            // The level key is mainId, then "00", then the grade: mainId 12 with grade 3 gives
            // "12003".
            int curLv = SkillInfoManager.GetSkillLv(mainSkillData.mainId + "00" + grade);
            skillItemDataArray[i] = new SkillItemData(SkillInfoManager.GetSkillData(mainSkillData.mainId, grade, curLv));
        }

        skillItemDatas = skillItemDataArray;
    }
}
