/*
 * A button skill that lowers the shared shot-interval multiplier and raises bullet speed, then
 * counts frames to undo both and runs a cooldown drawn on a child image's fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackSpeedButton : MonoBehaviour
{
	private Button MyButton;

	private Image chidImage;

	/// <summary>
	/// Counted in Update calls, not seconds.
	/// </summary>
	private float CDtime = 2200f;

	private float skilltime = 2000f;

	private bool Onskill = false;

	private float CDtimeNow = 0f;

	private void Awake()
	{
		MyButton = GetComponent<Button>();
		MyButton.onClick.AddListener(OnMybutton);
		chidImage = GetComponentInChildren<Image>();
	}

	private void OnMybutton()
	{
		// Clicks while the skill is active are ignored, so the bonus never stacks.
		if (!Onskill)
		{
			Onskill = true;
			everSkillS.playershootSpeed -= everSkillS.playershootSkill01;
			everSkillS.playerbulletSpeed += everSkillS.playerbulletSpeedSkill01;
		}
	}

	private void Update()
	{
		if (Onskill && CDtimeNow < CDtime)
		{
			CDtimeNow += 1f;
			// An exact match works because the counter steps by 1 from 0. The bonus ends at frame
			// 2000, and the last 200 frames are cooldown.
			if (CDtimeNow == skilltime)
			{
				everSkillS.playershootSpeed += everSkillS.playershootSkill01;
				everSkillS.playerbulletSpeed -= everSkillS.playerbulletSpeedSkill01;
			}
			chidImage.fillAmount = CDtimeNow / CDtime;
		}
		else if (Onskill && CDtimeNow >= CDtime)
		{
			CDtimeNow = 0f;
			chidImage.fillAmount = 1f;
			Onskill = false;
		}
	}
}
