/*
 * Destroys the animator's object when it leaves the state using this behaviour.
 */
using UnityEngine;

public class MonDeadAnimDes : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
