/*
 * Drives the game through Game.Reset, Game.Start and timed Game.Do "run" commands, then checks
 * scene names, the persistent managers and PlayerData values. Each test starts with Game.Reset,
 * and passing it the folder returned by an earlier Reset keeps that save file, which is how values
 * are checked across two starts. The save-file tests either let the game write its own file or
 * build one with WriteSaveFile before Start reads it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

namespace DorneBex.Tests
{
	/// <summary>
	/// The start (loading screen, persistent managers) and the save file.
	/// </summary>
	public class StartAndSaveTests
	{
		#region Start

		[Fact]
		public void LoadingScreenShowsProgressAndOpensTheMenuAfterItsMinimumTime()
		{
			Game.Reset();
			Game.Start();

			// After one second the game is still on the loading scene at 90%; another 1.5 seconds
			// passes the minimum time and reaches the menu.
			Assert.StartsWith("scene=Loading", Game.Do("run 1"));
			Assert.Equal("90%", GameObject.Find("ProgressLabel").GetComponent<UILabel>().text);

			Assert.StartsWith("scene=MainMenu", Game.Do("run 1.5"));
			// Exactly one of each persistent manager must survive the scene change, and the
			// loading screen object must be gone.
			Assert.Single(Object.FindObjectsOfType<PlayerData>());
			Assert.Single(Object.FindObjectsOfType<SceneManager>());
			Assert.Single(Object.FindObjectsOfType<MenuSound>());
			Assert.Single(Object.FindObjectsOfType<BackendManager>());
			Assert.Single(Object.FindObjectsOfType<GlobalManager>());
			Assert.Null(GameObject.Find("LoadingScreen"));
		}

		[Fact]
		public void ASecondLoadRequestIsRefusedWhileOneRuns()
		{
			Game.Reset();
			Game.Start();
			// 2.5 seconds gets past the loading screen, as the 1 + 1.5 seconds of the first test
			// show.
			Game.Do("run 2.5");

			SceneManager.Instance.LoadLevel(1);
			// This request arrives while level 1 is still loading; the CurrentLevel check shows it
			// was dropped rather than queued.
			SceneManager.Instance.LoadLevel(2);
			Game.Do("run 1");

			Assert.Equal(LevelConfiguration.Instance.GetLevel(1).SceneName, SceneManager.Instance.CurrentLevel);
			Assert.False(SceneManager.Instance.IsLoading);
		}

		#endregion

		#region Save File

		[Fact]
		public void SettingsThemeAndScoresAreKeptAcrossStarts()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			PlayerData.Instance.IsMusicEnabled = false;
			PlayerData.Instance.Theme = 1;
			PlayerData.Instance.SetScoreForLevel(0, 10);
			PlayerData.Instance.SetScoreForLevel(1, 42);
			PlayerData.Instance.Save(false);

			byte[] l_File = File.ReadAllBytes(PlayerData.Instance.SerializedDataPath);
			// The file bytes, read as ASCII, must not name the generic List type, so the current
			// format does not serialize a List.
			Assert.DoesNotContain("System.Collections.Generic.List", Encoding.ASCII.GetString(l_File));

			Game.Reset(l_Folder);
			Game.Start();
			Game.Do("run 2.5");

			Assert.False(PlayerData.Instance.IsMusicEnabled);
			Assert.True(PlayerData.Instance.IsSoundEnabled);
			Assert.Equal(ThemeType.FreakyForest, PlayerData.Instance.ActiveTheme);
			Assert.Equal(42, PlayerData.Instance.GetScoreForLevel(1));
			// Theme 1 reads back as FreakyForest, and Progress is expected to be 2 after scores
			// were set for levels 0 and 1.
			Assert.Equal(2, PlayerData.Instance.Progress);
		}

		[Fact]
		public void AFileOfTheOlderFormatIsRead()
		{
			string l_Folder = Game.Reset();
			List<object> l_Levels = new List<object> { new List<object> { 10 }, new List<object> { 7 } };
			// The older format is a flat list whose last entry holds one list per level containing
			// only its score.
			WriteSaveFile(l_Folder, new List<object> { false, true, 1, 5, "123", l_Levels });

			Game.Start();

			Assert.False(PlayerData.Instance.IsMusicEnabled);
			Assert.Equal(1, PlayerData.Instance.Theme);
			Assert.Equal(7, PlayerData.Instance.GetScoreForLevel(1));
			// Values the older format lacks take defaults: attempt 0, score -1 for an absent
			// level, AdIndex -3 and RateStatus 0.
			Assert.Equal(0, PlayerData.Instance.GetAttemptForLevel(1));
			Assert.Equal(-1, PlayerData.Instance.GetScoreForLevel(2));
			Assert.Equal(-3, PlayerData.Instance.AdIndex);
			Assert.Equal(0, PlayerData.Instance.RateStatus);
		}

		[Fact]
		public void WithoutAFileOrWithADamagedOneTheGameStartsFresh()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			string l_Path = PlayerData.Instance.SerializedDataPath;
			Assert.True(File.Exists(l_Path));
			Assert.Equal(0, PlayerData.Instance.Progress);

			// The 64 bytes 0 to 63 are not a valid encrypted file, so the next start fails to load
			// it.
			File.WriteAllBytes(l_Path, Enumerable.Range(0, 64).Select(i => (byte)i).ToArray());
			List<string> l_Errors = new List<string>();
			Game.Reset(l_Folder);
			// The handler is added before Start so it sees the error logged while the file loads.
			Application.logMessageReceived += (in_Message, in_Stack, in_Type) => { if (in_Type == LogType.Error) l_Errors.Add(in_Message); };
			Game.Start();

			Assert.Contains(l_Errors, in_Message => in_Message.StartsWith("Error on loading player data"));
			Assert.True(PlayerData.Instance.IsMusicEnabled);
			Assert.Equal(0, PlayerData.Instance.Theme);
			Assert.Equal(-1, PlayerData.Instance.GetScoreForLevel(0));
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Writes the save file as the game writes it: the data list, binary serialized and DES encrypted.
		/// </summary>
		private static void WriteSaveFile(string in_Folder, List<object> in_Data)
		{
			// The inner CryptoStream is disposed first, which writes its final DES block before
			// the file closes.
			using (FileStream l_File = File.Create(Path.Combine(in_Folder, Constants.PLAYERDATA_FILE)))
			using (CryptoStream l_Crypto = new CryptoStream(l_File, DES.Create().CreateEncryptor(Encoding.ASCII.GetBytes(Constants.SECRET1), Encoding.ASCII.GetBytes(Constants.SECRET2)), CryptoStreamMode.Write))
			{
#pragma warning disable SYSLIB0011
				new BinaryFormatter().Serialize(l_Crypto, in_Data);
#pragma warning restore SYSLIB0011
			}
		}

		#endregion
	}
}
