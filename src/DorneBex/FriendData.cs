/*
 * Holds one friend's name, ID and per-level highscores in Unity-serialized fields, plus a profile
 * texture that is never serialized. Progress is derived from the highscores array.
 */
using System;
using UnityEngine;
namespace DorneBex
{
	[Serializable]
	public class FriendData
	{
		public int[] Highscores
		{
			get
			{
				return this.m_Highscores;
			}
			set
			{
				this.m_Highscores = value;
			}
		}

		public Texture UserTexture
		{
			get
			{
				return this.m_UserTexture;
			}
			set
			{
				this.m_UserTexture = value;
			}
		}

		public string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name = value;
			}
		}

		public string UID
		{
			get
			{
				return this.m_UID;
			}
			set
			{
				this.m_UID = value;
			}
		}

		/// <summary>
		/// Progress is the index of the first negative highscore: {120, 80, -1, -1} gives 2. With
		/// no negative entry it is the array length. A null m_Highscores throws.
		/// </summary>
		public int Progress
		{
			get
			{
				for (int i = 0; i < this.m_Highscores.Length; i++)
				{
					if (this.m_Highscores[i] < 0)
					{
						return i;
					}
				}
				return this.m_Highscores.Length;
			}
		}

		[SerializeField]
		private string m_Name = string.Empty;

		[SerializeField]
		private string m_UID = string.Empty;

		[SerializeField]
		private int[] m_Highscores;

		[NonSerialized]
		private Texture m_UserTexture;
	}
}
