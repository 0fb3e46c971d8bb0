// Stand-in for Google Mobile Ads' AdFailedToLoadEventArgs: a plain stand-in carrying the failure message.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
