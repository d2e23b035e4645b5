/*
 * Names the base locations that an Xcode project path can be relative to.
 */
namespace UnityEditor.XCodeAPI
{

    public enum PBXSourceTree
    {

        Absolute,
        Group,
        Build,
        Developer,
        Sdk,
        Source

    }

}
