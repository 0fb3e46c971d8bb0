/*
 * Moves its transform toward target each frame with NGUI's spring interpolation, in world or local
 * space. It snaps to the target and disables itself once the remaining squared distance falls
 * within a threshold. That threshold is computed on the first update with a zero threshold, as the
 * starting squared distance scaled by a constant and snapThresholdFactor.
 */
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class SpringMapPosition : MonoBehaviour
    {
        public Vector3 target = Vector3.zero;
        public float strength = 10f;
        public float snapThresholdFactor = 1f;
        public bool worldSpace = false;
        public bool ignoreTimeScale = false;

        private Transform mTrans;
        private float mThreshold;
        public static SpringMapPosition current;

        private void Start()
        {
            mTrans = transform;
        }

        private void Update()
        {
            // With ignoreTimeScale set, movement continues when the game's time scale is zero.
            float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;

            if (worldSpace)
            {
                if (mThreshold == 0f)
                {
                    // For example, starting 100 units away with the controller's factor of 1E-05:
                    // 10000 × 0.001 × 0.00001 = 0.0001, so it snaps within 0.01 units.
                    mThreshold = (this.target - this.mTrans.position).sqrMagnitude * 0.001f * this.snapThresholdFactor;
                }
                this.mTrans.position = NGUIMath.SpringLerp(this.mTrans.position, this.target, this.strength, delta);
                if (this.mThreshold >= (this.target - this.mTrans.position).sqrMagnitude)
                {
                    this.mTrans.position = this.target;
                    base.enabled = false;
                }
            }
            else
            {
                if (this.mThreshold == 0f)
                {
                    // Local space uses a factor 100 times smaller than world space.
                    this.mThreshold = (this.target - this.mTrans.localPosition).sqrMagnitude * (0.00001f) * this.snapThresholdFactor;
                }
                this.mTrans.localPosition = NGUIMath.SpringLerp(this.mTrans.localPosition, this.target, this.strength, delta);
                if (this.mThreshold >= (this.target - this.mTrans.localPosition).sqrMagnitude)
                {
                    this.mTrans.localPosition = this.target;
                    base.enabled = false;
                }
            }
        }
    }
}
