using System.Collections.Generic;

namespace UnityEditor.XCodeAPI
{
    /// <summary>
    /// An object whose main property, named by mainListName, is a list of GUIDs.
    /// </summary>
    abstract class GUIDListBase
    {
        protected List<string> mainList = new List<string>();

        protected abstract string mainListName { get; }

        protected abstract SortedDictionary<string, PropertyType> knownProperties { get; }
    }
} // namespace UnityEditor.XCodeAPI
