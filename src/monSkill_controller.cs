using System.Collections;
using UnityEngine;

/// <summary>
/// A monster's death skill. With skillMon set, Myskill01 spawns MonSkill.DeadCount of it beside
/// the dying monster after MonSkill.delay01Skill seconds, as monster kind MonSkill.monsID (a
/// splitting monster). Without skillMon the monster has no death skill.
/// </summary>
public class monSkill_controller : MonoBehaviour
{
    public GameObject skillMon;

    public void Myskill01()
    {
        if (skillMon != null)
        {
            StartCoroutine(Skill01());
        }
    }

    IEnumerator Skill01()
    {
        Vector3 pos = transform.position;
        yield return new WaitForSeconds(MonSkill.delay01Skill);
        for (int i = 0; i < MonSkill.DeadCount; i++)
        {
            // Spread to the sides of the dead monster: -0.4, +0.4, -0.8, ...
            float x = (i / 2 + 1) * 0.4f * (i % 2 == 0 ? -1 : 1);
            GameObject mon = Instantiate(skillMon, pos + new Vector3(x, 0, 0), Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
            mon.GetComponent<MonHP>().id = MonSkill.monsID;
        }
    }
}
