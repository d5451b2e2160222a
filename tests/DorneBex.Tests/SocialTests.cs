using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace DorneBex.Tests
{
	/// <summary>
	/// Social login and online sync: the Facebook button, the backend sync, friends on the map
	/// and in the Level and victory menus' lists; and the rules and error paths they rest on.
	/// </summary>
	public class SocialTests
	{
		#region Fields

		private const string PLAYER_ID = "100000000000001";

		private const string TIM = "100000000000002";

		private const string MIA = "100000000000003";

		private const string JONAS = "100000000000004";

		private const string INDICATOR = "Managers/BackendLoadingIndicator";

		private const string FLY_IN = "BackendLoadingIndicator@FlyIn";

		private const string FLY_OUT = "BackendLoadingIndicator@FlyOut";

		#endregion

		#region Jobs

		[Fact]
		public void TheFacebookButtonLogsInLoadsProfileAndFriendsUnderOneIndicatorLogsOutAndInAgain()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LoginLabel"));
			Animation l_Indicator = GameObject.Find(INDICATOR).GetComponent<Animation>();

			GameObject.Find("FacebookButton").SendMessage("OnClick");
			int l_FlyIns = 0;
			int l_FlyOuts = 0;
			for (int i = 0; i < 150; i++)
			{
				bool l_WasFlyingIn = l_Indicator.IsPlaying(FLY_IN);
				bool l_WasFlyingOut = l_Indicator.IsPlaying(FLY_OUT);
				Host.Step();
				l_FlyIns += !l_WasFlyingIn && l_Indicator.IsPlaying(FLY_IN) ? 1 : 0;
				l_FlyOuts += !l_WasFlyingOut && l_Indicator.IsPlaying(FLY_OUT) ? 1 : 0;
			}

			Assert.Equal((1, 1), (l_FlyIns, l_FlyOuts));
			Assert.Equal(1.0f, GameObject.Find(INDICATOR + "/Success").GetComponent<UISprite>().alpha);
			Assert.Null(GameObject.Find(INDICATOR + "/Loading"));
			Assert.Equal("Lena", SocialManager.Instance.SocialData.UserName);
			Assert.NotNull(SocialManager.Instance.SocialData.UserTexture);
			Assert.Equal(new[] { "Jonas", "Mia", "Tim" }, FriendsWithPictures());
			Assert.Equal(PLAYER_ID, PlayerData.Instance.FacebookID);

			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LogoutLabel"));
			Game.Do("click FacebookButton");
			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LoginLabel"));
			Assert.False(SocialManager.IsLoggedIn);

			// Logging in again in the same session loads the friends known from the first login anew.
			List<string> l_Problems = Problems();
			Game.Do("click FacebookButton");
			Game.Do("run 3");
			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LogoutLabel"));
			Assert.Equal(new[] { "Jonas", "Mia", "Tim" }, FriendsWithPictures());
			Assert.Empty(l_Problems);

			// The next start is signed in by itself: profile, friends and backend, without a click.
			Game.Reset(l_Folder);
			Game.Start();
			Game.Do("run 3");
			Assert.True(SocialManager.IsLoggedIn);
			Assert.Equal("Lena", SocialManager.Instance.SocialData.UserName);
			Assert.Equal(new[] { "Jonas", "Mia", "Tim" }, FriendsWithPictures());
			Assert.Equal(52, SocialManager.Instance.SocialData.Friends[TIM].Highscores[0]);
		}

		[Fact]
		public void TheBackendSyncsAfterTheProfileAndLaterSavesReachTheServer()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			MainMenuTests.Played(15, 20, 30, 40, 45);
			Game.Do("run 2.5");
			LogIn();

			Assert.Equal(52, SocialManager.Instance.SocialData.Friends[TIM].Highscores[0]);
			Assert.Equal(-1, SocialManager.Instance.SocialData.Friends[JONAS].Highscores[1]);

			// Unlocking the next theme saves it online; on a new device (the save folder lost) it comes
			// back with the scores at the login.
			Game.Do("click NextThemeButton");
			Game.Do("click UnlockThemeButton");
			Game.Do("run 0.5");
			Application.Quit();
			System.IO.Directory.Delete(l_Folder, true);
			Game.Reset(l_Folder);
			Game.Start();
			Game.Do("run 2.5");
			Assert.Equal(0, PlayerData.Instance.Theme);
			LogIn();
			Assert.Equal(1, PlayerData.Instance.Theme);
			Assert.Equal(45, PlayerData.Instance.GetScoreForLevel(4));
		}

		[Fact]
		public void FriendsStandOnTheMapAndRankWithThePlayerInTheLevelMenu()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(44);
			Game.Do("run 2.5");
			LogIn();

			Assert.Equal(new[] { "Avatar1", "Avatar2" }, Avatars("LevelButton1"));
			Assert.Equal(new[] { "Avatar" }, Avatars("LevelButton2"));
			Assert.Equal(new[] { "Avatar" }, Avatars("LevelButton4"));
			Assert.Empty(Avatars("LevelButton3"));

			// With the player and all three friends on level 1, the player and two friends are shown.
			SocialManager.Instance.SocialData.Friends[TIM].Highscores[1] = -1;
			SocialManager.Instance.SocialData.Friends[MIA].Highscores[1] = -1;
			SocialManager.Instance.PrepareFriendProgressData();
			MainMenuManager.Instance.Init(true);
			Assert.Equal(new[] { "Avatar1", "Avatar2", "Avatar3" }, Avatars("LevelButton1"));

			Game.Do("click LevelButton0");
			Assert.Null(GameObject.Find("HighscoreSingle"));
			Assert.Equal(new[] { "I. Tim 52 crown", "II. Lena 44 highlight", "II. Mia 44", "IV. Jonas 35" }, Lines("HighscoreGrid"));
		}

		#endregion

		#region Rules

		[Fact]
		public void APlayerBelowTiedFriendsTakesTheRankAfterTheTiedPlaces()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(30);
			Game.Do("run 2.5");
			LogIn();
			SocialManager.Instance.SocialData.Friends[MIA].Highscores[0] = 35;

			Game.Do("click LevelButton0");
			Assert.Equal(new[] { "I. Tim 52 crown", "II. Mia 35", "II. Jonas 35", "IV. Lena 30 highlight" }, Lines("HighscoreGrid"));
		}

		[Fact]
		public void LoggingIntoAnotherAccountResetsTheLocalProgressFirst()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(60, 12);
			PlayerData.Instance.FacebookID = "100000000000099";
			Game.Do("run 2.5");
			LogIn();

			Assert.Equal(PLAYER_ID, PlayerData.Instance.FacebookID);
			Assert.Equal(0, PlayerData.Instance.Progress);
			Assert.Equal(-1, PlayerData.Instance.GetScoreForLevel(0));
		}

		[Fact]
		public void WithFacebookSwitchedOffTheButtonOpensFBNotSupportedYet()
		{
			Game.Reset();
			Game.Start();
			typeof(GameConfiguration).GetField("m_IsFacebookEnabled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameConfiguration.Instance, false);
			Game.Do("run 2.5");

			Game.Do("click OptionsButton");
			Assert.Contains("menu=FBNotSupportedYet", Game.Do("click FacebookButton"));
			Game.Do("run 1");
			Assert.False(SocialManager.IsLoggedIn);
		}

		[Fact]
		public void AFailedFacebookRequestShowsTheErrorFliesOutAndIsRetriedAfterTheDelay()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			Game.Do("click FacebookButton");

			// Logged out again before the answers (as the button's second tap does): every request fails.
			SocialManager.Instance.LoginOrOut();
			Game.Do("run 0.1");
			Assert.True(GameObject.Find(INDICATOR + "/Error").GetComponent<Animation>().isPlaying);
			Game.Do("run 4.7");
			Assert.Null(GameObject.Find(INDICATOR + "/Loading"));
			Game.Do("run 0.4");
			Assert.NotNull(GameObject.Find(INDICATOR + "/Loading"));
		}

		[Fact]
		public void EachSyncUploadsHigherLocalScoresAndPushesLargerUserDataBack()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(60, 12);
			Game.Do("run 2.5");
			LogIn();

			// Local above online on level 1 and the extra gelee: both go up to the server.
			PlayerData.Instance.SetScoreForLevel(1, 25);
			PlayerData.Instance.ExtraGelee = 7;
			LogOutAndIn();
			Assert.Equal(60, PlayerData.Instance.GetScoreForLevel(0));

			PlayerData.Instance.SetScoreForLevel(1, 12);
			PlayerData.Instance.ExtraGelee = 0;
			LogOutAndIn();
			Assert.Equal(25, PlayerData.Instance.GetScoreForLevel(1));
			Assert.Equal(7, PlayerData.Instance.ExtraGelee);
		}

		[Fact]
		public void AFailedBackendCommandShowsTheErrorAndRunsAgainAfterTheDelayAtMostMaxRetriesTimes()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			int l_Runs = 0;
			Application.logMessageReceived += (in_Message, in_Stack, in_Type) => l_Runs += in_Message.StartsWith("Error on fetching account details") ? 1 : 0;

			// Asked before the backend has signed in: the server refuses it.
			BackendManager.Instance.LoadUserData();
			Game.Do("run 0.1");
			Assert.True(GameObject.Find(INDICATOR + "/Error").GetComponent<Animation>().isPlaying);
			Game.Do("run 4.8");
			Assert.Equal(1, l_Runs);
			Game.Do("run 0.2");
			Assert.Equal(2, l_Runs);
			Game.Do("run 20");
			Assert.Equal(1 + 3, l_Runs);
		}

		[Fact]
		public void ScoresSavedBeforeTheBackendSignsInAreQueuedAndSentOneAfterAnother()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(15, 20, 30);
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			Game.Do("click FacebookButton");

			BackendManager.Instance.SaveHighScore(1, 98);
			BackendManager.Instance.SaveHighScore(2, 99);
			Game.Do("run 3");

			// Both went online: what the device lost comes back on the next login.
			PlayerData.Instance.SetScoreForLevel(1, 0);
			PlayerData.Instance.SetScoreForLevel(2, 0);
			LogOutAndIn();
			Assert.Equal(98, PlayerData.Instance.GetScoreForLevel(1));
			Assert.Equal(99, PlayerData.Instance.GetScoreForLevel(2));
		}

		[Fact]
		public void ThePlayerAndFriendsWhoFinishedTheThemeStandOnTheNextThemeButton()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(5, 10, 15, 20, 25);
			Game.Do("run 2.5");
			LogIn();

			Assert.Equal(new[] { "Avatar" }, Avatars("NextThemeButton"));
			Assert.Same(SocialManager.Instance.SocialData.UserTexture, GameObject.Find("NextThemeButton").GetComponentInChildren<UITexture>().mainTexture);

			// All three friends finished the theme, with too little gelee for the next one: the player
			// and two of them are shown.
			foreach (string l_Friend in new[] { TIM, MIA, JONAS })
			{
				int[] l_Scores = SocialManager.Instance.SocialData.Friends[l_Friend].Highscores;
				for (int i = 0; i < 5; i++)
				{
					l_Scores[i] = 15;
				}
			}
			SocialManager.Instance.PrepareFriendProgressData();
			MainMenuManager.Instance.Init(true);
			Assert.Equal(new[] { "Avatar1", "Avatar2", "Avatar3" }, Avatars("NextThemeButton"));
			Assert.Empty(Avatars("LevelButton1"));
		}

		[Fact]
		public void AWonScoreGoesOnlineAndTheVictoryListRanksAPlayerBelowEveryFriendNext()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(15);
			Game.Do("run 2.5");
			LogIn();
			SocialManager.Instance.SocialData.Friends[TIM].Highscores[1] = 90;
			SocialManager.Instance.SocialData.Friends[MIA].Highscores[1] = 80;

			Game.Do("click LevelButton1");
			Game.Do("click PlayButton");
			Game.Do("run 1");
			Game.Do("click GoButton");
			for (int i = 0; i < 3600 && BearController.Instance.transform.position.x < 89f; i++)
			{
				Host.Step();
			}
			Game.Do("tap");
			Assert.Contains("menu=Victory", Game.Do("run 20"));

			int l_Honey = Score.Instance.Honey;
			Assert.Equal(new[] { "I. Tim 90 crown", "II. Mia 80", "III. Lena " + l_Honey + " highlight" }, Lines("Highscores/Scroll View/Grid"));

			// The won score went online: what the device lost comes back on the next login.
			Game.Do("click VictoryCloseButton");
			Game.Do("run 3");
			PlayerData.Instance.SetScoreForLevel(1, 0);
			LogOutAndIn();
			Assert.Equal(l_Honey, PlayerData.Instance.GetScoreForLevel(1));
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Logs in with the options' Facebook button and waits until profile, friends and backend are in.
		/// </summary>
		private static void LogIn()
		{
			Game.Do("click OptionsButton");
			Game.Do("click FacebookButton");
			Game.Do("run 3");
		}

		/// <summary>
		/// Logs out with the options' Facebook button and in again, which syncs with the backend once more.
		/// </summary>
		private static void LogOutAndIn()
		{
			Game.Do("click OptionsButton");
			Game.Do("click FacebookButton");
			LogIn();
		}

		/// <summary>
		/// Collects the errors and exceptions logged from now on.
		/// </summary>
		private static List<string> Problems()
		{
			List<string> l_Problems = new List<string>();
			Application.logMessageReceived += (in_Message, in_Stack, in_Type) =>
			{
				if (in_Type == LogType.Error || in_Type == LogType.Exception)
				{
					l_Problems.Add(in_Message);
				}
			};
			return l_Problems;
		}

		/// <summary>
		/// The names of the friends whose picture has arrived, sorted.
		/// </summary>
		private static IEnumerable<string> FriendsWithPictures()
		{
			return SocialManager.Instance.SocialData.Friends.Values.Where(in_Friend => in_Friend.UserTexture != null).Select(in_Friend => in_Friend.Name).OrderBy(in_Name => in_Name);
		}

		/// <summary>
		/// The avatar slots shown on a map button.
		/// </summary>
		private static string[] Avatars(string in_Button)
		{
			return GameObject.Find(in_Button).GetComponentsInChildren<UITexture>().Where(in_Texture => in_Texture.mainTexture != null).Select(in_Texture => in_Texture.transform.parent.name).ToArray();
		}

		/// <summary>
		/// The lines of a highscore list: rank, name, score, the crown and the highlight.
		/// </summary>
		private static string[] Lines(string in_Grid)
		{
			Transform l_Grid = GameObject.Find(in_Grid).transform;
			return Enumerable.Range(0, l_Grid.childCount).Select(i => l_Grid.GetChild(i)).Select(in_Entry =>
				Label(in_Entry, "Index") + " " + Label(in_Entry, "Name") + " " + Label(in_Entry, "Score")
				+ (in_Entry.Find("Crown").gameObject.activeSelf ? " crown" : string.Empty)
				+ (in_Entry.Find("Highlight").gameObject.activeSelf ? " highlight" : string.Empty)).ToArray();
		}

		/// <summary>
		/// A label of a highscore entry: "Index", "Name", "Score" in the victory menu, with "Label" appended in the Level menu.
		/// </summary>
		private static string Label(Transform in_Entry, string in_Name)
		{
			return (in_Entry.Find(in_Name) ?? in_Entry.Find(in_Name + "Label")).GetComponent<UILabel>().text;
		}

		#endregion
	}
}
