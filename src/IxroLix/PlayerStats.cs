/*
 * Holds the player profile values that IxroLixMain sends with LOGIN events and persists to
 * PlayerPrefs on pause; Gender starts as Unknown.
 */
namespace IxroLix
{
    public class PlayerStats
    {
        public PlayerStats()
        {
            Gender = PlayerGender.Unknown;
        }

        public PlayerGender Gender { get; set; }
        public int Age { get; set; }
        public int ExpLevel { get; set; }
        public int BaseLevel { get; set; }
        public int FriendsCount { get; set; }
        public int AppFriendsCount { get; set; }
    }
}
