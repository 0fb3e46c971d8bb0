// Stand-in for Google Mobile Ads' BannerView: a plain stand-in with no ad network; every load fails with no fill.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs("No fill: no ad network in this build."));
            }
        }

        // Nothing is ever loaded, so there is nothing on screen to show, hide or release.
        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }
}
