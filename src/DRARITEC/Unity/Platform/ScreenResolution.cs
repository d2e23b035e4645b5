/*
 * Resolution tiers: SD is explicitly 0, so HD is 1 and SHD is 2.
 */
namespace DRARITEC.Unity.Platform
{
    public enum ScreenResolution
    {
        SD = 0,
        HD,
        SHD
    }
}
