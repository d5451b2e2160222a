// Stand-in for the Unity engine's GameObject (UnityEngine): a named, tagged, activatable holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Whether SendMessage complains when no component has the method.
	/// </summary>
	public enum SendMessageOptions
	{
		/// <summary>An error is logged when nobody receives the message.</summary>
		RequireReceiver = 0,
		/// <summary>No error when nobody receives the message.</summary>
		DontRequireReceiver = 1
	}

	/// <summary>
	/// An object in a scene: has a Transform and any number of components.
	/// </summary>
	public sealed class GameObject : Object
	{
		#region Fields
		/// <summary>Components in the order they were added; the Transform is first.</summary>
		internal List<Component> m_Components = new List<Component>();

		/// <summary>Own active flag.</summary>
		internal bool m_ActiveSelf = true;

		/// <summary>Part of a prefab asset: never active to the world.</summary>
		internal bool m_IsPrefab;

		/// <summary>Handle of the scene a root object belongs to (see Engine).</summary>
		internal int m_Scene;

		private Transform m_Transform;
		private string m_Tag = "Untagged";
		private int m_Layer;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an active object named "New Game Object" in the active scene.
		/// </summary>
		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>
		/// Creates an active object with the given name in the active scene.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}
		#endregion

		#region Properties
		/// <summary>The object's Transform.</summary>
		public Transform transform
		{
			get { return m_Transform; }
		}

		/// <summary>The object's own active flag.</summary>
		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		/// <summary>Active itself and all its parents (prefab assets never are).</summary>
		public bool activeInHierarchy
		{
			get { return !m_IsDestroyed && !m_IsPrefab && IsActiveChain; }
		}

		/// <summary>The object's tag ("Untagged" by default).</summary>
		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		/// <summary>The object's layer (0..31).</summary>
		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		/// <summary>Own flag and all parents' flags are set, prefab or not.</summary>
		internal bool IsActiveChain
		{
			get
			{
				for (Transform l_Transform = m_Transform; l_Transform != null; l_Transform = l_Transform.m_Parent)
				{
					if (!l_Transform.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}

				return true;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Activates or deactivates the object; OnEnable/OnDisable run for the affected hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_IsDestroyed)
			{
				return;
			}

			bool l_WasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool l_IsActive = activeInHierarchy;

			if (l_WasActive && !l_IsActive)
			{
				Engine.Deactivate(this);
			}
			else if (!l_WasActive && l_IsActive)
			{
				Engine.Activate(this);
			}
		}

		/// <summary>
		/// Adds a component of type <typeparamref name="T"/>; on an active object it gets Awake and OnEnable at once.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds a component of the given type (and the components it requires).
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		/// <summary>
		/// The first component assignable to <typeparamref name="T"/> (class or interface), or null.
		/// </summary>
		public T GetComponent<T>()
		{
			foreach (Component l_Component in m_Components)
			{
				if (l_Component is T l_Found)
				{
					return l_Found;
				}
			}

			return default(T);
		}

		/// <summary>
		/// The first component assignable to the given type, or null.
		/// </summary>
		public Component GetComponent(Type type)
		{
			foreach (Component l_Component in m_Components)
			{
				if (type.IsInstanceOfType(l_Component))
				{
					return l_Component;
				}
			}

			return null;
		}

		/// <summary>
		/// All components assignable to <typeparamref name="T"/>.
		/// </summary>
		public T[] GetComponents<T>()
		{
			List<T> l_Result = new List<T>();
			CollectComponents(this, l_Result);
			return l_Result.ToArray();
		}

		/// <summary>
		/// The first <typeparamref name="T"/> on this object or its active descendants (depth first), or null.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		/// <summary>
		/// The first <typeparamref name="T"/> on this object or its descendants, inactive ones too if asked.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] l_Found = GetComponentsInChildren<T>(includeInactive);
			return l_Found.Length > 0 ? l_Found[0] : default(T);
		}

		/// <summary>
		/// All <typeparamref name="T"/> on this object and its active descendants, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>
		/// All <typeparamref name="T"/> on this object and its descendants, inactive ones too if asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l_Result = new List<T>();

			if (includeInactive || IsActiveChain)
			{
				CollectInChildren(this, includeInactive, l_Result);
			}

			return l_Result.ToArray();
		}

		/// <summary>
		/// The first <typeparamref name="T"/> on this object or its parents, on active objects only, or null.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			if (!IsActiveChain)
			{
				return default(T);
			}

			for (Transform l_Transform = m_Transform; l_Transform != null; l_Transform = l_Transform.m_Parent)
			{
				T l_Found = l_Transform.m_GameObject.GetComponent<T>();

				if (l_Found != null)
				{
					return l_Found;
				}
			}

			return default(T);
		}

		/// <summary>
		/// Calls the named method on every component of this object that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// Calls the named method on every component of this object that has it.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, false, options);
		}

		/// <summary>
		/// Calls the named method with one argument on every component of this object that has it.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options);
		}

		/// <summary>
		/// The first active object with the given name; "A/B" finds the child B of an object A ("/A/B": A is a root).
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}

		/// <summary>
		/// The first active object with the given tag, or null.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] l_Found = FindGameObjectsWithTag(tag);
			return l_Found.Length > 0 ? l_Found[0] : null;
		}

		/// <summary>
		/// All active objects with the given tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l_Result = new List<GameObject>();

			foreach (GameObject l_Object in Engine.LiveObjects())
			{
				if (l_Object.m_Tag == tag && l_Object.activeInHierarchy)
				{
					l_Result.Add(l_Object);
				}
			}

			return l_Result.ToArray();
		}
		#endregion

		#region Private Methods
		private static void CollectComponents<T>(GameObject in_Object, List<T> in_Result)
		{
			foreach (Component l_Component in in_Object.m_Components)
			{
				if (l_Component is T l_Found)
				{
					in_Result.Add(l_Found);
				}
			}
		}

		private static void CollectInChildren<T>(GameObject in_Object, bool in_IncludeInactive, List<T> in_Result)
		{
			CollectComponents(in_Object, in_Result);

			foreach (Transform l_Child in in_Object.m_Transform.m_Children)
			{
				if (in_IncludeInactive || l_Child.m_GameObject.m_ActiveSelf)
				{
					CollectInChildren(l_Child.m_GameObject, in_IncludeInactive, in_Result);
				}
			}
		}
		#endregion
	}
}
