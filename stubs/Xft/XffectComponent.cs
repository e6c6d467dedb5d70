// Stand-in for Xffect's effect component (Xft.XffectComponent): a holder of the scale and play state.
using UnityEngine;

namespace Xft
{
    public class XffectComponent : MonoBehaviour
    {
        /// <summary>Size multiplier of the effect.</summary>
        public float Scale = 1f;

        /// <summary>Seconds the effect has played since it was (re)started.</summary>
        public float ElapsedTime { get; private set; }

        void Update() => ElapsedTime += Time.deltaTime;

        /// <summary>Restarts the effect from its beginning.</summary>
        public void Reset() => ElapsedTime = 0f;

        /// <summary>Stops the effect and hides its object.</summary>
        public void DeActive() => gameObject.SetActive(false);
    }
}
