/*
 * Same attack cycle as BugDisplay, but when the attack animation completes it also fires a bullet
 * skeleton that rises and is then destroyed.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class BugDisplayWithBullet : BugDisplay
{
    public string[] animationNames;
    public float bulletSpeed = 500;

    public override void Attack()
    {
        PlayAttack(false);
        bugSkeCompleteAction = (string anim_name) =>
        {
            if (anim_name.EndsWith("_atk"))
            {
                PlayIdle(true);
                bugSkeCompleteAction = null;

                GenBullet();
            }
        };
    }

    string GetBulletName()
    {
        // The grade picks the name, clamped to the last entry: with two names, grade 3 uses index
        // 1.
        if (bugGrade <= animationNames.Length)
        {
            return animationNames[bugGrade - 1];
        }

        return animationNames[animationNames.Length - 1];
    }

    void GenBullet()
    {
        SkeletonGraphic bulletSke = Instantiate(Resources.Load<SkeletonGraphic>("Prefab/Snack/bullet_Skeleton"), effectLayerTf);
        bulletSke.transform.localScale = Vector3.one * 2;
        bulletSke.AnimationState.SetAnimation(0, GetBulletName(), true);
        bulletSke.transform.localPosition = bugSkeleton.transform.localPosition;
        // Travel time for 500 units: the default speed of 500 gives one second.
        float cost = 500 / bulletSpeed;
        bulletSke.transform.DOLocalMoveY(500, cost).onComplete = () =>
        {
            Destroy(bulletSke.gameObject);
        };
    }
}
