/*
 * Animates a callout tooltip in two stages: a pointer widget grows in width, and then the tooltip
 * root scales up. Hiding runs the same stages in reverse. Awake adds a TweenWidth to the pointer
 * and a TweenScale to the tooltip root, so Init, which runs once from Start, OnEnable or the first
 * Show, can configure both tweens. Show chains the scale tween onto the width tween's finish
 * event. Hide chains the width tween's reverse onto the scale tween's reverse, and the object
 * deactivates when that second reverse finishes. Update calls Hide once the auto-hide time has
 * passed.
 */
using Spellbook.Unity.SBUI;
using System;
using System.Linq;
using UnityEngine;

namespace MisaTix.Unity
{
	public class SBUICalloutTooltip : MonoBehaviour
	{
		public UIWidget pointer;
		public UIWidget	tooltipRoot;
		public UILabel tooltipLabel;
		public string labelText;
		public int pointerStartLength = 0;
		public int pointerEndLength = 0;
		public Vector3 tooltipStartScale = Vector3.zero;
		public Vector3 tooltipEndScale;

		public float pointerTransitionDuration;
		public float tooltipTransitionDuration;

		public float showDuration;
		public float showDelay = 0f;

		private TweenWidth _pointerTweener = null;
		private TweenScale _tooltipTweener = null;

		private bool _isInitialized = false;
		private bool _isShowing = false;
		private float _hideTime;

		[ContextMenu("Show Immediate")]
		public void ShowImmediate()
		{
			// _isShowing changes only here, so it tracks context-menu toggles and not calls to
			// Show or Hide from other code.
			if(!_isShowing)
			{
				Show(0f, false);
				_isShowing = true;
			}
			else
			{
				Hide();
				_isShowing = false;
			}
		}

		public void Show(bool autoHide)
		{
			Show(0f, autoHide);
		}

		[ContextMenu("Reset Animation")]
		public void ResetAnimation()
		{
			ResetTweens();
		}

		public void Show(float delay, bool autoHide)
		{
			if(!_isInitialized) { Init(); }

			pointer.alpha = 1f;
			tooltipRoot.alpha = 1f;

			ResetTweens();

			if(autoHide)
			{
				// The hide time counts from the start of the delay and does not add the transition
				// durations. For example, at time 10 with delay 0.5 and showDuration 3, the
				// tooltip hides at 13.5.
				_hideTime = RealTime.time + delay + this.showDuration;
			}
			else
			{
				// Single.MaxValue keeps the check in Update from ever passing, so the tooltip
				// stays until Hide is called.
				_hideTime = Single.MaxValue;
			}

			_pointerTweener.delay = delay;
			_pointerTweener.duration = pointerTransitionDuration;

			_tooltipTweener.duration = tooltipTransitionDuration;

			// The one-shot callback starts the scale tween only after the pointer has finished
			// growing, and it is removed after it fires.
			EventDelegate.Add(_pointerTweener.onFinished, _tooltipTweener.PlayForward, true);
			_pointerTweener.PlayForward();
			NGUITools.SetActiveSelf(gameObject, true);
		}

		[ContextMenu("Hide")]
		public void Hide()
		{
			if(_isInitialized)
			{
				// This one-shot callback runs when the pointer's reverse finishes, which is the
				// last stage of hiding. It blanks both widgets and deactivates the object.
				EventDelegate.Add(_pointerTweener.onFinished, delegate
				{
					pointer.alpha = 0f;
					tooltipRoot.alpha = 0f;
					NGUITools.SetActiveSelf(gameObject, false);
				}, true);

				EventDelegate.Add(_tooltipTweener.onFinished, _pointerTweener.PlayReverse, true);
				// Show may have left a delay on the pointer tween, so it is cleared so the reverse
				// starts as soon as the scale tween finishes.
				_pointerTweener.delay = 0f;
				_tooltipTweener.PlayReverse();
				_hideTime = Single.MaxValue;
			}
		}

		private void Init()
		{
			// Both tweens use real time, so they still animate when Time.timeScale is 0.
			_pointerTweener.ignoreTimeScale = _tooltipTweener.ignoreTimeScale = true;
			pointer.alpha = tooltipRoot.alpha = 0f;
			// The pointer's width at Init time becomes the end length, so any inspector value of
			// pointerEndLength is overwritten.
			pointerEndLength = pointer.width;

			ResetTweens();

			_isInitialized = true;
		}

		private void ResetTweens()
		{
			// Clearing onFinished drops one-shot callbacks left by an interrupted Show or Hide.
			// PlayForward followed by ResetToBeginning leaves each tween facing forward at its
			// start, and disabling it stops it until Show plays it.
			pointer.width = pointerStartLength;

			_pointerTweener.onFinished.Clear();
			_pointerTweener.PlayForward();
			_pointerTweener.ResetToBeginning();
			_pointerTweener.enabled = false;
			_pointerTweener.from = pointerStartLength;
			_pointerTweener.to = pointerEndLength;

			_tooltipTweener.onFinished.Clear();
			_tooltipTweener.PlayForward();
			_tooltipTweener.ResetToBeginning();
			_tooltipTweener.enabled = false;
			_tooltipTweener.from = tooltipStartScale;
			_tooltipTweener.to = tooltipEndScale;
		}

		private void Awake()
		{
			tooltipLabel.text = labelText;
			_pointerTweener = pointer.gameObject.AddComponent<TweenWidth>();
			_tooltipTweener = tooltipRoot.gameObject.AddComponent<TweenScale>();
		}

		private void Start()
		{
			if(!_isInitialized) { Init(); }
		}

		private void OnEnable()
		{
			if(!_isInitialized) { Init(); }
		}

		private void Update()
		{
			// Comparing against real time keeps auto-hide working while the game's time scale is
			// 0.
			if(_hideTime < RealTime.time)
			{
				Hide();
			}
		}

		private void OnDisable()
		{
			// Disabling the object returns it to the blank starting state, so the next Show begins
			// from a zero-length pointer.
			pointer.alpha = tooltipRoot.alpha = 0f;
			ResetTweens();
		}


	}
}
