// Stand-in for Google Mobile Ads' AdRequest and its Builder: a plain stand-in; with no ad network a request carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            // Test devices only matter to an ad network, and there is none here.
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }

        private AdRequest()
        {
        }
    }
}
