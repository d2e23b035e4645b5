/*
 * Builds one analytics event record. The constructor stamps the Unix time, and ToDictionary
 * flattens the fields into the key/value shape that EventQueue serializes, adding an MD5 signature
 * computed from the identifying fields and the app secret.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace IxroLix
{
    internal class Event
    {
        public Event()
        {
            Timestamp = DateTime.Now.ToUnixTimestamp();
        }

        public string EventType { get; set; }
        public string UserId { get; set; }
        public string SessionId { get; set; }
        public long Timestamp { get; private set; }
        public string AppVersion { get; set; }
        public string PlayerExpLevel { get; set; }
        public string Application { get; set; }
        /// <summary>
        /// The secret is write-only from outside and enters only the signature, never the output
        /// dictionary.
        /// </summary>
        public string AppSecret { private get; set; }

        public IDictionary<string, object> Parameters { get; set; }

        public IDictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>
                {
                    { "user", UserId },
                    { "session", SessionId },
                    { "timestamp", Timestamp },
                    { "type", EventType },
                    { "version", AppVersion },
                    { "expLevel", PlayerExpLevel },
                    { "application", Application },
                    { "sig", CreateSignature() }
                };

            // The data key appears only when Parameters is set.
            if (Parameters != null)
            {
                result.Add("data", Parameters);
            }

            return result;
        }

        private string CreateSignature()
        {
            // Null fields concatenate as empty strings; the secret is appended last, and the
            // timestamp as its decimal digits.
            string data = Application + UserId + SessionId + EventType + Timestamp + AppSecret;
            MD5 md5 = MD5.Create();
            byte[] inputBytes = Encoding.ASCII.GetBytes(data);
            byte[] hash = md5.ComputeHash(inputBytes);

            var sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }

            // Each byte becomes two hex digits, so the result is 32 lowercase hex characters.
            return sb.ToString().ToLower();
        }
    }
}
