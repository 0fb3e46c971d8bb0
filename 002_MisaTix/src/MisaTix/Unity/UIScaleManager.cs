/*
 * Holds one set of scaling settings and copies them onto every SBUIRoot that has managedScale set.
 * ApplyChanges marks a pending change, and Update reapplies it once the screen size matches the
 * size last recorded by Awake or OnScreenSizeChanged.
 */
using MisaTix.Library;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
	public class UIScaleManager : PreInstantiatedSingleton<UIScaleManager>
	{
		public UIRoot.Scaling scalingStyle;
		public int manualWidth = 1280;
		public int manualHeight = 720;
		public int minimumHeight = 320;
		public int maximumHeight = 1536;
		public bool fitWidth;
		public bool fitHeight;
		public bool adjustByDPI;
		public bool shrinkPortraitUI;

		public static void UpdateUiScale()
		{
			Instance.ApplyChanges();
		}
		
		public void ResetUIScale()
		{
			// Makes the design height equal the current screen height; nothing reaches the roots
			// until ApplyChanges runs.
			manualHeight = Screen.height;
		}

		private void ApplyChanges()
		{	
			Debug.Log("ApplyChanged - Applying UI Scale Changes");
			Log.I(this, "ApplyChanged", "Applying UI Scale Changes");
			foreach (UIRoot uiRoot in UIRoot.list)
			{
				var uiroot = uiRoot as SBUIRoot;
				if(uiroot != null && uiroot.managedScale)
				{
					uiroot.scalingStyle = scalingStyle;
					uiroot.manualWidth = manualWidth;
					uiroot.manualHeight = manualHeight;
					uiroot.minimumHeight = minimumHeight;
					uiroot.maximumHeight = maximumHeight;
					uiroot.fitWidth = fitWidth;
					uiroot.fitHeight = fitHeight;
					uiRoot.adjustByDPI = adjustByDPI;
					uiRoot.shrinkPortraitUI = shrinkPortraitUI;
				}       
			}
			_hasChanged = true;
		}

		protected override void Awake()
		{
			base.Awake();

			_prevScreenHeight = Screen.height;
			_prevScreenWidth = Screen.width;
		}

		void Update()
		{
			// A pending change waits while the screen size differs from the recorded one.
			if (Screen.height == _prevScreenHeight && Screen.width == _prevScreenWidth)
			{
				//check for pending changes
				if (_hasChanged)
				{
					ApplyChanges();
					_hasChanged = false;
				}
			}
		}

		private bool _hasChanged;
		private int _prevScreenHeight;
		private int _prevScreenWidth;

		void OnScreenSizeChanged()
		{
			// Narrower than 3:2 scales 960 wide to the screen, e.g. 1024x768 gives
			// round(768*960/1024)=720; 1920x1080 is wider, so the height stays 640.
			var newHeight =
				(float)Screen.width/ Screen.height < 1.5f ? Mathf.RoundToInt(Screen.height * 960f / Screen.width) : 640;

			manualHeight = newHeight;
			
			_prevScreenHeight = Screen.height;
			_prevScreenWidth = Screen.width;
		}
	}
}
