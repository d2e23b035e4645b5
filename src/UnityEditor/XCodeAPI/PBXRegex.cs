using System.Text.RegularExpressions;

namespace UnityEditor.XCodeAPI
{
    static class PBXRegex
    {
        /// <summary>
        /// A 24-digit hexadecimal GUID, captured as group 1, optionally followed by a comment.
        /// </summary>
        public static readonly Regex GUID = new Regex(@"^\s*([0-9A-Fa-f]{24})(\s*/\*.*\*/)?\s*$");
    }
} // namespace UnityEditor.XCodeAPI
