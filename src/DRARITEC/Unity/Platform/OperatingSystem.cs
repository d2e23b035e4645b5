/*
 * Names the iOS and Android platforms, plus Unknown as a third value.
 */
namespace DRARITEC.Unity.Platform
{
    public enum OperatingSystem
    {
        iOS,
        Android,
        Unknown
    }
}
