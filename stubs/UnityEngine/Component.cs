// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (UnityEngine): parts of a GameObject, enable flag, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything attached to a GameObject.
	/// </summary>
	public class Component : Object
	{
		#region Fields
		/// <summary>The owner.</summary>
		internal GameObject m_GameObject;

		/// <summary>Awake has been sent.</summary>
		internal bool m_IsAwake;

		/// <summary>OnEnable has been sent and OnDisable not since: the component ticks.</summary>
		internal bool m_IsEnabledCalled;

		/// <summary>Start has been sent.</summary>
		internal bool m_IsStarted;
		#endregion

		#region Properties
		/// <summary>The GameObject this component is attached to.</summary>
		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		/// <summary>The Transform of the GameObject.</summary>
		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		/// <summary>The tag of the GameObject.</summary>
		public string tag
		{
			get { return m_GameObject.tag; }
		}
		#endregion

		#region Public Methods
		/// <summary>The first component assignable to <typeparamref name="T"/> on the GameObject, or null.</summary>
		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		/// <summary>All components assignable to <typeparamref name="T"/> on the GameObject.</summary>
		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		/// <summary>The first <typeparamref name="T"/> on the GameObject or its active descendants, or null.</summary>
		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		/// <summary>The first <typeparamref name="T"/> on the GameObject or its descendants, inactive ones too if asked.</summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		/// <summary>All <typeparamref name="T"/> on the GameObject and its active descendants.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}

		/// <summary>All <typeparamref name="T"/> on the GameObject and its descendants, inactive ones too if asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		/// <summary>The first <typeparamref name="T"/> on the GameObject or its parents (active objects only), or null.</summary>
		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>();
		}
		#endregion

		#region Internal Methods
		internal override string GetName()
		{
			return m_GameObject != null ? m_GameObject.name : "";
		}

		internal override void SetName(string in_Name)
		{
			m_GameObject.name = in_Name;
		}
		#endregion
	}

	/// <summary>
	/// A component that can be enabled and disabled.
	/// </summary>
	public class Behaviour : Component
	{
		#region Fields
		private bool m_Enabled = true;
		#endregion

		#region Properties
		/// <summary>Enabled behaviours tick; toggling on an active object sends OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Engine.OnEnabledChanged(this);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Base class of game scripts: coroutines and delayed calls.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		#region Public Methods
		/// <summary>Runs the routine up to its first yield, then continues it each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		/// <summary>Starts the coroutine method of that name (any access level).</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, methodName, null, false);
		}

		/// <summary>Starts the coroutine method of that name with one argument.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartCoroutine(this, methodName, value, true);
		}

		/// <summary>Calls the named method after <paramref name="time"/> seconds of game (scaled) time.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		/// <summary>Cancels the pending Invokes of that method name.</summary>
		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}
		#endregion
	}
}
