// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement, UnityEngine.AsyncOperation): scenes are builders registered by the host, loaded in their place.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Progress of an asynchronous scene load; a coroutine yielding it waits until it is done.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		#region Fields
		/// <summary>Build index of the scene to load.</summary>
		internal int m_SceneIndex;

		/// <summary>A LoadScene (not async) request: loads at the next frame without waiting.</summary>
		internal bool m_IsSync;

		/// <summary>0 to 0.9 while loading, 1 when done.</summary>
		internal float m_Progress;

		/// <summary>The scene has replaced the active one.</summary>
		internal bool m_IsDone;
		#endregion

		#region Constructors
		internal AsyncOperation(int in_SceneIndex, bool in_IsSync)
		{
			m_SceneIndex = in_SceneIndex;
			m_IsSync = in_IsSync;
		}
		#endregion

		#region Properties
		/// <summary>Climbs to 0.9 while loading; 1 when done.</summary>
		public float progress
		{
			get { return m_Progress; }
		}

		/// <summary>True once the loaded scene is active.</summary>
		public bool isDone
		{
			get { return m_IsDone; }
		}

		/// <summary>While false, a loaded scene waits at 0.9 before it replaces the active one.</summary>
		public bool allowSceneActivation { get; set; } = true;
		#endregion
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// How a scene is loaded; only Single (replace the active scene) is done.
	/// </summary>
	public enum LoadSceneMode
	{
		/// <summary>Replaces the active scene.</summary>
		Single = 0
	}

	/// <summary>
	/// A loaded scene.
	/// </summary>
	public struct Scene
	{
		#region Fields
		/// <summary>Identifies this load of the scene (see Engine).</summary>
		internal int m_Handle;

		private string m_Name;
		private int m_BuildIndex;
		#endregion

		#region Constructors
		internal Scene(string in_Name, int in_BuildIndex, int in_Handle)
		{
			m_Name = in_Name;
			m_BuildIndex = in_BuildIndex;
			m_Handle = in_Handle;
		}
		#endregion

		#region Properties
		/// <summary>The scene's name.</summary>
		public string name
		{
			get { return m_Name; }
		}

		/// <summary>The scene's index in build order (registration order).</summary>
		public int buildIndex
		{
			get { return m_BuildIndex; }
		}
		#endregion
	}

	/// <summary>
	/// Loads scenes by name or build index.
	/// </summary>
	public static class SceneManager
	{
		#region Events
		/// <summary>Raised after a scene is loaded and its objects got Awake and OnEnable, before their Start.</summary>
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		#endregion

		#region Public Methods
		/// <summary>The active scene.</summary>
		public static Scene GetActiveScene()
		{
			return Engine.ActiveScene;
		}

		/// <summary>Loads the scene of that build index at the start of the next frame.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.QueueSceneLoad(sceneBuildIndex, sceneBuildIndex.ToString(), true);
		}

		/// <summary>Loads the scene over a few frames; it replaces the active one once allowed.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.QueueSceneLoad(Engine.GetSceneIndex(sceneName), sceneName, false);
		}

		/// <summary>Loads the scene of that build index over a few frames.</summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return Engine.QueueSceneLoad(sceneBuildIndex, sceneBuildIndex.ToString(), false);
		}
		#endregion

		#region Internal Methods
		/// <summary>Raises sceneLoaded; a handler's exception is logged and the others still run.</summary>
		internal static void RaiseSceneLoaded(Scene in_Scene)
		{
			if (sceneLoaded == null)
			{
				return;
			}

			foreach (Delegate l_Handler in sceneLoaded.GetInvocationList())
			{
				try
				{
					((UnityAction<Scene, LoadSceneMode>)l_Handler)(in_Scene, LoadSceneMode.Single);
				}
				catch (Exception l_Exception)
				{
					Debug.LogException(l_Exception);
				}
			}
		}

		/// <summary>Drops every handler (Host.Reset).</summary>
		internal static void ClearHandlers()
		{
			sceneLoaded = null;
		}
		#endregion
	}
}
