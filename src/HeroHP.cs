/*
 * Data holder: a transform reference, hit points starting at 1, and a movement flag.
 */
using UnityEngine;

public class HeroHP : MonoBehaviour
{
    public Transform mytransform;
    public int myhp_hero = 1;

    //拓展 是否可以挪动
    public bool canDU;
}
