/*
 * Drives the game from xUnit tests through Game.Reset, Game.Start and the text commands of Game.Do
 * ("run", "click", "tilt", "answer"), then checks scene objects found by path together with
 * PlayerData. Game.Do returns a status string holding parts such as "menu=…", "scene=…" or
 * "gelee=…", which the asserts match. Game.Reset returns a save folder, and passing that folder
 * back to Reset before Start restarts the game on the same saved data. The helpers seed scores
 * before the first frames run, step frames, and read labels, map buttons and logs.
 */
using System.Collections.Generic;
using System.Linq;
using DorneBex.Play;
using UnityEngine;
using Xunit;

namespace DorneBex.Tests
{
	/// <summary>
	/// The main menu: level map, Level menu and play, themes, options, rating, store and web
	/// buttons, debug window, navigation bar; and the rules they rest on.
	/// </summary>
	public class MainMenuTests
	{
		#region Jobs

		[Fact]
		public void TheMapShowsTheThemesLevelsLockedPastProgressWithStarsCounterFocusAndTilt()
		{
			Game.Reset();
			Game.Start();
			// Scores for levels 0 and 1 leave level 2 as the next one, so LevelButton2 has no lock
			// and pulses while LevelButton3 is locked. With level 1's thresholds of 10, 20 and 30,
			// its score of 20 fills two of three stars.
			Played(15, 20);
			Game.Do("run 2.5");

			// Theme 0 has five level buttons and a next-theme button, and no previous-theme
			// button.
			Assert.Equal(new[] { "LevelButton0", "LevelButton1", "LevelButton2", "LevelButton3", "LevelButton4", "NextThemeButton" }, MapButtons());
			Assert.Null(GameObject.Find("LevelButton2/AnimatedObject/Lock"));
			Assert.NotNull(GameObject.Find("LevelButton3/AnimatedObject/Lock"));
			Assert.True(Pulse("LevelButton2"));
			Assert.False(Pulse("LevelButton1"));
			Assert.Equal(new[] { true, true, false }, Stars("LevelButton1"));
			Assert.Null(GameObject.Find("LevelButton2/AnimatedObject/GeleeRoyaleDisplay"));
			Assert.Equal("5", Text("GeleeRoyaleCounter"));

			Transform l_Camera = GameObject.Find("MenuCamera").transform;
			// The menu camera starts centred on the pulsing next level.
			Assert.Equal(GameObject.Find("LevelButton2").transform.position.x, l_Camera.position.x);
			// The tilt is given as device acceleration, and three seconds let the camera turn into
			// the asserted small angle ranges.
			Game.Do("tilt 0.5 -0.5 0");
			Game.Do("run 3");
			Assert.InRange(l_Camera.rotation.eulerAngles.x, 1.0f, 2.0f);
			Assert.InRange(l_Camera.rotation.eulerAngles.y, 0.75f, 1.5f);
		}

		[Fact]
		public void AnUnlockedLevelOpensItsMenuAndPlayLoadsItsScene()
		{
			Game.Reset();
			Game.Start();
			Played(15, 22);
			Game.Do("run 2.5");

			// The trailing space keeps "menu=Level " from also matching "menu=LevelLogged".
			Assert.Contains("menu=Level ", Game.Do("click LevelButton2"));
			// An open Level menu stops game time.
			Assert.Equal(0.0f, Time.timeScale);
			Assert.Equal("Level 2", Text("TitleLabel"));
			// Clicking another map button while the Level menu is open shows that level instead.
			Game.Do("click LevelButton1");
			Assert.Equal("Level 1", Text("TitleLabel"));
			Assert.False(GameObject.Find("TutorialTitleLabel").GetComponent<UILabel>().enabled);
			Assert.Equal("22", Text("HoneyLabel"));
			// Level 1's thresholds are 10, 20 and 30, so its score of 22 reaches only the first
			// two: ActiveGelee1 and ActiveGelee2 exist and ActiveGelee3 does not.
			Assert.Equal(new[] { "10", "20", "30" }, new[] { Text("NeededHoney1"), Text("NeededHoney2"), Text("NeededHoney3") });
			Assert.Equal(new[] { true, true, false }, new[] { "ActiveGelee1", "ActiveGelee2", "ActiveGelee3" }.Select(in_Name => GameObject.Find(in_Name) != null));

			Assert.Contains("menu=Loading", Game.Do("click PlayButton"));
			// One second after Loading the status starts with the level's scene, and that start
			// counts as one play.
			Assert.StartsWith("scene=" + LevelConfiguration.Instance.GetLevel(1).SceneName, Game.Do("run 1"));
			Assert.Equal(1, PlayerData.Instance.PlayCount);
		}

		[Fact]
		public void ThemesSwitchUnlockAndSaveAndEndAtTheUnderConstructionSign()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			// All five theme-0 levels are played, which gives 15 gelee. Unlocking costs 10, so the
			// unlock leaves "gelee=5".
			Played(15, 30, 35, 40, 45);
			Game.Do("run 2.5");

			Assert.Contains("menu=UnlockNextTheme", Game.Do("click NextThemeButton"));
			Assert.Equal("10", Text("CostLabel"));
			Assert.Equal("15", Text("GeleeLabel"));
			Assert.Contains("menu=NONE gelee=5", Game.Do("click UnlockThemeButton"));
			// Theme 1 holds levels 5 to 12 between a previous-theme button and the
			// under-construction sign, which takes the place of a next-theme button.
			Assert.Equal(new[] { "PreviousThemeButton", "LevelButton5", "LevelButton6", "LevelButton7", "LevelButton8", "LevelButton9", "LevelButton10", "LevelButton11", "LevelButton12", "UnderConstructionButton" }, MapButtons());

			Assert.Contains("menu=UnderConstruction", Game.Do("click UnderConstructionButton"));
			Assert.Contains("menu=NONE", Game.Do("click UnderConstructionCancelButton"));
			Game.Do("click PreviousThemeButton");
			Assert.Equal("LevelButton0", MapButtons()[0]);

			// Restarting on the same folder shows that the unlocked theme was saved.
			Game.Reset(l_Folder);
			Game.Start();
			Assert.Equal(1, PlayerData.Instance.Theme);
		}

		[Fact]
		public void OptionsOpenAndCloseMenusToggleAndKeepMusicAndSoundAndQuit()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			AudioSource l_Music = GameObject.Find("Managers/MenuSound/Music").GetComponent<AudioSource>();
			Assert.True(l_Music.isPlaying);

			Assert.Contains("menu=Options", Game.Do("click OptionsButton"));
			Assert.True(GameObject.Find("Managers/MenuSound/Click").GetComponent<AudioSource>().isPlaying);
			// A second click on OptionsButton closes the menu it opened.
			Assert.Contains("menu=NONE", Game.Do("click OptionsButton"));
			Game.Do("click OptionsButton");
			Assert.Contains("menu=Credits", Game.Do("click CreditsButton"));
			Assert.Contains("menu=NONE", Game.Do("click CreditsCloseButton"));
			Game.Do("click OptionsButton");
			Game.Do("click MusicButton");
			Assert.False(l_Music.isPlaying);
			Game.Do("click MusicButton");
			Assert.True(l_Music.isPlaying);
			// The third click turns music off again. The toggle then reads true, so its value is
			// true while music is off, and that state is what the restart below finds saved.
			Game.Do("click MusicButton");
			Game.Do("click SoundButton");
			Assert.True(GameObject.Find("MusicButton").GetComponent<UIToggle>().value);
			Assert.Contains("menu=NONE", Game.Do("click OptionsXButton"));

			Game.Do("click OptionsButton");
			// Quitting goes through the Loading menu, and the quit request reaches the host only
			// on a later frame.
			Assert.Contains("menu=Loading", Game.Do("click QuitButton"));
			Game.Do("run 0.1");
			Assert.True(Host.IsQuitRequested);

			Game.Reset(l_Folder);
			Game.Start();
			Assert.False(PlayerData.Instance.IsMusicEnabled);
			Assert.False(PlayerData.Instance.IsSoundEnabled);
		}

		[Fact]
		public void RatingIsOfferedOnReturningAtLevel11AndTheAnswersAreRecorded()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			// Eleven scores cover levels 0 to 10, so level 11 on theme 1 is reachable. Theme 1 is
			// saved and the game restarted so the map opens on that theme.
			Played(15, 20, 25, 30, 35, 30, 35, 40, 45, 40, 45);
			PlayerData.Instance.Theme = 1;
			PlayerData.Instance.Save(false);
			Game.Reset(l_Folder);
			Game.Start();
			// The log list is subscribed before any frame runs, so it catches the rating prompt
			// lines from the start on.
			List<string> l_Logs = Logs();
			Game.Do("run 2.5");

			Game.Do("click LevelButton11");
			Game.Do("click PlayButton");
			Game.Do("run 1");
			Game.Do("click GoButton");
			Game.Do("click Pause Button");
			Game.Do("click MainMenuButton");
			Assert.StartsWith("scene=MainMenu", Game.Do("run 1"));
			Assert.Equal(2, l_Logs.Count(in_Log => in_Log.StartsWith("UniRate: rating prompt shown")));
			// "Remind later" stores the level the prompt came at, here 11.
			Game.Do("answer remind");
			Assert.Equal(11, PlayerData.Instance.RateStatus);

			Game.Do("click OptionsButton");
			Assert.Contains("menu=NONE", Game.Do("click RatingButton"));
			// The options' rating button sets the status to 1000 and opens the store page.
			Assert.Equal(1000, PlayerData.Instance.RateStatus);
			Assert.StartsWith("OpenURL: market://details?id=", l_Logs.Last());
		}

		[Fact]
		public void StoreAndWebButtonsPingWithTheDeviceIdsAndOpenTheirPages()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			List<string> l_Logs = Logs();

			Game.Do("click OptionsButton");
			Game.Do("click OpenShopURLButton");
			string l_Id = PlayerData.Instance.AdvertisingID;
			Assert.NotEmpty(l_Id);
			// The ping made for the store button carries the device identifier and the advertising
			// identifier as query values.
			Assert.Contains(l_Logs, in_Log => in_Log.Contains("d=" + SystemInfo.deviceUniqueIdentifier + "&a=" + l_Id));
			Assert.Contains("OpenURL: market://details?id=com.example.dornebex", l_Logs);

			Game.Do("click CreditsButton");
			Game.Do("click OpenURLButton");
			Assert.Equal("OpenURL: http://www.studio.example", l_Logs.Last());
		}

		[Fact]
		public void TheDebugWindowListsLogsPausesUntilContinueAndIsHiddenDuringEachSceneChange()
		{
			Game.Reset();
			// Starting with the debug window stops time until Continue is clicked.
			Game.Start(true);
			UILabel l_Log = GameObject.Find("DebugGUI/Scroll View/Log").GetComponent<UILabel>();
			UISprite l_Background = GameObject.Find("DebugGUI/Background").GetComponent<UISprite>();
			Assert.Contains("#LOG# OnInitialized: PASS\n", l_Log.text);
			Assert.Equal(0.0f, Time.timeScale);

			Game.Do("click Continue");
			Assert.Equal(1.0f, Time.timeScale);
			Assert.Null(GameObject.Find("Continue"));
			Game.Do("click Switch");
			// The label names the action the next click takes, so "Enable breaks" means breaks are
			// now off. That is why the error below leaves the time scale at 1.
			Assert.Equal("Enable breaks", Text("SwitchLabel"));
			Game.Do("click Scroll");
			Assert.Equal("Auto scroll", Text("ScrollLabel"));

			// The background turns red on a warning or error and back to white on a plain log.
			Debug.LogWarning("a warning");
			Assert.Equal(Color.red, l_Background.color);
			Debug.Log("a log");
			Assert.Equal(Color.white, l_Background.color);
			Debug.LogError("an error");
			Assert.Equal(Color.red, l_Background.color);
			Assert.Contains("#WARN# a warning\n", l_Log.text);
			Assert.Contains("#ERROR# an error\n", l_Log.text);
			Assert.Equal(1.0f, Time.timeScale);

			// On each scene change the window hides and shows again. In the menu it hangs under
			// the UI camera, and in a level it hangs under UI Root.
			Assert.True(IsHiddenUntil(l_Background, Scenes.MENU_SCENE));
			Assert.Same(GameObject.Find("UI Root/Camera").transform, l_Log.GetComponentInParent<DebugGUI>().transform.parent);

			Game.Do("click LevelButton0");
			Game.Do("click PlayButton");
			Assert.True(IsHiddenUntil(l_Background, LevelConfiguration.Instance.GetLevel(0).SceneName));
			Assert.Same(GameObject.Find("UI Root").transform, l_Log.GetComponentInParent<DebugGUI>().transform.parent);
			Game.Do("click Pause Button");
			// Restarting reloads the same scene, and the window is shown again after one second.
			Game.Do("click RestartButton");
			Game.Do("run 1");
			Assert.True(l_Background.enabled);
			Assert.Same(GameObject.Find("UI Root").transform, l_Log.GetComponentInParent<DebugGUI>().transform.parent);
			Game.Do("click GoButton");
			Game.Do("click Pause Button");
			Game.Do("click MainMenuButton");
			Assert.True(IsHiddenUntil(l_Background, Scenes.MENU_SCENE));
			Assert.Same(GameObject.Find("UI Root/Camera").transform, l_Log.GetComponentInParent<DebugGUI>().transform.parent);
			// Log text logged before the scene changes is still there after them.
			Assert.Contains("#ERROR# an error\n", l_Log.text);
		}

		[Fact]
		public void TheNavigationBarIsHiddenAtStartAndAClickTogglesIt()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			// With the bar hidden the screen is 1280 x 816, and showing it makes 1280 x 720, so
			// the bar takes 96 pixels.
			Assert.Equal("Show   1280 x 816", Text("SoftButtonBarLabel"));

			Game.Do("click SoftButtonBarButton");
			Assert.Equal("Hide   1280 x 720", Text("SoftButtonBarLabel"));
			Game.Do("click SoftButtonBarButton");
			Assert.Equal(816, Screen.height);

			// On a later visit of the main menu the click still shows the bar.
			Game.Do("click LevelButton0");
			// The bar check repeats after a round trip through a level.
			Game.Do("click PlayButton");
			Game.Do("run 3");
			Game.Do("click Pause Button");
			Game.Do("click MainMenuButton");
			Game.Do("run 4");
			Assert.Equal("Show   1280 x 816", Text("SoftButtonBarLabel"));
			Game.Do("click SoftButtonBarButton");
			Assert.Equal("Hide   1280 x 720", Text("SoftButtonBarLabel"));
		}

		#endregion

		#region Rules

		[Fact]
		public void ALevelPastProgressOpensLevelLoggedAndTheTutorialLevelItsOwnTitle()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");

			// Level 1 is past the progress of a fresh save, so it opens LevelLogged and the active
			// level stays 0.
			Assert.Contains("menu=LevelLogged", Game.Do("click LevelButton1"));
			Assert.Equal(0, PlayerData.Instance.ActiveLevel);
			Assert.Contains("menu=Level ", Game.Do("click LevelButton0"));
			Assert.True(GameObject.Find("TutorialTitleLabel").GetComponent<UILabel>().enabled);
			Assert.False(GameObject.Find("TitleLabel").GetComponent<UILabel>().enabled);
		}

		[Fact]
		public void TheNextThemeIsLockedBeforeItsFirstLevelIsReached()
		{
			Game.Reset();
			Game.Start();
			// Only four levels are scored, so the next theme's first level has not been reached.
			Played(30, 30, 35, 40);
			Game.Do("run 2.5");

			Assert.NotNull(GameObject.Find("NextThemeButton/AnimatedObject/Lock"));
			Assert.Contains("menu=LevelLogged", Game.Do("click NextThemeButton"));
		}

		[Fact]
		public void TheUnlockButtonIsOfferedOnlyWhenTheGeleeSuffices()
		{
			Game.Reset();
			Game.Start();
			// Theme 0 is finished, but its scores give 5 gelee, which is below the cost of 10, so
			// no unlock button is shown.
			Played(5, 10, 15, 20, 25);
			Game.Do("run 2.5");

			Assert.Contains("menu=UnlockNextTheme gelee=5", Game.Do("click NextThemeButton"));
			Assert.Null(GameObject.Find("UnlockThemeButton"));
		}

		[Fact]
		public void RatingIsOfferedOnlyAtLevels11And21AndSoOnAndNotTwiceAtTheRemindedLevel()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");

			// A prompt comes only at levels 11, 21, 31 and so on. AnswerPrompt returns false at
			// these levels, which here means no prompt was waiting.
			foreach (int l_Level in new[] { 1, 10, 12, 20 })
			{
				ReturnToMenuAt(l_Level);
				Assert.False(UniRate.Instance.AnswerPrompt(UniRate.Answer.RemindLater));
			}

			ReturnToMenuAt(31);
			Assert.True(UniRate.Instance.AnswerPrompt(UniRate.Answer.RemindLater));
			// After "remind later" at 31, returning to 31 does not prompt again.
			ReturnToMenuAt(31);
			Assert.False(UniRate.Instance.AnswerPrompt(UniRate.Answer.RemindLater));
		}

		[Fact]
		public void ADeclineEndsThePromptsAndIsKeptWhenTheGameIsClosed()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			Game.Do("run 2.5");

			ReturnToMenuAt(11);
			Game.Do("answer decline");
			// A decline is stored as -1, and the restart below still reads -1.
			Assert.Equal(-1, PlayerData.Instance.RateStatus);
			ReturnToMenuAt(21);
			Assert.False(UniRate.Instance.AnswerPrompt(UniRate.Answer.RemindLater));

			Application.Quit();
			Game.Reset(l_Folder);
			Game.Start();
			Assert.Equal(-1, PlayerData.Instance.RateStatus);
		}

		[Fact]
		public void TheCloseButtonIsHiddenWhenTheConfigurationSaysSo()
		{
			Game.Reset();
			Game.Start();
			// The private configuration field is set through reflection before any frame runs, so
			// the options menu is built without its close button.
			typeof(GameConfiguration).GetField("m_IsCloseButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameConfiguration.Instance, false);
			Game.Do("run 2.5");

			Game.Do("click OptionsButton");
			Assert.NotNull(GameObject.Find("MusicButton"));
			Assert.Null(GameObject.Find("OptionsXButton"));
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Stores scores for levels 0, 1, … as a player who played them before would have them.
		/// </summary>
		internal static void Played(params int[] in_Scores)
		{
			// Index i is the level number, so a score list always starts at level 0.
			for (int i = 0; i < in_Scores.Length; i++)
			{
				PlayerData.Instance.SetScoreForLevel(i, in_Scores[i]);
			}

			// Saving makes the seeded scores survive a later Reset with the same folder.
			PlayerData.Instance.Save(false);
		}

		/// <summary>
		/// Comes back to the main menu with the given level active, as after playing it.
		/// </summary>
		private static void ReturnToMenuAt(int in_Level)
		{
			// The active level is set before the menu loads, and the rating check reads it from
			// there.
			PlayerData.Instance.ActiveLevel = in_Level;
			SceneManager.Instance.LoadMenu();
			Game.Do("run 0.5");
		}

		/// <summary>
		/// Runs frames until the scene is active; tells whether the debug window was hidden on the way
		/// and is shown again at the end.
		/// </summary>
		private static bool IsHiddenUntil(UISprite in_Background, string in_Scene)
		{
			bool l_IsHidden = false;
			// Steps at most 600 frames. If the scene is not reached by then, the method returns
			// false.
			for (int i = 0; i < 600 && SceneManager.Instance.CurrentLevel != in_Scene; i++)
			{
				Host.Step();
				// A single hidden frame anywhere on the way is enough to count the window as
				// hidden.
				l_IsHidden |= !in_Background.enabled;
			}

			return l_IsHidden && in_Background.enabled && SceneManager.Instance.CurrentLevel == in_Scene;
		}

		/// <summary>
		/// The names of the map's buttons, in order.
		/// </summary>
		private static string[] MapButtons()
		{
			Transform l_Grid = GameObject.Find("Map/LevelButtons").transform;
			// Button names are read in the grid's child order, so the asserts also check the
			// order.
			return Enumerable.Range(0, l_Grid.childCount).Select(i => l_Grid.GetChild(i).name).ToArray();
		}

		private static bool Pulse(string in_Button)
		{
			// A map button pulses when the tweener on its animated child is enabled.
			return GameObject.Find(in_Button + "/AnimatedObject").GetComponent<UITweener>().enabled;
		}

		private static bool[] Stars(string in_Button)
		{
			// Gives one value per star toggle, in the display's own order.
			return GameObject.Find(in_Button).GetComponentInChildren<GeleeRoyaleDisplay>().m_GeleeRoyaleIcons.Select(in_Toggle => in_Toggle.value).ToArray();
		}

		internal static string Text(string in_Name)
		{
			// Throws if no object with that name exists, so a missing label fails the test.
			return GameObject.Find(in_Name).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// The messages logged from now on.
		/// </summary>
		internal static List<string> Logs()
		{
			List<string> l_Logs = new List<string>();
			// The handler is never removed, so the list also receives messages logged after a
			// later Game.Reset in the same process.
			Application.logMessageReceived += (in_Message, in_Stack, in_Type) => l_Logs.Add(in_Message);
			return l_Logs;
		}

		#endregion
	}
}
