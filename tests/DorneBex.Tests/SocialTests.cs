using System.Linq;
using UnityEngine;
using Xunit;

namespace DorneBex.Tests
{
	/// <summary>
	/// Social login and online sync on the main menu's side (issue 6): the Facebook button, the
	/// backend sync, friends on the map and in the Level menu's list; and the rules they rest on.
	/// </summary>
	public class SocialTests
	{
		#region Fields

		private const string PLAYER_ID = "100000000000001";

		private const string FLY_IN = "BackendLoadingIndicator@FlyIn";

		private const string FLY_OUT = "BackendLoadingIndicator@FlyOut";

		#endregion

		#region Jobs

		[Fact]
		public void TheFacebookButtonLogsInLoadsProfileAndFriendsUnderOneIndicatorAndLogsOut()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LoginLabel"));
			Animation l_Indicator = GameObject.Find("Managers/BackendLoadingIndicator").GetComponent<Animation>();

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
			Assert.Equal(1.0f, GameObject.Find("Managers/BackendLoadingIndicator/Success").GetComponent<UISprite>().alpha);
			Assert.Null(GameObject.Find("Managers/BackendLoadingIndicator/Loading"));
			Assert.Equal("Lena", SocialManager.Instance.SocialData.UserName);
			Assert.NotNull(SocialManager.Instance.SocialData.UserTexture);
			Assert.Equal(new[] { "Jonas", "Mia", "Tim" }, SocialManager.Instance.SocialData.Friends.Values.Where(in_Friend => in_Friend.UserTexture != null).Select(in_Friend => in_Friend.Name).OrderBy(in_Name => in_Name));
			Assert.Equal(PLAYER_ID, PlayerData.Instance.FacebookID);


			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LogoutLabel"));
			Game.Do("click FacebookButton");
			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("LoginLabel"));
			Assert.False(SocialManager.IsLoggedIn);
		}

		[Fact]
		public void TheBackendSyncsScoresAndUserDataBothWaysAfterTheProfile()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(60, 12);
			PlayerData.Instance.ExtraGelee = 7;
			Game.Do("run 2.5");
			LogIn();

			Assert.Equal(52, SocialManager.Instance.SocialData.Friends["100000000000002"].Highscores[0]);
			Assert.Equal(-1, SocialManager.Instance.SocialData.Friends["100000000000004"].Highscores[1]);

			PlayerData.Instance.SetScoreForLevel(0, 10);
			PlayerData.Instance.ExtraGelee = 0;
			BackendManager.Instance.LoadHighScores();
			BackendManager.Instance.LoadUserData();
			Game.Do("run 0.5");
			Assert.Equal(60, PlayerData.Instance.GetScoreForLevel(0));
			Assert.Equal(12, PlayerData.Instance.GetScoreForLevel(1));
			Assert.Equal(7, PlayerData.Instance.ExtraGelee);

			BackendManager.Instance.SaveHighScore(1, 25);
			PlayerData.Instance.Theme = 1;
			PlayerData.Instance.Save(true);
			Game.Do("run 0.5");
			PlayerData.Instance.Theme = 0;
			BackendManager.Instance.LoadHighScores();
			BackendManager.Instance.LoadUserData();
			Game.Do("run 0.5");
			Assert.Equal(25, PlayerData.Instance.GetScoreForLevel(1));
			Assert.Equal(1, PlayerData.Instance.Theme);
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

			Game.Do("click LevelButton0");
			Assert.Null(GameObject.Find("HighscoreSingle"));
			Transform l_Grid = GameObject.Find("HighscoreGrid").transform;
			string[] l_Lines = Enumerable.Range(0, l_Grid.childCount).Select(i => Line(l_Grid.GetChild(i))).ToArray();
			Assert.Equal(new[] { "I. Tim 52 crown", "II. Lena 44", "II. Mia 44", "IV. Jonas 35" }, l_Lines);
		}

		#endregion

		#region Rules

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
		public void ThePlayerStandsOnTheNextThemeButtonOnceTheirThemeIsDone()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(5, 10, 15, 20, 25);
			Game.Do("run 2.5");
			LogIn();

			Assert.Equal(new[] { "Avatar" }, Avatars("NextThemeButton"));
			Assert.Same(SocialManager.Instance.SocialData.UserTexture, GameObject.Find("NextThemeButton").GetComponentInChildren<UITexture>().mainTexture);
		}

		[Fact]
		public void AServerErrorShowsTheIndicatorsError()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");

			BackendManager.Instance.LoadUserData();
			Game.Do("run 0.1");
			Assert.True(GameObject.Find("Managers/BackendLoadingIndicator/Error").GetComponent<Animation>().isPlaying);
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
		/// The avatar slots shown on a map button.
		/// </summary>
		private static string[] Avatars(string in_Button)
		{
			return GameObject.Find(in_Button).GetComponentsInChildren<UITexture>().Where(in_Texture => in_Texture.mainTexture != null).Select(in_Texture => in_Texture.transform.parent.name).ToArray();
		}

		/// <summary>
		/// One line of a highscore list: rank, name, score and the crown.
		/// </summary>
		private static string Line(Transform in_Entry)
		{
			string l_Line = Label(in_Entry, "IndexLabel") + " " + Label(in_Entry, "NameLabel") + " " + Label(in_Entry, "ScoreLabel");
			return l_Line + (in_Entry.Find("Crown").gameObject.activeSelf ? " crown" : string.Empty);
		}

		private static string Label(Transform in_Entry, string in_Name)
		{
			return in_Entry.Find(in_Name).GetComponent<UILabel>().text;
		}

		#endregion
	}
}
