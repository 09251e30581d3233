/*
 * Plain data holders for a player's profile, avatar links, experience and level.
 * PGS.GetLocalPlayerInfo returns a new PlayerInfo, whose currentLevel and nextLevel stay null
 * until they are set.
 */
using UnityEngine;


namespace CyraRex
{
	public class PlayerInfo
	{
		public string avatarUri;
		public string avatarUrl;
		public string avatarUriHiRes;
		public string avatarUrlHiRes;
		public string name;
		public string playerId;
		public string title;
		public long currentExperiencePoints;
		public long lastLevelUpTimestamp;
		public PlayerLevel currentLevel;
		public PlayerLevel nextLevel;
	}
	
	
	public class PlayerLevel
	{
		public int level;
		public long minExperiencePoints;
		public long maxExperiencePoints;
	}
}
