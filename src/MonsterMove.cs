using UnityEngine;

/// <summary>
/// Walks a monster toward the player while the fight runs (PlayerAllSpeed not 0). conntSpeed
/// scales the walk (1 normal, lower when slowed); frozenTime stops it for a while (ice). A monster
/// with myAI 3 rides its nest and does not walk. With canRotationBoss the monster also turns its
/// up side toward the player by boosRotation per frame (the laser boss aims this way).
/// </summary>
public class MonsterMove : MonoBehaviour
{
    public float speed = 1f;
    public int myAI;
    public float conntSpeed = 1f;
    public bool canRotationBoss;
    public float boosRotation = 0.05f;
    internal float frozenTime;

    void Update()
    {
        if (frozenTime > 0)
        {
            frozenTime -= Time.deltaTime;
            return;
        }
        if (eventhings.PlayerAllSpeed == 0 || eventhings.playercq == null)
        {
            return;
        }
        Vector2 target = eventhings.playerPos;
        if (canRotationBoss)
        {
            Vector3 dir = (Vector3)target - transform.position;
            dir.z = 0;
            float angle = Vector3.SignedAngle(Vector3.up, dir, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), boosRotation);
        }
        if (myAI == 3)
        {
            return;
        }
        transform.position = Vector2.MoveTowards(transform.position, target, speed * conntSpeed * Time.deltaTime);
    }
}
