/*
 * Chains heroes into a trailing line. Each hero registers its transform in the shared
 * eventhings.heroTranS list, and GotoFollow picks its target by that place: the first entry is
 * pinned to eventhings.playercq, the second follows eventhings.playerFollowpos and the rest follow
 * the entry before them. Objects outside HeroSystem's bugsList move toward their target each
 * frame, slowing when close and speeding up when far. Two mutually exclusive timed states,
 * invincibility and charge, turn off the hit collider and spawn a pair of effect objects held in
 * the same two fields.
 */
using UnityEngine;
public class followPlayer : MonoBehaviour
{
    public Transform tofollowtarget;
    float thisDistance;
    /// <summary>
    /// Read from eventhings.heroSpeed when the component is created, then reset by the distance
    /// rules below.
    /// </summary>
    float myspeed = eventhings.heroSpeed;
    public bool canRotatToFollower;
    public bool stopmove;
    public bool imSynthesis;
    public GameObject myhitMon;
    public GameObject wudi_chong_spine;
    private GameObject mywudi_chong_spine01;
    private GameObject mywudi_chong_spine02;
    private int wudiTime;
    private int chargeTime;
    bool imWUDI;
    bool imCharge;
    void Start()
    {
        // SynthesisController puts a merge target into heroTranS itself, at index 0 or 1.
        if (!imSynthesis)//合成目标不charu
        {
            eventhings.heroTranS.Add(transform);
        }
        // The chosen target depends on the order of heroTranS at this moment.
        GotoFollow();
        // Movement goes through transform.position, so once a second any velocity the Rigidbody2D
        // has picked up is cleared.
        InvokeRepeating(nameof(closeRigbaby), 1, 1);
    }

    public void GotoFollow()
    {
        if (eventhings.heroTranS[0] == transform)
        {
            stopmove = true;
        }
        else if (eventhings.heroTranS[1] == transform)
        {
            tofollowtarget = eventhings.playerFollowpos;
            thisDistance = eventhings.toPlayerDistance;
        }
        else
        {
            // Follows the entry just before this one, so at index 3 it chases index 2 at
            // toHeroDistance.
            tofollowtarget = eventhings.heroTranS[eventhings.heroTranS.IndexOf(transform) - 1];
            thisDistance = eventhings.toHeroDistance;
        }
    }
    private void closeRigbaby() //关闭rigbody
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    private void Update()
    {
        rotationToFollower();
        // Heroes spawned by HeroSystem are in bugsList and skip this step; only other holders of
        // this component chase their target here.
        if (!HeroSystem._me.bugsList.Contains(gameObject))
        {
            OldfollowMove();
        }
    }
    void NewMove()
    {
        int index = HeroSystem._me.bugsList.FindIndex(
        (GameObject go) => { return go == this.gameObject; });
        if (index != 0)
        {
            // Each hero sits 10 track points behind the previous one: index 3 uses
            // movingTrack[29], and the head uses movingTrack[0].
            transform.position = HeroSystem._me.movingTrack[index * 10 - 1];
        }
        else
        {
            transform.position = HeroSystem._me.movingTrack[0];
        }
    }
    void OldfollowMove()
    {
        if (stopmove)
        {
            transform.position = eventhings.playercq.transform.position;
            return;
        }
        // Speed band: under thisDistance it slows, beyond 1.1 × thisDistance it speeds up, and in
        // between it uses the base speed.
        if (Vector2.Distance(transform.position, tofollowtarget.position) < thisDistance)
        {
            Reduce_the_speed();
        }
        else if (Vector2.Distance(transform.position, tofollowtarget.position) > thisDistance * 1.1f)
        {
            Acceleration_speed();
        }
        else
        {
            myspeed = eventhings.heroSpeed;
        }
        // The step is also scaled by PlayerAllSpeed and JoyStickSpeed, so either one at zero halts
        // the follower.
        transform.position = Vector2.MoveTowards(transform.position, tofollowtarget.position, Time.deltaTime * myspeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed);
    }
    private void FixedUpdate()
    {
        // The timers count physics steps, and a state turns off on the step after its counter
        // reaches zero.
        if (imWUDI & wudiTime > 0)
        {
            wudiTime--;
        }
        else if (imWUDI & wudiTime <= 0)
        {
            wudiTime = 0;
            InvincibleOFF();
        }

        if (imCharge & chargeTime > 0)
        {
            chargeTime--;
        }
        else if (imCharge & chargeTime <= 0)
        {
            chargeTime = 0;
            ChargeOFF();
        }
    }
    private void rotationToFollower()
    {
        if (canRotatToFollower)
        {
            // Slerps toward facing the target, covering Attackrotation / 13 of the remaining turn
            // each frame.
            var direction = tofollowtarget.position - transform.position; //计算方向            

            direction.z = 0;

            //计算方向角
            float angle = Vector3.SignedAngle(Vector3.up, direction, Vector3.forward); //这里的z的值和obj.transform.up是绑定的

            //方向角转四元数
            Quaternion currentRotation = Quaternion.Euler(0, 0, angle);

            //旋转
            transform.rotation = Quaternion.Slerp(transform.rotation, currentRotation, eventhings.Attackrotation / 13);
        }
    }
    void Acceleration_speed()
    {
        var distance = Vector2.Distance(transform.position, tofollowtarget.position);
        // The checks run in rising order and the last one met wins: at 1.35 × thisDistance the
        // speed is 1.3 × base, and it tops out at 1.4 ×.
        if (distance > thisDistance * 1.1f)
        {
            myspeed = eventhings.heroSpeed * 1.1f;
        }

        if (distance > thisDistance * 1.2f)
        {
            myspeed = eventhings.heroSpeed * 1.2f;
        }

        if (distance > thisDistance * 1.3f)
        {
            myspeed = eventhings.heroSpeed * 1.3f;
        }
        if (distance > thisDistance * 1.4f)
        {
            myspeed = eventhings.heroSpeed * 1.4f;
        }
    }
    void Reduce_the_speed()
    {
        var distance = Vector2.Distance(transform.position, tofollowtarget.position);
        // The first band met wins, from farthest down. With thisDistance 1, a gap of 0.3 gives
        // base / 4, and any gap at or under 1/12 gives base / 20.
        if (distance > thisDistance / 2)
        {
            myspeed = eventhings.heroSpeed / 2;
        }
        else if (distance > thisDistance / 3)
        {
            myspeed = eventhings.heroSpeed / 3;
        }
        else if (distance > thisDistance / 4)
        {
            myspeed = eventhings.heroSpeed / 4;
        }
        else if (distance > thisDistance / 5)
        {
            myspeed = eventhings.heroSpeed / 4;
        }
        else if (distance > thisDistance / 6)
        {
            myspeed = eventhings.heroSpeed / 5;
        }
        else if (distance > thisDistance / 7)
        {
            myspeed = eventhings.heroSpeed / 6;
        }
        else if (distance > thisDistance / 8)
        {
            myspeed = eventhings.heroSpeed / 7;
        }
        else if (distance > thisDistance / 9)
        {
            myspeed = eventhings.heroSpeed / 8;
        }
        else if (distance > thisDistance / 10)
        {
            myspeed = eventhings.heroSpeed / 9;
        }
        else if (distance > thisDistance / 11)
        {
            myspeed = eventhings.heroSpeed / 10;
        }
        else if (distance > thisDistance / 12)
        {
            myspeed = eventhings.heroSpeed / 10;
        }
        else
        {
            myspeed = eventhings.heroSpeed / 20;
        }
    }

    public void NowInvincible()
    {
        // Invincibility replaces a charge, as a charge replaces invincibility.
        if (imCharge)
        {
            // Both states keep their effects in the same two fields, so the charge effects are
            // destroyed before those fields are reused.
            ChargeOFF();
        }
        // Effects are spawned only on entering the state; a repeat call while invincible resets
        // the timer rather than adding to it.
        if (!imWUDI)
        {
            //障碍物碰撞消失
            myhitMon.GetComponent<CircleCollider2D>().enabled = false;
            //生成特效
            mywudi_chong_spine01 = Instantiate(wudi_chong_spine);
            mywudi_chong_spine01.GetComponent<followTarget_skill06>().target = transform;
            mywudi_chong_spine01.GetComponent<Animator>().SetBool("unbreakable_shield", true);
            mywudi_chong_spine01.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 25;
            mywudi_chong_spine02 = Instantiate(wudi_chong_spine);
            mywudi_chong_spine02.GetComponent<followTarget_skill06>().target = transform;
            mywudi_chong_spine02.GetComponent<Animator>().SetBool("unbreakable_shine", true);
        }
        // Converts seconds to physics steps at 50 per second, Unity's default 0.02 s step, so 3 s
        // gives 150; Abs makes a negative setting positive.
        wudiTime = (int)Mathf.Abs(everSkillS.wudiTime * 50);
        imWUDI = true;
    }
    public void InvincibleOFF()
    {
        imWUDI = false;
        //障碍物碰撞恢复
        myhitMon.GetComponent<CircleCollider2D>().enabled = true;
        //销毁特效
        Destroy(mywudi_chong_spine01);
        Destroy(mywudi_chong_spine02);
    }
    public void Nowcharge()
    {
        if (imWUDI)
        {
            InvincibleOFF();
        }
        if (!imCharge)
        {
            //障碍物碰撞消失
            myhitMon.GetComponent<CircleCollider2D>().enabled = false;
            //生成特效
            mywudi_chong_spine01 = Instantiate(wudi_chong_spine, transform);

            mywudi_chong_spine01.GetComponent<followTarget_skill06>().target = transform;
            mywudi_chong_spine01.GetComponent<Animator>().SetBool("charge_streak", true);

            mywudi_chong_spine02 = Instantiate(wudi_chong_spine);
            mywudi_chong_spine02.GetComponent<followTarget_skill06>().target = transform;
            mywudi_chong_spine02.GetComponent<Animator>().SetBool("charge_glow", true);
        }
        // Covers the charge and its end phase together, so 2 s + 0.5 s gives 125 steps.
        chargeTime = (int)Mathf.Abs((everSkillS.chargeTime + everSkillS.chargeTimeEnd) * 50);
        imCharge = true;
    }
    public void ChargeOFF()
    {
        imCharge = false;
        //障碍物碰撞恢复
        myhitMon.GetComponent<CircleCollider2D>().enabled = true;
        //销毁特效
        Destroy(mywudi_chong_spine01);
        Destroy(mywudi_chong_spine02);
    }
}
