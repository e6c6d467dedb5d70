using UnityEngine;

/// <summary>
/// Debuffs on a monster: the lightning mark (imonbu03, so a lightning chain does not come back to
/// a monster it has just hit), poison (damage every poisonTick seconds, poisonCount times) and ice
/// (one hit, then no walking for everSkillS.icebergTime seconds).
/// </summary>
public class MonsterSdebuff : MonoBehaviour
{
    public bool imonbu03;
    public float bu03Time = 1f;
    public float poisonTick = 1f;
    public int poisonCount = 3;
    float bu03Left;
    int poisonDamage;
    int poisonLeft;
    float poisonWait;

    void Update()
    {
        if (imonbu03)
        {
            bu03Left -= Time.deltaTime;
            if (bu03Left <= 0)
            {
                imonbu03 = false;
            }
        }
        if (poisonLeft > 0)
        {
            poisonWait -= Time.deltaTime;
            if (poisonWait <= 0)
            {
                poisonWait = poisonTick;
                poisonLeft--;
                MonHP monHP = GetComponent<MonHP>();
                if (monHP != null && monHP.myHP > 0)
                {
                    monHP.Hpless(poisonDamage);
                }
            }
        }
    }

    public void ImOnbullet03()
    {
        imonbu03 = true;
        bu03Left = bu03Time;
    }

    /// <summary>
    /// A new poison restarts the count and keeps the stronger damage.
    /// </summary>
    public void OnbulletPoison(int damage)
    {
        poisonDamage = poisonLeft > 0 ? Mathf.Max(poisonDamage, damage) : damage;
        poisonLeft = poisonCount;
        poisonWait = poisonTick;
    }

    public void OnSkill04IceBlock(int attPoint)
    {
        MonHP monHP = GetComponent<MonHP>();
        if (monHP != null && monHP.myHP > 0)
        {
            monHP.Hpless(attPoint);
        }
        MonsterMove monsterMove = GetComponent<MonsterMove>();
        if (monsterMove != null)
        {
            monsterMove.frozenTime = everSkillS.icebergTime;
        }
    }
}
