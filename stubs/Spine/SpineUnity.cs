// Stand-in for spine-unity components (Spine.Unity SkeletonRenderer, SkeletonAnimation, SkeletonMecanim, SkeletonGraphic, SkeletonDataAsset, SkeletonExtensions).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>The exported skeleton data (a placeholder asset here).</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r; skeleton.G = color.g; skeleton.B = color.b; skeleton.A = color.a;
        }
    }

    /// <summary>Advances the animation state of each Spine component once a frame with
    /// Time.deltaTime, while the component is enabled and its object active.</summary>
    internal static class SpineTicker
    {
        static readonly List<(Behaviour owner, AnimationState state)> states = new List<(Behaviour, AnimationState)>();
        static SpineTicker() { UnityStandIn.Engine.Frame += Tick; }

        /// <summary>Gives the component its own state and skeleton unless it already owns them
        /// (a copied component still points at the original's).</summary>
        internal static void Ensure(Behaviour owner, ref AnimationState state, ref Skeleton skeleton, bool animated)
        {
            if (skeleton == null || skeleton.owner != (object)owner) skeleton = new Skeleton { owner = owner };
            if (animated && (state == null || state.owner != (object)owner))
            {
                state = new AnimationState { owner = owner };
                states.Add((owner, state));
            }
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var (owner, state) in states.ToArray())
            {
                if (owner == null || state.owner != (object)owner) { states.Remove((owner, state)); continue; }
                if (!owner.enabled || !owner.gameObject.activeInHierarchy) continue;
                try { state.Update(dt); }
                catch (Exception e) { Debug.LogError(e.ToString()); }
            }
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public Skeleton skeleton;
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

        public virtual void Initialize(bool overwrite)
        {
            AnimationState none = null;
            SpineTicker.Ensure(this, ref none, ref skeleton, false);
        }

        protected virtual void Awake() => Initialize(false);
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public bool loop;
        [SerializeField] protected string _animationName;

        public AnimationState AnimationState { get { Initialize(false); return state; } }

        /// <summary>The animation playing on track 0; setting it plays that animation (with loop).</summary>
        public string AnimationName
        {
            get => AnimationState.GetCurrent(0)?.Animation.Name;
            set { _animationName = value; AnimationState.SetAnimation(0, value, loop); }
        }

        public override void Initialize(bool overwrite)
        {
            bool fresh = state == null || state.owner != (object)this;
            SpineTicker.Ensure(this, ref state, ref skeleton, true);
            if (fresh && !string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }
    }

    /// <summary>Skeleton driven by an Animator; only the skeleton (tint) is used.</summary>
    public class SkeletonMecanim : SkeletonRenderer
    {
    }

    /// <summary>A Spine skeleton drawn as a UI graphic.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        AnimationState state;
        Skeleton skeleton;

        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

        public void Initialize(bool overwrite)
        {
            bool fresh = state == null || state.owner != (object)this;
            SpineTicker.Ensure(this, ref state, ref skeleton, true);
            if (fresh && !string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }
    }
}
