/*
 * Holds a user name, a texture and friends keyed by string. All three fields are NonSerialized, so
 * serializing a SocialData keeps none of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
	[Serializable]
	public class SocialData
	{
		[NonSerialized]
		private Texture m_UserTexture;
		[NonSerialized]
		private string m_UserName							= string.Empty;
		[NonSerialized]
		private Dictionary<string, FriendData> m_Friends	= new Dictionary<string, FriendData>();

		public Dictionary<string, FriendData> Friends		{ get { return m_Friends; } set { m_Friends = value; } }
		public string UserName								{ get { return m_UserName; } set { m_UserName = value; } }
		public Texture UserTexture							{ get { return m_UserTexture; } set { m_UserTexture = value; } }

		/// <summary>
		/// Returns a sortedList, filtered by in_level (level restricted)
		/// </summary>
		public List<FriendData> GetHighscores(int in_level)
		{
			// Keeps friends whose score for the level is 0 or more and sorts them descending:
			// scores 50, -1 and 120 give 120 then 50.
			List<FriendData> highscoreList = new List<FriendData>();

			foreach (FriendData data in m_Friends.Values)
			{
				if (data.Highscores[in_level] >= 0)
				{
					highscoreList.Add(data);
				}
			}

			highscoreList.Sort((x, y) => y.Highscores[in_level].CompareTo(x.Highscores[in_level]));

			return highscoreList;
		}
	}
}
