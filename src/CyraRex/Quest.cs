/*
 * Quest and milestone data. Each keeps its state as a raw int and exposes it as an enum through
 * stateEnum.
 */
using UnityEngine;


namespace CyraRex
{
	public class Quest
	{
		public string questId;
		public string name;
		public string questDescription;
		public string iconUrl;
		public string bannerUrl;
		public int state;
		public long startTimestamp;
		public long expirationTimestamp;
		public long acceptedTimestamp;
		public QuestMilestone currentMilestone;
		
		// transformed getters
		public QuestState stateEnum
		{
			// A plain cast with no check, so an int that matches no QuestState member comes back
			// as an undefined enum value rather than failing.
			get { return (QuestState)state; }
		}
		
	}
	
	
	public class QuestMilestone
	{
		public string questMilestoneId;
		public string questId;
		public string eventId;
		public int state;
		public long currentCount;
		public long targetCount;
		public string rewardData;
		
		// transformed getters
		public QuestMilestoneState stateEnum
		{
			get { return (QuestMilestoneState)state; }
		}
		
	}
}
