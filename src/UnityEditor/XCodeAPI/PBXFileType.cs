/*
 * Classifies Xcode project files as frameworks, sources, resources, copied files, or not
 * buildable.
 */
namespace UnityEditor.XCodeAPI
{

    internal enum PBXFileType
    {

        NotBuildable,
        Framework,
        Source,
        Resource,
        CopyFile

    }

}
