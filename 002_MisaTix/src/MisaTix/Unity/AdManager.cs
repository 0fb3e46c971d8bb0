/*
 * Holds inspector-editable Google Mobile Ads settings and can build a smart banner at the bottom
 * of the screen, then load an ad into it, registering the simulator and a device ID as test
 * devices when runAsTest is set. If a load fails, the view is destroyed and cleared, so a later
 * request builds a new one. ShowBanner and HideBanner only write a debug log.
 */
using System;
using MisaTix.Library;
using MisaTix.Unity.UI;
using GoogleMobileAds.Api;
using UnityEngine;

namespace MisaTix.Unity
{
	[AdvancedInspector.AdvancedInspector]
	public class AdManager : PreInstantiatedSingleton<AdManager>
	{
		public void ShowBanner()
		{
			this.LogD("Showing Banner Ad View");
		}

		public void HideBanner()
		{
			this.LogD("Hiding Banner Ad View");
		}

		[AdvancedInspector.Inspect(0)]
		public string adUnitId;

		[AdvancedInspector.Inspect(1)]
		public bool runAsTest;

		[AdvancedInspector.Inspect(2, MethodName = "IsRunningAsTest")]
		public string testDeviceId;

		public bool isBannerShowing { get; private set; }

		private BannerView _bannerView;
		private ScreenOrientation _bannerOrientation;

		private void RequestBanner(bool showView)
		{
			if(String.IsNullOrEmpty(adUnitId))
				return;
			// While a banner is marked showing, a request returns at once instead of building a
			// second view.
			if (isBannerShowing)
				return;

			// A view is built only when none exists; otherwise only the final log line runs.
			if (_bannerView == null)
			{
				// Records the screen orientation in effect when the banner was created.
				_bannerOrientation = Screen.orientation;
				try
				{
					_bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
				}
				catch(Exception e)
				{
					Debug.LogException(e);
					// If construction throws, _bannerView stays null, so the next request tries
					// again.
					return;
				}
				

				// Register for ad events.
				_bannerView.OnAdFailedToLoad += _bannerView_AdFailedToLoad;

				// A banner created hidden leaves isBannerShowing false, so a later request with
				// showView set does not return early.
				if (!showView)
				{
					_bannerView.Hide();
				}
				else
				{
					_bannerView.Show();
					isBannerShowing = true;
				}
				
				// Load a banner ad.
				this.LogD("Building Banner Ad");
				AdRequest.Builder builder = new AdRequest.Builder();

				if (runAsTest)
				{
					builder.AddTestDevice("SIMULATOR")
					.AddTestDevice(testDeviceId);
				}

				AdRequest request = builder.Build();
				this.LogD("Loading Banner Ad");
				try
				{
					_bannerView.LoadAd(request);
				}
				catch(Exception e)
				{
					Debug.LogException(e);
				}
			}

			this.LogD("Showing Banner View.");
		}

		private void _bannerView_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
		{
			this.LogE(new Exception(e.Message));
			// Clearing the flag and the reference lets RequestBanner start over from scratch.
			isBannerShowing = false;
			if (_bannerView != null)
				_bannerView.Destroy();
			_bannerView = null;
		}

		private bool IsRunningAsTest()
		{
			return runAsTest;
		}
	}
}
