/*
 * On touching a monster, deals the damage number read from skill data entry 1005001.
 */
using UnityEngine;

public class SKill06_playerhitMon : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Monster")
        {
            collision.GetComponent<MonHP>().Hpless(int.Parse(SkillInfoManager.GetSkillData("1005001").number));
        }
    }
}
