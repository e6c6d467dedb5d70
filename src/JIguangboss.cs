/*
 * Runs a boss's attack timers: a normal shot every 4.5 s, skipped while imInRay is set, and a
 * one-second Update02 tick that counts down the ray and myBulletQuan cooldowns and fires each one
 * when it reaches zero. A ray is a coroutine that spawns a warning line, stops rotation, spawns
 * the beam and then restores rotation.
 */
using System.Collections;
using UnityEngine;

public class JIguangboss : MonoBehaviour
{
    public bool imInRay;
    private GameObject myWarring, myRay;
    public GameObject bulletJiedianS, myBulletQuan;
    /// <summary>
    /// Both counters drop by one per Update02 tick, so the first ray comes on the 16th tick (about
    /// 15.1 s after Start) and the first myBulletQuan shot comes on the 22nd (about 21.1 s).
    /// </summary>
    int rayTimeCD = 16, QuanBullet =22;
    bool rayIScd;

    void Start()
    {
        InvokeRepeating("NormalAttack", 0.5f, 4.5f);
        InvokeRepeating("Update02", 0.1f, 1);
    }

    void Update02()
    {
        if (!rayIScd && rayTimeCD > 0)
        {
            rayTimeCD--;
        }
        if (!rayIScd && QuanBullet > 0)
        {
            QuanBullet--;
        }
        ShotRay();
        ShootQuan();
    }

    private void ShootQuan()
    {
        if (QuanBullet <= 0)
        {
            QuanBullet = 22;
            Instantiate(myBulletQuan, transform.position, transform.rotation, eventhings.allbulletS_GameObject.transform);
        }
    }

    void NormalAttack()
    {
        if (!imInRay)
        {

            Instantiate(bulletJiedianS, transform.position, transform.rotation, eventhings.allbulletS_GameObject.transform);
        }
    }
    public void ShotRay()
    {
        if (imInRay || rayTimeCD > 0)
        {
            return;
        }
        // Update02 keeps counting this down during the 6 s ray sequence (4.2 + 0.3 + 1.5), so the
        // next ray comes 18 ticks later, after imInRay has cleared.
        rayTimeCD = 18;
        imInRay = true;
        GetComponent<MonsterMove>().boosRotation = 0.04f;
        GetComponent<MonHP>().myAnim.SetTrigger("Ray");
        myWarring = Instantiate(Resources.Load("Prefab/Monskills/RayWarringLine"), transform.position, transform.rotation, eventhings.allbulletS_GameObject.transform) as GameObject; //创建一个警告线
        myWarring.GetComponent<Thisray>().baba = transform;
        myWarring.GetComponent<Thisray>().deadTime = 4.5f;
        StartCoroutine(ShootTheRay());

    }
    IEnumerator ShootTheRay()
    {
        yield return new WaitForSeconds(4.2f);
        GetComponent<MonsterMove>().canRotationBoss = false;
        yield return new WaitForSeconds(0.3f);
        myRay = Instantiate(Resources.Load("Prefab/Monskills/Ray"), transform.position, transform.rotation, eventhings.allbulletS_GameObject.transform) as GameObject;
        myRay.GetComponent<Thisray>().baba = transform;
        myRay.GetComponent<Thisray>().deadTime = 1.35f;
        yield return new WaitForSeconds(1.5f);
        GetComponent<MonsterMove>().canRotationBoss = true;
        GetComponent<MonsterMove>().boosRotation = 0.05f;
        imInRay = false;
    }
}
