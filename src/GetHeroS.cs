/*
 * A pickup that wanders the field and turns into a new hero when the player touches it. Its sprite
 * stays hidden until it is counted 0.1 s in. From 1.5 s on it takes a new random heading every 4
 * s, and it turns back toward the world origin when it hits a buff wall. It is destroyed on
 * pickup, on KillBuffS contact, or after eventhings.buffdestroyTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetHeroS : MonoBehaviour
{
    public GameObject heroPrefab;
    //是否开始移动
    private bool IcanMove;
    public Transform mySP;
    private void Awake()
    {

        mySP.gameObject.SetActive(false);
    }
    void Start()
    {
        InvokeRepeating("randomMove", 1.5f, 4f);
        // Counted after 0.1s; OnDestroy takes it off the count again, also after a collection.
        Invoke("countAdd", 0.1f);

        Destroy(this.gameObject, eventhings.buffdestroyTime);
    }

    private void countAdd()
    {
        GamepLevel._gamepLevel.nowMaxheroBuff += 1;
        mySP.gameObject.SetActive(true);
    }
    private void OnDestroy()
    {
        GamepLevel._gamepLevel.nowMaxheroBuff -= 1;
    }
    // Update is called once per frame
    void Update()
    {
        if (IcanMove)
        {
            // Moves along its own up axis, so the current rotation sets the heading.
            transform.Translate(Vector2.up * Time.deltaTime * eventhings.buffMoveSpeed);
        }
    }
    private void randomMove()
    {
        IcanMove = true;
        //增加随机角度
        transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
        if (mySP)
        {
            // The sprite child is reset to no rotation, so only the heading turns and the image
            // stays upright.
            mySP.rotation = Quaternion.identity;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A hero is only spawned while the hero count is below everEndless.maxGethero; otherwise
        // the pickup stays where it is.
        if (collision.gameObject.tag == "Player" && eventhings.heroTranS.Count<everEndless.maxGethero)
        {
            if (eventhings.heroTranS.Count<3)
            {
                // Random.Range with ints excludes the top value, so heroID is 11 to 15. With fewer
                // than 3 heroes the new hero spawns here, otherwise at the last hero's position.
                Instantiate(heroPrefab , transform.position , Quaternion.identity , eventhings.AllHeroS_GameObject.transform).GetComponent<Hero_controller>().heroID = Random.Range(11, 16);
            }
            else
            {
                Instantiate(heroPrefab, eventhings.heroTranS[eventhings.heroTranS.Count-1].position, Quaternion.identity, eventhings.AllHeroS_GameObject.transform).GetComponent<Hero_controller>().heroID = Random.Range(11, 16);
            }
            Destroy(gameObject);
        }
        if (collision.gameObject.tag == "buffwall")
        {
            Vector3 dir = Vector3.zero - transform.position;
            dir.z = 0;
            // Example: at (5,0), dir is (-5,0) and the angle is 90, so local up then points at the
            // origin.
            float angle = Vector3.SignedAngle(Vector3.up, dir, Vector3.forward);
            transform.rotation = Quaternion.Euler(0, 0, angle);
            if (mySP)
            {
                mySP.rotation = Quaternion.identity;
            }
        }
        if (collision.gameObject.tag == "KillBuffS")
        {
            Destroy(this.gameObject);

        }
    }
}
