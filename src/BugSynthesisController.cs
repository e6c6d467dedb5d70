/*
 * Plays Spine animations on one skeleton and runs a callback when the animation completes;
 * PlayShow and PlayHide both play the birth animation, and PlaySynthesis plays the blend one.
 */
using System;
using CoffeeBean;
using Spine;
using Spine.Unity;
using UnityEngine;

public class BugSynthesisController : MonoBehaviour
{
	public SkeletonGraphic skeleton;

	public void PlayShow(Action action)
	{
		skeleton.AnimationState.SetAnimation(0, "b_birth", false);
		skeleton.AnimationState.Complete += Handle;

		// The handler unsubscribes itself first, so the callback runs only once, on the next
		// Complete event.
		void Handle(TrackEntry entry)
		{
			skeleton.AnimationState.Complete -= Handle;
			action?.Invoke();
		}
	}

	public void PlayHide(Action action)
	{
		skeleton.AnimationState.SetAnimation(0, "b_birth", false);
		skeleton.AnimationState.Complete += Handle;

		void Handle(TrackEntry entry)
		{
			skeleton.AnimationState.Complete -= Handle;
			action?.Invoke();
		}
	}

	public void PlaySynthesis(Action action)
	{
		skeleton.AnimationState.SetAnimation(0, "blend", false);
		skeleton.AnimationState.Complete += Handle;

		void Handle(TrackEntry entry)
		{
			skeleton.AnimationState.Complete -= Handle;
			action?.Invoke();
		}
	}
}
