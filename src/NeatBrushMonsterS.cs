/*
 * Spawns one wave: a nest that sweeps across the field with a monster in each of its slots.
 * NeatBrushMons gets a route from RandomDirection and a nest prefab for that route from RanNest.
 * It spawns the nest under the shared monster root and hands it targetPos. It then parents one
 * monster to every nest slot, with myAI set to 3. Patterns 1–4 cross from one edge to the opposite
 * edge through Updownleftright, and patterns 5–8 run between the corner points posC1–posC4.
 */
using UnityEngine;
/// <summary>
/// 整齐刷怪整齐一点的方法
/// </summary>
public class NeatBrushMonsterS : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to wake. Any later copy removes itself in Awake.
    /// </summary>
    internal static NeatBrushMonsterS _NeatBrushMonsterS;
    void Awake()
    {
        if (_NeatBrushMonsterS == null)
        {
            _NeatBrushMonsterS = this;
        }
        else
        {
            // Destroy(this) removes only this component; its GameObject stays.
            Destroy(this);
        }
    }
    public GameObject mons01, mons02, mons03;
    public GameObject nestH, nestBox, nestCircular;

    public Transform[] posH, posR, posB, posL;
    public Transform posC1, posC2, posC3, posC4;
    /// <summary>
    /// 随机点脱离起始，收到次数过滤
    /// </summary>
    internal void NeatBrushMons(ref long nowhp, long maxhp)
    {
        GameObject nest;
        
        // euler is 90 for left-right sweeps (patterns 2 and 4), which turns the nest a quarter
        // turn to face across the field.
        Vector2 startpos = RandomDirection(out Vector2 targetPos, out float euler, out int pattern);
        nest = Instantiate(RanNest(pattern), startpos, Quaternion.Euler(0, 0, euler), eventhings.AllmonsterS_GameObject.transform);

        nest.GetComponent<MonsterNest>().targetPos = targetPos;

        GameObject mons;
        // Random.Range with ints excludes the upper bound, so this draws 0–3. That gives mons01 a
        // 1 in 4 chance and mons02 a 3 in 4 chance, and the whole wave uses the chosen type.
        if (Random.Range(0, 4) == 0)
        {
            mons = mons01;
        }
        else
        {
            mons = mons02;
        }
        foreach (Transform pos in nest.GetComponent<MonsterNest>().myPosS)
        {
            // Each monster is a child of its slot, which is what MonsterNest.DesMe looks for when
            // deciding whether the nest is empty.
            Instantiate(mons, pos.position, Quaternion.identity, pos).GetComponent<MonsterMove>().myAI = 3;
        }
    }
    /// <summary>
    /// The previous pattern. It starts at 0, which no draw yields, so the first draw is never
    /// rejected.
    /// </summary>
    int last = 0;
    Vector2 RandomDirection(out Vector2 targetPos, out float euler, out int pattern)
    {
        // Redraws until the pattern differs from last, so the same route never repeats twice in a
        // row. Range(1, 9) yields 1–8, so the default branch is never reached.
        while (true)
        {
            int i = Random.Range(1, 9);
            if (i != last)
            {
                last = i;
                switch (i)
                {

                    case 1:
                        pattern = i;
                        euler = 0;
                        targetPos = Updownleftright(i, out Vector3 startPos);
                        return startPos;
                    case 2:
                        pattern = i;
                        euler = 90;
                        targetPos = Updownleftright(i, out startPos);
                        return startPos;
                    case 3:
                        pattern = i;
                        euler = 0;
                        targetPos = Updownleftright(i, out startPos);
                        return startPos;
                    case 4:
                        pattern = i;
                        euler = 90;
                        targetPos = Updownleftright(i, out startPos);
                        return startPos;
                    // Corner routes pair posC1 with posC3 and posC2 with posC4, in both
                    // directions. They return localPosition values, while patterns 1–4 return
                    // world positions.
                    case 5:
                        pattern = i;
                        euler = 0;
                        //目标点
                        targetPos = posC3.localPosition;
                        //返回起始点
                        return posC1.localPosition;
                    case 6:
                        pattern = i;
                        euler = 0;
                        //目标点
                        targetPos = posC4.localPosition;
                        //返回起始点
                        return posC2.localPosition;
                    case 7:
                        pattern = i;
                        euler = 0;
                        //目标点
                        targetPos = posC1.localPosition;
                        //返回起始点
                        return posC3.localPosition;
                    case 8:
                        pattern = i;
                        euler = 0;
                        //目标点
                        targetPos = posC2.localPosition;
                        //返回起始点
                        return posC4.localPosition;
                    default:
                        pattern = i;
                        Debug.LogError("程序出错");
                        targetPos = Vector2.zero;
                        euler = 0;
                        return Vector2.zero;
                }
            }
        }

    }
    /// <summary>
    /// Returns the target point and passes the start point out through startPos. Start and target
    /// share one index ii, so each sweep crosses straight over to the opposite side.
    /// </summary>
    Vector2 Updownleftright(int i, out Vector3 startPos)
    {
        // Range(0, 4) picks lane 0–3, so posH, posR, posB and posL each need at least four
        // entries. For example, i = 2 with ii = 1 starts at posL[1] and targets posR[1].
        int ii;
        switch (i)
        {
            case 1:
                //上下
                ii = Random.Range(0, 4);
                startPos = posH[ii].position;
                return posB[ii].position;
            case 2:
                //左右
                ii = Random.Range(0, 4);
                startPos = posL[ii].position;
                return posR[ii].position;

            case 3:
                //下上
                ii = Random.Range(0, 4);
                startPos = posB[ii].position;
                return posH[ii].position;

            case 4:
                //右左
                ii = Random.Range(0, 4);
                startPos = posR[ii].position;
                return posL[ii].position;


            default:
                Debug.Log("整齐刷怪出错");
                startPos = Vector2.zero;
                return Vector2.zero;
        }
    }



    GameObject RanNest(int pattern)
    {
        // Corner patterns (5–8) pick nestCircular or nestBox with even odds and never use nestH.
        if (pattern > 4)
        {
            if (Random.Range(0, 2) != 0)
            {
                return nestCircular;
            }
            else
            {
                return nestBox;
            }
        }
        // Edge patterns draw 1–9. Case 3 gives nestBox, case 4 gives nestCircular, and the other
        // seven give nestH, so nestH is chosen 7 times in 9.
        int iRan = Random.Range(1, 10);
        switch (iRan)
        {
            case 1:
                return nestH;
            case 2:
                //边往中间
                return nestH;
            case 3:
                //边往中间
                return nestBox;
            case 4:
                //边往中间
                return nestCircular;
            case 5:
                //边往中间
                return nestH;
            case 6:
                //边往中间
                return nestH;
            case 7:
                //边往中间
                return nestH;
            case 8:
                //边往中间
                return nestH;
            case 9:
                //边往中间
                return nestH;
            default:
                return null;
        }
    }

}
