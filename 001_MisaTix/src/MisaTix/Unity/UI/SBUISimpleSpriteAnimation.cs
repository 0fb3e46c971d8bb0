/*
 * Steps a UISprite through spriteFrames at framesPerSecond, using unscaled real time, while
 * isPlaying is set. Without loop it stops once the last frame has been passed.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UISprite))]
    public class SBUISimpleSpriteAnimation : MonoBehaviour
    {
        public UIAtlas atlas;
        public int framesPerSecond = 0;
        public bool playOnStart;
        public bool loop;
        public string[] spriteFrames;

        protected UISprite mSprite;
        protected bool mActive = false;
        protected float mDelta = 0f;
        protected int mFrameIndex = 0;

        public bool isPlaying
        {
            get
            {
                return mActive;
            }
            set
            {
                mActive = value;
            }
        }

        protected virtual void Start()
        {
            mSprite = GetComponent<UISprite>();

            if (playOnStart)
            {
                this.isPlaying = true;
            }
        }

        protected virtual void Update()
        {
            // Needs at least two frames and a positive rate; otherwise nothing changes.
            if (!mActive || spriteFrames.Length <= 1 || !(framesPerSecond > 0))
                return;

            mDelta += RealTime.deltaTime;
            float delta = 1f / framesPerSecond;

            if (delta < mDelta)
            {
                // Subtracts one frame's time instead of resetting, so leftover time carries over.
                // At 10 fps, 0.13 s accumulated becomes 0.03 s. Only one frame advances per
                // Update, however much time has built up.
                mDelta = (delta > 0f) ? mDelta - delta : 0f;

                // On wrap the index goes back to 0 and playing continues only if loop is set. A
                // stopped sprite keeps showing the last frame, and a restart then advances from
                // index 0 to 1 on its first step.
                if (++mFrameIndex >= spriteFrames.Length)
                {
                    mFrameIndex = 0;
                    mActive = loop;
                }

                if (mActive)
                { 
                    mSprite.spriteName = spriteFrames[mFrameIndex];
                }
            }
        }
    }
}
