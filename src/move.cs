/*
 * Drives the player in tilt or joystick mode and runs its invincibility and charge states. Outside
 * a charge, FixedUpdate moves the parent transform by the input vector. During a charge, and in
 * joystick mode when the stick is idle, it pushes this transform along its local up instead. While
 * PlayerAllSpeed is nonzero it then lays the followers along the recorded path. Invincibility and
 * charge both disable the hit collider and share the two effect fields, so starting one ends the
 * other; their timers count fixed steps down before the off handlers run, and a finished charge
 * passes through cooldown before idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class move : MonoBehaviour
{
    public bool zhongli;
    /// <summary>
    /// Last accepted tilt in x and y, also read by ZhongliRotitaion for the facing.
    /// </summary>
    Vector3 dirZhongli = Vector3.zero;
    Vector3 v3NormalJoy = Vector3.zero;
    private float nowAngle;
    public Transform followPos;
    public GameObject myhitMon;
    public GameObject myAttMon;
    public GameObject wudi_chong_spine;
    GameObject mywudi_chong_spine01;
    GameObject mywudi_chong_spine02;
    /// <summary>
    /// Attack collider radius before any charge, the base that charge bonuses multiply.
    /// </summary>
    float chongfengStartSize;
    float angleZhongli;
    Vector3 v3Normal = Vector3.zero;
    public Transform myfatherTransform;
    public Transform TargetTs;
    private void Awake()
    {
        // Normal movement translates this parent in its own axes, while rotation and charge
        // movement act on this transform.
        myfatherTransform = transform.parent;
        eventhings.playerFollowpos = followPos;
        eventhings.playercq = this.gameObject;
        // Once a second, starting after one second, drops any velocity the physics body picked up,
        // such as from collisions.
        InvokeRepeating("CleanRigbady", 1, 1);
        //每*秒刷新一次重力感应方向
        InvokeRepeating("ZhongliRotitaion", 1, joy_Controller.rotationCDSpeed);
        chongfengStartSize = myAttMon.GetComponent<CircleCollider2D>().radius;
    }
    void CleanRigbady()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    private void FixedUpdate()
    {
        if (zhongli)
        {//重力感应模式
            if (imCharge == 1)
            {
                ZhongliOnCharge();
            }
            else { ZhongliNormal(); }
        }
        else
        {//摇杆模式
            Vector2 dir = new Vector2(JoyStick.h, JoyStick.v);
            // The facing follows the stick only while it is deflected. When released, the last
            // angle is kept, and with the speed multiplier at zero the facing resets to straight
            // up.
            if (dir.sqrMagnitude > 0.001f && eventhings.PlayerAllSpeed != 0)
            {
                nowAngle = JoyStick.angle;
                transform.rotation = Quaternion.Euler(0, 0, nowAngle);
            }
            else if (eventhings.PlayerAllSpeed == 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            if (imCharge == 1)
            {
                JoyOnCharge();
            }
            else
            {
                JoyliNormal();
            }
        }
        if (eventhings.PlayerAllSpeed != 0)
        {
            // With PlayerAllSpeed at zero every movement term is zero too, and the follower path
            // is left unchanged.
            EvernyOne();
        }
        #region 修改状态
        //无敌和冲锋方式
        if (imWUDI && wudiTime > 0)
        {
            // Counts fixed steps: the setters convert seconds at 50 steps per second, which
            // matches Unity's default 0.02 s fixed timestep.
            wudiTime--;
        }
        else if (imWUDI && wudiTime <= 0)
        {
            // A count of 100 reaches zero after 100 steps and turns off on step 101.
            wudiTime = 0; InvincibleOFF();
        }
        if (imCharge == 1 && chargeTime > 0)
        {
            chargeTime--;
        }
        else if (imCharge == 1 && chargeTime <= 0)
        {
            // An expired charge enters cooldown instead of idle.
            chargeTime = 0; Coolingoffperiod();
        }
        #endregion
    }
    void JoyOnCharge()
    {
        // Only the facing set above steers a charge; the stick's strength does not change its
        // speed.
        transform.Translate(Vector2.up * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed);
    }
    void JoyliNormal()
    {
        v3NormalJoy.x = JoyStick.h;
        v3NormalJoy.y = JoyStick.v;
        //每次摇杆更新时都处理 v3Normal
        if (v3NormalJoy.magnitude > 0.001f && v3NormalJoy.magnitude < joy_Controller.joyffspeed)
        {//几个摇杆死区配置
            Vector3 v3Joychufa = v3NormalJoy;
            // Small deflections are raised to length joyffspeed, so any push past the dead zone
            // moves at that speed. With joyffspeed 0.5, a 0.2 deflection is scaled by 2.5.
            v3Joychufa *= joy_Controller.joyffspeed / v3NormalJoy.magnitude; //1=新的 maxSpeed 值》加速到这个最大
            myfatherTransform.Translate(v3Joychufa * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed * joy_Controller.taishou);
        }
        else if (v3NormalJoy.magnitude > 0.001f)
        {//摇杆主要下达到maxSpeed 
            // Larger deflections keep their own length and use a separate multiplier, ZhongliSpeed
            // times maxAngle.
            float speedFactor = joy_Controller.ZhongliSpeed * joy_Controller.maxAngle;
            myfatherTransform.Translate(v3NormalJoy * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed * speedFactor);
        }
        else
        {//摇杆未下达时向上
            // With the stick released, the player keeps moving forward along its facing.
            transform.Translate(Vector2.up * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed * joy_Controller.taishou);
        }
    }
    /// <summary>
    /// Kept between calls so the facing holds while the tilt stays inside the siqu dead zone.
    /// </summary>
    float tiltAngle=0;
    private void ZhongliRotitaion()
    {//方向修改
        if (zhongli)
        {
            if (dirZhongli.magnitude > joy_Controller.siqu)
            {
                // Angle is measured from up: tilt (0, 1) gives 0 degrees and (1, 0) gives -90,
                // turning local up toward the tilt direction.
                tiltAngle = Mathf.Atan2(-dirZhongli.x, dirZhongli.y) * Mathf.Rad2Deg;
            }
            transform.rotation =  Quaternion.Euler(0, 0, tiltAngle);
        }
    }
    void ZhongliNormal()
    {
        //基本有效位处理 velocity= v3Normal (角度)
        if (Mathf.Abs(Input.acceleration.x) > joy_Controller.minAngle && Mathf.Abs(Input.acceleration.x) < joy_Controller.maxAngle)
        {
            // Only readings strictly between minAngle and maxAngle in size are taken, each axis on
            // its own. Any other reading leaves that axis at its previous value.
            dirZhongli.x = Input.acceleration.x;
        }
        if (Mathf.Abs(Input.acceleration.y) > joy_Controller.minAngle && Mathf.Abs(Input.acceleration.y) < joy_Controller.maxAngle)
        {
            dirZhongli.y = Input.acceleration.y;
        }
        if (dirZhongli.magnitude > joy_Controller.siquMove)
        {
            // v3Normal remembers the last direction above the siquMove dead zone.
            v3Normal = dirZhongli;
        }
        // Below ffspeed the direction is raised to length ffspeed, so with ffspeed 0.3 a tilt of
        // length 0.15 is doubled. At or below siquMove nothing moves.
        if (dirZhongli.magnitude < joy_Controller.ffspeed && dirZhongli.magnitude > joy_Controller.siquMove)
        {
            //new 可修改的向量
            Vector3 v3ff = v3Normal;
            v3ff *= joy_Controller.ffspeed / dirZhongli.magnitude;
            myfatherTransform.Translate(v3ff * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed * joy_Controller.ZhongliSpeed);
        }
        else if (dirZhongli.magnitude > joy_Controller.siquMove)
        {
            myfatherTransform.Translate(v3Normal * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed * joy_Controller.ZhongliSpeed);
        }
    }
    void ZhongliOnCharge()
    {
        //在冲锋状态下的移动动作//基本有效位处理
        if (Mathf.Abs(Input.acceleration.x) > joy_Controller.minAngle && Mathf.Abs(Input.acceleration.x) < joy_Controller.maxAngle)
        {
            // Tilt is still recorded during a charge so the timed rotation keeps steering it.
            dirZhongli.x = Input.acceleration.x;
        }
        if (Mathf.Abs(Input.acceleration.y) > joy_Controller.minAngle && Mathf.Abs(Input.acceleration.y) < joy_Controller.maxAngle)
        {
            dirZhongli.y = Input.acceleration.y;
        }
        transform.Translate(Vector2.up * Time.deltaTime * eventhings.playerMoveSpeed * eventhings.PlayerAllSpeed * eventhings.JoyStickSpeed);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
    }
    int wudiTime;
    int chargeTime;
    bool imWUDI;
    public void NowInvincible()
    {
        // Invincibility replaces a charge (its cooldown too), as a charge replaces invincibility:
        // both use the same effect fields and hit collider.
        if (imCharge != 0)
        {
            CancelCharge();
        }
        // Effects are created only on entry; a repeat call just restarts the timer.
        if (!imWUDI)
        {
            myhitMon.GetComponent<CircleCollider2D>().enabled = false;
            mywudi_chong_spine01 = Instantiate(wudi_chong_spine);
            mywudi_chong_spine01.GetComponent<followTarget_skill06>().target = transform;
            mywudi_chong_spine01.GetComponent<Animator>().SetBool("unbreakable_shield", true);
            mywudi_chong_spine01.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 25;
            mywudi_chong_spine02 = Instantiate(wudi_chong_spine);
            mywudi_chong_spine02.GetComponent<followTarget_skill06>().target = transform;
            mywudi_chong_spine02.GetComponent<Animator>().SetBool("unbreakable_shine", true);
            mywudi_chong_spine01.transform.localScale = new Vector2(0.65f, 0.65f);
            mywudi_chong_spine02.transform.localScale = new Vector2(0.65f, 0.65f);
        }
        // Two seconds gives 100 steps; Mathf.Abs keeps a negative setting from giving a negative
        // count.
        wudiTime = Mathf.Abs((int)(everSkillS.wudiTime * 50));
        imWUDI = true;
    }
    public void InvincibleOFF()
    {
        imWUDI = false;
        myhitMon.GetComponent<CircleCollider2D>().enabled = true;
        Destroy(mywudi_chong_spine01);
        Destroy(mywudi_chong_spine02);
    }
    /// <summary>
    /// Charge state: 0 idle, 1 charging, 2 cooling down after a charge ended.
    /// </summary>
    int imCharge = 0;
    public void Nowcharge()//冲锋
    {
        if (imWUDI)
        {
            InvincibleOFF();
        }
        // Skill numbers arrive as text, so 25 here widens the attack radius and shock effect by a
        // factor of 1.25. Non-numeric text makes float.Parse throw before the charge state
        // changes.
        float everChongfeng = 1 + float.Parse(SkillInfoManager.GetSkillData("1005003").number) / 100f;
        float everChongFengtime = everSkillS.chargeTime + float.Parse(SkillInfoManager.GetSkillData("1005002").number);
        // Animation speed falls as the charge lengthens: 3.33 s gives a speed of 2.
        float chongfengSpeed = 6.66f / everChongFengtime;
        switch (imCharge)
        {
            case 0:
                // Entering from idle swaps the hit collider for the enlarged attack collider and
                // creates both effects, with the shock effect parented to the player.
                imCharge = 1;
                myhitMon.GetComponent<CircleCollider2D>().enabled = false;
                myAttMon.GetComponent<CircleCollider2D>().enabled = true;
                eventhings.PlayerAllSpeed = everSkillS.chargeSpeed;
                mywudi_chong_spine01 = Instantiate(wudi_chong_spine, transform);
                mywudi_chong_spine01.GetComponent<followTarget_skill06>().target = transform;
                mywudi_chong_spine01.GetComponent<Animator>().SetTrigger("charge_shock");
                mywudi_chong_spine01.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 25;
                mywudi_chong_spine02 = Instantiate(wudi_chong_spine);
                mywudi_chong_spine02.GetComponent<followTarget_skill06>().target = transform;
                mywudi_chong_spine02.GetComponent<Animator>().SetBool("charge_glow", true);

                myAttMon.GetComponent<CircleCollider2D>().radius = everChongfeng * chongfengStartSize;
                mywudi_chong_spine01.transform.localScale = new Vector2(0.65f * everChongfeng, 0.65f * everChongfeng);
                mywudi_chong_spine02.transform.localScale = new Vector2(0.65f, 0.65f);
                chargeTime = Mathf.Abs((int)(everChongFengtime * 50));
                mywudi_chong_spine01.GetComponent<Animator>().speed = chongfengSpeed;
                break;
            case 1:
                // Charging again mid-charge replaces only the shock effect and restarts the timer;
                // the glow effect and speed stay.
                Destroy(mywudi_chong_spine01);
                mywudi_chong_spine01 = Instantiate(wudi_chong_spine, transform);
                mywudi_chong_spine01.GetComponent<followTarget_skill06>().target = transform;
                mywudi_chong_spine01.GetComponent<Animator>().SetTrigger("charge_shock");
                mywudi_chong_spine01.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 25;
                myAttMon.GetComponent<CircleCollider2D>().radius = everChongfeng * chongfengStartSize;
                mywudi_chong_spine01.transform.localScale = new Vector2(0.65f * everChongfeng, 0.65f * everChongfeng);
                chargeTime = Mathf.Abs((int)(everChongFengtime * 50));
                mywudi_chong_spine01.GetComponent<Animator>().speed = chongfengSpeed;
                break;
            case 2://多执行一次会激活这个条件形成bug
                // Restarting during cooldown reuses the glow effect still alive from the ended
                // charge. A pending ChargeOFF acts only if imCharge is 2 when its wait ends.
                imCharge = 1;
                myhitMon.GetComponent<CircleCollider2D>().enabled = false;
                myAttMon.GetComponent<CircleCollider2D>().enabled = true;
                eventhings.PlayerAllSpeed = everSkillS.chargeSpeed;
                mywudi_chong_spine01 = Instantiate(wudi_chong_spine, transform);
                mywudi_chong_spine01.GetComponent<followTarget_skill06>().target = transform;
                mywudi_chong_spine01.GetComponent<Animator>().SetTrigger("charge_shock");
                mywudi_chong_spine01.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 25;
                myAttMon.GetComponent<CircleCollider2D>().radius = everChongfeng * chongfengStartSize;
                mywudi_chong_spine01.transform.localScale = new Vector2(0.65f * everChongfeng, 0.65f * everChongfeng);
                chargeTime = Mathf.Abs((int)(everChongFengtime * 50));
                mywudi_chong_spine01.GetComponent<Animator>().speed = chongfengSpeed;
                break;
        }

    }
    public void Coolingoffperiod()
    {
        // The attack collider and shock effect go at once, but myhitMon stays off until ChargeOFF,
        // so hits through it stay blocked during the cooldown.
        imCharge = 2;
        myAttMon.GetComponent<CircleCollider2D>().enabled = false;
        Destroy(mywudi_chong_spine01);
        eventhings.PlayerAllSpeed = 1;
        StartCoroutine(ChargeOFF());
    }
    public IEnumerator ChargeOFF()
    {
        yield return new WaitForSeconds(everSkillS.chargeTimeEnd);
        if (imCharge == 2)
        {
            imCharge = 0;
            myhitMon.GetComponent<CircleCollider2D>().enabled = true;
            eventhings.PlayerAllSpeed = 1;
            Destroy(mywudi_chong_spine01);
            Destroy(mywudi_chong_spine02);
        }//0即关闭
    }
    public void CancelCharge()
    {
        // StopAllCoroutines also cancels a pending ChargeOFF, so an old cooldown cannot later
        // reset a new state.
        StopAllCoroutines();
        chargeTime = 0;
        imCharge = 0;
        eventhings.PlayerAllSpeed = 1;
        myAttMon.GetComponent<CircleCollider2D>().enabled = false;
        myhitMon.GetComponent<CircleCollider2D>().enabled = true;
        Destroy(mywudi_chong_spine01);
        Destroy(mywudi_chong_spine02);
    }
    #region 迭代中
    void JoyliNormal02()
    {
        // Eases toward TargetTs by a fraction that shrinks as the gap grows: within 0.1 it snaps,
        // and from 1 unit away it covers 0.15.
        if (KuaiBack.Moving)
        {
            float dis;
            dis = Vector2.Distance(transform.position, TargetTs.position);
            if (dis <= .1f)
            {
                transform.position = Vector2.Lerp(transform.position, TargetTs.position, 1f);
            }
            else if (dis <= .3f)
            {
                transform.position = Vector2.Lerp(transform.position, TargetTs.position, .85f);
            }
            else if (dis <= .6f)
            {
                transform.position = Vector2.Lerp(transform.position, TargetTs.position, .5f);
            }
            else
            {
                transform.position = Vector2.Lerp(transform.position, TargetTs.position, .15f);
            }

        }
        else
        {
            transform.Translate(Vector2.up * Time.deltaTime * eventhings.PlayerAllSpeed * 1.5f);
        }
    }
    void JoyliNormal03()
    {
        print(KuaiBack.dragDelta/10f);
        transform.Translate(KuaiBack.dragDelta / 10f * Time.deltaTime);
    }
    public void EvernyOne()
    {
        // Places each follower a fixed path distance behind the newest recorded point, then
        // records the current position.
        int i = 0;
        float spacing = .5f;
        foreach (GameObject bug in HeroSystem._me.bugsList)
        {
            if (i == 0)
            {
                // The first follower sits on the newest point, the position recorded on the
                // previous call.
                bug.transform.position = HeroSystem._me.movingTrack[0];
            }
            else
            {

                // Follower i sits 0.5 × i along the path; segment lengths are added up until they
                // pass that distance.
                float j = i * spacing;
                int index = 0;
                // Needs at least two recorded points once there is a second follower.
                float all_dis = Vector2.Distance(HeroSystem._me.movingTrack[index], HeroSystem._me.movingTrack[index + 1]);
                while (j > all_dis)
                {
                    index++;
                    if (index >= HeroSystem._me.movingTrack.Count - 1)
                    {
                        break;
                    }
                    all_dis += Vector2.Distance(HeroSystem._me.movingTrack[index], HeroSystem._me.movingTrack[index + 1]);
                }

                if (index < HeroSystem._me.movingTrack.Count - 1)
                {
                    // Backs off from the end of the passing segment by the overshoot. With points
                    // 0.2 apart, follower 1's sum stops at 0.6, so it lands 0.1 short of the
                    // fourth point, exactly 0.5 along.
                    bug.transform.position = Vector2.MoveTowards(HeroSystem._me.movingTrack[index + 1], HeroSystem._me.movingTrack[index], all_dis - j);
                }
                else
                {
                    // If the path is too short, it falls back to the second-to-last point.
                    bug.transform.position = HeroSystem._me.movingTrack[index - 1];
                }
            }
            i++;
        }

        HeroSystem._me.movingTrack.Insert(0, eventhings.playerPos);

        // Caps the path at 50 points per follower; one insert and one removal per call keep it at
        // the cap.
        if (HeroSystem._me.movingTrack.Count > HeroSystem._me.bugsList.Count * 50)
        {
            HeroSystem._me.movingTrack.RemoveAt(HeroSystem._me.movingTrack.Count - 1);
        }
    }
    #endregion
}
