/*
 * Builds every level scene in code and registers one builder per configured level with the host. A
 * build first destroys the previous level's prefab objects and empties g_Prefabs. It then makes
 * this level's prefab objects (pickups, enemies, hole, theme pieces, scenery, sections) and after
 * them the managers, the level root with its start section, the bear, the mad bees, the spawners
 * and the UI. g_Prefabs is the state all these steps share: later steps look prefabs up by name,
 * so a lookup fails with KeyNotFoundException if its builder has not run yet, which fixes the
 * order of calls in Build. Components are wired by passing Set a field name and a value, so those
 * strings must match the components' own field names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DorneBex.Play
{
	public static partial class Scenes
	{
		#region Levels

		/// <summary>
		/// Registers one level scene per level of the level configuration, in level order, under the
		/// level's scene name.
		/// </summary>
		private static void RegisterLevels()
		{
			// The level list is read at registration time, so its count fixes how many level
			// scenes exist; an empty list registers none.
			List<Level> l_Levels = LevelConfiguration.Instance.Levels;

			for (int i = 0; i < l_Levels.Count; i++)
			{
				// The lambda captures this per-iteration copy. If it captured i itself, every
				// builder would see i's final value, Count, once the loop had ended.
				int l_Index = i;
				// Only the builder is registered here; LevelScene.Build runs when the host invokes
				// it for this scene name.
				Host.RegisterScene(l_Levels[i].SceneName, () => LevelScene.Build(l_Index));
			}
		}

		#endregion

		/// <summary>
		/// The level scene: the bear with its camera, the section spawner and its sections, the pooled
		/// prefabs of the level's theme, the HUD and the menus. Scene data only.
		/// </summary>
		private static class LevelScene
		{
			#region Fields

			/// <summary>
			/// Layer numbers given to the bear, the bee prefab, the mushroom prefab and both dens;
			/// any code that compares layers must use the same values.
			/// </summary>
			private const int PLAYER_LAYER = 8;
			private const int BEE_LAYER = 9;
			private const int MUSHROOM_LAYER = 10;
			private const int DEN_LAYER = 11;

			/// <summary>
			/// Every section is SECTION_HEIGHT tall; the start section and most regular sections
			/// are SECTION_WIDTH wide, Hard1Section is 40 + 30 = 70, and tutorial sections are 30
			/// wide.
			/// </summary>
			private const float SECTION_WIDTH = 40f;
			private const float TUTORIAL_WIDTH = 30f;
			private const float SECTION_HEIGHT = 20f;

			/// <summary>
			/// The bear starts at x 4 and its camera child sits 8 to the right, so the camera
			/// starts at world x 12, the same x that BuildSpawners gives the spawners root.
			/// </summary>
			private const float BEAR_X = 4f;
			private const float CAMERA_X = 8f;
			private const float CAMERA_Y = 3f;

			/// <summary>Height of honey, bees and pickups on the running line.</summary>
			private const float RUN_Y = 3.3f;

			/// <summary>Height of pickups on a platform of row 3 (its top is 4.5).</summary>
			private const float PLATFORM_Y = 5.3f;

			/// <summary>
			/// The section spawner's difficulty string per level (0 easy, 1 medium, 2 hard, 3 goal);
			/// levels past the table take the last one. Each holds the medium sections (one hole and
			/// one mushroom each) its level's tasks need: two for level 7, three for level 8; and each
			/// from HOLE_BOOSTER_LEVEL on at least one, for the ignore-hole booster offered there.
			/// </summary>
			private static readonly string[] g_Difficulties = { "003", "0103", "0203", "0223", "0213", "0123", "0013", "011203", "0111223", "011223" };

			/// <summary>The piece types a TypeIndex of the platforms and spawners points at.</summary>
			private static readonly string[] g_TypeNames = { "PlattformLeft", "PlattformMiddle", "PlattformRight", "Decoration", "Bush" };

			/// <summary>
			/// Indices into g_TypeNames and into the theme's Types array built in BuildManagers;
			/// both lists must keep this order (left, middle, right, decoration, bush).
			/// </summary>
			private const int LEFT = 0;
			private const int MIDDLE = 1;
			private const int RIGHT = 2;
			private const int DECORATION = 3;
			private const int BUSH = 4;

			/// <summary>The prefabs of the level scene built last.</summary>
			private static Dictionary<string, GameObject> g_Prefabs = new Dictionary<string, GameObject>();

			#endregion

			#region Theme Data

			/// <summary>
			/// Look of a theme: decoration names, tints and the decoration settings of its platforms.
			/// </summary>
			private class ThemeLook
			{
				/// <summary>
				/// Decoration names become both prefab names (BuildPlattforms) and the theme's
				/// decoration type entries (BuildManagers), so the two always agree.
				/// </summary>
				public string[] Decorations;
				/// <summary>
				/// Applied to platform pieces and the bush, but not to decorations, hills or
				/// clouds.
				/// </summary>
				public Color Tint;
				/// <summary>
				/// Handed to each hill's ColorRandomizer as its list of colours.
				/// </summary>
				public Color[] HillColors;
				/// <summary>
				/// Copied into the theme's PlattformDecoration settings.
				/// </summary>
				public int UpperDensity;
				public int LowerDensity;
			}

			/// <summary>
			/// The look of the given theme.
			/// </summary>
			private static ThemeLook Look(ThemeType in_Theme)
			{
				// Three themes have their own look; any other theme value falls to the default
				// branch. A new object is returned on each call, so callers never share arrays.
				switch (in_Theme)
				{
					case ThemeType.FreakyForest:
						return new ThemeLook { Decorations = new[] { "Fern", "Toadstool" }, Tint = new Color(0.3f, 0.5f, 0.3f), HillColors = new[] { new Color(0.2f, 0.4f, 0.2f), new Color(0.3f, 0.3f, 0.2f) }, UpperDensity = 4, LowerDensity = 3 };
					case ThemeType.MadMountains:
						return new ThemeLook { Decorations = new[] { "Stone", "Edelweiss" }, Tint = new Color(0.6f, 0.6f, 0.6f), HillColors = new[] { new Color(0.5f, 0.5f, 0.55f), new Color(0.7f, 0.7f, 0.75f) }, UpperDensity = 2, LowerDensity = 2 };
					case ThemeType.WinterlyValley:
						return new ThemeLook { Decorations = new[] { "Snowdrop", "Icicle" }, Tint = new Color(0.9f, 0.95f, 1f), HillColors = new[] { new Color(0.9f, 0.9f, 1f), new Color(0.8f, 0.85f, 0.95f) }, UpperDensity = 3, LowerDensity = 2 };
					default:
						return new ThemeLook { Decorations = new[] { "Flower", "Grass" }, Tint = new Color(0.5f, 0.8f, 0.3f), HillColors = new[] { new Color(0.4f, 0.7f, 0.3f), new Color(0.6f, 0.8f, 0.3f) }, UpperDensity = 3, LowerDensity = 3 };
				}
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// Builds the scene of the level with the given index.
			/// </summary>
			public static void Build(int in_Index)
			{
				// The index is passed through unchanged, so level 0 is the configuration's first
				// level.
				Level l_Level = LevelConfiguration.Instance.GetLevel(in_Index);
				ThemeLook l_Look = Look(l_Level.Theme);

				// The last level's prefabs go with its scene, as the engine unloads the assets no scene uses.
				foreach (GameObject l_Prefab in g_Prefabs.Values)
				{
					// DestroyImmediate removes the old objects now rather than at the end of the
					// frame, so they never exist next to the new prefabs of the same names built
					// below.
					UnityEngine.Object.DestroyImmediate(l_Prefab);
				}

				// Emptied so that no lookup below can reach a destroyed object; Prefab refills the
				// dictionary entry by entry.
				g_Prefabs.Clear();
				// Pickups come first: the bear's hat and the sections look up prefabs made here.
				BuildPickups();
				BuildEnemies();
				// The hole is built before the sections because Medium1Section spawns
				// "GroundHole".
				BuildHole();
				// Theme pieces and the platform prefabs must exist before the sections' platform
				// spawners and before BuildManagers reads "Left", "Middle1", "Middle2", "Right"
				// and the decorations.
				BuildPlattforms(l_Level.Theme, l_Look);
				// Scenery supplies "Bush" for BuildManagers and the hills and clouds that
				// BuildSpawners looks up.
				BuildScenery(l_Level.Theme, l_Look);
				// Tutorial sections are made only for level 0; other levels have no
				// "Tutorial...Section" prefabs at all.
				BuildSections(in_Index == 0);

				GameObject l_Managers = Root("Level Managers");
				// Runs after every prefab builder because Initial and Types look up prefabs by
				// name.
				BuildManagers(l_Managers, l_Level.Theme, l_Look);

				GameObject l_LevelRoot = Root("_Level");
				// The tag is set on the parent that holds both the start section and, through the
				// spawner's m_Parent, every section spawned later.
				GameObject l_Sections = Scenes.Child(l_LevelRoot, "Sections");
				l_Sections.tag = "Sections";
				// The start section is a scene object rather than a prefab; it becomes the
				// spawner's m_LastSpawn.
				GameObject l_StartSection = BuildStartSection(l_Sections);

				BuildBear();
				BuildMadBees();
				// The difficulty index is clamped to the last entry, so level 12 gives
				// Math.Min(12, 9) = 9, "011223". Sections("Tutorial") finds prefabs only because
				// BuildSections made them earlier in this same call for level 0.
				BuildSpawners(l_Sections, l_StartSection, in_Index == 0 ? Sections("Tutorial") : new GameObject[0], g_Difficulties[Math.Min(in_Index, g_Difficulties.Length - 1)]);
				BuildUI(in_Index == 0);

				// Called last, once every object and reference of the scene is in place.
				Activate();
			}

			#endregion

			#region Managers

			/// <summary>
			/// The level's managers: themes, pool, game over, event tracker, tasks, performance and
			/// the player's sounds.
			/// </summary>
			private static void BuildManagers(GameObject in_Managers, ThemeType in_Theme, ThemeLook in_Look)
			{
				// A single theme is registered, the one of the level being built, so ThemesManager
				// only ever holds this level's pieces.
				ThemesManager l_Themes = in_Managers.AddComponent<ThemesManager>();
				ThemesManager.Theme l_Theme = new ThemesManager.Theme();
				l_Theme.Type = in_Theme;
				// One entry per type in LEFT..BUSH order; the middle type has two variants, and
				// the decoration entry holds as many prefabs as the look names.
				l_Theme.Types = new[]
				{
					Types("Left"), Types("Middle1", "Middle2"), Types("Right"), Types(in_Look.Decorations), Types("Bush"),
				};
				l_Theme.PlattformDecoration.UpperDensitiy = in_Look.UpperDensity;
				l_Theme.PlattformDecoration.LowerDensitiy = in_Look.LowerDensity;
				// The type names are handed over with the theme so the indices in g_TypeNames line
				// up with the Types array.
				Set(l_Themes, "m_TypeNames", g_TypeNames);
				Set(l_Themes, "m_Themes", new[] { l_Theme });

				GameObject l_Pool = Scenes.Child(in_Managers, "ObjectPool");
				ObjectPool l_ObjectPool = l_Pool.AddComponent<ObjectPool>();
				l_Pool.AddComponent<ObjectPoolRecorder>();
				Set(l_ObjectPool, "m_InitThemePrefabs", true);
				// Pool counts per prefab, such as 12 honey and 4 bees; all five prefabs must
				// already be in g_Prefabs.
				Set(l_ObjectPool, "m_InitialPrefabs", new[]
				{
					Initial("Honey", 12), Initial("Hive", 2), Initial("Bee", 4), Initial("Warning", 1), Initial("HoneyBurst", 4),
				});

				in_Managers.AddComponent<GameOver>();
				in_Managers.AddComponent<EventTracker>();
				in_Managers.AddComponent<LevelTaskManager>();
				in_Managers.AddComponent<PerformanceManager>();

				GameObject l_Sound = Scenes.Child(in_Managers, "PlayerSound");
				PlayerSound l_PlayerSound = l_Sound.AddComponent<PlayerSound>();
				// Each name yields a child of that name with an AudioSource, assigned to the field
				// "m_" + name, so "Music" fills m_Music.
				foreach (string l_Source in new[] { "Music", "Ouch", "GameOver", "Collect", "CollectHive", "PickUpHat", "MushroomJump", "Jump", "BeeJump", "Landing", "Smoker", "BreakingPot", "RockFall", "FlyingHat", "Victory", "HornetHit", "Magnet", "BreakingPlank" })
				{
					Set(l_PlayerSound, "m_" + l_Source, Scenes.Child(l_Sound, l_Source).AddComponent<AudioSource>());
				}
			}

			/// <summary>
			/// Each theme prefab is given a pool count of 4, so Types("Middle1", "Middle2") yields
			/// two entries of 4 each.
			/// </summary>
			private static ThemesManager.TypePrefabs Types(params string[] in_Names)
			{
				ThemesManager.TypePrefabs l_Types = new ThemesManager.TypePrefabs();
				l_Types.Prefabs = Array.ConvertAll(in_Names, in_Name => Initial(in_Name, 4));
				return l_Types;
			}

			private static InitialObject Initial(string in_Prefab, int in_Count)
			{
				// The dictionary indexer throws KeyNotFoundException for a name not yet built,
				// which is why Build orders its steps as it does.
				return new InitialObject { Prefab = g_Prefabs[in_Prefab], Count = in_Count };
			}

			#endregion

			#region Bear

			/// <summary>
			/// The bear: logical body with its collider, ground checks, FX and magnet, the camera
			/// following it, and its display (detached on Awake) with the beekeeper hat.
			/// </summary>
			private static void BuildBear()
			{
				// Lives at scene root, apart from the level root, with its camera inside it.
				GameObject l_Bear = Root("Bear");
				l_Bear.tag = "Player";
				l_Bear.layer = PLAYER_LAYER;
				l_Bear.transform.position = new Vector3(BEAR_X, Constants.GROUND_HEIGHT, 0f);
				// A 1.5-tall box offset up by 0.75 spans y 0..1.5 above the bear's origin, so the
				// collider's bottom is at the feet, on the ground height.
				Box(l_Bear, 1.2f, 1.5f, 0f, 0.75f);
				// Only the component is added; none of its settings are changed here.
				l_Bear.AddComponent<Rigidbody2D>();

				// The display is a child at the origin; the summary above says it is detached on
				// Awake, so its references must be set before that.
				GameObject l_Display = Part(l_Bear, "BearDisplay", 0f, 0f);
				Animator l_Animator = l_Display.AddComponent<Animator>();
				// Pivot (0.5, 0) puts the body's bottom centre at the display origin, matching the
				// collider's bottom.
				Sprite(Part(l_Display, "Body", 0f, 0f), 1.5f, 1.5f, 0.5f, 0f);
				GameObject l_Hat = Part(l_Display, "Hat", 0f, 1.4f);
				// The hat starts hidden; only its renderer is disabled, so the object and its
				// BeekeeperHat stay active.
				Sprite(l_Hat, 1f, 0.6f).enabled = false;
				Clip(l_Hat, "Hat@Wobble", 0.5f);
				Set(l_Hat.AddComponent<BeekeeperHat>(), "m_FlyingHatPrefab", g_Prefabs["FlyingHat"]);

				BearController l_Controller = l_Bear.AddComponent<BearController>();
				Set(l_Controller, "m_BearDisplay", l_Display.transform);
				Set(l_Controller, "m_JumpPower", 16f);
				Set(l_Controller, "m_BeeJumpForce", 20f);
				Set(l_Controller, "m_MushroomJumpForce", 26f);
				Set(l_Controller, "m_Gravity", 16f);
				// Both checks sit at foot height at x ±0.5, just inside the collider's half-width
				// of 0.6.
				Set(l_Controller, "m_LeftGroundCheck", Part(l_Bear, "LeftGroundCheck", -0.5f, 0f).transform);
				Set(l_Controller, "m_RightGroundCheck", Part(l_Bear, "RightGroundCheck", 0.5f, 0f).transform);
				Set(l_Controller, "m_AnimationController", l_Animator);

				BearFXController l_FX = l_Bear.AddComponent<BearFXController>();
				Set(l_FX, "m_WalkFX", Particles(l_Bear, "WalkFX"));
				Set(l_FX, "m_LandFX", Particles(l_Bear, "LandFX"));
				Set(l_FX, "m_JumpFX", Particles(l_Bear, "JumpFX"));
				Set(l_FX, "m_JumpTrail", Part(l_Bear, "JumpTrail", 0f, 0.7f).AddComponent<TrailRenderer>());
				Set(l_FX, "m_DopedParticles", Particles(l_Bear, "DopedFX"));
				Set(l_FX, "m_BeeSmokerFX", Particles(l_Bear, "SmokerFX"));
				// The smoke sprite starts hidden; the FX controller receives the renderer so it
				// can show it.
				SpriteRenderer l_Smoke = Sprite(Part(l_Bear, "SmokerSprite", 0f, 1f), 1f, 1f);
				l_Smoke.enabled = false;
				Set(l_FX, "m_BeeSmokerSprite", l_Smoke);
				Set(l_FX, "m_BearSpiteParent", l_Display.transform);

				Set(l_Bear.AddComponent<MagnetController>(), "m_Duration", 3f);

				// A child of the bear, so the camera follows it without further code.
				GameObject l_Camera = Scenes.Child(l_Bear, "Main Camera");
				// z -10 puts the camera in front of the 2D scene at z 0 and of the scenery spawned
				// at z 10 and 20.
				l_Camera.transform.localPosition = new Vector3(CAMERA_X, CAMERA_Y, -10f);
				l_Camera.tag = "MainCamera";
				Camera l_MainCamera = l_Camera.AddComponent<Camera>();
				l_MainCamera.orthographic = true;
				// Orthographic size 7 shows 14 world units of height.
				l_MainCamera.orthographicSize = 7f;
			}

			/// <summary>
			/// The five slots the stinging bees gather in behind the bear.
			/// </summary>
			private static void BuildMadBees()
			{
				GameObject l_MadBees = Root("MadBees");
				MadBeeController l_Controller = l_MadBees.AddComponent<MadBeeController>();
				GameObject l_Slots = Scenes.Child(l_MadBees, "Slots");
				// Five slots, matching the count in the summary.
				Transform[] l_BeeSlots = new Transform[5];

				for (int i = 0; i < l_BeeSlots.Length; i++)
				{
					// Slots step 0.9 to the right and alternate between height 0 and 0.6: slot 0
					// at (0, 0), slot 1 at (0.9, 0.6), slot 4 at (3.6, 0).
					l_BeeSlots[i] = Part(l_Slots, "Slot " + i, i * 0.9f, (i % 2) * 0.6f).transform;
				}

				Set(l_Controller, "m_BeeSlots", l_BeeSlots);
			}

			#endregion

			#region Spawners

			/// <summary>
			/// The start section with the start den, in which the bear sleeps until GO.
			/// </summary>
			private static GameObject BuildStartSection(GameObject in_Sections)
			{
				GameObject l_Section = Scenes.Child(in_Sections, "StartSection");
				Section l_Component = l_Section.AddComponent<Section>();
				// Same size as a regular section, so the spawner can place the next section after
				// it the same way.
				Set(l_Component, "m_Size", new Vector2(SECTION_WIDTH, SECTION_HEIGHT));
				// Marked for the pool like the section prefabs, even though it is a scene object.
				Pooled(l_Section, ReturnType.Section);

				// The den's origin is at (3, 2) in the section.
				GameObject l_Den = Part(l_Section, "Start Den", 3f, 2f);
				l_Den.layer = DEN_LAYER;
				// Pivot (0.5, 0) stands the 4x3 den picture on the den's origin.
				Sprite(l_Den, 4f, 3f, 0.5f, 0f);
				// The box spans x -2..8 and y 0..4 around the den, that is x 1..11 and y 2..6 in
				// the section.
				Box(l_Den, 10f, 4f, 0f, 2f);

				// Five honey at x 14, 16, 18, 20 and 22 on the running line.
				Honey(l_Section, 14f, RUN_Y, 5, 2f);
				// A three-unit platform at x 22 on row 3, with one honey on top of it at x 24.
				Plattform(l_Section, 22f, 3, 3);
				Spawner(l_Section, "Honey", 24f, PLATFORM_Y);
				Spawner(l_Section, "Hive", 32f, RUN_Y);
				Bush(l_Section, 36f);
				return l_Section;
			}

			/// <summary>
			/// The spawners moving with the camera: the sections (by the level's difficulty string) and
			/// the scenery behind them, which stays in the level where it is spawned.
			/// </summary>
			private static void BuildSpawners(GameObject in_Sections, GameObject in_StartSection, GameObject[] in_Tutorial, string in_Difficulty)
			{
				GameObject l_Spawners = Root("Spawners");
				// Starts at world x 4 + 8 = 12, the camera's starting x.
				l_Spawners.transform.position = new Vector3(BEAR_X + CAMERA_X, 0f, 0f);
				l_Spawners.AddComponent<MoveWithCamera>();

				SectionSpawner l_SectionSpawner = Scenes.Child(l_Spawners, "SectionSpawner").AddComponent<SectionSpawner>();
				Set(l_SectionSpawner, "m_Parent", in_Sections.transform);
				// The start section counts as the last spawned section, so the first new section
				// is placed after it.
				Set(l_SectionSpawner, "m_LastSpawn", in_StartSection.transform);
				Set(l_SectionSpawner, "m_SpawnDifficulty", in_Difficulty);
				Set(l_SectionSpawner, "m_TutorialSections", in_Tutorial);
				Set(l_SectionSpawner, "m_EasySections", Sections("Easy"));
				Set(l_SectionSpawner, "m_MediumSections", Sections("Medium"));
				Set(l_SectionSpawner, "m_HardSections", Sections("Hard"));
				Set(l_SectionSpawner, "m_GoalSections", Sections("Goal"));
				// An empty array, so no special sections can be picked.
				Set(l_SectionSpawner, "m_SpecialSections", new GameObject[0]);

				// The scenery parent is a sibling of Sections under the level root, so hills and
				// clouds stay where they were spawned while the spawners move on.
				Transform l_Scenery = Scenes.Child(in_Sections.transform.parent.gameObject, "Scenery").transform;
				GameObject l_Hills = Scenes.Child(l_Spawners, "Hills");
				// z 10 puts hills behind the level; clouds at z 20 go further back, and y 11 lifts
				// them above the running line.
				l_Hills.transform.localPosition = new Vector3(0f, 0f, 10f);
				SeamlessSpawner l_HillSpawner = l_Hills.AddComponent<SeamlessSpawner>();
				Set(l_HillSpawner, "m_Parent", l_Scenery);
				// Both lookups need BuildScenery to have run.
				Set(l_HillSpawner, "m_SpawnObjects", new[] { g_Prefabs["Hill1"], g_Prefabs["Hill2"] });
				Set(l_HillSpawner, "m_OverrideLayer", true);
				Set(l_HillSpawner, "m_Order", -10);
				Set(l_HillSpawner, "m_LimitOnLowPerformance", true);

				GameObject l_Clouds = Scenes.Child(l_Spawners, "Clouds");
				l_Clouds.transform.localPosition = new Vector3(0f, 11f, 20f);
				RandomGabSpawner l_CloudSpawner = l_Clouds.AddComponent<RandomGabSpawner>();
				Set(l_CloudSpawner, "m_Parent", l_Scenery);
				Set(l_CloudSpawner, "m_SpawnObjects", new[] { g_Prefabs["Cloud1"], g_Prefabs["Cloud2"] });
				// Clouds are spaced by a random gap between 4 and 12.
				Set(l_CloudSpawner, "m_MinDistance", 4f);
				Set(l_CloudSpawner, "m_MaxDistance", 12f);
				Set(l_CloudSpawner, "m_SpawnInGoal", false);
				Set(l_CloudSpawner, "m_DisableOnLowPerformance", true);
			}

			/// <summary>
			/// The section prefabs whose names start with the given kind, in name order.
			/// </summary>
			private static GameObject[] Sections(string in_Kind)
			{
				// Matches on dictionary keys, which keep their short names even where a theme
				// prefix has been added to the object's name.
				List<GameObject> l_Sections = new List<GameObject>();

				foreach (KeyValuePair<string, GameObject> l_Entry in g_Prefabs)
				{
					// Both tests must pass, so "HighscoreEntry" and the theme pieces never match.
					if (l_Entry.Key.StartsWith(in_Kind) && l_Entry.Key.EndsWith("Section"))
					{
						l_Sections.Add(l_Entry.Value);
					}
				}

				// Ordinal comparison keeps single-digit numbering in order ("Easy1Section" before
				// "Easy2Section"), but "Easy10Section" would sort before "Easy2Section".
				l_Sections.Sort((in_A, in_B) => string.CompareOrdinal(in_A.name, in_B.name));
				return l_Sections.ToArray();
			}

			#endregion

			#region Sections

			/// <summary>
			/// The section prefabs: easy (honey, platforms, a bee), medium (a hole, a mushroom, random
			/// pickups), hard (bees; the second with a smoker and a magnet), the goal with the den, and
			/// the tutorial sections.
			/// </summary>
			private static void BuildSections(bool in_IsTutorial)
			{
				// Positions here are local x within the section. Easy1: honey at 4, 6, 8, 10; a
				// platform at 16 with honey at 17, 19, 21 on top; a hive at 28; a bee up at y 7; a
				// bush at 38.
				GameObject l_Easy1 = Section("Easy1Section", SECTION_WIDTH);
				Honey(l_Easy1, 4f, RUN_Y, 4, 2f);
				Plattform(l_Easy1, 16f, 3, 3);
				Honey(l_Easy1, 17f, PLATFORM_Y, 3, 2f);
				Spawner(l_Easy1, "Hive", 28f, RUN_Y);
				Spawner(l_Easy1, "Bee", 34f, 7f);
				Bush(l_Easy1, 38f);

				GameObject l_Easy2 = Section("Easy2Section", SECTION_WIDTH);
				// One random pickup: honey at 60 percent or a magnet at 40 percent, the magnet
				// raised by 0.5.
				Chance(l_Easy2, 4f, RUN_Y, false, ("Honey", 60, 0f), ("Magnet", 40, 0.5f));
				Honey(l_Easy2, 10f, RUN_Y, 3, 2f);
				Spawner(l_Easy2, "Bee", 22f, RUN_Y);
				Plattform(l_Easy2, 26f, 3, 2);
				Honey(l_Easy2, 27f, PLATFORM_Y, 2, 2f);
				Spawner(l_Easy2, "Hive", 36f, RUN_Y);

				GameObject l_Medium = Section("Medium1Section", SECTION_WIDTH);
				Honey(l_Medium, 4f, RUN_Y, 3, 2f);
				// Hole and mushroom make this the medium section holding one of each.
				Spawner(l_Medium, "GroundHole", 14f, 0f);
				Honey(l_Medium, 16f, 6f, 3, 1.5f);
				// Picks one of smoker, hat or hive with probabilities 30, 30 and 40.
				MinHeight(l_Medium, 24f, RUN_Y, ("BeeSmoker", 30, 0f), ("BeekeeperHat", 30, 0.5f), ("Hive", 40, 0f));
				// The mushroom stands on the ground, and the honey at y 9 after it sits high above
				// the running line.
				Spawner(l_Medium, "Mushroom", 30f, Constants.GROUND_HEIGHT);
				Honey(l_Medium, 31f, 9f, 2, 1.5f);

				// 70 wide, so its last honey at x 65 and 67 still lie inside it.
				GameObject l_Hard = Section("Hard1Section", SECTION_WIDTH + 30f);
				Spawner(l_Hard, "Bee", 6f, RUN_Y);
				Honey(l_Hard, 11f, RUN_Y, 2, 2f);
				Plattform(l_Hard, 18f, 3, 2);
				Spawner(l_Hard, "Hive", 20f, PLATFORM_Y);
				Spawner(l_Hard, "Bee", 34f, RUN_Y);
				Honey(l_Hard, 44f, RUN_Y, 4, 2f);
				Spawner(l_Hard, "Bee", 62f, RUN_Y);
				Honey(l_Hard, 65f, RUN_Y, 2, 2f);

				GameObject l_Smoke = Section("Hard2Section", SECTION_WIDTH);
				Spawner(l_Smoke, "Bee", 8f, RUN_Y);
				Spawner(l_Smoke, "Magnet", 13f, RUN_Y);
				Honey(l_Smoke, 16f, 6.5f, 2, 1.5f);
				Plattform(l_Smoke, 20f, 3, 2);
				Spawner(l_Smoke, "Hive", 22f, PLATFORM_Y);
				Spawner(l_Smoke, "Bee", 28f, RUN_Y);
				Spawner(l_Smoke, "BeeSmoker", 36f, RUN_Y);

				// The goal section holds no spawners after its honey; it ends with the den.
				GameObject l_Goal = Section("GoalSection", SECTION_WIDTH);
				Honey(l_Goal, 4f, RUN_Y, 4, 2f);
				GameObject l_Den = Part(l_Goal, "Den", 20f, 2f);
				l_Den.layer = DEN_LAYER;
				Sprite(l_Den, 6f, 5f, 0f, 0f);
				// The box spans x 0..8 and y 0..6 from the den, that is x 20..28 and y 2..8 in the
				// section.
				Box(l_Den, 8f, 6f, 4f, 3f);
				l_Den.AddComponent<BearsDen>();

				if (in_IsTutorial)
				{
					BuildTutorialSections();
				}
			}

			/// <summary>
			/// The tutorial sections of level 0: each holds spawning at its trigger until the bear
			/// reaches it; the last has no trigger and lets spawning go on at once.
			/// </summary>
			private static void BuildTutorialSections()
			{
				GameObject l_Jump = Section("Tutorial1Section", TUTORIAL_WIDTH, true);
				// Each tutorial trigger sits at x 4, well before the spawners it holds back.
				TutorialTrigger l_JumpTrigger = Trigger(l_Jump, MenuType.JumpTutorial, 4f);
				Plattform(l_Jump, 12f, 3, 3);
				// The honey spawner holds until the jump trigger has been reached.
				Set(Spawner(l_Jump, "Honey", 15f, PLATFORM_Y), "m_TutorialTrigger", l_JumpTrigger);

				GameObject l_Honey = Section("Tutorial2Section", TUTORIAL_WIDTH, true);
				TutorialTrigger l_HoneyTrigger = Trigger(l_Honey, MenuType.HoneyTutorial, 4f);
				// Four spawners at x 12, 14, 16 and 18, all tied to the honey trigger.
				for (int i = 0; i < 4; i++)
				{
					LastIsSpecialPrefabSpawner l_Spawner = Part(l_Honey, "HoneySpawner " + i, 12f + i * 2f, RUN_Y).AddComponent<LastIsSpecialPrefabSpawner>();
					// A regular honey prefab plus a hive as the special prefab.
					Set(l_Spawner, "m_Prefab", g_Prefabs["Honey"]);
					Set(l_Spawner, "m_SpecialPrefab", g_Prefabs["Hive"]);
					Set(l_Spawner, "m_TutorialTrigger", l_HoneyTrigger);
					Set(l_Spawner, "m_Parent", l_Honey.transform);
				}

				GameObject l_Bee = Section("Tutorial3Section", TUTORIAL_WIDTH, true);
				TutorialTrigger l_BeeTrigger = Trigger(l_Bee, MenuType.BeeTutorial, 4f);
				// The bee waits for the bee trigger; the BeeHitSpawner high at (19, 8.5) has no
				// trigger.
				Set(Spawner(l_Bee, "Bee", 16f, 3.5f), "m_TutorialTrigger", l_BeeTrigger);
				BeeHitSpawner l_BeeHitSpawner = Part(l_Bee, "BeeHitSpawner", 19f, 8.5f).AddComponent<BeeHitSpawner>();
				Set(l_BeeHitSpawner, "m_Prefab", g_Prefabs["Bee"]);
				Set(l_BeeHitSpawner, "m_Parent", l_Bee.transform);

				GameObject l_Mushroom = Section("Tutorial4Section", TUTORIAL_WIDTH, true);
				TutorialTrigger l_MushroomTrigger = Trigger(l_Mushroom, MenuType.MushroomTutorial, 4f);
				Set(Spawner(l_Mushroom, "Mushroom", 16f, Constants.GROUND_HEIGHT), "m_TutorialTrigger", l_MushroomTrigger);
				// Three honey high up at y 11, reachable from the mushroom at x 16.
				Honey(l_Mushroom, 18f, 11f, 3, 1.5f);

				// No trigger here, so nothing in this section holds spawning back.
				GameObject l_Free = Section("Tutorial5Section", TUTORIAL_WIDTH, true);
				Honey(l_Free, 6f, RUN_Y, 6, 2f);
				Bush(l_Free, 24f);
			}

			private static GameObject Section(string in_Name, float in_Width, bool in_IsTutorial = false)
			{
				GameObject l_Section = Prefab(in_Name);
				// The conditional expression compiles only because TutorialSection converts to
				// Section, so both branches yield a Section.
				Section l_Component = in_IsTutorial ? l_Section.AddComponent<TutorialSection>() : l_Section.AddComponent<Section>();
				Set(l_Component, "m_Size", new Vector2(in_Width, SECTION_HEIGHT));
				// Section prefabs return to the pool as ReturnType.Section, unlike the Sprite type
				// used for pickups and scenery.
				Pooled(l_Section, ReturnType.Section);
				return l_Section;
			}

			/// <summary>
			/// A tutorial trigger across the whole height of the section at x.
			/// </summary>
			private static TutorialTrigger Trigger(GameObject in_Section, MenuType in_Menu, float in_X)
			{
				GameObject l_Trigger = Part(in_Section, "TutorialTrigger", in_X, 0f);
				// A 1-wide box offset by (0.5, 10) spans x in_X..in_X+1 and the full height 0..20,
				// so the bear cannot pass it at any height.
				Box(l_Trigger, 1f, SECTION_HEIGHT, 0.5f, SECTION_HEIGHT * 0.5f);
				TutorialTrigger l_Component = l_Trigger.AddComponent<TutorialTrigger>();
				Set(l_Component, "m_MenuType", in_Menu);
				return l_Component;
			}

			private static PrefabSpawner Spawner(GameObject in_Section, string in_Prefab, float in_X, float in_Y)
			{
				// The object is named after the prefab, for example "HoneySpawner", and looks the
				// prefab up by that name.
				PrefabSpawner l_Spawner = Part(in_Section, in_Prefab + "Spawner", in_X, in_Y).AddComponent<PrefabSpawner>();
				Set(l_Spawner, "m_Prefab", g_Prefabs[in_Prefab]);
				// Spawned objects go under the section itself.
				Set(l_Spawner, "m_Parent", in_Section.transform);
				return l_Spawner;
			}

			/// <summary>
			/// A row of honey spawners.
			/// </summary>
			private static void Honey(GameObject in_Section, float in_X, float in_Y, int in_Count, float in_Step)
			{
				// Spawners are placed at in_X + i * in_Step, so (4, RUN_Y, 4, 2) gives x 4, 6, 8,
				// 10; a count of 0 adds none.
				for (int i = 0; i < in_Count; i++)
				{
					Spawner(in_Section, "Honey", in_X + i * in_Step, in_Y);
				}
			}

			private static void Plattform(GameObject in_Section, float in_X, float in_Row, int in_Units)
			{
				// The row value is used directly as the local y of the spawner.
				PlattformSpawner l_Spawner = Part(in_Section, "PlattformSpawner", in_X, in_Row).AddComponent<PlattformSpawner>();
				// m_Prefab is the platform built from pieces; m_Prefabs holds the pregenerated
				// lengths 1 to 4 in order.
				Set(l_Spawner, "m_Prefab", g_Prefabs["Plattform"]);
				Set(l_Spawner, "m_Prefabs", new[] { g_Prefabs["Plattform1"], g_Prefabs["Plattform2"], g_Prefabs["Plattform3"], g_Prefabs["Plattform4"] });
				Set(l_Spawner, "m_Units", in_Units);
				Set(l_Spawner, "m_Parent", in_Section.transform);
			}

			private static void Bush(GameObject in_Section, float in_X)
			{
				SimpleSpawner l_Spawner = Part(in_Section, "BushSpawner", in_X, Constants.GROUND_HEIGHT).AddComponent<SimpleSpawner>();
				// TypeIndex(BUSH) picks the fifth type name, "Bush", instead of a prefab
				// reference.
				Set(l_Spawner, "m_TypeIndex", new TypeIndex(BUSH));
				Set(l_Spawner, "m_Parent", in_Section.transform);
			}

			private static void Chance(GameObject in_Section, float in_X, float in_Y, bool in_IsReverse, params (string, int, float)[] in_Spawns)
			{
				// The tuples are (prefab name, probability in percent, height offset);
				// in_IsReverse is passed through unchanged.
				RandomSpawner l_Spawner = Part(in_Section, "RandomSpawner", in_X, in_Y).AddComponent<RandomSpawner>();
				Set(l_Spawner, "m_Spawns", RandomSpawns(in_Spawns));
				Set(l_Spawner, "m_IsReverse", in_IsReverse);
				Set(l_Spawner, "m_Parent", in_Section.transform);
			}

			private static void MinHeight(GameObject in_Section, float in_X, float in_Y, params (string, int, float)[] in_Spawns)
			{
				RandomMinHeightSpawner l_Spawner = Part(in_Section, "RandomMinHeightSpawner", in_X, in_Y).AddComponent<RandomMinHeightSpawner>();
				Set(l_Spawner, "m_Spawns", RandomSpawns(in_Spawns));
				Set(l_Spawner, "m_Parent", in_Section.transform);
			}

			/// <summary>
			/// The entries of a random spawner (its nested RandomSpawn type is not public): prefab,
			/// probability in percent, height offset.
			/// </summary>
			private static Array RandomSpawns((string, int, float)[] in_Spawns)
			{
				// GetNestedType with NonPublic finds the private nested type; the array is created
				// with that element type so it fits the spawner's typed field.
				// RandomMinHeightSpawner's m_Spawns is filled with the same type.
				Type l_Type = typeof(RandomSpawner).GetNestedType("RandomSpawn", BindingFlags.NonPublic);
				Array l_Spawns = Array.CreateInstance(l_Type, in_Spawns.Length);

				for (int i = 0; i < in_Spawns.Length; i++)
				{
					// The nonPublic flag allows a non-public parameterless constructor.
					object l_Spawn = Activator.CreateInstance(l_Type, true);
					// GetField without binding flags finds only public instance fields, so Prefab,
					// Probability and OffsetY must be public in the nested type or GetField
					// returns null.
					l_Type.GetField("Prefab").SetValue(l_Spawn, g_Prefabs[in_Spawns[i].Item1]);
					l_Type.GetField("Probability").SetValue(l_Spawn, in_Spawns[i].Item2);
					l_Type.GetField("OffsetY").SetValue(l_Spawn, in_Spawns[i].Item3);
					l_Spawns.SetValue(l_Spawn, i);
				}

				return l_Spawns;
			}

			#endregion

			#region Prefabs

			/// <summary>
			/// Honey, hive and their burst, the hat (pickup and flying), the smoker and the magnet.
			/// </summary>
			private static void BuildPickups()
			{
				// The burst is made first because the honey and the hive reference it as their
				// explode prefab.
				GameObject l_Burst = Prefab("HoneyBurst");
				Pooled(l_Burst, ReturnType.Sprite);
				l_Burst.AddComponent<ParticleSystem>();

				// Honey is worth 1 and is 0.6 in size; a hive is worth 5 and is 1.2 in size.
				foreach ((string l_Name, int l_Value, float l_Size) in new[] { ("Honey", 1, 0.6f), ("Hive", 5, 1.2f) })
				{
					GameObject l_Honey = Prefab(l_Name);
					Pooled(l_Honey, ReturnType.Sprite);
					// The trigger radius is 0.6 of the size: 0.36 for honey, 0.72 for a hive.
					Circle(l_Honey, l_Size * 0.6f);
					GameObject l_Sprite = Part(l_Honey, "Sprite", 0f, 0f);
					Sprite(l_Sprite, l_Size, l_Size);
					// Clip names follow the prefab, for example "Honey@Idle".
					Clip(l_Sprite, l_Name + "@Idle", 1f);
					Particles(l_Honey, "Glitter");
					Honey l_Component = l_Honey.AddComponent<Honey>();
					Set(l_Component, "m_Value", l_Value);
					Set(l_Component, "m_ExplodePrefab", l_Burst);
				}

				GameObject l_FlyingHat = Prefab("FlyingHat");
				Pooled(l_FlyingHat, ReturnType.Sprite);
				GameObject l_Hat = Part(l_FlyingHat, "Hat", 0f, 0f);
				Sprite(l_Hat, 1f, 0.6f);
				// The end event "DoDestroy" is attached to the end of the fly clip.
				Clip(l_Hat, "FlyingHat@Fly", 0.8f, "DoDestroy");
				l_Hat.AddComponent<FlyingHat>();

				// The hat pickup, named as the Spawner and MinHeight lookups expect.
				GameObject l_HatTrigger = Prefab("BeekeeperHat");
				Pooled(l_HatTrigger, ReturnType.Sprite);
				Circle(l_HatTrigger, 0.5f);
				Sprite(l_HatTrigger, 1f, 0.6f);
				l_HatTrigger.AddComponent<BeekeeperHatTrigger>();

				GameObject l_Smoker = Prefab("BeeSmoker");
				Pooled(l_Smoker, ReturnType.Sprite);
				Circle(l_Smoker, 0.5f);
				GameObject l_SmokerSprite = Part(l_Smoker, "Sprite", 0f, 0f);
				Sprite(l_SmokerSprite, 0.8f, 1f);
				Clip(l_SmokerSprite, "BeeSmoker@Idle", 1f);
				Particles(l_Smoker, "Smoke");
				l_Smoker.AddComponent<BeeSmoker>();

				GameObject l_Magnet = Prefab("Magnet");
				Pooled(l_Magnet, ReturnType.Sprite);
				Circle(l_Magnet, 0.5f);
				GameObject l_MagnetSprite = Part(l_Magnet, "Sprite", 0f, 0f);
				Sprite(l_MagnetSprite, 0.8f, 0.8f);
				Clip(l_MagnetSprite, "Magnet@Idle", 1f);
				l_Magnet.AddComponent<Magnet>();
			}

			/// <summary>
			/// The bee and the mushroom.
			/// </summary>
			private static void BuildEnemies()
			{
				GameObject l_Bee = Prefab("Bee");
				l_Bee.layer = BEE_LAYER;
				Pooled(l_Bee, ReturnType.Bee);
				Circle(l_Bee, 0.5f);
				// Two frame sprites, 0.8x0.8 and 0.8x0.7, form the wing flap; the bee's own
				// renderer gets a separate sprite.
				Sprite l_Frame = NewSprite(0.8f, 0.8f);
				GameObject l_BeeSprite = Part(l_Bee, "BeeSprite", 0f, 0f);
				Sprite(l_BeeSprite, 0.8f, 0.8f);
				LegacySpriteAnimation l_Flap = l_BeeSprite.AddComponent<LegacySpriteAnimation>();
				Set(l_Flap, "m_Frames", new[] { l_Frame, NewSprite(0.8f, 0.7f) });
				SpriteRenderer l_Angry = Sprite(Part(l_Bee, "Angry", 0f, 0f), 0.8f, 0.8f);
				SpriteRenderer l_Overlay = Sprite(Part(l_Bee, "AngryOverlay", 0f, 0f), 0.8f, 0.8f);
				// The angry sprites and the oscillation sprite start hidden; the controllers
				// receive their renderers.
				l_Angry.enabled = false;
				l_Overlay.enabled = false;
				GameObject l_Osci = Part(l_Bee, "Osci", 0f, 0f);
				SpriteRenderer l_OsciSprite = Sprite(l_Osci, 1f, 1f);
				l_OsciSprite.enabled = false;
				Animation l_OsciAnimation = Clip(l_Osci, "MadBee", 1f);

				BeeController2 l_Controller = l_Bee.AddComponent<BeeController2>();
				Set(l_Controller, "m_SpeedMin", 0.2f);
				Set(l_Controller, "m_SpeedMax", 0.5f);
				Set(l_Controller, "m_OscillationAmplitude", 0.5f);
				// Keys (0, 0), (1, 0.4), (3, 1): the offset rises quickly at first, then more
				// slowly.
				Set(l_Controller, "m_FlyAwayOffset", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.4f), new Keyframe(3f, 1f)));
				Set(l_Controller, "m_AngrySprite", l_Angry);
				Set(l_Controller, "m_AngrySpriteOverlay", l_Overlay);
				// The three renderers that make up the bee.
				Set(l_Controller, "m_Sprites", new[] { l_BeeSprite.GetComponent<SpriteRenderer>(), l_Angry, l_Overlay });
				Set(l_Controller, "m_WingflapAnimations", new[] { l_Flap });
				Set(l_Controller, "m_HummingSound", Scenes.Child(l_Bee, "Humming").AddComponent<AudioSource>());
				Set(l_Controller, "m_CoughSound", Scenes.Child(l_Bee, "Cough").AddComponent<AudioSource>());

				BeeFXController l_FX = l_Bee.AddComponent<BeeFXController>();
				Set(l_FX, "m_HitFX", Particles(l_Bee, "HitFX"));
				Set(l_FX, "m_DopedFX", Particles(l_Bee, "DopedFX"));
				Set(l_FX, "m_OsciAnim", l_OsciAnimation);
				Set(l_FX, "m_OsciSprite", l_OsciSprite);

				GameObject l_Mushroom = Prefab("Mushroom");
				l_Mushroom.layer = MUSHROOM_LAYER;
				Pooled(l_Mushroom, ReturnType.Sprite);
				// A radius of 0.8 with offset y 0.8 puts the circle's bottom at the origin and its
				// top at 1.6, matching the 1.6-tall sprite with its bottom pivot.
				Circle(l_Mushroom, 0.8f, 0f, 0.8f);
				l_Mushroom.AddComponent<Animator>();
				GameObject l_MushroomSprite = Part(l_Mushroom, "Sprite", 0f, 0f);
				Sprite(l_MushroomSprite, 1.6f, 1.6f, 0.5f, 0f);
				Clip(l_MushroomSprite, "Mushroom@Idle", 1f);
				l_Mushroom.AddComponent<Mushroom>();
			}

			/// <summary>
			/// The hole (its trigger below the ground, the hole-jump tracker above it, the board of the
			/// IgnoreHole booster) and its warning sign.
			/// </summary>
			private static void BuildHole()
			{
				// The warning is made first because GroundHole references it.
				GameObject l_Warning = Prefab("Warning");
				Pooled(l_Warning, ReturnType.Sprite);
				Sprite(l_Warning, 1f, 1f);
				l_Warning.AddComponent<WarningController>();

				GameObject l_Hole = Prefab("GroundHole");
				Pooled(l_Hole, ReturnType.Sprite);
				// The box spans x 1..5 and y -1.5..1.5, so its lower half lies below the hole's
				// origin.
				Box(l_Hole, 4f, 3f, 3f, 0f);
				GameObject l_Sprite = Part(l_Hole, "Sprite", 1f, 0f);
				// With pivot (0, 0) the opening covers x 1..5 and y 0..2.
				Sprite(l_Sprite, 4f, 2f, 0f, 0f);
				Clip(l_Sprite, "GroundHole@Open", 0.3f);

				GameObject l_Board = Part(l_Hole, "Board", 1f, 1.5f);
				Sprite(l_Board, 4f, 0.5f, 0f, 0.5f);
				// Relative to the board at (1, 1.5) the box spans x 0..4 and y 0..1.5, that is x
				// 1..5 and y 1.5..3 in the hole.
				BoxCollider2D l_BoardTrigger = Box(l_Board, 4f, 1.5f, 2f, 0.75f);
				l_Board.AddComponent<GroundHoleBoardTrigger>();
				Animation l_Break = Clip(l_Board, "Board@Break", 0.3f);

				GameObject l_Tracker = Part(l_Hole, "Tracker", 1f, 4.5f);
				// From (1, 4.5) the box spans x 0..4 and y 0..9.5, that is x 1..5 and y 4.5..14;
				// the hole, board and tracker all share x 1..5.
				Box(l_Tracker, 4f, 9.5f, 2f, 4.75f);
				l_Tracker.AddComponent<GroundHoleTracker>();

				GroundHole l_Component = l_Hole.AddComponent<GroundHole>();
				Set(l_Component, "m_WarningPrefab", l_Warning);
				Set(l_Component, "m_Board", l_Board);
				Set(l_Component, "m_BreakAnimation", l_Break);
				// The board trigger is the only entry in the hole's board trigger list.
				Set(l_Component, "m_BoardTriggers", new Collider2D[] { l_BoardTrigger });
			}

			/// <summary>
			/// The theme's platform pieces (ends with their walkable part, middles), decorations, and
			/// the platforms: one built from the pieces on spawn, and one pregenerated per length.
			/// </summary>
			private static void BuildPlattforms(ThemeType in_Theme, ThemeLook in_Look)
			{
				// The end pieces are 1.5 wide with a side (-1 left, 1 right); the middles are 2
				// wide with side 0.
				foreach ((string l_Name, float l_Width, int l_Side) in new[] { ("Left", 1.5f, -1), ("Middle1", 2f, 0), ("Middle2", 2f, 0), ("Right", 1.5f, 1) })
				{
					GameObject l_Piece = Prefab(l_Name);
					// The object's name takes the theme as a prefix, but the dictionary key stays
					// the short name so later lookups by "Left" and others still work.
					l_Piece.name = in_Theme + l_Name;
					g_Prefabs[l_Name] = l_Piece;
					Pooled(l_Piece, ReturnType.Sprite);
					// Pivot (0, 0.5) anchors each piece at its left edge, centred vertically.
					Sprite(l_Piece, l_Width, 1f, 0f, 0.5f).color = in_Look.Tint;

					// Only the two ends get a corner, flagged left-sided for the left piece.
					if (l_Side != 0)
					{
						PlattformCorner l_Corner = l_Piece.AddComponent<PlattformCorner>();
						Set(l_Corner, "m_IsLeftSided", l_Side < 0);
						Set(l_Corner, "m_ActiveWidth", 1f);
					}
				}

				foreach (string l_Name in in_Look.Decorations)
				{
					GameObject l_Decoration = Prefab(l_Name);
					l_Decoration.name = in_Theme + l_Name;
					g_Prefabs[l_Name] = l_Decoration;
					Pooled(l_Decoration, ReturnType.Sprite);
					Sprite(l_Decoration, 0.4f, 0.5f, 0.5f, 0f);
				}

				// Five platform prefabs: "Plattform" (units 0) and "Plattform1".."Plattform4",
				// matching the names Plattform looks up.
				for (int l_Units = 0; l_Units <= 4; l_Units++)
				{
					GameObject l_Plattform = Prefab(l_Units == 0 ? "Plattform" : "Plattform" + l_Units);
					Pooled(l_Plattform, ReturnType.Plattform);
					Scenes.Child(l_Plattform, "Scaler");
					Plattform l_Component = l_Plattform.AddComponent<Plattform>();
					Set(l_Component, "m_LeftEndPieceType", new TypeIndex(LEFT));
					Set(l_Component, "m_MiddlePieceType", new TypeIndex(MIDDLE));
					Set(l_Component, "m_RightEndPieceType", new TypeIndex(RIGHT));
					Set(l_Component, "m_DecorationType", new TypeIndex(DECORATION));

					// The zero-unit platform keeps its default m_Units; the others get their
					// length.
					if (l_Units > 0)
					{
						Set(l_Component, "m_Units", l_Units);
					}
				}
			}

			/// <summary>
			/// The theme's scenery: a bush for the sections, hills and clouds for the background, each
			/// varied by randomizers.
			/// </summary>
			private static void BuildScenery(ThemeType in_Theme, ThemeLook in_Look)
			{
				GameObject l_Bush = Prefab("Bush");
				// Prefixed with the theme like the platform pieces; the key stays "Bush".
				l_Bush.name = in_Theme + "Bush";
				g_Prefabs["Bush"] = l_Bush;
				Pooled(l_Bush, ReturnType.Sprite);
				Sprite(l_Bush, 2f, 1.5f, 0f, 0f).color = in_Look.Tint;
				l_Bush.AddComponent<FlipRandomizer>();
				Set(l_Bush.AddComponent<ScaleRandomizer>(), "m_ScaleRange", 0.3f);

				for (int i = 1; i <= 2; i++)
				{
					// Hill widths are 10 + 4i: 14 for Hill1 and 18 for Hill2.
					GameObject l_Hill = Prefab("Hill" + i);
					l_Hill.name = in_Theme + "Hill" + i;
					g_Prefabs["Hill" + i] = l_Hill;
					Pooled(l_Hill, ReturnType.Sprite);
					Sprite(l_Hill, 10f + 4f * i, 4f, 0f, 0f);
					Set(l_Hill.AddComponent<ColorRandomizer>(), "m_Colors", in_Look.HillColors);
					l_Hill.AddComponent<FlipRandomizer>();
					ScaleRandomizer l_Scale = l_Hill.AddComponent<ScaleRandomizer>();
					// The scale factor is set on y only, so the hill's height is what varies.
					Set(l_Scale, "m_ScaleFactor", new Vector3(0f, 1f, 0f));

					// Unlike hills, clouds keep their plain names; their widths are 2 + i: 3 and
					// 4.
					GameObject l_Cloud = Prefab("Cloud" + i);
					Pooled(l_Cloud, ReturnType.Sprite);
					Sprite(l_Cloud, 2f + i, 1f, 0f, 0.5f);
					Set(l_Cloud.AddComponent<OffsetRandomizer>(), "m_OffsetRange", 2f);
					l_Cloud.AddComponent<DepthRandomizer>();
					RotationRandomizer l_Rotation = l_Cloud.AddComponent<RotationRandomizer>();
					Set(l_Rotation, "m_IsSimple", true);
					// Rotation varies between -10 and 10.
					Set(l_Rotation, "m_LowerRotationRange", -10f);
					Set(l_Rotation, "m_UpperRotationRange", 10f);
				}
			}

			#endregion

			#region UI

			/// <summary>
			/// The HUD (honey pot with the task planks, GO, pause and play), Mrs Bear and the menus,
			/// under a UI camera far above the level so its colliders never meet the bear.
			/// </summary>
			private static void BuildUI(bool in_IsTutorial)
			{
				GameObject l_Camera = UIRoot();
				// The camera object's parent is moved, not the camera itself.
				l_Camera.transform.parent.position = new Vector3(0f, 1000f, 0f);

				BuildHoneyPot(l_Camera);

				GameObject l_Go = Part(l_Camera, "GoButton", 0f, -0.3f);
				l_Go.AddComponent<UISprite>();
				// The end event "Disable" is attached at the end of the GO clip.
				Clip(l_Go, "GoButton@Go", 0.5f, "Disable");
				l_Go.AddComponent<GoButton>();
				l_Go.AddComponent<PlayButtonSound>();

				// Play and pause share one spot; play starts inactive and pause active.
				GameObject l_Buttons = Part(l_Camera, "Pause", 1.6f, 0.85f);
				GameObject l_Play = Part(l_Buttons, "Play Button", 0f, 0f);
				l_Play.AddComponent<UISprite>();
				Box(l_Play, 0.2f, 0.2f, 0f, 0f);
				l_Play.AddComponent<CancelButton>();
				l_Play.AddComponent<PlayButtonSound>();
				l_Play.SetActive(false);
				GameObject l_Pause = Part(l_Buttons, "Pause Button", 0f, 0f);
				l_Pause.AddComponent<UISprite>();
				Box(l_Pause, 0.2f, 0.2f, 0f, 0f);
				l_Pause.AddComponent<PauseButton>();
				l_Pause.AddComponent<PlayButtonSound>();

				GameObject l_MrsBear = Part(l_Camera, "MrsBear", -1f, -0.2f);
				l_MrsBear.AddComponent<UISprite>();
				TaskHintContent[] l_Planks = new TaskHintContent[3];
				for (int i = 0; i < l_Planks.Length; i++)
				{
					// The planks step down by 0.2: y 0.3, 0.1 and -0.1.
					l_Planks[i] = Plank(Part(l_MrsBear, "Plank " + (i + 1), 0.3f, 0.3f - i * 0.2f));
				}
				Set(l_MrsBear.AddComponent<MrsBear>(), "m_TaskHints", l_Planks);

				BuildMenus(l_Camera, in_IsTutorial);
			}

			/// <summary>
			/// The honey pot HUD: its fly-in/out clips, the counter with its label and animator, the
			/// pot (whole and broken) and the task planks, each nested in the one before.
			/// </summary>
			private static void BuildHoneyPot(GameObject in_Camera)
			{
				GameObject l_Score = Part(in_Camera, "Score", -1.5f, 0.8f);
				// FlyIn is added first, so it becomes the default clip.
				Clip(l_Score, "Score@FlyIn", 0.3f);
				Clip(l_Score, "Score@FlyOut", 0.3f);
				l_Score.AddComponent<Score>();
				HoneyPot l_HoneyPot = l_Score.AddComponent<HoneyPot>();

				GameObject l_Container = Part(l_Score, "Score Container", 0f, 0f);
				Animator l_Counter = l_Container.AddComponent<Animator>();
				// Both counter states are given a length of 0.15.
				Host.SetStateLength(l_Counter, "Increase", 0.15f);
				Host.SetStateLength(l_Counter, "Decrease", 0.15f);
				Label(l_Container, "Label", "0");
				GameObject l_Pot = Part(l_Container, "Pot", 0f, 0f);
				l_Pot.AddComponent<UISprite>();
				GameObject l_Broken = Part(l_Container, "Broken Pot", 0f, 0f);
				l_Broken.AddComponent<UISprite>();
				// Only the whole pot is shown at the start.
				l_Broken.SetActive(false);
				Set(l_HoneyPot, "m_DefaultHoneyPot", l_Pot);
				Set(l_HoneyPot, "m_BrokenHoneyPot", l_Broken);

				// Each plank is made a child of the previous one, 0.15 lower, so they sit at
				// -0.15, -0.30 and -0.45 below Tasks.
				GameObject l_Plank = Part(l_Container, "Tasks", 0.3f, -0.2f);
				for (int i = 0; i < 3; i++)
				{
					l_Plank = Part(l_Plank, "Plank", 0f, -0.15f);
					Plank(l_Plank);
				}
			}

			/// <summary>
			/// A task plank: amount, state colour and one icon per task type.
			/// </summary>
			private static TaskHintContent Plank(GameObject in_Plank)
			{
				TaskHintContent l_Plank = in_Plank.AddComponent<TaskHintContent>();
				Set(l_Plank, "m_AmountLabel", Label(in_Plank, "Amount", "0"));
				Set(l_Plank, "m_StateWidget", Scenes.Child(in_Plank, "State").AddComponent<UISprite>());
				GameObject l_Icons = Scenes.Child(in_Plank, "Icons");
				// One icon child per LevelTaskType name, in the order Enum.GetNames returns them,
				// which follows the enum's values.
				Set(l_Plank, "m_TypeIcons", Array.ConvertAll(Enum.GetNames(typeof(LevelTaskType)), in_Name =>
				{
					GameObject l_Icon = Scenes.Child(l_Icons, in_Name);
					l_Icon.AddComponent<UISprite>();
					return l_Icon;
				}));
				return l_Plank;
			}

			/// <summary>
			/// The menus: back to menu (pause), game over, victory, loading and, in the tutorial level,
			/// the tutorials; each menu's content is its first child.
			/// </summary>
			private static void BuildMenus(GameObject in_Camera, bool in_IsTutorial)
			{
				GameObject l_Menus = Scenes.Child(in_Camera, "Menus");
				l_Menus.AddComponent<Menus>();

				// Pause menu; its content starts hidden like every menu's content.
				GameObject l_BackToMenu = Menu<InGameMenu>(l_Menus, "BackToMenu", MenuType.BackToMenu, false);
				Button<CancelButton>(l_BackToMenu, "ResumeButton");
				Button<LoadMainMenuButton>(l_BackToMenu, "MainMenuButton");
				Button<RestartButton>(l_BackToMenu, "RestartButton");

				GameObject l_GameOver = Menu<GameOverMenu>(l_Menus, "GameOver", MenuType.GameOver, true);
				// Menu<T> returns the content, so the menu component is reached through the
				// content's parent.
				GameOverMenu l_GameOverMenu = l_GameOver.transform.parent.GetComponent<GameOverMenu>();
				Set(l_GameOverMenu, "m_BeeText", Label(l_GameOver, "Bee Text", "The bees got you!").gameObject);
				Set(l_GameOverMenu, "m_BrokenPotText", Label(l_GameOver, "Broken Pot Text", "Your honey pot broke!").gameObject);
				Set(l_GameOverMenu, "m_MissionFailedText", Label(l_GameOver, "Mission Failed Text", "Mission failed!").gameObject);
				Button<CancelButton>(l_GameOver, "GameOverCloseButton");
				Button<RestartButton>(l_GameOver, "GameOverRestartButton");

				BuildVictory(Menu<VictoryMenu>(l_Menus, "Victory", MenuType.Victory, true));

				Label(Menu<Menu>(l_Menus, "Loading", MenuType.Loading, false), "Text", "Loading...");

				if (in_IsTutorial)
				{
					// Each tutorial menu gets a pointer, a text showing its type name and an OK
					// button named after it, such as "JumpTutorialOkButton".
					foreach (MenuType l_Type in new[] { MenuType.JumpTutorial, MenuType.HoneyTutorial, MenuType.BeeTutorial, MenuType.MushroomTutorial, MenuType.BeeHitTutorial, MenuType.BullHeadTutorial })
					{
						GameObject l_Content = Menu<Menu>(l_Menus, l_Type.ToString(), l_Type, false);
						Set(l_Content.transform.parent.GetComponent<Menu>(), "m_Pointer", Scenes.Child(l_Content, "Pointer").transform);
						Label(l_Content, "Text", l_Type.ToString());
						Button<CancelButton>(l_Content, l_Type + "OkButton");
					}
				}
			}

			/// <summary>
			/// The victory menu: the honey counted up, the new record badge, the level's gelee, the
			/// flying gelee to the global counter, the needed honey per gelee and the friends'
			/// highscores.
			/// </summary>
			private static void BuildVictory(GameObject in_Content)
			{
				// in_Content is the content object; the menu component sits on its parent.
				VictoryMenu l_Victory = in_Content.transform.parent.GetComponent<VictoryMenu>();
				VictoryMenu.VictoryMenuAnimations l_Animations = new VictoryMenu.VictoryMenuAnimations();

				Set(l_Victory, "m_ScoreLabel", Label(in_Content, "Score Label", "0"));
				Set(l_Victory, "m_NewHighScore", Scenes.Child(in_Content, "New Highscore"));
				Set(l_Victory, "m_Titles", new[] { Scenes.Child(in_Content, "Title 1"), Scenes.Child(in_Content, "Title 2"), Scenes.Child(in_Content, "Title 3") });
				Set(l_Victory, "m_NeededHoneyLabels", new[] { Label(in_Content, "Needed Honey 1", "0"), Label(in_Content, "Needed Honey 2", "0"), Label(in_Content, "Needed Honey 3", "0") });

				GameObject l_HoneyCounter = Scenes.Child(in_Content, "Honey Counter");
				l_Animations.InnerHoneyCounterAnimator = l_HoneyCounter.AddComponent<Animator>();
				// The state names come from the animations object's own fields, so they match
				// whatever names VictoryMenu uses.
				Host.SetStateLength(l_Animations.InnerHoneyCounterAnimator, l_Animations.InnerHoneyCounterGlowIn, 0.2f);
				Host.SetStateLength(l_Animations.InnerHoneyCounterAnimator, l_Animations.InnerHoneyCounterGlowOut, 0.2f);
				l_Animations.NewRecordAnimation = Clip(Scenes.Child(in_Content, "New Record"), "NewHighscoreBadge", 0.5f);

				// Three entries each; active badges start inactive and inactive ones start shown.
				l_Animations.GeleeRoyaleActives = new GameObject[3];
				l_Animations.GeleeRoyaleInactives = new GameObject[3];
				l_Animations.FlyingGeleeEffects = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					l_Animations.GeleeRoyaleActives[i] = Scenes.Child(in_Content, "Gelee " + (i + 1) + " On");
					l_Animations.GeleeRoyaleActives[i].SetActive(false);
					l_Animations.GeleeRoyaleInactives[i] = Scenes.Child(in_Content, "Gelee " + (i + 1) + " Off");
					GameObject l_Flying = Scenes.Child(in_Content, "Flying Gelee " + (i + 1));
					l_Flying.AddComponent<ParticleSystem>();
					// Each flying effect's tween starts disabled.
					l_Flying.AddComponent<TweenPosition>().enabled = false;
					l_Animations.FlyingGeleeEffects[i] = l_Flying;
				}

				GameObject l_GeleeCounter = Scenes.Child(in_Content, "Gelee Counter");
				// FadeIn is added first and becomes the default clip; all three clips share the
				// same Animation, which is the one stored.
				l_Animations.GeleeCounterAnimation = Clip(l_GeleeCounter, l_Animations.GeleeCounterFadeIn, 0.3f);
				Clip(l_GeleeCounter, l_Animations.GeleeCounterFadeOut, 0.3f);
				Clip(l_GeleeCounter, l_Animations.GeleeCounterCount, 0.3f);
				GeleeRoyaleCounter l_Counter = Label(l_GeleeCounter, "Count", "0").gameObject.AddComponent<GeleeRoyaleCounter>();
				Set(l_Victory, "m_GeleeCounter", l_Counter);
				GameObject l_Target = Scenes.Child(l_GeleeCounter, "Gelee Target");
				Particles(l_Target, "Glitter");
				Set(l_Victory, "m_GeleeEffectTarget", l_Target.transform);

				GameObject l_Highscores = Scenes.Child(in_Content, "Highscores");
				UIWidget l_HighscoreContainer = l_Highscores.AddComponent<UIWidget>();
				l_HighscoreContainer.width = 300;
				l_Animations.HighscoreFadeInAnimation = Clip(l_Highscores, "Highscores@FadeIn", 0.3f);
				GameObject l_Scroll = Scenes.Child(l_Highscores, "Scroll View");
				l_Scroll.AddComponent<UIScrollView>();
				Scenes.Child(l_Scroll, "Grid").AddComponent<UIGrid>();
				Set(l_Victory, "m_HighScoreContainer", l_HighscoreContainer);
				Set(l_Victory, "m_HighscoreEntryPrefab", HighscoreEntry());
				// Assigned only after every field is filled in, so the stored value is complete
				// whether VictoryMenuAnimations is a class or a struct.
				Set(l_Victory, "m_Animations", l_Animations);

				Button<CancelButton>(in_Content, "VictoryCloseButton");
				Button<RestartButton>(in_Content, "VictoryRestartButton");
			}

			/// <summary>
			/// An entry of the victory menu's highscore list.
			/// </summary>
			private static GameObject HighscoreEntry()
			{
				// A prefab like the others, so it is destroyed on the next Build; Sections skips
				// it because its name doesn't end with "Section".
				GameObject l_Entry = Prefab("HighscoreEntry");
				HighscoreEntry l_Component = l_Entry.AddComponent<HighscoreEntry>();
				Set(l_Component, "m_NameLabel", Label(l_Entry, "Name", string.Empty));
				Set(l_Component, "m_IndexLabel", Label(l_Entry, "Index", string.Empty));
				Set(l_Component, "m_ScoreLabel", Label(l_Entry, "Score", string.Empty));
				Set(l_Component, "m_Texture", Scenes.Child(l_Entry, "Picture").AddComponent<UITexture>());
				Set(l_Component, "m_Crown", Scenes.Child(l_Entry, "Crown"));
				Set(l_Component, "m_Highlight", Scenes.Child(l_Entry, "Highlight"));
				return l_Entry;
			}

			/// <summary>
			/// A menu of the given type under Menus; returns its content (first child, hidden).
			/// </summary>
			private static GameObject Menu<T>(GameObject in_Menus, string in_Name, MenuType in_Type, bool in_IsShowingAd) where T : Menu
			{
				// The menu object carries the component, and its single "Content" child holds what
				// the menu shows.
				GameObject l_Menu = Scenes.Child(in_Menus, in_Name);
				T l_Component = l_Menu.AddComponent<T>();
				Set(l_Component, "m_MenuType", in_Type);
				Set(l_Component, "m_IsShowingAdOnClosing", in_IsShowingAd);
				GameObject l_Content = Scenes.Child(l_Menu, "Content");
				// Hidden at the start; callers add their labels and buttons to this content.
				l_Content.SetActive(false);
				return l_Content;
			}

			private static void Button<T>(GameObject in_Parent, string in_Name) where T : Component
			{
				GameObject l_Button = Scenes.Child(in_Parent, in_Name);
				l_Button.AddComponent<UISprite>();
				l_Button.AddComponent<PlayButtonSound>();
				l_Button.AddComponent<T>();
			}

			#endregion

			#region Helpers

			/// <summary>
			/// A prefab asset of the scene, known by its name.
			/// </summary>
			private static GameObject Prefab(string in_Name)
			{
				GameObject l_Prefab = new GameObject(in_Name);
				// The object is handed to the host as a prefab before it is registered here.
				Host.MarkPrefab(l_Prefab);
				// The entry is overwritten if the name already exists, so a later prefab of the
				// same name replaces an earlier one.
				g_Prefabs[in_Name] = l_Prefab;
				return l_Prefab;
			}

			private static GameObject Part(GameObject in_Parent, string in_Name, float in_X, float in_Y)
			{
				GameObject l_Part = Scenes.Child(in_Parent, in_Name);
				// z is always 0, so depth comes only from a parent such as the hills or clouds.
				l_Part.transform.localPosition = new Vector3(in_X, in_Y, 0f);
				return l_Part;
			}

			private static ReturnToPool Pooled(GameObject in_Object, ReturnType in_Type)
			{
				ReturnToPool l_ReturnToPool = in_Object.AddComponent<ReturnToPool>();
				l_ReturnToPool.Type = in_Type;
				return l_ReturnToPool;
			}

			private static Sprite NewSprite(float in_Width, float in_Height, float in_PivotX = 0.5f, float in_PivotY = 0.5f)
			{
				// At 100 pixels per unit, a 0.8-unit sprite gets an 80-pixel texture; the cast
				// truncates toward zero.
				int l_Width = (int)(in_Width * 100f);
				int l_Height = (int)(in_Height * 100f);
				// The rect covers the whole new texture, and 100 pixels per unit maps it back to
				// the requested world size.
				return UnityEngine.Sprite.Create(new Texture2D(l_Width, l_Height), new Rect(0f, 0f, l_Width, l_Height), new Vector2(in_PivotX, in_PivotY), 100f);
			}

			/// <summary>
			/// A sprite of the given world size; the pivot is given within the sprite (0..1).
			/// </summary>
			private static SpriteRenderer Sprite(GameObject in_Object, float in_Width, float in_Height, float in_PivotX = 0.5f, float in_PivotY = 0.5f)
			{
				// The pivot (0.5, 0) places a sprite's bottom centre at the object's origin.
				SpriteRenderer l_Renderer = in_Object.AddComponent<SpriteRenderer>();
				l_Renderer.sprite = NewSprite(in_Width, in_Height, in_PivotX, in_PivotY);
				return l_Renderer;
			}

			private static BoxCollider2D Box(GameObject in_Object, float in_Width, float in_Height, float in_OffsetX, float in_OffsetY)
			{
				BoxCollider2D l_Collider = in_Object.AddComponent<BoxCollider2D>();
				// Every box made here is a trigger, including the bear's body.
				l_Collider.isTrigger = true;
				l_Collider.size = new Vector2(in_Width, in_Height);
				l_Collider.offset = new Vector2(in_OffsetX, in_OffsetY);
				return l_Collider;
			}

			private static CircleCollider2D Circle(GameObject in_Object, float in_Radius, float in_OffsetX = 0f, float in_OffsetY = 0f)
			{
				CircleCollider2D l_Collider = in_Object.AddComponent<CircleCollider2D>();
				// Circles are triggers too.
				l_Collider.isTrigger = true;
				l_Collider.radius = in_Radius;
				l_Collider.offset = new Vector2(in_OffsetX, in_OffsetY);
				return l_Collider;
			}

			/// <summary>
			/// Adds a clip of the given length (and end events) to the object's Animation, created on
			/// first use; the first clip is the default one.
			/// </summary>
			private static Animation Clip(GameObject in_Object, string in_Clip, float in_Length, params string[] in_EndEvents)
			{
				// The existing Animation is reused, so several clips on one object share one
				// component and the first clip added stays the default.
				Animation l_Animation = in_Object.GetComponent<Animation>();

				if (l_Animation == null)
				{
					l_Animation = in_Object.AddComponent<Animation>();
				}

				Host.SetClip(l_Animation, in_Clip, in_Length, in_EndEvents);
				return l_Animation;
			}

			private static ParticleSystem Particles(GameObject in_Parent, string in_Name)
			{
				return Scenes.Child(in_Parent, in_Name).AddComponent<ParticleSystem>();
			}

			#endregion
		}
	}
}
