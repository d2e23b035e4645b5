/*
 * Kinds of Xcode project property, ranging from plain values and lists to commented GUIDs, with
 * None as the final value.
 */
namespace UnityEditor.XCodeAPI
{

    internal enum PropertyType
    {

        Regular,
        RegularList,
        CommentedGuid,
        CommentedGuidList,
        BuildPropertiesList,
        ProjectAttributeList,
        ProjectReferenceList,
        None

    }

}
