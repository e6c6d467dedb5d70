/*
 * Keeps this object on its target every frame and destroys itself once the target is unset or
 * destroyed.
 */
using UnityEngine;

public class followTarget_skill06 : MonoBehaviour
{
    internal Transform target;

    void Update()
    {
        if (target)
        {
            transform.position = target.position;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
