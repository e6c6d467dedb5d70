/*
 * Draws one sub-skill's bright icon and its level label, showing "Max" when no next level exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour
{
    public Image iconImage;
    public Text lvText;

    public void UpdateView(SkillItemData data)
    {
        var currentData = data.currentSkillData;
        var isMax = data.nextSkillData == null;

        var iconName = currentData.icon;
        iconName = iconName + "_bright";

        iconImage.sprite = SkillInfoManager.GetSprite(iconName);

        lvText.text =  isMax? "Max" : $"Lv{currentData.lv}";
    }
}
