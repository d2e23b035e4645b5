/*
 * A singleton MonoBehaviour fronts the analytics system, and static calls go through Instance to
 * an EventQueue it owns. Init finds or creates the IxroLixMain GameObject, restores player stats
 * and campaign info from PlayerPrefs, sets user and session IDs, sends REGISTRATION on the first
 * run and starts a 30-second auto-flush. Pausing saves player stats and queued events. Resuming
 * sends stored files and, after a long enough pause, starts a new session with a LOGIN event.
 * Every static method other than Init and the two default generators needs Init to have run, since
 * Instance is null before it and after OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxroLix
{
    public class IxroLixMain : MonoBehaviour
    {
        /// <summary>
        /// These are PlayerPrefs keys; the campaign entries are read only when the
        /// CampaignTrackingUrl key exists.
        /// </summary>
        private const string CampaignTrackingUrlKey = "CampaignTrackingUrl";
        private const string CampaignSourceKey = "utm_source";
        private const string CampaignTermKey = "utm_term";
        private const string CampaignNameKey = "utm_campaign";
        private const string CampaignMediumKey = "utm_medium";
        private const string FirstRunKey = "ixrolix.first_run";
        private const string RegistrationTimeKey = "ixrolix.registration_time";
        private const string LastLoginTimeKey = "ixrolix.login_time";
        private const string UserIdKey = "gvstats.player_id";

        private const string GenderKey = "gvstats.player_gender";
        private const string AgeKey = "gvstats.player_age";
        private const string ExpLevelKey = "gvstats.player_expLevel";
        private const string BaseLevelKey = "gvstats.player_baseLevel";
        private const string FriendCountKey = "gvstats.player_friends";
        private const string AppFriendCountKey = "gvstats.player_appfriends";

        private EventQueue _eventQueue;
        private IDictionary<string, object> _referer;
        private DateTime _pauseTime;
        private static IxroLixMain _instance;

        /// <summary>
        /// -1 means not yet read from PlayerPrefs; the time properties load these on first access.
        /// </summary>
        private int _registrationTimestamp = -1;
        private int _loginTimestamp = -1;

        /// <summary>
        /// This is how many minutes a pause must exceed before resuming starts a new session and
        /// LOGIN; Init overwrites it.
        /// </summary>
        private float _resendLoginTimeoutMin = 5f;
        private int _autoflushTimeoutSec = 120;

        private IxroLixMain()
        {
            // Each construction, including the one AddComponent performs inside Init, resets both
            // static generators to their defaults.
            SessionIdGenerator = DefaultSessionIdGenerator;
            UserIdGenerator = DefaultUserIdGenerator;
        }

        public static IxroLixMain Instance
        {
            get
            {
                return _instance;
            }
        }

        public static Func<string> UserIdGenerator { get; set; }

        public static Func<string> SessionIdGenerator { get; set; }

        public static PlayerStats PlayerStats { get; set; }

        public static void Init(string appAlias, string appSecret, float resendLoginTimeoutMin = 5f)
        {
            if (_instance != null)
            {
                Debug.LogError("IxroLixMain instance already exists!");
                return;
            }

            // An existing GameObject with this name is reused and given the component if it lacks
            // one.
            GameObject go = GameObject.Find("IxroLixMain");

            if (!go)
            {
                go = new GameObject("IxroLixMain");
                go.hideFlags = HideFlags.DontSaveInBuild | HideFlags.DontSaveInEditor | HideFlags.DontUnloadUnusedAsset;
                _instance = go.AddComponent<IxroLixMain>();
            }
            else
            {
                _instance = go.GetComponent<IxroLixMain>();
                if (_instance == null)
                {
                    _instance = go.AddComponent<IxroLixMain>();
                }
            }

            _instance.InitInternal(appAlias, appSecret, resendLoginTimeoutMin);
        }

        public static string DefaultSessionIdGenerator()
        {
            // Local time to the second, so two sessions started within the same second share an
            // ID.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string DefaultUserIdGenerator()
        {
            string userId;

            // The GUID is generated once and persisted, so the user ID stays the same across
            // launches until PlayerPrefs is cleared.
            if (PlayerPrefs.HasKey(UserIdKey))
            {
                userId = PlayerPrefs.GetString(UserIdKey);
            }
            else
            {
                userId = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(UserIdKey, userId);
                PlayerPrefs.Save();
            }

            return userId;
        }

        public static void SetUserId(string userId)
        {
            Instance._eventQueue.SetUserId(userId);
        }

        public static void SetSessionId(string sessionId)
        {
            Instance._eventQueue.SetSessionId(sessionId);
        }

        public static void AddEvent(string eventType, IDictionary<string, object> data)
        {
            // ExpLevel is read from PlayerStats at call time; Init fills PlayerStats via
            // RestorePlayerStats.
            Instance._eventQueue.AddEvent(eventType, PlayerStats.ExpLevel, data);
        }

        public static void Flush()
        {
            Instance._eventQueue.Flush();
        }

        public static void AddEventLogin()
        {
            string eventType = "LOGIN";
            IDictionary<string, object> data = new Dictionary<string, object>();

            // LastLoginTime is read before it is updated below, so last_login_time is the previous
            // login, or 0 if none is stored.
            data.Add("registration_time", Instance.RegistrationTime);
            data.Add("last_login_time", Instance.LastLoginTime);
            data.Add("browser", string.Empty);
            data.Add("OS", SystemInfo.operatingSystem);
            data.Add("resolution", string.Format("{0}x{1}", Screen.width, Screen.height));

            // Male becomes M, Female becomes F, and any other value becomes an empty string.
            data.Add("gender", PlayerStats.Gender == PlayerGender.Male ? "M" : PlayerStats.Gender == PlayerGender.Female ? "F" : string.Empty);
            data.Add("age", PlayerStats.Age);
            data.Add("expLevel", PlayerStats.ExpLevel);
            data.Add("baseLevel", PlayerStats.BaseLevel);
            data.Add("friendsCount", PlayerStats.FriendsCount);
            data.Add("appFriendsCount", PlayerStats.AppFriendsCount);

            // данные по источнику трафика
            data.Add("referer", Instance._referer);

            AddEvent(eventType, data);
            
            // Stamped after the event is queued so that the next LOGIN reports this one.
            Instance.LastLoginTime = DateTime.Now.ToUnixTimestamp();
        }

        #region PrivateMethods

        private void InitInternal(string appAlias, string appSecret, float resendLoginTimeoutMin)
        {
            _resendLoginTimeoutMin = resendLoginTimeoutMin;
            // Player stats are restored before any event is queued, since AddEvent reads
            // PlayerStats.ExpLevel.
            RestorePlayerStats();
            DontDestroyOnLoad(gameObject);
            LoadCampaignTrackingInfo();

            _eventQueue = new EventQueue();
            // EventQueue.Init already tries to send stored files, which dereferences Instance;
            // Init assigns _instance before calling here.
            _eventQueue.Init(appAlias, Application.version, appSecret);

            SetUserId(UserIdGenerator());
            SetSessionId(SessionIdGenerator());

            // REGISTRATION is queued only when the first-run key is missing; writing the key
            // afterwards stops it on later launches.
            if (FirstRun)
            {
                SendRegistration();
                FirstRun = false;
            }

            StartCoroutine(AutoFlush());
        }

        protected void OnApplicationPause(bool pauseStatus)
        {
            // Without a queue, meaning before InitInternal ran, pause changes are ignored.
            if (_eventQueue == null)
            {
                return;
            }

            if (pauseStatus)
            {
                StorePlayerStats();
                _eventQueue.OnPause();
                // The pause moment is kept so that resume can measure how long the app was away.
                _pauseTime = DateTime.Now;
            }
            else
            {
                _eventQueue.OnResume();
                ResendLoginIfNeeded();
            }
        }

        protected void OnDestroy()
        {
            if (_eventQueue != null)
            {
                _eventQueue.OnDestroy();
            }
            // Clearing the singleton lets a later Init build a new instance.
            _instance = null;
        }

        private IEnumerator AutoFlush()
        {
            while (true)
            {
                // Each 30-second tick writes any queued events to disk and tries to send stored
                // files.
                yield return new WaitForSeconds(30);
                if (_eventQueue != null)
                {
                    Flush();
                }
            }
        }

        private void LoadCampaignTrackingInfo()
        {
            // _referer is always a dictionary, empty when no campaign URL was stored, so LOGIN and
            // REGISTRATION always carry a referer object.
            _referer = new Dictionary<string, object>();

            if (!PlayerPrefs.HasKey(CampaignTrackingUrlKey))
            {
                return;
            }

            _referer.Add("campaign", PlayerPrefs.GetString(CampaignNameKey, string.Empty));
            _referer.Add("keywords", PlayerPrefs.GetString(CampaignTermKey, string.Empty));
            _referer.Add("medium", PlayerPrefs.GetString(CampaignMediumKey, string.Empty));
            _referer.Add("source", PlayerPrefs.GetString(CampaignSourceKey, string.Empty));
            _referer.Add("os", SystemInfo.operatingSystem);
            _referer.Add("device", SystemInfo.deviceModel);
            _referer.Add("referer_domain", string.Empty);
        }

        private bool FirstRun
        {
            get
            {
                return !PlayerPrefs.HasKey(FirstRunKey);
            }
            // The assigned value is ignored; any assignment marks the first run as done.
            set
            {
                PlayerPrefs.SetInt(FirstRunKey, 1);
                PlayerPrefs.Save();
            }
        }

        private int RegistrationTime
        {
            get
            {
                if (_registrationTimestamp < 0)
                {
                    // A missing key reads as 0.
                    _registrationTimestamp = PlayerPrefs.GetInt(RegistrationTimeKey, 0);
                }

                return _registrationTimestamp;
            }
            set
            {
                PlayerPrefs.SetInt(RegistrationTimeKey, value);
                PlayerPrefs.Save();
            }
        }

        private int LastLoginTime
        {
            get
            {
                if (_loginTimestamp < 0)
                {
                    _loginTimestamp = PlayerPrefs.GetInt(LastLoginTimeKey, 0);
                }

                return _loginTimestamp;
            } 
            set
            {
                _loginTimestamp = value;
                PlayerPrefs.SetInt(LastLoginTimeKey, value);
                PlayerPrefs.Save();
            }
        }

        private void SendRegistration()
        {
            string eventType = "REGISTRATION";
            var data = new Dictionary<string, object>();
            data.Add("referer", _referer);
            AddEvent(eventType, data);
            RegistrationTime = DateTime.Now.ToUnixTimestamp();
        }

        private void ResendLoginIfNeeded()
        {
            // A default _pauseTime means the app has not paused since Init, so there is nothing to
            // measure.
            if (_pauseTime == default(DateTime))
            {
                return;
            }

            // With the default of 5 minutes, a 7-minute pause gives 7 > 5, so a new session ID is
            // made and a LOGIN event is queued under it.
            if ((DateTime.Now - _pauseTime).TotalMinutes > _resendLoginTimeoutMin)
            {
                SetSessionId(SessionIdGenerator());
                AddEventLogin();
            }
        }

        private void StorePlayerStats()
        {
            // Gender is stored by its enum name, which RestorePlayerStats parses back.
            PlayerPrefs.SetString(GenderKey, PlayerStats.Gender.ToString());
            PlayerPrefs.SetInt(AgeKey, PlayerStats.Age);
            PlayerPrefs.SetInt(ExpLevelKey, PlayerStats.ExpLevel);
            PlayerPrefs.SetInt(BaseLevelKey, PlayerStats.BaseLevel);
            PlayerPrefs.SetInt(FriendCountKey, PlayerStats.FriendsCount);
            PlayerPrefs.SetInt(AppFriendCountKey, PlayerStats.AppFriendsCount);
            PlayerPrefs.Save();
        }

        private void RestorePlayerStats()
        {
            if (PlayerStats == null)
            {
                // A PlayerStats assigned before Init is kept and filled in; otherwise a new one
                // starts with Unknown gender.
                PlayerStats = new PlayerStats();
            }

            string genderString = PlayerPrefs.GetString(GenderKey);
            if (!string.IsNullOrEmpty(genderString))
            {
                // Enum.Parse throws if the stored text is not a PlayerGender name.
                PlayerStats.Gender = (PlayerGender)Enum.Parse(typeof(PlayerGender), genderString);
            }

            PlayerPrefs.SetString(GenderKey, PlayerStats.Gender.ToString());
            // These overwrite any values set before Init and default to 0 when no key is stored.
            PlayerStats.Age = PlayerPrefs.GetInt(AgeKey, 0);
            PlayerStats.ExpLevel = PlayerPrefs.GetInt(ExpLevelKey, 0);
            PlayerStats.BaseLevel = PlayerPrefs.GetInt(BaseLevelKey, 0);
            PlayerStats.FriendsCount = PlayerPrefs.GetInt(FriendCountKey, 0);
            PlayerStats.AppFriendsCount = PlayerPrefs.GetInt(AppFriendCountKey, 0);
        }

        #endregion
    }
}
