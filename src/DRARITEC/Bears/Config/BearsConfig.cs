/*
 * Keeps per-mini-game data in PlayerPrefs under keys made from a prefix plus the MiniGame value's
 * string form: an activation flag and a completion counter. Every write saves PlayerPrefs at once.
 */
using UnityEngine;

namespace DRARITEC.Bears.Config
{
    public static class BearsConfig
    {
        private const string Actived = "Actived_";
        private const string Counter = "Counter_";

        public static bool FreeVersion
        {
            get { return true; }
        }

        public static void ActivedMiniGame(MiniGame key, bool state)
        {
            // The flag is stored as 1 or -1; for example ActivedMiniGame(k, false) stores -1, and
            // IsActivedMiniGame(k) then returns false.
            PlayerPrefs.SetInt(Actived + key, state ? 1 : -1);
            PlayerPrefs.Save();
        }

        public static bool IsActivedMiniGame(MiniGame key)
        {
            // A missing key defaults to 1, so a mini-game never written reads as active.
            var value = PlayerPrefs.GetInt(Actived + key, 1);
            return value == 1;
        }

        public static void AddToCompleteMinigame(MiniGame key)
        {
            var count = PlayerPrefs.GetInt(Counter + key, 0);
            // The pre-increment stores the new count, so a stored 2 becomes 3 and a missing key
            // becomes 1.
            PlayerPrefs.SetInt(Counter + key, ++count);
            PlayerPrefs.Save();
        }

        public static int GetCompleteMinigame(MiniGame key)
        {
            return PlayerPrefs.GetInt(Counter + key, 0);
        }

        public static void ResetCompleteMinigame(MiniGame key)
        {
            PlayerPrefs.SetInt(Counter + key, 0);
            PlayerPrefs.Save();
        }
    }
}
