/*
 * Builds one SkillCellData per main skill, in main id order, and hands them to the list
 * controller.
 */
using System.Linq;
using UnityEngine;

public class SkillPanelController : MonoBehaviour
{
    public SkillListController skillListController;

    private void Start()
    {
        SkillCellData[] skillCellDatas = SkillInfoManager.GetAllMainSkillData().Select(it => new SkillCellData(it)).ToArray();

        skillListController.SetData(skillCellDatas);
    }
}
