/*
 * Shows and hides a tooltip widget by scaling it between startScale and endScale with a TweenScale
 * added in Awake. Init runs once and leaves the widget invisible at startScale. Show makes the
 * widget visible and plays the tween forward. Hide plays it in reverse, and a one-shot finish
 * callback then resets the widget to invisible. Each time the object is enabled it shows itself
 * with startDelay and auto-hide.
 */
using UnityEngine;
using System.Linq;
using Spellbook.Unity.SBUI;

namespace MisaTix.Unity
{
	[RequireComponent(typeof(UIWidget))]
	public class SBUIToolTip
		: MonoBehaviour
	{
		public float transitionDuration = 0.5f;
		public float showDuration = 2f;
		public Vector3 startScale = new Vector3(1f, 0f, 1f);
		public Vector3 endScale = new Vector3(1f, 1f, 1f);
		public UILabel label;
		public string text;
		public float startDelay = 0f;

		protected UIWidget mWidget;
		protected TweenScale mTweener;

		protected float mHideTime = float.MaxValue;

		public void Show(float delay, bool autoHide)
		{
			// Removing Deactivate stops a pending Hide callback from blanking the tooltip after
			// this Show starts it again.
			EventDelegate.Remove(mTweener.onFinished, Deactivate);
			Activate();

			mTweener.delay = delay;
			if(autoHide)
			{
				// The hide time uses startDelay rather than the delay argument, and it adds the
				// transition time. For example, at time 10 with startDelay 0, transitionDuration
				// 0.5 and showDuration 2, the tooltip hides at 12.5. When autoHide is false, an
				// earlier hide time is left as it was.
				mHideTime = RealTime.time + startDelay + transitionDuration + showDuration;
			}
			mTweener.PlayForward();
		}

		public void ShowOnHover()
		{
			Show(0f, false);
		}

		public void Hide()
		{
			mHideTime = float.MaxValue;

			// The one-shot Deactivate runs only once the reverse scale has finished, so the widget
			// shrinks visibly before it goes blank.
			EventDelegate.Add(mTweener.onFinished, Deactivate, true);
			mTweener.PlayReverse();
		}

		private void Deactivate()
		{
			mTweener.enabled = false;
			mWidget.transform.localScale = startScale;
			mWidget.alpha = 0f;
		}

		private void Activate()
		{
			mWidget.transform.localScale = startScale;
			mWidget.alpha = 1f;
			mTweener.enabled = false;
		}

		public void OnTooltip(bool show)
		{
			if(show)
			{
				Show(0f, false);
			}
			else
			{
				Hide();
			}
		}

		#region MonoBehaviour

		private bool _isInitialized = false;

		private void Init()
		{
			mTweener.duration = transitionDuration;

			label.text = text;

			mTweener.ignoreTimeScale = true;
			mTweener.from = startScale;
			mTweener.to = endScale;
			mTweener.enabled = false;
			mWidget.alpha = 0;
			mWidget.transform.localScale = startScale;

			_isInitialized = true;
		}

		private void Awake()
		{
			mWidget = GetComponent<UIWidget>();

			if (!label)
				label = GetComponentInChildren<UILabel>();
			mTweener = gameObject.AddComponent<TweenScale>();
		}

		private void Start()
		{
			if(!_isInitialized) { Init(); }
		}

		private void OnEnable()
		{
			if(!_isInitialized) { Init(); }
			Show(startDelay, true);
		}


		private void OnDisable()
		{
			mTweener.onFinished.Clear();
			// Playing forward and then resetting leaves the tween facing forward at its start, so
			// the next Show plays in the right direction.
			mTweener.PlayForward(); // hacky, hides tooltips when mouse quickly moves over tooltip widget
			mTweener.ResetToBeginning();
			Deactivate();
		}

		private void Update()
		{
			// Real time is used so auto-hide still fires while the time scale is 0.
			if (RealTime.time > mHideTime)
				Hide();
		}

		#endregion
	}

}
