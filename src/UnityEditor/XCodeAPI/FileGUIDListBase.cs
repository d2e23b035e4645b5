/*
 * Recognises a fixed set of property names, treating only "files" as a GUID list and exposing that
 * main list through file.
 */
using System.Collections.Generic;

namespace UnityEditor.XCodeAPI
{
    class FileGUIDListBase : GUIDListBase
    {
        /// <summary>
        /// Maps each property name this type understands to how it is read; "files" is a list of
        /// commented GUIDs, and the other three are Regular.
        /// </summary>
        private static SortedDictionary<string, PropertyType> knownProps =
            new SortedDictionary<string, PropertyType>
        {
            { "isa", PropertyType.Regular },
            { "buildActionMask", PropertyType.Regular },
            { "files", PropertyType.CommentedGuidList },
            { "runOnlyForDeploymentPostprocessing", PropertyType.Regular },
        };

        protected override string mainListName
        {
            get { return "files"; }
        }

        public List<string> file
        {
            get { return this.mainList; }
        }

        protected override SortedDictionary<string, PropertyType> knownProperties
        {
            get { return knownProps; }
        }
    }
} // namespace UnityEditor.XCodeAPI
