/*
 * Names the five channels the client can be distributed through.
 */
namespace MisaTix.Library
{
    public enum DistributionType
    {
        Unity,
        AppleAppStore,
        GooglePlay,
        DesktopFacebook,
        DesktopSteamIntegrated
    }
}
