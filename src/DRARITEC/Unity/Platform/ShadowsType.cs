/*
 * Shadow rendering choices: MultiBlob is explicitly 0, so Rendered is 1.
 */
namespace DRARITEC.Unity.Platform
{
    public enum ShadowsType
    {
        MultiBlob = 0,
        Rendered
    }
}
