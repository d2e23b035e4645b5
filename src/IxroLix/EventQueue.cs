/*
 * Buffers analytics events in memory and moves them through JSON files on disk to an HTTP
 * endpoint. AddEvent queues events and flushes at 40. Flush, OnPause and OnDestroy write the queue
 * to a new events_*.json file under the persistent data path and then clear it. A coroutine
 * running on IxroLixMain.Instance then posts the stored files one at a time and deletes each file
 * after a successful response. Init must run first, since it supplies the alias, version and
 * secret stamped on every event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IxroLix.Events;
using UnityEngine;

namespace IxroLix
{
    internal class EventQueue
    {
        private const string URL = "http://api-stats.example/api/submit/";
        /// <summary>
        /// When AddEvent reaches this many queued events, it writes them to disk and starts
        /// sending.
        /// </summary>
        private const int MaxQueueSize = 40;
        /// <summary>
        /// This is the number of posts per file in one sending pass; a file that fails every try
        /// stays on disk for a later pass.
        /// </summary>
        private const int MaxTryCount = 5;

        private string _appAlias;
        private string _appVersion;
        private string _appSecret;
        private string _userId;
        private string _sessionId;

        /// <summary>
        /// Set while a send coroutine walks the files, so a second coroutine started meanwhile
        /// exits at once.
        /// </summary>
        private bool _sendingLocallyStoredEvents;

        private readonly Queue<Event> _queue = new Queue<Event>();

        public void Init(string appAlias, string appVersion, string secret)
        {
            _appAlias = appAlias;
            _appVersion = appVersion;
            _appSecret = secret;

            Debug.Log("AppAlias: " + _appAlias + ". Version: " + _appVersion);
            SendOldEvents();
        }

        public void SetUserId(string userId)
        {
            _userId = userId;
            Debug.Log("Set user ID: " + _userId);
        }

        public void SetSessionId(string sessionId)
        {
            _sessionId = sessionId;
            Debug.Log("Set session ID: " + sessionId);
        }

        public void AddEvent(string eventType, int playerExpLevel, IDictionary<string, object> parameters)
        {
            // User and session IDs are taken at enqueue time, so a later SetSessionId does not
            // change events already queued.
            var newEvent = new Event
                {
                    EventType = eventType,
                    UserId = _userId,
                    SessionId = _sessionId,
                    AppVersion = _appVersion,
                    PlayerExpLevel = playerExpLevel.ToString(),
                    Application = _appAlias,
                    AppSecret = _appSecret,
                    Parameters = parameters
                };

            _queue.Enqueue(newEvent);

            // parameters may be null; such an event has no data.
            Debug.Log("Event #" + _queue.Count + " added: " + eventType +
                       ". Parameters count: " + (parameters == null ? 0 : parameters.Count));

            if (_queue.Count >= MaxQueueSize)
            {
                Flush();
            }
        }

        public void Flush()
        {
            Debug.Log("Flushing");
            // Events are written to disk before sending is attempted, so uploads read only files
            // and never the in-memory queue.
            StoreEvents(_queue.ToArray());
            _queue.Clear();

            SendOldEvents();
        }

        public void OnPause()
        {
            Debug.Log("Application paused");
            StoreEvents(_queue.ToArray());
            _queue.Clear();
        }

        public void OnResume()
        {
            Debug.Log("OnResume");

            // A null secret is taken as the sign that Init has not run.
            if (_appSecret == null)
            {
                Debug.Log("IxroLix is not initialized");
                return;
            }

            SendOldEvents();
        }

        private void SendOldEvents()
        {
            // Sending is skipped while offline or while the host component is inactive; the files
            // stay for the next Flush, resume or Init.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Network is not available");
                return;
            }

            if (!IxroLixMain.Instance.isActiveAndEnabled)
            {
                Debug.Log("IxroLixMain is inactive");
                return;
            }

            IxroLixMain.Instance.StartCoroutine(SendLocallyStoredEvents());
        }

        public void OnDestroy()
        {
            Debug.Log("Destroying");
            StoreEvents(_queue.ToArray());
            _queue.Clear();
        }

        private WWW CreateWWW(string content)
        {
            Debug.Log("URL: " + URL);

            // content is already a JSON array from a stored file, so the body becomes
            // {"clientTimestamp":N,"entries":[...]}, where N is the current Unix time.
            string postData = string.Format("{{\"clientTimestamp\":{0},\"entries\":{1}}}", DateTime.Now.ToUnixTimestamp(), content);
            Debug.Log("Posting: " + postData + " to URL " + URL);

            var headers = new Dictionary<string, string>
                {
                    {"Content-Type", "application/json"},
                    {"Content-Length", Encoding.UTF8.GetByteCount(postData).ToString()}
                };

            var encoding = new UTF8Encoding();
            return new WWW(URL, encoding.GetBytes(postData), headers);
        }

        private IEnumerable<string> GetFiles()
        {
            string dir = GetEventsDir();

            Debug.Log("Checking directory \"" + dir + "\"");

            if (!Directory.Exists(dir))
            {
                Debug.Log("Directory \"" + dir + "\" not found");
                return new string[0];
            }

            string[] files = Directory.GetFiles(dir);
            // Only files named events_*.json are picked up, matching the names StoreEvents writes.
            var eventFiles = files.Where(filename => Path.GetFileName(filename).StartsWith("events_") && Path.GetExtension(filename) == ".json").ToList();

            Debug.Log("Found " + eventFiles.Count + " files");

            // Files are returned in the reverse of the order in which Directory.GetFiles listed
            // them.
            eventFiles.Reverse();
            return eventFiles;
        }

        private static string GetEventsDir()
        {
            return Application.persistentDataPath + "/events";
        }

        private IEnumerator SendLocallyStoredEvents()
        {
            IEnumerable<string> files = GetFiles();

            if (!files.Any())
            {
                yield break;
            }

            if (_sendingLocallyStoredEvents)
            {
                Debug.Log("Sending already in progress");
                yield break;
            }

            _sendingLocallyStoredEvents = true;

            foreach (var filePath in files)
            {
                var content = LoadContent(filePath);

                // An unreadable file is deleted so that it does not block later passes.
                if (content == null)
                {
                    DeleteFile(filePath);
                    continue;
                }

                int tryCount = 0;

                while (tryCount < MaxTryCount)
                {
                    var www = CreateWWW(content);

                    // Yielding the WWW suspends the coroutine until the request finishes.
                    yield return www;

                    if (www.error != null)
                    {
                        Debug.LogWarning("Error when sending events: " + www.error);
                        // A failed request waits five seconds before the next try; after
                        // MaxTryCount failures the loop ends and the file is left in place.
                        yield return new WaitForSeconds(5);

                        tryCount++;
                        continue;
                    }

                    Debug.Log("Success: " + www.text);
                    // The file is removed only after a response without error, so a batch is sent
                    // again if the app stops mid-request.
                    DeleteFile(filePath);
                    break;
                }
            }

            _sendingLocallyStoredEvents = false;
        }

        private string LoadContent(string filePath)
        {
            try
            {
                Debug.Log("Loading events from \"" + filePath + "\"");
                return File.ReadAllText(filePath);
            }
            catch (Exception ex)
            {
                Debug.LogError("Can't load events from file \"" + filePath + "\": " + ex);
                return null;
            }
        }

        private void DeleteFile(string filePath)
        {
            try
            {
                // Delete failures are swallowed; a file that survives is picked up again on the
                // next pass.
                File.Delete(filePath);
            }
            catch (Exception)
            {
                //ignore
            }
        }

        private void StoreEvents(IEnumerable<Event> events)
        {
            // An empty queue writes no file.
            if (!events.Any())
            {
                Debug.Log("No events to save");
                return;
            }

            string eventsDir = GetEventsDir();
            if (!Directory.Exists(eventsDir))
            {
                Debug.Log("Creating directory " + eventsDir);
                Directory.CreateDirectory(eventsDir);
            }

            // Names have tick precision, so two saves in the same second get files of their own.
            string filename = "events_" + DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss.fffffff") + ".json";
            string filePath = Path.Combine(eventsDir, filename);

            Debug.Log("Going to save  " + events.Count() + " events to file \"" + filePath + "\"");

            try
            {
                var eventDictionaries = new List<IDictionary<string, object>>();
                foreach (Event e in events)
                {
                    eventDictionaries.Add(e.ToDictionary());
                }

                // The file holds a JSON array of event objects, which CreateWWW later embeds as
                // entries.
                string json = LightJson.ObjectToJson(eventDictionaries);
                File.WriteAllText(filePath, json);
            }
            catch (Exception ex)
            {
                // On failure no file is written, and the callers clear the queue after this
                // returns either way.
                Debug.LogError("Can't save events: " + ex);
                return;
            }

            Debug.Log("Events saved successfully");
        }
    }
}
