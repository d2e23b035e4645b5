/*
 * Writes event payloads as JSON. ObjectToJson dispatches on the runtime type and recurses through
 * WritePairs for key/value collections and WriteArray for other sequences, so nested dictionaries
 * and lists become nested objects and arrays. For example, a dictionary {x=1.5, y=[1,2]} becomes
 * {"x":1.5,"y":[1,2]}.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace IxroLix.Events
{
    internal class LightJson
    {
        public static string ToJson(IEnumerable<KeyValuePair<string, object>> eventParams)
        {
            if (eventParams == null)
            {
                // A null collection yields a null string, not the text null.
                return null;
            }

            return WritePairs(eventParams);
        }

        private static string WritePairs(IEnumerable<KeyValuePair<string, object>> eventParams)
        {
            if (!eventParams.Any())
            {
                return "{}";
            }

            var items = eventParams.Select(p => PairToJson(p));
            // Aggregate needs at least one item, which is why the empty case above returns {}.
            return "{" + items.Aggregate((p1, p2) => p1 + "," + p2) + "}";
        }

        private static string WriteArray(IEnumerable enumerable)
        {
            var sb = new StringBuilder();
            foreach (object item in enumerable)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(ObjectToJson(item));
            }
            sb.Append("]");
            // The opening bracket is prefixed at the end, so an empty sequence gives [].
            return "[" + sb;
        }

        private static string PairToJson(KeyValuePair<string, object> pair)
        {
            return "\"" + pair.Key + "\":" + ObjectToJson(pair.Value);
        }

        public static string ObjectToJson(object obj)
        {
            if (obj == null)
            {
                return "null";
            }
            if (obj is string)
            {
                var sb = new StringBuilder("\"");
                foreach (char c in (string) obj)
                {
                    sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int) c).ToString("x4") : c.ToString());
                }
                return sb.Append("\"").ToString();
            }
            if (obj is char || obj is DateTime)
            {
                // chars and DateTimes are quoted as their ToString text.
                return "\"" + obj + "\"";
            }
            if (obj is bool)
            {
                return (bool) obj ? "true" : "false";
            }
            if (obj is KeyValuePair<string, object>)
            {
                return "{" + PairToJson((KeyValuePair<string, object>) obj) + "}";
            }
            // Strings are handled first because a string is itself an IEnumerable of chars.
            // Key/value collections come before the general IEnumerable check, so dictionaries
            // become objects rather than arrays.
            var pairs = obj as IEnumerable<KeyValuePair<string, object>>;
            if (pairs != null)
            {
                return WritePairs(pairs);
            }
            var objects = obj as IEnumerable;
            if (objects != null)
            {
                return WriteArray(objects);
            }

            // Numbers use the invariant culture; NaN and infinities, which JSON lacks, become null.
            if ((obj is float || obj is double) && !double.IsFinite(Convert.ToDouble(obj)))
            {
                return "null";
            }
            // Other objects fall back to their ToString text, with double quotes turned into
            // single quotes.
            return Convert.ToString(obj, CultureInfo.InvariantCulture).Replace('"', '\'');
        }
    }
}
