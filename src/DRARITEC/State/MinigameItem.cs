/*
 * Holds one minigame's prefab path, sprite names and recency data. Name is the prefab file name
 * without directory or extension, e.g. "Games/Fish.prefab" gives "Fish".
 */
using System.IO;

namespace DRARITEC.State
{
	public class MinigameItem
	{
		public string PathToResourcePrefab;
		public string SpriteName;
		public string ShadowSpriteName;
		public float LastPlayedTime;
		public bool IsRecentlyPlayed;

		public string Name {
			get
			{
				return Path.GetFileNameWithoutExtension(PathToResourcePrefab);
			}
		}
	}
}
