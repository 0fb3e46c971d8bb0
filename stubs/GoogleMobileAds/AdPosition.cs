// Stand-in for Google Mobile Ads' AdPosition: a plain stand-in enum.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }
}
