// Stand-in for the GameSparks cloud (game server): players kept in a store file beside the persistent-data folder, seeded from StubData/GameSparksServer.json, answering the game's script events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Facebook.Unity;

namespace GameSparks.Core
{
	/// <summary>
	/// The server. Highscores are stored per player under keys "highscore_&lt;level&gt;"; SAVE_USERDATA
	/// stores Total, Theme and ExtraGelee as currencies 1 to 3. The players' data is read from the store
	/// file (the seed until there is one) at each request and written back when it changes; only the
	/// signed-in player is kept in memory.
	/// </summary>
	internal static class GameSparksServer
	{
		#region Fields
		/// <summary>The seed's name, and the store file's, which stands in the folder that holds the persistent-data folder.</summary>
		private const string SEED_FILE = "GameSparksServer.json";

		private const string HIGHSCORE_KEY = "highscore_";

		/// <summary>The signed-in player's id (the Facebook user id), or null.</summary>
		private static string g_PlayerId = null;

		/// <summary>Player id → key → score.</summary>
		private static Dictionary<string, Dictionary<string, long>> g_Highscores = null;

		/// <summary>Player id → currencies 1 to 3.</summary>
		private static Dictionary<string, long[]> g_Currencies = null;
		#endregion

		#region Internal Methods
		/// <summary>Signs in the user of the current Facebook token; errors when the token is missing or not current.</summary>
		internal static GSData Connect(string in_AccessToken)
		{
			AccessToken l_Token = AccessToken.CurrentAccessToken;
			if (string.IsNullOrEmpty(in_AccessToken) || l_Token == null || l_Token.TokenString != in_AccessToken)
			{
				return Error("accessToken", "NOTAUTHORIZED");
			}

			g_PlayerId = l_Token.UserId;
			return null;
		}

		/// <summary>Runs a script event for the signed-in player; returns the errors or null.</summary>
		internal static GSData LogEvent(string in_EventKey, GSData in_Attributes, out GSData out_ScriptData)
		{
			out_ScriptData = null;
			if (g_PlayerId == null)
			{
				return Error("authentication", "NOTAUTHORIZED");
			}

			GSData l_Data = in_Attributes.GetGSData("JSONData");
			if (in_EventKey != "LOAD_HIGHSCORES" && in_EventKey != "SAVE_HIGHSCORES" && in_EventKey != "SAVE_USERDATA")
			{
				return Error("eventKey", "INVALID");
			}
			if (l_Data == null)
			{
				return Error("JSONData", "REQUIRED");
			}

			Load();
			out_ScriptData = new GSData();
			switch (in_EventKey)
			{
				case "LOAD_HIGHSCORES":
					// Entries { userId, key, score } of every requested player.
					List<GSData> l_Entries = new List<GSData>();
					foreach (string l_UserId in l_Data.GetStringList("Ids") ?? new List<string>())
					{
						Dictionary<string, long> l_Scores;
						if (l_UserId != null && g_Highscores.TryGetValue(l_UserId, out l_Scores))
						{
							foreach (KeyValuePair<string, long> l_Score in l_Scores)
							{
								l_Entries.Add(new GSData(new Dictionary<string, object> { { "userId", l_UserId }, { "key", l_Score.Key }, { "score", l_Score.Value } }));
							}
						}
					}
					out_ScriptData.BaseData["highscores"] = l_Entries;
					break;

				case "SAVE_HIGHSCORES":
					// Keeps the better score per level.
					foreach (GSData l_Entry in l_Data.GetGSDataList("highscores") ?? new List<GSData>())
					{
						long? l_Level = l_Entry.GetLong("level");
						long? l_Score = l_Entry.GetLong("score");
						if (l_Level.HasValue && l_Score.HasValue)
						{
							SetHighscore(g_Highscores, g_PlayerId, HIGHSCORE_KEY + l_Level.Value, l_Score.Value);
						}
					}
					Save();
					break;

				case "SAVE_USERDATA":
					g_Currencies[g_PlayerId] = new long[] { l_Data.GetLong("Total") ?? 0, l_Data.GetLong("Theme") ?? 0, l_Data.GetLong("ExtraGelee") ?? 0 };
					Save();
					break;
			}
			return null;
		}

		/// <summary>The signed-in player's currencies 1 to 3 (0 until saved); returns the errors or null.</summary>
		internal static GSData AccountDetails(out long[] out_Currencies)
		{
			out_Currencies = null;
			if (g_PlayerId == null)
			{
				return Error("authentication", "NOTAUTHORIZED");
			}

			Load();
			long[] l_Currencies;
			out_Currencies = g_Currencies.TryGetValue(g_PlayerId, out l_Currencies) ? (long[])l_Currencies.Clone() : new long[3];
			return null;
		}
		#endregion

		#region Private Methods
		private static GSData Error(string in_Name, string in_Message)
		{
			return new GSData(new Dictionary<string, object> { { in_Name, in_Message } });
		}

		private static void SetHighscore(Dictionary<string, Dictionary<string, long>> in_Table, string in_PlayerId, string in_Key, long in_Score)
		{
			Dictionary<string, long> l_Scores;
			if (!in_Table.TryGetValue(in_PlayerId, out l_Scores))
			{
				l_Scores = new Dictionary<string, long>();
				in_Table[in_PlayerId] = l_Scores;
			}

			long l_Old;
			if (!l_Scores.TryGetValue(in_Key, out l_Old) || l_Old < in_Score)
			{
				l_Scores[in_Key] = in_Score;
			}
		}

		/// <summary>The store file beside the persistent-data folder.</summary>
		private static string StorePath
		{
			get { return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(UnityEngine.Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar)), SEED_FILE); }
		}

		/// <summary>
		/// Reads the store file, or the seed while there is none: { "highscores": [ { "userId", "key",
		/// "score" }, ... ], "currencies": [ { "userId", "values": [ 1, 2, 3 ] }, ... ] }; empty without either.
		/// </summary>
		private static void Load()
		{
			g_Highscores = new Dictionary<string, Dictionary<string, long>>();
			g_Currencies = new Dictionary<string, long[]>();
			string l_Path = StorePath;
			l_Path = File.Exists(l_Path) ? l_Path : Path.Combine(AppContext.BaseDirectory, "StubData", SEED_FILE);
			if (File.Exists(l_Path))
			{
				using (JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(l_Path)))
				{
					foreach (JsonElement l_Entry in l_Document.RootElement.GetProperty("highscores").EnumerateArray())
					{
						SetHighscore(g_Highscores, l_Entry.GetProperty("userId").GetString(), l_Entry.GetProperty("key").GetString(), l_Entry.GetProperty("score").GetInt64());
					}

					JsonElement l_Currencies;
					if (l_Document.RootElement.TryGetProperty("currencies", out l_Currencies))
					{
						foreach (JsonElement l_Entry in l_Currencies.EnumerateArray())
						{
							g_Currencies[l_Entry.GetProperty("userId").GetString()] = JsonSerializer.Deserialize<long[]>(l_Entry.GetProperty("values").GetRawText());
						}
					}
				}
			}
		}

		/// <summary>Writes the players' data to the store file.</summary>
		private static void Save()
		{
			List<object> l_Highscores = new List<object>();
			foreach (KeyValuePair<string, Dictionary<string, long>> l_Player in g_Highscores)
			{
				foreach (KeyValuePair<string, long> l_Score in l_Player.Value)
				{
					l_Highscores.Add(new { userId = l_Player.Key, key = l_Score.Key, score = l_Score.Value });
				}
			}

			List<object> l_Currencies = new List<object>();
			foreach (KeyValuePair<string, long[]> l_Player in g_Currencies)
			{
				l_Currencies.Add(new { userId = l_Player.Key, values = l_Player.Value });
			}

			File.WriteAllText(StorePath, JsonSerializer.Serialize(new { highscores = l_Highscores, currencies = l_Currencies }));
		}
		#endregion
	}
}
