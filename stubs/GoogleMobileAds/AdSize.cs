// Stand-in for Google Mobile Ads' AdSize: a plain stand-in; only the smart banner size the game asks for.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }
}
