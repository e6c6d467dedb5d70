/*
 * Box whose Spine animation is frozen at start; Boom resumes it and plays the one-shot boom
 * animation.
 */
using Spine.Unity;
using UnityEngine;

public class RewardMoreBox : MonoBehaviour
{
	public SkeletonGraphic boxSkeleton;

	void Start()
	{
		boxSkeleton.AnimationState.TimeScale = 0;
	}
	
	public void Boom()
	{
		boxSkeleton.AnimationState.TimeScale = 1;
		boxSkeleton.AnimationState.SetAnimation(0, "boom", false);
	}
}
