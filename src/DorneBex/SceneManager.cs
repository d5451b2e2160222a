/*
 * Scene loader for levels and the menu; the first instance takes the static slot and later
 * instances destroy themselves. A load request is ignored while another load is running; otherwise
 * it starts LoadSceneAsync and records progress as a 0 to 100 integer each frame until the load is
 * done. A minimum load time holds back activation of the new scene until AllowSceneActivation runs
 * on a delayed Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DorneBex
{
	public class SceneManager : MonoBehaviour
	{
		private static SceneManager g_Instance = null;

		private static bool g_IsInitialized;

		public string m_LevelConfigurationName;
		public string m_MenuSceneName;

		private int m_LoadProgress;

		private bool m_IsLoading;

		private AsyncOperation m_AsyncOperation;

		private void Awake()
		{
			if (g_IsInitialized)
			{
				// The static flag keeps any later copy from replacing the first instance.
				DestroyImmediate(gameObject);
			}
			else
			{
				g_IsInitialized = true;
				g_Instance = this;
			}
		}

		public void LoadLevel(int in_LevelID)
		{
			if (!m_IsLoading)
			{
				Level l_Level = LevelConfiguration.Instance.GetLevel(in_LevelID);
				StartCoroutine(LoadSceneAsync(l_Level.SceneName, 0f));
				m_IsLoading = true;
			}
			else
			{
				// Only this overload logs a busy request; the other two ignore it silently.
				Debug.LogError("Failed to load level " + in_LevelID);
			}
		}

		public void LoadLevel(string in_SceneName)
		{
			if (!m_IsLoading)
			{
				Level l_Level = LevelConfiguration.Instance.GetLevelBySceneName(in_SceneName);

				if (l_Level == null)
				{
					Debug.LogError("Could not find a level that is linked to the scene " + in_SceneName);
				}
				else
				{
					StartCoroutine(LoadSceneAsync(in_SceneName, 0f));
					m_IsLoading = true;
				}
			}
		}

		public void LoadMenu(float in_MinLoadTime = 0)
		{
			if (!m_IsLoading)
			{
				StartCoroutine(LoadSceneAsync(m_MenuSceneName, in_MinLoadTime));
				m_IsLoading = true;
			}
		}

		private IEnumerator LoadSceneAsync(string in_SceneName, float in_MinLoadTime)
		{
			m_AsyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(in_SceneName);

			if (in_MinLoadTime > 0)
			{
				m_AsyncOperation.allowSceneActivation = false;
				Invoke("AllowSceneActivation", in_MinLoadTime);
			}
			else
			{
				// With no minimum time, activation is allowed at once; OnLoaded also hides the
				// debug GUI.
				OnLoaded();
			}

			while (!m_AsyncOperation.isDone)
			{
				// While activation is held back, Unity stops progress at 0.9, so the value stays
				// at 90 until activation is allowed.
				m_LoadProgress = (int)(m_AsyncOperation.progress * 100);
				yield return null;
			}

			// The busy flag clears only when the operation finishes, which re-enables the load
			// methods.
			m_IsLoading = false;
		}

		private void AllowSceneActivation()
		{
			OnLoaded();
		}

		private void OnLoaded()
		{
			DebugGUI.Hide();
			m_AsyncOperation.allowSceneActivation = true;
		}

		public static SceneManager Instance
		{
			get { return g_Instance; }
		}

		public int LoadProgress
		{
			get { return m_LoadProgress; }
		}

		public bool IsLoading
		{
			get { return m_IsLoading; }
		}

		public string CurrentLevel
		{
			get { return (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); }
		}
	}
}
