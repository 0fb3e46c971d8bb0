/*
 * Steps a UISprite through a list of sprite names at framesPerSecond using NGUI's RealTime clock,
 * playing once or looping.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UISprite))]
    public class SBUISimpleSpriteAnimation : MonoBehaviour
    {
        public UIAtlas atlas;
        public int framesPerSecond;
        public bool playOnStart = false;
        public bool loop = false;
        public string[] spriteFrames;

        protected UISprite mSprite;
        protected bool mActive = false;
        protected float mDelta = 0f;
        protected int mFrameIndex = 0;

        public bool isPlaying { get { return mActive; } set { mActive = value; } }

        // Use this for initialization
        protected virtual void Start()
        {
            mSprite = GetComponent<UISprite>();
            if (playOnStart) isPlaying = true;
        }

        // Update is called once per frame
        protected virtual void Update()
        {
            // Does nothing with fewer than two frames or a rate of zero or less.
            if (!mActive || spriteFrames.Length <= 1 || framesPerSecond <= 0) return;
            mDelta += RealTime.deltaTime;
            float rate = 1f / framesPerSecond;

            if (rate < mDelta)
            {
                // Example: 10 fps gives a rate of 0.1, so an accumulated 0.13 advances one frame
                // and carries 0.03. When the index wraps without loop, playback stops and the
                // sprite keeps the last frame it showed.
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                if (++mFrameIndex >= spriteFrames.Length)
                {
                    mFrameIndex = 0;
                    mActive = loop;
                }

                if (mActive) mSprite.spriteName = spriteFrames[mFrameIndex];
            }
        }
    }
}
