using UnityEngine;

namespace DorneBex.Play
{
	/// <summary>
	/// Scene 1, the main menu: the level map laid out by MainMenuManager, the menu camera, the HUD
	/// and every menu the menu's buttons open. Buttons carry unique names, so "click NAME" reaches
	/// each of them while it is shown.
	/// </summary>
	public static partial class Scenes
	{
		#region Fields

		/// <summary>Width of one cell of the level map, in world units.</summary>
		private const float MAP_CELL_WIDTH = 3.0f;

		/// <summary>Minimum level of the hat booster in the Level menu.</summary>
		public const int HAT_BOOSTER_LEVEL = 2;

		/// <summary>Minimum level of the ignore-hole booster in the Level menu.</summary>
		public const int HOLE_BOOSTER_LEVEL = 4;

		#endregion

		#region Scene 1

		/// <summary>
		/// The main menu: map, menu camera, HUD and menus.
		/// </summary>
		private static void BuildMenu()
		{
			UIGrid l_Grid = BuildMap();
			BuildMenuCamera(l_Grid.transform);

			GameObject l_Camera = UIRoot();
			BuildHud(l_Camera);

			GameObject l_Menus = Child(l_Camera, "Menus");
			l_Menus.AddComponent<Menus>();
			BuildLevelMenu(l_Menus);
			BuildUnlockMenu(l_Menus);
			BuildOptionsMenu(l_Menus);
			BuildCreditsMenu(l_Menus);
			BuildNoticeMenus(l_Menus);

			Activate();
		}

		/// <summary>
		/// The level map: the grid MainMenuManager lays the buttons of the active theme out in.
		/// </summary>
		private static UIGrid BuildMap()
		{
			GameObject l_Map = Root("Map");
			UIGrid l_Grid = Child(l_Map, "LevelButtons").AddComponent<UIGrid>();
			l_Grid.cellWidth = MAP_CELL_WIDTH;

			MainMenuManager l_Manager = l_Map.AddComponent<MainMenuManager>();
			Set(l_Manager, "m_Grid", l_Grid);
			Set(l_Manager, "m_LevelButtonPrefab", LevelButtonPrefab());
			Set(l_Manager, "m_PreviousThemeButtonPrefab", SwitchThemeButtonPrefab("PreviousThemeButton"));
			Set(l_Manager, "m_NextThemeButtonPrefab", SwitchThemeButtonPrefab("NextThemeButton"));
			Set(l_Manager, "m_UnderConstructionButtonPrefab", UnderConstructionButtonPrefab());
			return l_Grid;
		}

		/// <summary>
		/// The camera looking at the map: it starts on the current level and tilts with the device.
		/// </summary>
		private static void BuildMenuCamera(Transform in_LevelButtons)
		{
			GameObject l_Camera = Root("MenuCamera");
			l_Camera.tag = "MainCamera";
			l_Camera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
			Camera l_MenuCamera = l_Camera.AddComponent<Camera>();
			l_MenuCamera.orthographic = true;
			l_MenuCamera.orthographicSize = 5.0f;
			l_Camera.AddComponent<CameraRoller>();
			FocusCurrentLevel l_Focus = l_Camera.AddComponent<FocusCurrentLevel>();
			l_Focus.m_LevelButtonsParent = in_LevelButtons;
		}

		/// <summary>
		/// Always shown: the gelee total, the options button and the navigation-bar button.
		/// </summary>
		private static void BuildHud(GameObject in_Camera)
		{
			Label(in_Camera, "GeleeRoyaleCounter", "0").gameObject.AddComponent<GeleeRoyaleCounter>();
			Button<OptionsButton>(in_Camera, "OptionsButton");

			SoftButtonBarManager l_Bar = Button<SoftButtonBarManager>(in_Camera, "SoftButtonBarButton");
			Set(l_Bar, "m_DebugLabel", Label(l_Bar.gameObject, "SoftButtonBarLabel", string.Empty));
		}

		#endregion

		#region Map Buttons

		/// <summary>
		/// One level of the map: its title, lock, pulse, click animation, gelee stars and avatars.
		/// </summary>
		private static GameObject LevelButtonPrefab()
		{
			GameObject l_Button = new GameObject("LevelButton");
			LevelButton l_LevelButton = l_Button.AddComponent<LevelButton>();
			l_Button.AddComponent<PlayButtonSound>();
			GameObject l_Animated = AnimatedObject(l_Button, "LevelButton@Press");

			Set(l_LevelButton, "m_LevelLabel", Label(l_Animated, "LevelLabel", string.Empty));
			Set(l_LevelButton, "m_LockSprite", Lock(l_Animated));
			Set(l_LevelButton, "m_Tweener", l_Animated.GetComponent<UITweener>());
			Set(l_LevelButton, "m_AnimatedObject", l_Animated.transform);
			Set(l_LevelButton, "m_PlayerPots", PlayerPots(l_Animated));

			GameObject l_Display = Child(l_Animated, "GeleeRoyaleDisplay");
			GeleeRoyaleDisplay l_GeleeRoyaleDisplay = l_Display.AddComponent<GeleeRoyaleDisplay>();
			for (int i = 0; i < l_GeleeRoyaleDisplay.m_GeleeRoyaleIcons.Length; i++)
			{
				l_GeleeRoyaleDisplay.m_GeleeRoyaleIcons[i] = Child(l_Display, "Gelee" + (i + 1)).AddComponent<UIToggle>();
			}

			Host.MarkPrefab(l_Button);
			return l_Button;
		}

		/// <summary>
		/// The button to the previous or next theme: its name, lock, pulse and avatars.
		/// </summary>
		private static GameObject SwitchThemeButtonPrefab(string in_Name)
		{
			GameObject l_Button = new GameObject(in_Name);
			SwitchThemeButton l_SwitchThemeButton = l_Button.AddComponent<SwitchThemeButton>();
			l_Button.AddComponent<PlayButtonSound>();
			GameObject l_Animated = AnimatedObject(l_Button, "ThemeButton@Press");

			Set(l_SwitchThemeButton, "m_Label", Label(l_Animated, "ThemeLabel", string.Empty));
			Set(l_SwitchThemeButton, "m_LockSprite", Lock(l_Animated));
			Set(l_SwitchThemeButton, "m_Tweener", l_Animated.GetComponent<UITweener>());
			Set(l_SwitchThemeButton, "m_AnimatedObject", l_Animated.transform);
			Set(l_SwitchThemeButton, "m_PlayerPots", PlayerPots(l_Animated));

			Host.MarkPrefab(l_Button);
			return l_Button;
		}

		/// <summary>
		/// The sign where the next theme has no levels yet: its pulse and avatars.
		/// </summary>
		private static GameObject UnderConstructionButtonPrefab()
		{
			GameObject l_Button = new GameObject("UnderConstructionButton");
			UnderConstructionButton l_UnderConstructionButton = l_Button.AddComponent<UnderConstructionButton>();
			l_Button.AddComponent<PlayButtonSound>();
			GameObject l_Animated = AnimatedObject(l_Button, "UnderConstruction@Press");

			Set(l_UnderConstructionButton, "m_Tweener1", l_Animated.GetComponent<UITweener>());
			Set(l_UnderConstructionButton, "m_AnimatedObject", l_Animated.transform);
			Set(l_UnderConstructionButton, "m_PlayerPots", PlayerPots(l_Animated));

			Host.MarkPrefab(l_Button);
			return l_Button;
		}

		/// <summary>
		/// The part of a map button that is animated: a sprite with a pulse (off until the button
		/// enables it) and a press clip, played by the button's UIPlayAnimation on a click.
		/// </summary>
		private static GameObject AnimatedObject(GameObject in_Button, string in_Clip)
		{
			GameObject l_Animated = Child(in_Button, "AnimatedObject");
			l_Animated.AddComponent<UISprite>();

			TweenAlpha l_Pulse = l_Animated.AddComponent<TweenAlpha>();
			l_Pulse.from = 1.0f;
			l_Pulse.to = 0.5f;
			l_Pulse.duration = 0.5f;
			l_Pulse.style = UITweener.Style.PingPong;
			l_Pulse.enabled = false;

			Animation l_Animation = l_Animated.AddComponent<Animation>();
			Host.SetClip(l_Animation, in_Clip, 0.2f);
			UIPlayAnimation l_Play = in_Button.AddComponent<UIPlayAnimation>();
			l_Play.target = l_Animation;
			l_Play.clipName = in_Clip;
			return l_Animated;
		}

		/// <summary>
		/// The lock shown on a locked button (inactive until the button locks).
		/// </summary>
		private static UISprite Lock(GameObject in_Parent)
		{
			UISprite l_Lock = Child(in_Parent, "Lock").AddComponent<UISprite>();
			l_Lock.gameObject.SetActive(false);
			return l_Lock;
		}

		/// <summary>
		/// The avatar slots of AbstractPlayerMarkerButton: 0 the plain player marker, 1 a single
		/// avatar, 2 to 4 the slots for two or three avatars; all hidden until a button shows them.
		/// </summary>
		private static GameObject[] PlayerPots(GameObject in_Parent)
		{
			string[] l_Names = { "PlayerMarker", "Avatar", "Avatar1", "Avatar2", "Avatar3" };
			GameObject[] l_Pots = new GameObject[l_Names.Length];

			for (int i = 0; i < l_Names.Length; i++)
			{
				l_Pots[i] = Child(in_Parent, l_Names[i]);
				Child(l_Pots[i], "Picture").AddComponent<UITexture>();
				l_Pots[i].SetActive(false);
			}

			return l_Pots;
		}

		#endregion

		#region Menus

		/// <summary>
		/// The Level menu (score, stars, honey per star, highscores, boosters, play) and the
		/// LevelLogged menu of a locked level.
		/// </summary>
		private static void BuildLevelMenu(GameObject in_Menus)
		{
			LevelMenu l_LevelMenu = Menu<LevelMenu>(in_Menus, "LevelMenu", MenuType.Level, out GameObject l_Content);
			Pointer(l_LevelMenu, l_Content);
			Set(l_LevelMenu, "m_TitleLabel", Label(l_Content, "TitleLabel", "Level 123"));
			Set(l_LevelMenu, "m_TutorialTitleLabel", Label(l_Content, "TutorialTitleLabel", "Tutorial"));

			// Slots 0..2 belong to the single-player layout, 3..5 to the social one.
			GameObject[] l_ActiveGelees = new GameObject[6];
			GameObject[] l_InactiveGelees = new GameObject[6];
			UILabel[] l_NeededHoneyLabels = new UILabel[6];
			UILabel[] l_HoneyLabels = new UILabel[2];
			GameObject l_Single = Child(l_Content, "HighscoreSingle");
			GameObject l_Social = Child(l_Content, "HighscoreSocial");

			for (int i = 0; i < 6; i++)
			{
				GameObject l_Layout = i < 3 ? l_Single : l_Social;
				string l_Suffix = (i < 3 ? string.Empty : "Social") + (i % 3 + 1);
				l_ActiveGelees[i] = Child(l_Layout, "ActiveGelee" + l_Suffix);
				l_InactiveGelees[i] = Child(l_Layout, "InactiveGelee" + l_Suffix);
				l_NeededHoneyLabels[i] = Label(l_Layout, "NeededHoney" + l_Suffix, string.Empty);
			}

			l_HoneyLabels[0] = Label(l_Single, "HoneyLabel", string.Empty);
			l_HoneyLabels[1] = Label(l_Social, "HoneyLabelSocial", string.Empty);
			Set(l_LevelMenu, "m_HighscoreSingle", l_Single);
			Set(l_LevelMenu, "m_HighscoreSocial", l_Social);
			Set(l_LevelMenu, "m_ActiveGelees", l_ActiveGelees);
			Set(l_LevelMenu, "m_InactiveGelees", l_InactiveGelees);
			Set(l_LevelMenu, "m_NeededHoneyLabels", l_NeededHoneyLabels);
			Set(l_LevelMenu, "m_HoneyLabels", l_HoneyLabels);

			GameObject l_ScrollView = Child(l_Social, "HighscoreScrollView");
			l_ScrollView.AddComponent<UIPanel>();
			l_ScrollView.AddComponent<UIScrollView>();
			UIGrid l_Grid = Child(l_ScrollView, "HighscoreGrid").AddComponent<UIGrid>();
			l_Grid.arrangement = UIGrid.Arrangement.Vertical;
			l_Grid.cellHeight = 80.0f;
			Set(l_LevelMenu, "m_Grid", l_Grid);
			Set(l_LevelMenu, "m_Scrollbar", Child(l_Social, "HighscoreScrollbar"));
			Set(l_LevelMenu, "m_HighscoreEntryPrefab", HighscoreEntryPrefab());

			Set(l_LevelMenu, "m_LoginButton", Button<FacebookButton>(l_Content, "LevelFacebookButton").gameObject);
			Button<PlayButton>(l_Content, "PlayButton");
			BoosterButton(l_Content, "HatBoosterButton", BoosterType.Hat, HAT_BOOSTER_LEVEL);
			BoosterButton(l_Content, "HoleBoosterButton", BoosterType.IgnoreHole, HOLE_BOOSTER_LEVEL);
			Button<XButton>(l_Content, "LevelXButton");

			Menu l_Logged = Menu<Menu>(in_Menus, "LevelLoggedMenu", MenuType.LevelLogged, out GameObject l_LoggedContent);
			Pointer(l_Logged, l_LoggedContent);
			Label(l_LoggedContent, "LevelLoggedLabel", "Play the levels before first!");
			Button<CancelButton>(l_LoggedContent, "LevelLoggedCancelButton");
		}

		/// <summary>
		/// One line of the Level menu's social highscore list.
		/// </summary>
		private static GameObject HighscoreEntryPrefab()
		{
			GameObject l_Entry = new GameObject("HighscoreEntry");
			HighscoreEntry l_HighscoreEntry = l_Entry.AddComponent<HighscoreEntry>();
			Set(l_HighscoreEntry, "m_NameLabel", Label(l_Entry, "NameLabel", string.Empty));
			Set(l_HighscoreEntry, "m_IndexLabel", Label(l_Entry, "IndexLabel", string.Empty));
			Set(l_HighscoreEntry, "m_ScoreLabel", Label(l_Entry, "ScoreLabel", string.Empty));
			Set(l_HighscoreEntry, "m_Texture", Child(l_Entry, "Picture").AddComponent<UITexture>());
			Set(l_HighscoreEntry, "m_Crown", Child(l_Entry, "Crown"));
			Set(l_HighscoreEntry, "m_Highlight", Child(l_Entry, "Highlight"));

			Host.MarkPrefab(l_Entry);
			return l_Entry;
		}

		/// <summary>
		/// A booster the player gets for watching an ad: hidden below its level, faded in on real
		/// time, drawn checked while active.
		/// </summary>
		private static void BoosterButton(GameObject in_Parent, string in_Name, BoosterType in_Type, int in_MinimumLevel)
		{
			GameObject l_Button = Child(in_Parent, in_Name);
			l_Button.AddComponent<BoxCollider2D>();
			l_Button.AddComponent<PlayButtonSound>();
			Animation l_FadeIn = l_Button.AddComponent<Animation>();
			Host.SetClip(l_FadeIn, "BoostButton@FlyIn", 0.5f);

			AdBoosterButton l_Booster = l_Button.AddComponent<AdBoosterButton>();
			Set(l_Booster, "m_Type", in_Type);
			Set(l_Booster, "m_MinimumLevel", in_MinimumLevel);
			Set(l_Booster, "m_FadeInAnimation", l_FadeIn);
			Set(l_Booster, "m_CheckedSprite", Child(l_Button, in_Name + "Checked").AddComponent<UISprite>());
			Set(l_Booster, "m_DisabledSprites", new[] { Child(l_Button, in_Name + "Icon").AddComponent<UISprite>() });
			Set(l_Booster, "m_DisabledColor", new Color(0.5f, 0.5f, 0.5f, 1.0f));
		}

		/// <summary>
		/// The UnlockNextTheme menu: cost, gelee, unlock button and the gelee packages of the store.
		/// </summary>
		private static void BuildUnlockMenu(GameObject in_Menus)
		{
			UnlockMenu l_UnlockMenu = Menu<UnlockMenu>(in_Menus, "UnlockMenu", MenuType.UnlockNextTheme, out GameObject l_Content);
			Pointer(l_UnlockMenu, l_Content);
			Set(l_UnlockMenu, "m_CostLabel", Label(l_Content, "CostLabel", string.Empty));
			Set(l_UnlockMenu, "m_GeleeLabel", Label(l_Content, "GeleeLabel", string.Empty));
			Set(l_UnlockMenu, "m_UnlockThemeButton", Button<UnlockThemeButton>(l_Content, "UnlockThemeButton").gameObject);

			BuyPackageButton[] l_Packages = new BuyPackageButton[3];
			for (int i = 0; i < l_Packages.Length; i++)
			{
				string l_Name = "BuyPackageButton" + (i + 1);
				l_Packages[i] = Button<BuyPackageButton>(l_Content, l_Name);
				Set(l_Packages[i], "m_CostLabel", Label(l_Packages[i].gameObject, l_Name + "Cost", string.Empty));
				Set(l_Packages[i], "m_AmountLabel", Label(l_Packages[i].gameObject, l_Name + "Amount", string.Empty));
				Set(l_Packages[i], "m_CurrencyLabel", Label(l_Packages[i].gameObject, l_Name + "Currency", string.Empty));
			}

			Set(l_UnlockMenu, "m_BuyPackageButtons", l_Packages);
			Button<XButton>(l_Content, "UnlockXButton");
		}

		/// <summary>
		/// The Options menu: music, sound, social login, credits, rating, store page, test ad, quit.
		/// </summary>
		private static void BuildOptionsMenu(GameObject in_Menus)
		{
			Menu<Menu>(in_Menus, "OptionsMenu", MenuType.Options, out GameObject l_Content);

			Button<MusicButton>(l_Content, "MusicButton").gameObject.AddComponent<UIToggle>();
			Button<SoundButton>(l_Content, "SoundButton").gameObject.AddComponent<UIToggle>();

			FacebookButton l_Facebook = Button<FacebookButton>(l_Content, "FacebookButton");
			Set(l_Facebook, "m_LoginLabel", Label(l_Facebook.gameObject, "LoginLabel", "Login").gameObject);
			Set(l_Facebook, "m_LogoutLabel", Label(l_Facebook.gameObject, "LogoutLabel", "Logout").gameObject);

			Set(Button<MenuButton>(l_Content, "CreditsButton"), "m_MenuType", MenuType.Credits);
			Button<RatingButton>(l_Content, "RatingButton");
			Set(Button<OpenShopURLButton>(l_Content, "OpenShopURLButton"), "m_AndroidAppId", "com.example.dornebex");
			Button<TestAdButton>(l_Content, "TestAdButton").gameObject.AddComponent<UIButton>();
			Set(Button<QuitButton>(l_Content, "QuitButton"), "m_IsShowAd", true);
			Button<XButton>(l_Content, "OptionsXButton");
		}

		/// <summary>
		/// The Credits menu: the studio's web page, and the credits button that closes it again.
		/// </summary>
		private static void BuildCreditsMenu(GameObject in_Menus)
		{
			Menu<Menu>(in_Menus, "CreditsMenu", MenuType.Credits, out GameObject l_Content);
			Button<OpenURLButton>(l_Content, "OpenURLButton");
			Set(Button<MenuButton>(l_Content, "CreditsCloseButton"), "m_MenuType", MenuType.Credits);
		}

		/// <summary>
		/// The menus that only tell something and close with their cancel button; Loading has none.
		/// </summary>
		private static void BuildNoticeMenus(GameObject in_Menus)
		{
			Menu l_UnderConstruction = Menu<Menu>(in_Menus, "UnderConstructionMenu", MenuType.UnderConstruction, out GameObject l_Content);
			Pointer(l_UnderConstruction, l_Content);
			Button<CancelButton>(l_Content, "UnderConstructionCancelButton");

			Menu<Menu>(in_Menus, "PurchaseFailedMenu", MenuType.PurchaseFailed, out l_Content);
			Button<CancelButton>(l_Content, "PurchaseFailedCancelButton");

			Menu<Menu>(in_Menus, "PurchaseSuccessMenu", MenuType.PurchaseSuccess, out l_Content);
			Button<CancelButton>(l_Content, "PurchaseSuccessCancelButton");

			Menu<Menu>(in_Menus, "FBNotSupportedYetMenu", MenuType.FBNotSupportedYet, out l_Content);
			Button<CancelButton>(l_Content, "FBNotSupportedYetCancelButton");

			Menu<Menu>(in_Menus, "LoadingMenu", MenuType.Loading, out l_Content);
			Label(l_Content, "LoadingLabel", "Loading...");
		}

		#endregion

		#region Menu Helpers

		/// <summary>
		/// A menu of the given type under the Menus object, with its content (first child) hidden.
		/// </summary>
		private static T Menu<T>(GameObject in_Menus, string in_Name, MenuType in_Type, out GameObject out_Content) where T : Menu
		{
			T l_Menu = Child(in_Menus, in_Name).AddComponent<T>();
			Set(l_Menu, "m_MenuType", in_Type);
			out_Content = Child(l_Menu.gameObject, in_Name + "Content");
			out_Content.SetActive(false);
			return l_Menu;
		}

		/// <summary>
		/// The part of a menu's content placed at the button the menu is opened at.
		/// </summary>
		private static void Pointer(Menu in_Menu, GameObject in_Content)
		{
			Set(in_Menu, "m_Pointer", Child(in_Content, in_Menu.name + "Pointer").transform);
		}

		/// <summary>
		/// A button: an object with a sprite, the button sounds and the given script, which gets the
		/// OnClick message.
		/// </summary>
		private static T Button<T>(GameObject in_Parent, string in_Name) where T : Component
		{
			GameObject l_Button = Child(in_Parent, in_Name);
			l_Button.AddComponent<UISprite>();
			l_Button.AddComponent<PlayButtonSound>();
			return l_Button.AddComponent<T>();
		}

		#endregion
	}
}
