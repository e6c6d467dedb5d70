/*
 * On Start, spawns monster01 at this object's position and at each child's, all under the shared
 * monster root, then destroys itself.
 */
using UnityEngine;

public class makeMons01 : MonoBehaviour
{
    public GameObject monster01;
    Transform[] MyPosS;
    void Start()
    {
        MyPosS = GetComponentsInChildren<Transform>();

        foreach (var pos in MyPosS)
        {
            Instantiate(monster01, pos.position,Quaternion.identity,eventhings.AllmonsterS_GameObject.transform);
        }

        Destroy(gameObject);
    }
}
