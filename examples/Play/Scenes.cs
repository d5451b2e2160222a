using System.Collections.Generic;
using UnityEngine;

namespace DorneBex.Play
{
	/// <summary>
	/// The scenes, assembled in code as the engine would load them from scene files: every object is
	/// built inactive, its serialized fields set, and the roots activated at the end, so Awake sees a
	/// configured scene.
	/// </summary>
	public static partial class Scenes
	{
		#region Fields

		public const string LOADING_SCENE = "Loading";
		public const string MENU_SCENE = "MainMenu";

		private static bool g_IsDebug;

		private static List<GameObject> g_Roots = new List<GameObject>();

		#endregion

		#region Public Methods

		/// <summary>
		/// Registers the scenes in build order: the loading scene, the main menu, then one scene per level.
		/// </summary>
		public static void Register(bool in_IsDebug)
		{
			g_IsDebug = in_IsDebug;
			Host.RegisterScene(LOADING_SCENE, BuildLoading);
			Host.RegisterScene(MENU_SCENE, BuildMenu);
			RegisterLevels();
		}

		#endregion

		#region Scene 0

		/// <summary>
		/// The persistent managers under one kept root, and the loading screen that opens the main menu.
		/// </summary>
		private static void BuildLoading()
		{
			GameObject l_Global = Root("Global");
			l_Global.AddComponent<KeepAlive>();
			// The managers hang below the kept root, which also holds what is parked out of a scene (the debug window).
			GameObject l_Managers = Child(l_Global, "Managers");
			l_Managers.AddComponent<GlobalManager>();

			SceneManager l_SceneManager = Child(l_Managers, "SceneManager").AddComponent<SceneManager>();
			Set(l_SceneManager, "m_LevelConfigurationName", "LevelConfiguration");
			Set(l_SceneManager, "m_MenuSceneName", MENU_SCENE);

			Child(l_Managers, "PlayerData").AddComponent<PlayerData>();

			GameObject l_Sound = Child(l_Managers, "MenuSound");
			MenuSound l_MenuSound = l_Sound.AddComponent<MenuSound>();
			foreach (string l_Source in new[] { "Music", "Click", "Press", "FlyIn", "FlyOut", "Pling", "Bang", "GlitterBang", "Glitter", "Plock", "TaskComplete", "TicTac" })
			{
				Set(l_MenuSound, "m_" + l_Source, Child(l_Sound, l_Source).AddComponent<AudioSource>());
			}

			GameObject l_Social = Child(l_Managers, "SocialManager");
			l_Social.AddComponent<SocialManager>();
			l_Social.AddComponent<FacebookProvider>();

			GameObject l_Backend = Child(l_Managers, "BackendManager");
			l_Backend.AddComponent<BackendManager>();
			l_Backend.AddComponent<GamesparksProvider>();

			BuildLoadingIndicator(l_Managers);

			Child(l_Managers, "AdvertisementManager").AddComponent<AdvertisementManager>();

			InAppPurchaseManager l_Store = Child(l_Managers, "InAppPurchaseManager").AddComponent<InAppPurchaseManager>();
			Set(l_Store, "m_Products", new List<PremiumCurrencyPackage>
			{
				new PremiumCurrencyPackage(PremiumProductType.GeleeRoyalePackageSmall, 10),
				new PremiumCurrencyPackage(PremiumProductType.GeleeRoyalePackageMedium, 30),
				new PremiumCurrencyPackage(PremiumProductType.GeleeRoyalePackageLarge, 100),
			});

			Child(l_Managers, "Analytics").AddComponent<Analytics>();
			Child(l_Managers, "Rating").AddComponent<Rating>();

			GameObject l_Camera = UIRoot();
			GameObject l_Loader = Child(l_Camera, "LoadingScreen");
			MainMenuLoader l_MainMenuLoader = l_Loader.AddComponent<MainMenuLoader>();
			Set(l_MainMenuLoader, "m_LoadProgressLabel", Label(l_Loader, "ProgressLabel", "0%"));
			Set(l_MainMenuLoader, "m_MinLoadingTime", 2.0f);

			if (g_IsDebug)
			{
				BuildDebugWindow();
			}

			Activate();
		}

		/// <summary>
		/// The indicator of backend requests: flies in with the first request, shows success or error, flies out.
		/// </summary>
		private static void BuildLoadingIndicator(GameObject in_Parent)
		{
			GameObject l_Indicator = Child(in_Parent, "BackendLoadingIndicator");
			Animation l_Animation = l_Indicator.AddComponent<Animation>();
			Host.SetClip(l_Animation, "BackendLoadingIndicator@FlyIn", 0.3f);
			Host.SetClip(l_Animation, "BackendLoadingIndicator@FlyOut", 0.3f);
			BackendLoadingIndicator l_BackendLoadingIndicator = l_Indicator.AddComponent<BackendLoadingIndicator>();
			l_Indicator.AddComponent<SetupAnchor>();

			GameObject l_Loading = Child(l_Indicator, "Loading");
			l_Loading.AddComponent<UISprite>();
			GameObject l_Success = Child(l_Indicator, "Success");
			l_Success.AddComponent<UISprite>();
			Animation l_Error = Child(l_Indicator, "Error").AddComponent<Animation>();
			Host.SetClip(l_Error, "Error", 0.5f);
			Animation l_Fade = Child(l_Indicator, "InactiveFade").AddComponent<Animation>();
			Host.SetClip(l_Fade, "InactiveFade", 0.5f);

			Set(l_BackendLoadingIndicator, "m_LoadingIndicator", l_Loading);
			Set(l_BackendLoadingIndicator, "m_SuccessIndicator", l_Success);
			Set(l_BackendLoadingIndicator, "m_ErrorAnimation", l_Error);
			Set(l_BackendLoadingIndicator, "m_InactiveFadeAnimation", l_Fade);
			Set(l_BackendLoadingIndicator, "m_InactiveTime", 5.0f);
		}

		/// <summary>
		/// The debug log window of a development build: a scene root, so that its DontDestroyOnLoad keeps
		/// just the window; its buttons call Continue, Switch and Scroll.
		/// </summary>
		private static void BuildDebugWindow()
		{
			GameObject l_Window = Root("DebugGUI");
			DebugGUI l_DebugGUI = l_Window.AddComponent<DebugGUI>();
			l_Window.AddComponent<UIPanel>();
			GameObject l_Scroll = Child(l_Window, "Scroll View");
			UIScrollView l_ScrollView = l_Scroll.AddComponent<UIScrollView>();
			Set(l_DebugGUI, "m_Label", Label(l_Scroll, "Log", string.Empty));
			Set(l_DebugGUI, "m_Sprite", Child(l_Window, "Background").AddComponent<UISprite>());
			Set(l_DebugGUI, "m_HighlightColor", Color.red);
			Set(l_DebugGUI, "m_ContinueButton", DebugButton(l_Window, "Continue", l_DebugGUI.Continue));
			Set(l_DebugGUI, "m_SwitchLabel", Label(DebugButton(l_Window, "Switch", l_DebugGUI.Switch), "SwitchLabel", "Disable breaks"));
			Set(l_DebugGUI, "m_Scroll", l_ScrollView);
			Set(l_DebugGUI, "m_ScrollLabel", Label(DebugButton(l_Window, "Scroll", l_DebugGUI.Scroll), "ScrollLabel", "Manual scroll"));
		}

		/// <summary>
		/// A button of the debug window, calling the window's method when clicked.
		/// </summary>
		private static GameObject DebugButton(GameObject in_Window, string in_Name, EventDelegate.Callback in_Callback)
		{
			GameObject l_Button = Child(in_Window, in_Name);
			EventDelegate.Add(l_Button.AddComponent<UIButton>().onClick, in_Callback);
			return l_Button;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The NGUI root with its camera; returns the camera object, under which the UI hangs.
		/// </summary>
		private static GameObject UIRoot()
		{
			GameObject l_Root = Root("UI Root");
			l_Root.AddComponent<UIRoot>();
			GameObject l_Camera = Child(l_Root, "Camera");
			Camera l_UICamera = l_Camera.AddComponent<Camera>();
			l_UICamera.orthographic = true;
			l_UICamera.orthographicSize = 1.0f;
			return l_Camera;
		}

		/// <summary>
		/// A scene root, inactive until the scene is complete.
		/// </summary>
		private static GameObject Root(string in_Name)
		{
			GameObject l_Object = new GameObject(in_Name);
			l_Object.SetActive(false);
			g_Roots.Add(l_Object);
			return l_Object;
		}

		private static GameObject Child(GameObject in_Parent, string in_Name)
		{
			GameObject l_Object = new GameObject(in_Name);
			l_Object.transform.SetParent(in_Parent.transform, false);
			return l_Object;
		}

		private static UILabel Label(GameObject in_Parent, string in_Name, string in_Text)
		{
			UILabel l_Label = Child(in_Parent, in_Name).AddComponent<UILabel>();
			l_Label.text = in_Text;
			return l_Label;
		}

		private static void Set(Component in_Component, string in_Field, object in_Value)
		{
			Host.SetField(in_Component, in_Field, in_Value);
		}

		/// <summary>
		/// Activates the roots built since the last call: the scene is loaded.
		/// </summary>
		private static void Activate()
		{
			foreach (GameObject l_Root in g_Roots)
			{
				l_Root.SetActive(true);
			}

			g_Roots.Clear();
		}

		#endregion
	}
}
