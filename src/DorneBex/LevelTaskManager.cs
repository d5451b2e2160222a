/*
 * Binds the current level's tasks to the task widgets on the honey pot and reports whether they
 * are all met. Start finds the task container and collects one TaskHintContent per nested "Plank"
 * child. It initializes one hint per task, deactivates the rest, then hides the container until
 * Show reveals it and starts each hint. If the container is missing, Start only plays the honey
 * pot animation and returns, leaving the task and hint lists unset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DorneBex
{
public class LevelTaskManager : MonoBehaviour 
{
	private static LevelTaskManager g_Instance;

	[SerializeField] Color m_Red = Color.red;
	[SerializeField] Color m_Yellow = Color.yellow;
	[SerializeField] Color m_Green = Color.green;

	Transform m_TaskContainer;
	LevelTask[] m_Tasks;
	List<TaskHintContent> m_TaskHints;

	/// <summary>
	/// Assigned in Awake; each new instance overwrites it.
	/// </summary>
	public static LevelTaskManager Instance { get { return g_Instance; } }
	public Color Red { get { return m_Red; } }
	public Color Yellow { get { return m_Yellow; } }
	public Color Green { get { return m_Green; } }
	/// <summary>
	/// False as soon as one initialized hint reports failure. Uninitialized hints, such as spare
	/// planks, are ignored, and with no hints the result is true.
	/// </summary>
	public bool IsSuccess 
	{ 
		get 
		{ 
			foreach (TaskHintContent hint in m_TaskHints)
				if (hint.IsInit && hint.IsSuccess == false)
					return false;
			return true; 
		} 
	}
	public Transform TaskContainer { get { return m_TaskContainer; } }

	void Awake()
	{
		g_Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		m_TaskContainer = HoneyPot.Instance.transform.Find("Score Container/Tasks");
		if (m_TaskContainer == null)
		{
			HoneyPot.Instance.GetComponent<Animation>().Play();

			return;
		}

		m_Tasks = LevelConfiguration.Instance.GetCurrentLevel().Tasks;

		// Find our task widgets
		m_TaskHints = new List<TaskHintContent>();
		Transform trans = m_TaskContainer;
		// Each plank is searched under the previous one, so widgets must form a chain
		// Tasks/Plank/Plank/...; the loop stops at the first level with no Plank child.
		while(trans != null)
		{
			trans = trans.Find("Plank");
			if(trans != null)
			{
				m_TaskHints.Add(trans.GetComponent<TaskHintContent>());
			}
		}

		for (int i = 0; i < m_Tasks.Length; i++) 
		{
			// With 3 tasks but 2 planks, tasks 0 and 1 get hints and the error is logged at i = 2.
			if (m_TaskHints.Count <= i)
			{
				Debug.LogError ("Not enough planks (" + m_TaskHints.Count + ") found for " + m_Tasks.Length + " level tasks!");
				break;
			}
			
			m_TaskHints[i].Init (m_Tasks[i]);
		}

		// deactivate the rest
		for (int i = m_Tasks.Length; i < m_TaskHints.Count; ++i)
		{
			// With 2 tasks and 4 planks, planks 2 and 3 are hidden.
			m_TaskHints[i].gameObject.SetActive(false);
		}

		// hide until we show some
		m_TaskContainer.gameObject.SetActive(false);

		if (MrsBear.Instance != null)
			MrsBear.Instance.Init(m_Tasks);
	}

	/// <summary>
	/// Relies on Start having found the container. Plays the honey pot animation, unhides the
	/// container and starts every hint.
	/// </summary>
	public void Show()
	{
		HoneyPot.Instance.GetComponent<Animation>().Play();

		m_TaskContainer.gameObject.SetActive(true);
		foreach (TaskHintContent _TaskItem in m_TaskHints)
		{
			_TaskItem.Go();
		}
	}

	/// <summary>
	/// Calls CallBackCollectEveryXSeconds on every collected hint, including hints hidden for lack
	/// of a task.
	/// </summary>
	public void Revive()
	{
		foreach(TaskHintContent hint in m_TaskHints)
		{
			hint.CallBackCollectEveryXSeconds();
		}
	}


}
}
