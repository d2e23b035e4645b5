/*
 * Holds one comment per GUID: looking up an unknown GUID returns null rather than throwing, and
 * adding a GUID that is already present keeps the first comment.
 */
using System.Collections.Generic;

namespace UnityEditor.XCodeAPI
{
    class GUIDToCommentMap
    {
        Dictionary<string, string> m_Dict = new Dictionary<string, string>();

        public string this[string guid]
        {
            get
            {
                if (m_Dict.ContainsKey(guid))
                    return m_Dict[guid];
                return null;
            }
        }

        public void Add(string guid, string comment)
        {
            if (m_Dict.ContainsKey(guid))
                return;
            m_Dict.Add(guid, comment);
        }

        public void Remove(string guid)
        {
            // Removing a GUID that is not present does nothing.
            m_Dict.Remove(guid);
        }
    }
} // namespace UnityEditor.XCodeAPI
