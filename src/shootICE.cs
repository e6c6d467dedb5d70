/*
 * On Start, sets this object's CircleCollider2D radius to the shared eventhings.MinSeekEnemy
 * value, so its collider reaches exactly that range.
 */
using UnityEngine;

public class shootICE : MonoBehaviour
{
    public GameObject bullet03ice;

    public Transform myGun;

    public Transform pos1;

    CircleCollider2D myCircleCollider2D;

    void Start()
    {
        myCircleCollider2D = GetComponent<CircleCollider2D>();
        myCircleCollider2D.radius = eventhings.MinSeekEnemy;
    }


}
