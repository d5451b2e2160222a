/*
 * Keeps the player's saved settings and progress as a list of boxed values indexed by the Keys
 * enum. Save writes this list to a DES-encrypted BinaryFormatter file under persistentDataPath.
 * Awake keeps the first instance as Instance, OnEnable loads the file, and OnApplicationQuit saves
 * without the cloud step. Typed properties unbox list slots, so each slot must hold exactly the
 * type NewData puts there. Each level is a two-item list of score and attempts, from which
 * Progress and GeleeRoyal are derived. Boosters, the active level and theme, and the analytics
 * counters exist only in memory.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace DorneBex
{
	public class PlayerData : MonoBehaviour 
	{
		private static PlayerData					g_Instance						= null;

		/// <summary>
		/// Data fields which will be saved
		/// </summary>
		private enum Keys
		{
			/// <summary>
			/// The values are list indices: NewData must add entries in this order and saved files
			/// depend on it, so new keys belong at the end.
			/// </summary>
			IsMusicEnabled		= 0,
			IsSoundEnabled		= 1,
			Theme				= 2,
			XP					= 3,
			FacebookID			= 4,
			LevelDatas			= 5,
			AdIndex				= 6,
			RateStatus			= 7,
			ExtraGelee			= 8,
			AdvertisingID		= 9,
		}

		/// <summary>
		/// Data fields for each level (LevelData)
		/// </summary>
		private enum LevelDataKeys
		{
			/// <summary>
			/// Indices into each level's two-item list.
			/// </summary>
			Score				= 0,
			Attempts			= 1,
		}

		/// <summary>
		/// Only allows the types stored in the player data to be deserialized
		/// </summary>
		private sealed class PlayerDataBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// BinaryFormatter calls this for each type named in the stream. object[] is
				// allowed because List<object> serializes its items as an object[]. Any other type
				// throws, and Load catches that and falls back to defaults.
				Type type = Type.GetType(typeName + ", " + assemblyName);

				if (type == typeof(List<object>) || type == typeof(object[]) || type == typeof(bool) || type == typeof(int) || type == typeof(string))
				{
					return type;
				}

				throw new SerializationException("Unexpected type in player data: " + typeName);
			}
		}

		/// <summary>
		/// Data fields which will be saved
		/// </summary>
		[SerializeField]
		private List<System.Object>					m_Data							= new List<System.Object>();

		/// <summary>
		/// LoadData sets the active theme and level from saved values, but they are never written
		/// back themselves.
		/// </summary>
		private ThemeType							m_ActiveTheme;

		private int									m_ActiveLevel;

		private LevelResultData						m_LastLevelResult				= new LevelResultData();

		/// <summary>
		/// Not saved. Duplicates are allowed, and RemoveBooster drops only one occurrence.
		/// </summary>
		private List<BoosterType>					m_ActiveBoosters				= new List<BoosterType>();

		#region Analytics
		/// <summary>
		/// Counters kept only in memory and never written to the file.
		/// </summary>
		private int									m_DeathCount;
		private long								m_PlayCount;
		#endregion

		#region Properties
		public static PlayerData					Instance						{ get { return g_Instance; } }

		public string								SerializedDataPath				{ get { return Application.persistentDataPath + "/" + Constants.PLAYERDATA_FILE; } }

		public ThemeType							ActiveTheme						{ get { return m_ActiveTheme; } set { m_ActiveTheme = value; } }

		public int									ActiveLevel						{ get { return m_ActiveLevel; } set { m_ActiveLevel = value; } }

		public LevelResultData						LastLevelResult					{ get { return m_LastLevelResult; } set { m_LastLevelResult = value; } }

		/// <summary>
		/// These are unboxing casts, so a slot holding another type throws InvalidCastException.
		/// </summary>
		public bool									IsMusicEnabled					{ get { return (bool)m_Data[(int)Keys.IsMusicEnabled]; } set { m_Data[(int)Keys.IsMusicEnabled] = value; } }

		public bool									IsSoundEnabled					{ get { return (bool)m_Data[(int)Keys.IsSoundEnabled]; } set { m_Data[(int)Keys.IsSoundEnabled] = value; } }

		/// <summary>
		///  Current progress => next unplayed level
		/// </summary>
		public int									Progress						{ get { for (int i = 0; i < LevelConfiguration.Instance.LevelCount; i++) { if (GetScoreForLevel(i) < 0) return i; } return LevelConfiguration.Instance.LevelCount; } }

		public int									XP								{ get { return (int)m_Data[(int)Keys.XP]; } set { m_Data[(int)Keys.XP] = value; } }

		/// <summary>
		/// Adds the gelee earned from each level's score, subtracts the cost of each unlocked theme
		/// after the first, then adds ExtraGelee. With Theme 2 it subtracts Themes[1].Costs and
		/// Themes[2].Costs; with Theme 0 it subtracts nothing.
		/// </summary>
		public int									GeleeRoyal						{ 
			get 
			{
				int geleeRoyal = 0;
				for (int i = 0; i < LevelConfiguration.Instance.LevelCount; i++)
				{
					geleeRoyal += GetGeleeForLevel (i);
				}

				for (int i = 0; i < this.Theme; i++)
				{
					geleeRoyal -= LevelConfiguration.Instance.Themes [i + 1].Costs;
				}
				geleeRoyal += ExtraGelee;

				return geleeRoyal;
			}
		}

		public List<object> 						LevelDatas						{ get { return (List<object>)m_Data[(int)Keys.LevelDatas]; } set { m_Data[(int)Keys.LevelDatas] = value; } }

		public string								FacebookID						{ get { return (string)m_Data[(int)Keys.FacebookID]; } set { m_Data[(int)Keys.FacebookID] = value; } }

		public int									Theme							{ get { return (int)m_Data[(int)Keys.Theme]; } set { m_Data[(int)Keys.Theme] = value; } }

		public int									AdIndex							{ get { return (int)m_Data[(int)Keys.AdIndex]; } set { m_Data[(int)Keys.AdIndex] = value; } }

		public int									RateStatus						{ get { return (int)m_Data[(int)Keys.RateStatus]; } set { m_Data[(int)Keys.RateStatus] = value; } }

		public int									ExtraGelee						{ get { return (int)m_Data[(int)Keys.ExtraGelee]; } set { m_Data[(int)Keys.ExtraGelee] = value; } }

		public string								AdvertisingID					{ get { return (string)m_Data[(int)Keys.AdvertisingID]; } set { m_Data[(int)Keys.AdvertisingID] = value; } }

		public List<BoosterType>					ActiveBoosters					{ get { return m_ActiveBoosters; } }

		public int									DeathCount						{ get { return m_DeathCount; } set { m_DeathCount = value; } }

		public long									PlayCount						{ get { return m_PlayCount; } set { m_PlayCount = value; } }
		#endregion

		#region Init
		/// <summary>
		/// A second instance destroys only this component, not its GameObject, and logs an error.
		/// </summary>
		private void Awake()
		{
			if (g_Instance == null)
			{
				g_Instance = this;
			}
			else if (g_Instance != this)
			{
				Debug.LogError("Destroy");
				Destroy(this);
			}
		}

		/// <summary>
		/// Load data from disk
		/// </summary>
		private void OnEnable()
		{
			Load();
		}

		/// <summary>
		/// Only the registered instance saves on quit, and it skips the cloud upload.
		/// </summary>
		private void OnApplicationQuit()
		{
			if (g_Instance == this)
			{
				Save(false);
			}
		}
		#endregion

		/// <summary>
		/// Save data to disk
		/// </summary>
		public void Save()
		{
			// This parameterless overload also uploads when logged in.
			Save(true);
		}

		/// <summary>
		/// Save the player data into the disk, set in_SaveInCloud to false when needed
		/// </summary>
		public void Save(bool in_SaveInCloud)
		{
			// The key and IV are the ASCII bytes of the two constants; File.Create overwrites any
			// earlier file.
			DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

			using (FileStream fileStream = File.Create(SerializedDataPath)) 
			{
				using (CryptoStream cryptoStream = new CryptoStream(fileStream, cryptoProvider.CreateEncryptor(System.Text.Encoding.ASCII.GetBytes(Constants.SECRET1), System.Text.Encoding.ASCII.GetBytes(Constants.SECRET2)), CryptoStreamMode.Write)) 
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter();

					binaryFormatter.Serialize(cryptoStream, m_Data);
				}
			}

			// The cloud copy holds only XP, Theme and ExtraGelee.
			if (in_SaveInCloud && SocialManager.IsLoggedIn)
			{
				BackendManager.Instance.SaveUserData(XP, Theme, ExtraGelee);
			}
		}

		/// <summary>
		/// Load data from disk
		/// </summary>
		private void Load()
		{
			// A missing file resets to defaults and saves them. A file that fails to decode resets
			// to defaults in memory only, and the file stays as it was until the next Save.
			if (File.Exists(SerializedDataPath))
			{
				DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

				using (FileStream fileStream = File.OpenRead(SerializedDataPath))
				{
					using (CryptoStream cryptoStream = new CryptoStream(fileStream, cryptoProvider.CreateDecryptor(System.Text.Encoding.ASCII.GetBytes(Constants.SECRET1), System.Text.Encoding.ASCII.GetBytes(Constants.SECRET2)), CryptoStreamMode.Read))
					{
						try
						{
							BinaryFormatter binaryFormatter = new BinaryFormatter();
							binaryFormatter.Binder = new PlayerDataBinder();

							List<object> loadData = (List<object>)binaryFormatter.Deserialize(cryptoStream);

							LoadData(loadData);
						}
						catch (Exception e)
						{
							Debug.LogError("Error on loading player data: " + e.Message + "  " + e.StackTrace);
							m_Data = NewData();
						}
					}
				}
			}
			else
			{
				Reset(true);
			}
		}

		private void LoadWinRT()
		{	
		}

		/// <summary>
		/// Starts from defaults, so fields missing from a shorter file keep their default values. A
		/// 7-entry file supplies AdIndex at index 6, while RateStatus, ExtraGelee and AdvertisingID
		/// stay 0, 0 and empty.
		/// </summary>
		private void LoadData(List<object> loadedData)
		{
			m_Data = NewData();

			IsMusicEnabled								= (bool)loadedData[(int)Keys.IsMusicEnabled];
			IsSoundEnabled								= (bool)loadedData[(int)Keys.IsSoundEnabled];
			Theme										= (int)loadedData[(int)Keys.Theme];
			XP											= (int)loadedData[(int)Keys.XP];
			FacebookID									= (string)loadedData[(int)Keys.FacebookID];

			if (loadedData.Count > (int)Keys.AdIndex)
			{
				AdIndex									= (int)loadedData[(int)Keys.AdIndex];
			}

			if (loadedData.Count > (int)Keys.RateStatus)
			{
				RateStatus								= (int)loadedData[(int)Keys.RateStatus];
			}

			if (loadedData.Count > (int)Keys.ExtraGelee)
			{
				ExtraGelee								= (int)loadedData[(int)Keys.ExtraGelee];
			}

			if (loadedData.Count > (int)Keys.AdvertisingID)
			{
				AdvertisingID							= (string)loadedData[(int)Keys.AdvertisingID];
			}

			//load levelData
			List<object> loadedLevelDatas				= (List<object>)loadedData[(int)Keys.LevelDatas];

			// Rebuilds the level list to LevelCount entries. Missing levels get fresh data,
			// entries beyond LevelCount are dropped, and a one-item entry gains 0 attempts.
			for (int i = 0; i < (LevelConfiguration.Instance.LevelCount); i++)
			{
				List<object> levelData = (i < loadedLevelDatas.Count) ? (List<object>)loadedLevelDatas[i] : NewLevelData();
				
				if (levelData.Count == 1)
				{
					levelData.Add(0); // 0 attempts for old data
				}

				LevelDatas[i] = levelData;
			}

			// The active level starts at the first unplayed level.
			m_ActiveLevel = Progress;

			m_ActiveTheme = (ThemeType)Theme;
		}

		/// <summary>
		/// Reset data to default
		/// - instantly saved
		/// </summary>
		public void Reset(bool in_Reload)
		{
			Debug.LogWarning("Reseting player data ...");
			
			m_Data = NewData();

			Save ();

			if (in_Reload && MainMenuManager.Instance != null)
			{
				MainMenuManager.Instance.Init(false);
			}
		}

		/// <summary>
		/// Builds the defaults in Keys order, with one fresh level entry per configured level at
		/// index 5.
		/// </summary>
		private static List<object> NewData()
		{
			List<object> newData = new List<object>();

			newData.Add(true); // music
			newData.Add(true); // sound
			newData.Add(0); // theme
			newData.Add(0); // xp
			newData.Add(string.Empty); // facebok id

			List<object> levelDatas = new List<object>();

			for (int i = 0; i < LevelConfiguration.Instance.LevelCount; i++)
			{
				List<object> singleLevelData = NewLevelData();

				levelDatas.Add(singleLevelData);
			}

			newData.Add(levelDatas);
			newData.Add(-3); // init ad index to a negative value
			newData.Add(0); // init with rate status 0
			newData.Add(0); // extra gelee
			newData.Add(string.Empty); // advertising id

			return newData;
		}

		/// <summary>
		/// A score of -1 marks a level as unplayed. Progress returns the first level with a score
		/// below 0: scores [120, 80, -1] give 2, and if every level has been played it gives
		/// LevelCount.
		/// </summary>
		private static List<object> NewLevelData()
		{
			return new List<object>(){-1, 0};
		}
		#region Boosters
		public void ActivateBooster(BoosterType in_Type)
		{
			m_ActiveBoosters.Add(in_Type);
		}

		public void RemoveBooster(BoosterType in_Type)
		{
			m_ActiveBoosters.Remove(in_Type);
		}

		public void ResetBoosters()
		{
			m_ActiveBoosters.Clear();
		}
		#endregion

		#region LevelData Methods
		public List<object> GetLevel(int in_LevelID)
		{
			return (List<object>)LevelDatas[in_LevelID];
		}

		public int GetScoreForLevel(int in_LevelID)
		{
			return (int)GetLevel(in_LevelID)[(int)LevelDataKeys.Score];
		}

		public int GetGeleeForLevel(int in_LevelID)
		{
			// LevelConfiguration turns the stored score into gelee; an unplayed level passes -1.
			return LevelConfiguration.Instance.GetGeleeForScore(in_LevelID, GetScoreForLevel(in_LevelID));
		}

		public void SetScoreForLevel(int in_LevelID, int in_Score)
		{
			GetLevel(in_LevelID)[(int)LevelDataKeys.Score] = in_Score;
		}

		public int GetAttemptForLevel(int in_LevelID)
		{
			return (int)GetLevel(in_LevelID)[(int)LevelDataKeys.Attempts];
		}

		public void SetAttemptForLevel(int in_LevelID, int in_Attempt)
		{
			GetLevel(in_LevelID)[(int)LevelDataKeys.Attempts] = in_Attempt;
		}

		/// <summary>
		/// The attempt count changes inside the level's list in m_Data, so the next Save writes it.
		/// </summary>
		public void IncrementAttemptCountForLevel(int in_LevelID)
		{
			SetAttemptForLevel(in_LevelID, GetAttemptForLevel(in_LevelID) + 1);
		}

		public void ResetAttemptCountForLevel(int in_LevelID)
		{
			SetAttemptForLevel(in_LevelID, 0);
		}
		#endregion
	}
}
