using UnityEngine;
using System.Collections.Generic;


namespace CyraRex
{
	public class PGS
	{
		static PGS()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		#region Public
		
		/// <summary>
		/// Allows a player to claim a milestone for a quest.
		/// </summary>
		public static void ClaimQuestMilestone( string questId, string questMilestoneId )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Deletes a snapshot given its name.
		/// </summary>
		public static void DeleteSnapshot( string snapshotName )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Gets the GiftRequests the game was launched with; returns null if there are none.
		/// </summary>
		public static List<GiftRequest> GetLaunchGifts()
		{
			// Callers must null-check: null is returned both for no gifts and off Android, and the
			// two cases cannot be told apart.
			if( Application.platform != RuntimePlatform.Android )
				return null;

			return null;
		}

		
		/// <summary>
		/// Gets the local player's information.
		/// </summary>
		public static PlayerInfo GetLocalPlayerInfo()
		{
			// Never null. A fresh PlayerInfo has null strings, zero counters and null currentLevel
			// and nextLevel, so check the levels before reading them.
			if( Application.platform != RuntimePlatform.Android )
				return new PlayerInfo();

			return new PlayerInfo();
		}
		
		
		/// <summary>
		/// Handles a gift received by the current player.
		/// </summary>
		public static void HandleGift( string giftID, bool isAccepted )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Increments an achievement.
		/// </summary>
		public static void IncrementAchievement( string achievementId, int numSteps )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Increments an event.
		/// </summary>
		public static void IncrementEvent( string eventId, int steps )
		{
			// Zero or negative steps are dropped here. IncrementAchievement applies no such filter
			// to numSteps.
			if( Application.platform != RuntimePlatform.Android || steps <= 0 )
				return;
		}
		
		
		/// <summary>
		/// Loads the gifts.
		/// </summary>
		public static void LoadGifts()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Loads a snapshot.
		/// </summary>
		public static void LoadSnapshot( string snapshotName )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Reveals a hidden achievement.
		/// </summary>
		public static void RevealAchievement( string achievementId )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Saves a snapshot.
		/// </summary>
		public static void SaveSnapshot( string snapshotName, bool createIfMissing, byte[] data, string description )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Sends a gift with a payload to all friends.
		/// </summary>
		public static void SendGift( string payload, string description, Texture2D iconTexture2D )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Sends a wish to all friends.
		/// </summary>
		public static void SendWish( string payload, string description, Texture2D iconTexture2D )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}

	
		/// <summary>
		/// Shows the achievements screen.
		/// </summary>
		public static void ShowAchievements()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Shows the gift inbox.
		/// </summary>
		public static void ShowGiftInbox()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}

		
		/// <summary>
		/// Shows the leaderboard given its id.
		/// </summary>
		public static void ShowLeaderboard( string leaderboardId )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Shows all leaderboards.
		/// </summary>
		public static void ShowLeaderboards()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		

		/// <summary>
		/// Shows the quest list screen.
		/// </summary>
		public static void ShowQuestList()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Shows the snapshot list screen.
		/// </summary>
		public static void ShowSnapshotList( int maxSavedGamesToShow, string title, bool allowAddButton, bool allowDelete )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}

		
		/// <summary>
		/// Shows the quest state changed popup for the specified quest. 
		/// </summary>
		public static void ShowStateChangedPopup( string questId )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Tries to sign in to Google Play Gameservices
		/// </summary>
		public static void SignIn()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Signs the user out of google play games services
		/// </summary>
		public static void SignOut ()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Submits a score for the currently signed in user.
		/// </summary>
		public static void SubmitScore( string leaderboardId, long score, string scoreTag = "" )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		/// <summary>
		/// Unlocks the given achievement.
		/// </summary>
		public static void UnlockAchievement( string achievementId, bool showsCompletionNotification = true )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}

		#endregion
		

		#region Properties
		
		/// <summary>
		/// Gets a value indicating whether user is signed in to Game Services.
		/// </summary>
		/// <value><c>true</c> if is signed in; otherwise, <c>false</c>.</value>
		public static bool IsSignedIn
		{
			get
			{
				// Both branches return false, so code gated on sign-in takes the signed-out path
				// on every platform.
				if( Application.platform != RuntimePlatform.Android )
					return false;

				return false;
			}
		}
		#endregion

	}
}
