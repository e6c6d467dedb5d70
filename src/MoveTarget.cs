/*
 * Keeps this object on KuaiBack.newPos2 during a drag and otherwise on eventhings.playerPos,
 * unless dengyuPlayer is set.
 */
using UnityEngine;
using DG.Tweening;
public class MoveTarget : MonoBehaviour
{
    bool dengyuPlayer;
    void FixedUpdate()
    {
        if (KuaiBack.Moving)
        {
            transform.position = KuaiBack.newPos2;
        }
        else
        {
            if (!dengyuPlayer)
            {
                transform.position = eventhings.playerPos;
            }

        }
    }


}
