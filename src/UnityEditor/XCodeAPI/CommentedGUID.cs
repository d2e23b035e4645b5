/*
 * Converts GUIDs to and from their textual form, where a GUID may be followed by a comment:
 * reading takes the regex's first group, and writing appends the mapped comment.
 */
using System.Text.RegularExpressions;

namespace UnityEditor.XCodeAPI
{
    class CommentedGUID
    {
        public CommentedGUID()
        {
        }

        public static string ReadString(string line)
        {
            Match m = PBXRegex.GUID.Match(line);
            return m.Groups[1].Value;
        }

        public static string Write(string guid, GUIDToCommentMap comments)
        {
            // The map yields null for unknown GUIDs, and those are written bare.
            string comment = comments[guid];
            if (comment == null)
                return guid;
            else
                return string.Format("{0} /* {1} */", guid, comment);
        }
    }
} // namespace UnityEditor.XCodeAPI
