/*
 * Plays levels frame by frame through Game's commands and checks the running bear, section and
 * pickup spawning, bees, holes, tasks, tutorials, boosters, end menus, pause and frame-rate
 * limiting. Each test resets and starts a fresh game. Load or Play then reaches the main menu and
 * loads a level through SceneManager, and Go presses the start button. RunUntil advances one step
 * at a time, for at most 3600 steps, and fails the test if its condition is still false, so every
 * wait has a bound. Status lines from Game.Do are matched on parts such as menu=, bear= with its
 * position, and honey=. Private fields are set with Host.SetField to take branches the scenes do
 * not reach on their own.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace DorneBex.Tests
{
	/// <summary>
	/// The level: run, pickups and enemies, holes, tasks, tutorial, game over, victory,
	/// pause; and the rules they rest on. Each starts at the main menu and plays a level's scene as
	/// the example builds it.
	/// </summary>
	public class LevelTests
	{
		#region Jobs

		[Fact]
		public void GoWakesTheBearWhichJumpsOntoAPlattformFallsOffAndRunsThroughPooledSections()
		{
			Game.Reset();
			Game.Start();
			Load(3);
			// Until GO is pressed the bear keeps sleeping.
			Assert.Contains("bear=Sleeping", Game.Do("run 1"));
			Assert.Contains("bear=Running", Go());
			// Kept to show later that the pool reuses this honey further along.
			Honey l_First = Honey(14f);

			RunTo(15f);
			// A tap at x 15 takes off; the two 0.9 s steps then show the bear on a plattform at
			// height 4.5 and, after falling off, on the ground at 2.5.
			Assert.Contains("bear=Flying", Game.Do("tap"));
			Assert.Contains("bear=Running@24.6,4.5", Game.Do("run 0.9"));
			Assert.Contains("bear=Running@33.6,2.5", Game.Do("run 0.9"));

			Transform l_Plattform = UnityEngine.Object.FindObjectsOfType<Plattform>().First(in_Plattform => in_Plattform.transform.position.x == 22f).transform;
			// The plattform at x 22 is built from a left piece, alternating middle pieces and a
			// right piece.
			Assert.Equal(new[] { "FunkyFieldLeft(Clone)", "FunkyFieldMiddle1(Clone)", "FunkyFieldMiddle2(Clone)", "FunkyFieldMiddle1(Clone)", "FunkyFieldRight(Clone)" }, Enumerable.Range(0, 5).Select(i => l_Plattform.GetChild(0).GetChild(i).name));
			Assert.Contains(l_Plattform.GetComponentsInChildren<SpriteRenderer>(), in_Renderer => in_Renderer.sortingLayerName == Constants.BACKGROUND_DECO_LAYER);
			int[] l_FrontOrders = l_Plattform.GetComponentsInChildren<SpriteRenderer>().Where(in_Renderer => in_Renderer.sortingLayerName == Constants.FOREGROUND_DECO_LAYER).Select(in_Renderer => in_Renderer.sortingOrder).ToArray();
			Assert.NotEmpty(l_FrontOrders);
			// sortingOrder holds a 16-bit value, so every foreground order must lie in the short
			// range.
			Assert.All(l_FrontOrders, in_Order => Assert.InRange(in_Order, short.MinValue, short.MaxValue));

			// The start section answers for the ground until the bear is past its end, not once the
			// bear's front is.
			RunTo(39.8f);
			Assert.Equal("StartSection", SectionSpawner.Instance.LastSection.name);
			// The same honey leaves the pool again beyond x 40, so pickups are reused rather than
			// created.
			RunUntil(() => l_First.transform.position.x > 40f && !l_First.GetComponent<ReturnToPool>().IsInPool);

			RunTo(130f);
			Assert.Equal(new[] { "StartSection", "Easy1Section", "Hard1Section", "Hard2Section" }, Sections());
			// Clouds are offset to more than one height, and the start section has gone back to
			// the pool by x 130.
			Assert.True(UnityEngine.Object.FindObjectsOfType<OffsetRandomizer>().Select(in_Cloud => in_Cloud.transform.position.y).Distinct().Count() > 1);
			Assert.True(GameObject.Find("StartSection").GetComponent<ReturnToPool>().IsInPool);
		}

		[Fact]
		public void HoneyAndHivesFillThePotAndTheFifthStingingBeeEndsTheRun()
		{
			Game.Reset();
			Game.Start();
			Load(3);
			Go();
			RunUntil(() => EventTracker.Instance.HitsByBee == 1);

			EventTracker l_Tracker = EventTracker.Instance;
			// Each honey counts 1 and each hive 5: for example, 7 honeys and 2 hives give 17.
			Assert.Equal(l_Tracker.HoneyCollects + 5 * l_Tracker.HiveCollects, Score.Instance.Honey);
			Game.Do("run 0.1");
			// A sting slows the bear below 10, and the stinging bee turns Mad under
			// MadBeeController.
			Assert.True(BearController.Instance.Speed < 10f);
			Assert.Equal(1, MadBeeController.Instance.BeeCount);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<BeeController2>(), in_Bee => in_Bee.CurrentState == BeeController2.CharacterState.Mad && in_Bee.transform.parent == MadBeeController.Instance.transform);

			// The fifth sting ends the run, with five hits and five mad bees.
			RunUntil(() => GameOver.Instance.IsGameOver);
			Assert.Contains("menu=GameOver bear=Dead", Status());
			Assert.Equal(5, l_Tracker.HitsByBee);
			Assert.Equal(5, MadBeeController.Instance.BeeCount);
			// Only the bee text shows; the broken-pot and mission texts belong to the other
			// endings.
			Assert.NotNull(GameObject.Find("Bee Text"));
			Assert.Null(GameObject.Find("Broken Pot Text"));
			Assert.Null(GameObject.Find("Mission Failed Text"));
			Game.Do("run 0.5");
			// Half a second later the score label has caught up with the honey, and the mad bees
			// are in Rage.
			Assert.Equal(Score.Instance.Honey.ToString(), Text("Score/Score Container/Label"));
			Assert.All(UnityEngine.Object.FindObjectsOfType<BeeController2>().Where(in_Bee => in_Bee.transform.parent == MadBeeController.Instance.transform), in_Bee => Assert.Equal(BeeController2.CharacterState.Rage, in_Bee.CurrentState));
		}

		[Fact]
		public void AWarningAnnouncesTheHoleAndRunningInBreaksThePot()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			Go();
			RunTo(75f);

			GroundHole l_Hole = UnityEngine.Object.FindObjectOfType<GroundHole>();
			// Picks the warning whose y is below 100.
			Transform l_Warning = UnityEngine.Object.FindObjectsOfType<WarningController>().First(in_Warning => in_Warning.transform.position.y < 100f).transform;
			Assert.Equal(94f, l_Hole.transform.position.x);
			// The warning sits one unit inside the right screen edge, compared to three decimals.
			Assert.Equal(Camera.main.transform.position.x + Utils.GetHalfScreenWidth(0f) - 1f, l_Warning.position.x, 3);

			// Running into the hole puts the bear in Pitfall, counts one fall and ends with the
			// broken-pot texts.
			Assert.Contains("bear=Pitfall", Game.Do("run 2.2"));
			Assert.Equal(1, EventTracker.Instance.FallsInHole);
			Assert.Contains("menu=GameOver bear=Dead", Game.Do("run 2"));
			Assert.NotNull(GameObject.Find("Broken Pot"));
			Assert.NotNull(GameObject.Find("Broken Pot Text"));
			Assert.Null(GameObject.Find("Bee Text"));
		}

		[Fact]
		public void MrsBearPresentsTheTasksThePlanksFollowThemAndAFailedTaskFailsTheMissionAtTheDen()
		{
			Game.Reset();
			Game.Start();
			Load(4);
			// Before GO, MrsBear's planks show the two task amounts with their icons; there is no
			// third plank and no task bar yet.
			Assert.Equal(new[] { "25", "2" }, new[] { Text("MrsBear/Plank 1/Amount"), Text("MrsBear/Plank 2/Amount") });
			Assert.NotNull(GameObject.Find("MrsBear/Plank 1/Icons/BringHome_X_Honey"));
			Assert.Null(GameObject.Find("MrsBear/Plank 1/Icons/JumpOn_X_Bees"));
			Assert.Null(GameObject.Find("MrsBear/Plank 3"));
			Assert.Null(GameObject.Find("Tasks"));

			Go();
			Game.Do("run 1");
			// After GO, MrsBear is gone and the task bar shows the bee task green and the honey
			// task yellow.
			Assert.Null(GameObject.Find("MrsBear"));
			UISprite l_Bees = GameObject.Find("Tasks/Plank/Plank/State").GetComponent<UISprite>();
			Assert.Equal(LevelTaskManager.Instance.Green, l_Bees.color);
			Assert.Equal(LevelTaskManager.Instance.Yellow, GameObject.Find("Tasks/Plank/State").GetComponent<UISprite>().color);
			Assert.Null(GameObject.Find("Tasks/Plank/Plank/Plank"));

			// The bee task met at GO plays nothing; the honey task plays its sound once, when it is met.
			AudioSource l_TaskComplete = GameObject.Find("MenuSound/TaskComplete").GetComponent<AudioSource>();
			Assert.False(l_TaskComplete.isPlaying);
			// The sound starts exactly when the honey reaches 25; it is stopped, and one more
			// second shows it is not played again.
			RunUntil(() => l_TaskComplete.isPlaying);
			Assert.Equal(25, Score.Instance.Honey);
			l_TaskComplete.Stop();
			Game.Do("run 1");
			Assert.False(l_TaskComplete.isPlaying);

			// The third sting turns the bee task red.
			RunUntil(() => EventTracker.Instance.HitsByBee == 3);
			Game.Do("run 0.1");
			Assert.Equal(LevelTaskManager.Instance.Red, l_Bees.color);
			RunTo(159f);
			Game.Do("tap");
			// A jump at x 159 clears the hole; reaching the den with a failed task ends in game
			// over rather than victory.
			Assert.Contains("menu=GameOver bear=Dead", Game.Do("run 8"));
			Assert.Equal(1, EventTracker.Instance.HoleJumps);
			Assert.NotNull(GameObject.Find("Mission Failed Text"));
			Assert.False(PlayerData.Instance.LastLevelResult.IsVictory);
		}

		[Fact]
		public void TheTutorialHoldsSpawningAtEachTriggerAndShowsItsMenuAtItsObject()
		{
			Game.Reset();
			Game.Start();
			// This test enters level 0 through the menu's level and play buttons instead of Load.
			Game.Do("run 3");
			Game.Do("click LevelButton0");
			Game.Do("click PlayButton");
			Assert.StartsWith("scene=Level_0", Game.Do("run 1"));
			Go();

			// The jump tutorial halts the run at x 43.4 before the next tutorial section spawns,
			// and the bear stays there while the menu is open.
			Assert.Contains("menu=JumpTutorial bear=Running@43.4", Game.Do("run 5"));
			Assert.DoesNotContain("Tutorial2Section", Sections());
			Game.Do("run 1");
			Assert.Contains("bear=Running@43.4", Status());
			// Closing the menu lets spawning go on, and the next section appears within a second.
			Game.Do("click JumpTutorialOkButton");
			Game.Do("run 1");
			Assert.Contains("Tutorial2Section", Sections());

			Assert.Contains("menu=HoneyTutorial", Game.Do("run 2.5"));
			Transform l_Pointer = GameObject.Find("HoneyTutorial/Content/Pointer").transform;
			Honey l_Hive = UnityEngine.Object.FindObjectsOfType<Honey>().First(in_Honey => in_Honey.name == "Hive" && in_Honey.transform.position.x > 70f);
			// The honey tutorial's pointer sits on the hive beyond x 70, within 0.001.
			Assert.True(Vector3.Distance(l_Hive.transform.position, l_Pointer.position) < 0.001f);
			Assert.Equal(new[] { 82f, 84f, 86f }, UnityEngine.Object.FindObjectsOfType<Honey>().Where(in_Honey => in_Honey.name == "Honey" && in_Honey.transform.position.x > 70f && in_Honey.transform.position.x < 100f).Select(in_Honey => in_Honey.transform.position.x).OrderBy(in_X => in_X));
			Assert.Equal(87f, l_Hive.transform.position.x);

			// The remaining tutorials open in turn; after the last, Easy1Section follows the five
			// tutorial sections.
			Game.Do("click HoneyTutorialOkButton");
			Assert.Contains("menu=BeeTutorial", Game.Do("run 4"));
			Game.Do("click BeeTutorialOkButton");
			Assert.Contains("menu=BeeHitTutorial", Game.Do("run 2"));
			Game.Do("click BeeHitTutorialOkButton");
			Assert.Contains("menu=MushroomTutorial", Game.Do("run 3"));
			Game.Do("click MushroomTutorialOkButton");
			Game.Do("run 4");
			Assert.Equal(new[] { "StartSection", "Tutorial1Section", "Tutorial2Section", "Tutorial3Section", "Tutorial4Section", "Tutorial5Section", "Easy1Section" }, Sections());
		}

		[Fact]
		public void ClosingTheGameOverMenuShowsAnAdAndReturnsToTheMainMenu()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			Go();
			// Without a jump the bear meets the hole, and the pause button is hidden under the
			// game-over menu.
			Assert.Contains("menu=GameOver", Game.Do("run 12"));
			Assert.Null(GameObject.Find("Pause Button"));

			// Closing loads the main menu; a lost level stores no score, so level 1 still reads
			// -1.
			Assert.Contains("menu=Loading", Game.Do("click GameOverCloseButton"));
			Assert.Contains("scene=MainMenu menu=NONE", Game.Do("run 1"));
			Assert.False(PlayerData.Instance.LastLevelResult.IsVictory);
			Assert.Equal(-1, PlayerData.Instance.GetScoreForLevel(1));
		}

		[Fact]
		public void TheDenEndsTheRunInVictoryCountingHoneyRecordAndGeleeAndTheMapShowsIt()
		{
			string l_Folder = Game.Reset();
			Game.Start();
			Game.Do("run 3");
			PlayerData.Instance.SetScoreForLevel(0, 15);
			Play(1);
			Go();
			// A jump at x 89 clears the hole, so the run reaches the den.
			RunTo(89f);
			Game.Do("tap");

			Assert.Contains("menu=Victory bear=Celebrating", Game.Do("run 12"));
			int l_Honey = Score.Instance.Honey;
			// The honey needed for each gelee is shown as 10, 20 and 30.
			Assert.Equal(new[] { "10", "20", "30" }, new[] { Text("Needed Honey 1"), Text("Needed Honey 2"), Text("Needed Honey 3") });
			Assert.Null(GameObject.Find("Pause Button"));
			// After the counters finish, the label shows the run's honey and the new record
			// animates.
			Game.Do("run 10");
			Assert.Equal(l_Honey.ToString(), Text("Score Label"));
			Assert.True(PlayerData.Instance.LastLevelResult.IsNewHighscore);
			Assert.NotNull(GameObject.Find("New Record").GetComponent<ActiveAnimation>());
			int l_Gelee = LevelConfiguration.Instance.GetGeleeForScore(1, l_Honey);
			Assert.Equal(l_Gelee, PlayerData.Instance.LastLevelResult.CollectedGelee);
			// The first gelee icon is always lit, the second only above 1 and the third only above
			// 2: 2 gelee give on, on, off.
			Assert.Equal(new[] { true, l_Gelee > 1, l_Gelee > 2 }, new[] { "Gelee 1 On", "Gelee 2 On", "Gelee 3 On" }.Select(in_Name => GameObject.Find(in_Name) != null));
			Assert.Equal(PlayerData.Instance.GeleeRoyal.ToString(), Text("Gelee Counter/Count"));

			Assert.Contains("menu=Loading", Game.Do("click VictoryCloseButton"));
			Assert.Contains("scene=MainMenu", Game.Do("run 3"));
			// The map's level button lights as many gelee icons as the run earned, and the score
			// survives a restart.
			Assert.Equal(l_Gelee, GameObject.Find("LevelButton1").GetComponentInChildren<GeleeRoyaleDisplay>().m_GeleeRoyaleIcons.Count(in_Icon => in_Icon.value));
			Game.Reset(l_Folder);
			Game.Start();
			Assert.Equal(l_Honey, PlayerData.Instance.GetScoreForLevel(1));
		}

		[Fact]
		public void PauseSwapsForPlayResumeContinuesAndTheMenuButtonLeavesTheLevel()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			Go();
			Game.Do("run 1");

			// Pausing swaps the pause button for the play button and stops time, so another second
			// leaves the status unchanged.
			string l_Paused = Game.Do("click Pause Button");
			Assert.Contains("menu=BackToMenu bear=Running", l_Paused);
			Assert.Null(GameObject.Find("Pause Button"));
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(l_Paused, Game.Do("run 1"));
			// The play button resumes; one second later the status has moved on.
			Assert.Contains("menu=NONE", Game.Do("click Play Button"));
			Assert.NotNull(GameObject.Find("Pause Button"));
			Assert.Null(GameObject.Find("Play Button"));
			Assert.NotEqual(l_Paused.Replace("BackToMenu", "NONE"), Game.Do("run 1"));

			Game.Do("click Pause Button");
			// Resume and the menu button are the pause menu's other two ways out.
			Assert.Contains("menu=NONE bear=Running", Game.Do("click ResumeButton"));
			Game.Do("click Pause Button");
			Assert.Contains("menu=Loading", Game.Do("click MainMenuButton"));
			Assert.Contains("scene=MainMenu menu=NONE", Game.Do("run 1"));
		}

		#endregion

		#region Rules

		[Fact]
		public void ATapIsIgnoredInTheStartDenAndOnThePauseButtonsCorner()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			Go();
			// Right after GO the bear is still in the start den, so a tap does not jump.
			Game.Do("run 0.2");
			Assert.Contains("bear=Running", Game.Do("tap"));

			RunTo(10f);
			// A touch held at the top-right corner, where the pause button sits, does not jump;
			// the next tap does, and only one jump is counted.
			Host.BeginTouch(new Vector2(Screen.width - 10f, Screen.height - 10f));
			Assert.Contains("bear=Running", Game.Do("run 0.1"));
			Assert.Contains("bear=Flying", Game.Do("tap"));
			Assert.Equal(1, EventTracker.Instance.Jumps);
		}

		[Fact]
		public void JumpingOnABeeKnocksItOutAndBouncesAndTheBullheadKnocksOutTheNext()
		{
			Game.Reset();
			Game.Start();
			TutorialUntil(MenuType.BeeTutorial);
			Game.Do("click BeeTutorialOkButton");
			// The flying bees sorted by x, so the first one is the bee the jump aims at.
			BeeController2[] l_Bees = UnityEngine.Object.FindObjectsOfType<BeeController2>().Where(in_Bee => in_Bee.CurrentState == BeeController2.CharacterState.Flying).OrderBy(in_Bee => in_Bee.transform.position.x).ToArray();

			// Tapping 9.5 units before the bee lands the jump on it.
			RunTo(l_Bees[0].transform.position.x - 9.5f);
			Game.Do("tap");
			RunUntil(() => EventTracker.Instance.BeeJumps == 1);
			Game.Do("run 0.1");
			// The bee is Doped and the bear turns Bullhead, which knocks out the next bee without
			// a sting.
			Assert.Equal(BeeController2.CharacterState.Doped, l_Bees[0].CurrentState);
			Assert.Equal(BearController.CharacterState.Bullhead, BearController.Instance.CurrentState);

			Assert.Contains("menu=BullHeadTutorial", Game.Do("run 0.5"));
			Assert.Equal(BeeController2.CharacterState.Doped, l_Bees[1].CurrentState);
			Assert.Equal(0, EventTracker.Instance.HitsByBee);
		}

		[Fact]
		public void TheBeeHitTutorialIsShownOnceAndOnlyInTheTutorialLevel()
		{
			Game.Reset();
			Game.Start();
			TutorialUntil(MenuType.BeeTutorial);
			Game.Do("click BeeTutorialOkButton");
			Assert.Contains("menu=BeeHitTutorial", Game.Do("run 2"));
			Game.Do("click BeeHitTutorialOkButton");
			Game.Do("run 3");
			Game.Do("click MushroomTutorialOkButton");
			// Stops at the second sting or at any menu; the bee-hit tutorial has been shown, so no
			// menu opens.
			RunUntil(() => EventTracker.Instance.HitsByBee == 2 || Menus.Instance.CurrentMenuType != MenuType.NONE);
			Assert.Equal(MenuType.NONE, Menus.Instance.CurrentMenuType);
			Assert.Equal(2, EventTracker.Instance.HitsByBee);

			// In level 3 the first sting opens no tutorial menu.
			Game.Reset();
			Game.Start();
			Load(3);
			Go();
			RunUntil(() => EventTracker.Instance.HitsByBee == 1);
			Assert.Equal(MenuType.NONE, Menus.Instance.CurrentMenuType);
		}

		[Fact]
		public void TheHatTakesOneStingAndFliesOff()
		{
			Game.Reset();
			Game.Start();
			Load(3, BoosterType.Hat);
			Assert.True(BeekeeperHat.Instance.IsActive);
			Go();

			// The hat takes the sting without counting a hit; its one child is gone a second
			// later.
			RunUntil(() => EventTracker.Instance.HatsLost == 1);
			Assert.False(BeekeeperHat.Instance.IsActive);
			Assert.Equal(0, EventTracker.Instance.HitsByBee);
			Transform l_Hat = BeekeeperHat.Instance.transform;
			Assert.Equal(1, l_Hat.childCount);
			Game.Do("run 1");
			Assert.Equal(0, l_Hat.childCount);

			// Without the hat, the next sting counts and makes a mad bee.
			RunUntil(() => EventTracker.Instance.HitsByBee == 1);
			Assert.Equal(1, MadBeeController.Instance.BeeCount);
		}

		[Fact]
		public void TheMagnetPullsHoneyForAWhileAndTheSmokerDrivesTheLastBeeAwayAfterCoughing()
		{
			Game.Reset();
			Game.Start();
			Load(3);
			Go();
			BeeController2 l_First = null;
			// The assignment inside the condition keeps the bee it found for the jump.
			RunUntil(() => (l_First = FlyingBeeAhead(5f)) != null);
			Game.Do("tap");
			RunTo(l_First.transform.position.x + 2f);
			Assert.Equal(0, EventTracker.Instance.HitsByBee);

			// A live magnet and smoker count as spawned after their Start too, and no longer once collected.
			RunUntil(() => UnityEngine.Object.FindObjectsOfType<BeeSmoker>().Any(in_Smoker => !in_Smoker.GetComponent<ReturnToPool>().IsInPool));
			// After a short run both the live magnet and the smoker count as spawned.
			Game.Do("run 0.1");
			Assert.True(Magnet.IsCurrentlySpawned);
			Assert.True(BeeSmoker.IsCurrentlySpawned);

			// Collecting the magnet clears its spawned flag; while it is active it pulls in two
			// more honeys within a second.
			RunUntil(() => EventTracker.Instance.Magnets == 1);
			Assert.False(Magnet.IsCurrentlySpawned);
			Assert.True(MagnetController.Instance.IsActive);
			int l_Honey = EventTracker.Instance.HoneyCollects;
			Game.Do("run 1");
			Assert.Equal(l_Honey + 2, EventTracker.Instance.HoneyCollects);

			// The smoker is collected while four bees chase the bear.
			RunUntil(() => EventTracker.Instance.Smokers == 1);
			Assert.False(BeeSmoker.IsCurrentlySpawned);
			Assert.Equal(4, MadBeeController.Instance.BeeCount);
			Assert.True(BearFXController.Instance.BeeSmokerSprite.enabled);
			Game.Do("run 1.1");
			// Exactly one bee coughs; it stays Mad while coughing, then flies away, leaving three.
			BeeController2 l_Coughing = UnityEngine.Object.FindObjectsOfType<BeeController2>().Single(in_Bee => in_Bee.GetComponentsInChildren<AudioSource>().Any(in_Source => in_Source.name == "Cough" && in_Source.isPlaying));
			Assert.Equal(BeeController2.CharacterState.Mad, l_Coughing.CurrentState);
			Game.Do("run 1");
			Assert.Equal(BeeController2.CharacterState.FlyAway, l_Coughing.CurrentState);
			Assert.Equal(3, MadBeeController.Instance.BeeCount);
			// By then the magnet's time has run out.
			Assert.False(MagnetController.Instance.IsActive);
		}

		[Fact]
		public void TheBearJumpsOnABeeLandsAndIsStungWithoutItsOptionalEffects()
		{
			Game.Reset();
			Game.Start();
			// A bear with no jump or landing effects and no sprite parent, as its fields allow.
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (in_Scene, in_Mode) =>
			{
				foreach (BearFXController l_FX in UnityEngine.Object.FindObjectsOfType<BearFXController>())
				{
					foreach (string l_Field in new[] { "m_LandFX", "m_JumpFX", "m_JumpTrail", "m_BearSpiteParent" })
					{
						Host.SetField(l_FX, l_Field, null);
					}
				}
			};
			System.Collections.Generic.List<LogType> l_Types = new System.Collections.Generic.List<LogType>();
			// Collects the type of every log message to show that no exception was logged.
			Application.logMessageReceived += (in_Message, in_Stack, in_Type) => l_Types.Add(in_Type);
			Load(3);
			Go();

			RunUntil(() => FlyingBeeAhead(9f) != null);
			Game.Do("tap");
			RunUntil(() => BearController.Instance.CurrentState == BearController.CharacterState.Bullhead);
			RunUntil(() => EventTracker.Instance.HitsByBee == 1);
			Game.Do("run 0.5");
			Assert.DoesNotContain(LogType.Exception, l_Types);
		}

		[Fact]
		public void WithoutTheInnerCounterAnimatorTheVictoryMenuShowsTheHoneyAtOnce()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			VictoryMenu l_Menu = UnityEngine.Object.FindObjectOfType<VictoryMenu>();
			((VictoryMenu.VictoryMenuAnimations)typeof(VictoryMenu).GetField("m_Animations", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(l_Menu)).InnerHoneyCounterAnimator = null;
			Go();
			RunTo(89f);
			Game.Do("tap");

			Assert.Contains("menu=Victory", Game.Do("run 12"));
			// The score label shows the honey at once instead of counting up.
			Assert.Equal(Score.Instance.Honey.ToString(), Text("Score Label"));
		}

		[Fact]
		public void JumpingOverTheHoleCountsAndTheMushroomBouncesOnlyOnce()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			Go();
			RunTo(89f);
			Game.Do("tap");
			RunTo(101f);
			Game.Do("tap");
			// The mushroom disables its collider after the first bounce, so it bounces only once;
			// the bear leaves with a vertical velocity above 20.
			RunUntil(() => EventTracker.Instance.MushroomJumps == 1);
			Assert.Equal(1, EventTracker.Instance.HoleJumps);
			Mushroom l_Mushroom = UnityEngine.Object.FindObjectOfType<Mushroom>();
			Assert.False(l_Mushroom.GetComponent<Collider2D>().enabled);
			Assert.True(BearController.Instance.VelocityY > 20f);
		}

		[Fact]
		public void TheIgnoreHoleBoosterBoardsTheFirstHoleOverAndTheBoardBreaks()
		{
			Game.Reset();
			Game.Start();
			// Activating the booster before loading means the level consumes it at start, so the
			// list is empty by x 90.
			Load(1, BoosterType.IgnoreHole);
			Go();
			RunTo(90f);
			Assert.Empty(PlayerData.Instance.ActiveBoosters);
			Collider2D l_Board = GameObject.Find("Board").GetComponent<Collider2D>();
			Assert.True(l_Board.enabled);

			// The board carries the bear over the hole, with no fall counted, then breaks, and x
			// 96 reports the normal ground height.
			Assert.Contains("bear=Running", Game.Do("run 1.5"));
			Assert.False(l_Board.enabled);
			Assert.Equal(0, EventTracker.Instance.FallsInHole);
			Assert.Equal(Constants.GROUND_HEIGHT, SectionSpawner.Instance.GetClosestGroundHeight(96f, Constants.GROUND_HEIGHT));
		}

		[Fact]
		public void MetTasksTurnGreenAndTheDenGivesVictory()
		{
			Game.Reset();
			Game.Start();
			Load(6);
			Go();
			Game.Do("run 5");
			// The task is already green five seconds into level 6; the den at x 129 gives victory.
			Assert.Equal(LevelTaskManager.Instance.Green, GameObject.Find("Tasks/Plank/State").GetComponent<UISprite>().color);
			RunTo(129f);
			Game.Do("tap");
			Assert.Contains("menu=Victory", Game.Do("run 12"));
			Assert.True(PlayerData.Instance.LastLevelResult.IsVictory);
		}

		[Fact]
		public void TheHoneyTaskTicksLouderEachSecondInItsLastThreeSecondsBeforeItFails()
		{
			Game.Reset();
			Game.Start();
			Load(6);
			// No sections past the start section: the honey ends there.
			Host.SetField(SectionSpawner.Instance, "m_SpawnDifficulty", "5");
			Go();
			AudioSource l_TicTac = GameObject.Find("MenuSound/TicTac").GetComponent<AudioSource>();
			UISprite l_State = GameObject.Find("Tasks/Plank/State").GetComponent<UISprite>();
			System.Collections.Generic.List<(float, float)> l_Ticks = new System.Collections.Generic.List<(float, float)>();

			// Each tick's time and volume are recorded and the sound is stopped, so the next tick
			// is a new play.
			RunUntil(() =>
			{
				if (l_TicTac.isPlaying)
				{
					l_Ticks.Add((Time.time, l_TicTac.volume));
					l_TicTac.Stop();
				}
				return l_State.color.Equals(LevelTaskManager.Instance.Red);
			});

			// Volumes rise 1/3, 2/3, 1 over the three ticks.
			Assert.Equal(new[] { 1f / 3f, 2f / 3f, 1f }, l_Ticks.Select(in_Tick => in_Tick.Item2));
			// A second apart, the last a second before the time runs out.
			Assert.Equal(new[] { 1f, 1f, 1f }, new[] { l_Ticks[1].Item1 - l_Ticks[0].Item1, l_Ticks[2].Item1 - l_Ticks[1].Item1, Time.time - l_Ticks[2].Item1 }.Select(in_Gap => (float)Math.Round(in_Gap, 1)));
		}

		[Fact]
		public void LoggedInTheVictoryMenuRanksTheScoreAmongTheFriendsHighscores()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 3");
			Game.Do("click OptionsButton");
			Game.Do("click FacebookButton");
			Game.Do("run 1");
			// The login finishes within a second after the Facebook button.
			Assert.True(SocialManager.IsLoggedIn);
			Play(1);
			Go();
			RunTo(89f);
			Game.Do("tap");
			Game.Do("run 20");

			Transform l_Grid = GameObject.Find("Highscores/Scroll View/Grid").transform;
			string[] l_Entries = Enumerable.Range(0, l_Grid.childCount).Select(i => l_Grid.GetChild(i)).Select(in_Entry => in_Entry.Find("Name").GetComponent<UILabel>().text + " " + in_Entry.Find("Score").GetComponent<UILabel>().text).ToArray();
			// The run's score is ranked in the friends' list, between the scores 47 and 29.
			Assert.Equal(new[] { "Tim 47", "Lena " + Score.Instance.Honey, "Mia 29" }, l_Entries);
		}

		[Fact]
		public void RestartFromTheGameOverMenuReloadsTheLevelInsteadOfTheMainMenu()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			Go();
			Game.Do("run 12");
			Assert.Contains("menu=Loading", Game.Do("click GameOverRestartButton"));
			// Restart reloads level 1 with a sleeping bear, no honey, normal time scale and the
			// game-over flag cleared.
			Assert.Contains("scene=Level_1 menu=NONE bear=Sleeping@4.0,2.5 honey=0", Game.Do("run 0.2"));
			Assert.Equal(1f, Time.timeScale);
			Assert.False(GameOver.Instance.IsGameOver);
		}

		[Fact]
		public void OnALowFrameRateTheSpawnersLimitThemselves()
		{
			Game.Reset();
			Game.Start();
			Load(4);
			Go();
			Game.Do("run 2");
			Assert.True(PerformanceManager.Instance.IsNormal);
			Assert.True(IsHillBehind(Camera.main.transform.position.x));

			// At 15 frames per second the manager turns critical with a limit factor of 10.
			Game.Do("fps 15");
			Game.Do("run 1");
			Assert.True(PerformanceManager.Instance.IsCritical);
			Assert.Equal(10f, PerformanceManager.Instance.LimitFactor);
			int l_Clouds = Spawned("Cloud1") + Spawned("Cloud2");
			Game.Do("run 6");
			// No clouds are added in the next six seconds, and no hill is drawn behind the camera.
			Assert.Equal(l_Clouds, Spawned("Cloud1") + Spawned("Cloud2"));
			Assert.False(IsHillBehind(Camera.main.transform.position.x));
		}

		[Fact]
		public void AnUnknownDifficultyIsReportedAndTheBearRunsOnWithoutSections()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			// An out-of-range difficulty is logged; only the start section remains and the bear
			// runs on at ground height.
			Host.SetField(SectionSpawner.Instance, "m_SpawnDifficulty", "5");
			System.Collections.Generic.List<string> l_Logs = MainMenuTests.Logs();
			Go();

			Assert.Contains("bear=Running@", Game.Do("run 6"));
			Assert.Contains("Only use 0, 1, 2 or 3 as section spawn difficulty!! 5  0", l_Logs);
			Assert.Equal(new[] { "StartSection" }, Sections());
			Assert.Equal(Constants.GROUND_HEIGHT, BearController.Instance.transform.position.y);
		}

		[Fact]
		public void APieceTypeMissingInTheThemeStopsItsSpawnerWithAMessage()
		{
			Game.Reset();
			Game.Start();
			Load(1);
			// Emptying the fifth piece type's prefabs makes its spawner log a message and stop,
			// while sections keep spawning.
			ThemesManager.Instance.CurrentTheme.Types[4].Prefabs = new InitialObject[0];
			System.Collections.Generic.List<string> l_Logs = MainMenuTests.Logs();
			Go();

			RunTo(45f);
			Assert.Contains(l_Logs, in_Log => in_Log.Contains("BushSpawner: Missing prefab for type Bush in theme FunkyField"));
			Assert.Contains("Easy1Section", Sections());
		}

		#endregion

		#region Helpers

		/// <summary>
		/// From the start to the main menu, then the level's scene (with the given boosters active).
		/// </summary>
		private static void Load(int in_Level, params BoosterType[] in_Boosters)
		{
			// Three seconds take the game from the loading screen to the main menu.
			Game.Do("run 3");

			// Boosters are activated before the scene loads, so the level finds them at its start.
			foreach (BoosterType l_Booster in in_Boosters)
			{
				PlayerData.Instance.ActivateBooster(l_Booster);
			}

			Play(in_Level);
		}

		private static void Play(int in_Level)
		{
			// ActiveLevel is set before loading, so the level and its results use that number.
			PlayerData.Instance.ActiveLevel = in_Level;
			SceneManager.Instance.LoadLevel(in_Level);
			// Lets the load finish so the level's objects exist.
			Game.Do("run 0.1");
		}

		/// <summary>
		/// Level 0 from its start until the given tutorial menu opens, closing the ones before.
		/// </summary>
		private static void TutorialUntil(MenuType in_Menu)
		{
			Load(0);
			Go();

			// Closes each tutorial menu through its "<menu>OkButton" until the wanted one is open;
			// this relies on each OK button being named after its MenuType.
			while (Menus.Instance.CurrentMenuType != in_Menu)
			{
				RunUntil(() => Menus.Instance.CurrentMenuType != MenuType.NONE);

				if (Menus.Instance.CurrentMenuType != in_Menu)
				{
					Game.Do("click " + Menus.Instance.CurrentMenuType + "OkButton");
				}
			}
		}

		private static string Go()
		{
			Game.Do("click GoButton");
			// Runs 0.6 s after the GO click and returns that status.
			return Game.Do("run 0.6");
		}

		private static string Status()
		{
			return DorneBex.Play.Program.Status();
		}

		private static void RunTo(float in_X)
		{
			RunUntil(() => BearController.Instance.transform.position.x >= in_X);
		}

		private static void RunUntil(Func<bool> in_Condition)
		{
			// Steps one frame at a time, at most 3600 times, then asserts so a condition never met
			// fails the test.
			for (int i = 0; i < 3600 && !in_Condition(); i++)
			{
				Host.Step(1);
			}

			Assert.True(in_Condition());
		}

		private static string Text(string in_Path)
		{
			return GameObject.Find(in_Path).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Names of the spawned sections in order of position.
		/// </summary>
		private static string[] Sections()
		{
			// Ordered by x before Distinct, so a section spawned more than once is listed once, at
			// its first position.
			return UnityEngine.Object.FindObjectsOfType<Section>().OrderBy(in_Section => in_Section.transform.position.x).Select(in_Section => in_Section.name).Distinct().ToArray();
		}

		private static Honey Honey(float in_X)
		{
			// Exact float match; pickups sit on whole or set positions, and the test fails if none
			// matches.
			return UnityEngine.Object.FindObjectsOfType<Honey>().First(in_Honey => in_Honey.transform.position.x == in_X);
		}

		private static BeeController2 FlyingBeeAhead(float in_Distance)
		{
			float l_X = BearController.Instance.transform.position.x;
			// A flying bee low enough to be in the bear's path, ahead of it and within the
			// distance, or null.
			return UnityEngine.Object.FindObjectsOfType<BeeController2>().FirstOrDefault(in_Bee => in_Bee.CurrentState == BeeController2.CharacterState.Flying && in_Bee.transform.position.y < 5f && in_Bee.transform.position.x - l_X <= in_Distance && in_Bee.transform.position.x > l_X);
		}

		/// <summary>
		/// Whether a background hill is drawn at that x.
		/// </summary>
		private static bool IsHillBehind(float in_X)
		{
			// Only hills out of the pool whose bounds span x count.
			return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Any(in_Renderer => in_Renderer.name.Contains("Hill") && !in_Renderer.GetComponent<ReturnToPool>().IsInPool && in_Renderer.bounds.min.x <= in_X && in_Renderer.bounds.max.x >= in_X);
		}

		private static int Spawned(string in_Name)
		{
			// Counts pooled objects by exact name; summing Cloud1 and Cloud2 before and after
			// shows whether clouds were spawned.
			return UnityEngine.Object.FindObjectsOfType<ReturnToPool>().Count(in_Object => in_Object.name == in_Name);
		}

		#endregion
	}
}
