/*
 * Runs a bug's repeating attack cycle. Init stores the id and grade, hooks the skeleton's complete
 * event and starts ResetAttack, which reschedules itself every attackInterval seconds and calls
 * Attack. Attack plays the attack animation once, with a one-shot handler that returns to the
 * looping idle when an animation ending in "_atk" completes.
 */
using System.Collections;
using CoffeeBean;
using Spine.Unity;
using UnityEngine;

public class BugDisplay : MonoBehaviour
{
    public float attackInterval;
    public SkeletonGraphic bugSkeleton;
    public Transform effectLayerTf;

    protected RoleUnlockData roleUnlockData;

    protected System.Action<string> bugSkeCompleteAction;

    protected int bugId;
    protected int bugGrade;

    public void Init(int id, int grade)
    {
        bugId = id;
        bugGrade = grade;
        roleUnlockData = SnakeInfoManager.Instance.GetRoleUnlockData(bugId);
        bugSkeleton.AnimationState.Complete += OnBugComplete;
        ResetAttack();
    }

    private void OnBugComplete(Spine.TrackEntry entry)
    {

        bugSkeCompleteAction?.Invoke(entry.Animation.Name);
    }

    public void PlayIdle(bool loop)
    {
        bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", loop);
    }

    public void PlayAttack(bool loop)
    {
        bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_atk", loop);
    }

    /// <summary>
    /// BagController also uses this with delay 0, which still resumes only after yielding.
    /// </summary>
    public static IEnumerator DelayTime(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }
    public virtual void ResetAttack()
    {
        // Stopping all coroutines first leaves exactly one pending timer, but it also cancels any
        // other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(DelayTime(attackInterval, ResetAttack));
        Attack();
    }

    public virtual void Attack()
    {
        PlayAttack(false);
        bugSkeCompleteAction = (string anim_name) =>
        {
            if (anim_name.EndsWith("_atk"))
            {
                PlayIdle(true);
                bugSkeCompleteAction = null;
            }
        };
    }
}
