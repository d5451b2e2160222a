// Stand-in for the Unity engine's player loop (UnityEngine): object registry, lifecycle messages, Instantiate's copying, destruction, scene loading and the frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's player loop: keeps every object, sends lifecycle messages, copies hierarchies,
	/// destroys objects, loads scenes and runs frames.
	/// </summary>
	internal static partial class Engine
	{
		#region Fields
		/// <summary>Scene handle of roots kept across scene loads.</summary>
		internal const int DONT_DESTROY_ON_LOAD_SCENE = -1;

		private const BindingFlags ALL_INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static List<GameObject> g_Objects = new List<GameObject>();
		private static List<Object> g_PendingDestroys = new List<Object>();
		private static Dictionary<(Type, string, bool), MethodInfo> g_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		private static Dictionary<Type, FieldInfo[]> g_Fields = new Dictionary<Type, FieldInfo[]>();
		private static List<KeyValuePair<string, Action>> g_Scenes = new List<KeyValuePair<string, Action>>();
		private static List<AsyncOperation> g_SceneLoads = new List<AsyncOperation>();
		private static Scene g_ActiveScene = new Scene("", -1, 0);
		private static int g_NextSceneHandle = 1;
		private static int g_LoadingDepth;
		private static bool g_IsQuitSent;
		#endregion

		#region Properties
		/// <summary>The scene new objects go to.</summary>
		internal static Scene ActiveScene
		{
			get { return g_ActiveScene; }
		}
		#endregion

		#region Objects
		/// <summary>Adds a new GameObject to the active scene.</summary>
		internal static void Register(GameObject in_Object)
		{
			in_Object.m_Scene = g_ActiveScene.m_Handle;
			g_Objects.Add(in_Object);
		}

		/// <summary>Snapshot of all objects not destroyed (prefabs included), in creation order.</summary>
		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> l_Result = new List<GameObject>(g_Objects.Count);

			foreach (GameObject l_Object in g_Objects)
			{
				if (!l_Object.m_IsDestroyed)
				{
					l_Result.Add(l_Object);
				}
			}

			return l_Result;
		}

		/// <summary>GameObjects or components of a type on active objects.</summary>
		internal static List<Object> FindObjects(Type in_Type, bool in_FirstOnly)
		{
			List<Object> l_Result = new List<Object>();

			foreach (GameObject l_Object in LiveObjects())
			{
				if (!l_Object.activeInHierarchy)
				{
					continue;
				}

				if (in_Type.IsInstanceOfType(l_Object))
				{
					l_Result.Add(l_Object);
				}

				foreach (Component l_Component in l_Object.m_Components)
				{
					if (in_Type.IsInstanceOfType(l_Component))
					{
						l_Result.Add(l_Component);
					}
				}

				if (in_FirstOnly && l_Result.Count > 0)
				{
					break;
				}
			}

			return l_Result;
		}

		/// <summary>GameObject.Find: active objects by name or "A/B" path.</summary>
		internal static GameObject FindGameObject(string in_Name)
		{
			bool l_IsRootOnly = in_Name.StartsWith("/");
			string l_Path = l_IsRootOnly ? in_Name.Substring(1) : in_Name;
			int l_Slash = l_Path.IndexOf('/');
			string l_First = l_Slash < 0 ? l_Path : l_Path.Substring(0, l_Slash);

			foreach (GameObject l_Object in LiveObjects())
			{
				if (l_Object.name != l_First || !l_Object.activeInHierarchy || (l_IsRootOnly && l_Object.transform.m_Parent != null))
				{
					continue;
				}

				if (l_Slash < 0)
				{
					return l_Object;
				}

				Transform l_Found = l_Object.transform.Find(l_Path.Substring(l_Slash + 1));

				if (l_Found != null && l_Found.m_GameObject.activeInHierarchy)
				{
					return l_Found.m_GameObject;
				}
			}

			return null;
		}

		/// <summary>Sets the scene handle and prefab flag of a whole hierarchy.</summary>
		internal static void SetSceneAndPrefab(GameObject in_Object, int in_Scene, bool in_IsPrefab)
		{
			in_Object.m_Scene = in_Scene;
			in_Object.m_IsPrefab = in_IsPrefab;

			foreach (Transform l_Child in in_Object.transform.m_Children)
			{
				SetSceneAndPrefab(l_Child.m_GameObject, in_Scene, in_IsPrefab);
			}
		}

		/// <summary>Object.DontDestroyOnLoad: the root of the target's hierarchy survives scene loads.</summary>
		internal static void DontDestroyOnLoad(Object in_Target)
		{
			GameObject l_Object = in_Target as GameObject;

			if (in_Target is Component l_Component)
			{
				l_Object = l_Component.m_GameObject;
			}

			if (!ReferenceEquals(l_Object, null) && !l_Object.m_IsPrefab)
			{
				l_Object.transform.root.m_GameObject.m_Scene = DONT_DESTROY_ON_LOAD_SCENE;
			}
		}

		/// <summary>GameObject.AddComponent: creates the component (after those it requires) and activates it on an active object.</summary>
		internal static Component AddComponent(GameObject in_Object, Type in_Type)
		{
			if (in_Type == null || !typeof(Component).IsAssignableFrom(in_Type) || in_Type.IsAbstract || in_Type == typeof(Transform))
			{
				Debug.LogError("AddComponent: '" + in_Type + "' is not a component type that can be added.");
				return null;
			}

			// Only the first type named by each RequireComponent is added before the component,
			// whereas Unity also adds the second and third types the attribute can name.
			foreach (RequireComponent l_Require in in_Type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (l_Require.m_Type0 != null && in_Object.GetComponent(l_Require.m_Type0) == null)
				{
					AddComponent(in_Object, l_Require.m_Type0);
				}
			}

			Component l_Component = CreateComponent(in_Object, in_Type);

			if (in_Object.activeInHierarchy && g_LoadingDepth == 0)
			{
				ActivateComponent(l_Component);
			}

			return l_Component;
		}

		private static Component CreateComponent(GameObject in_Object, Type in_Type)
		{
			Component l_Component = (Component)Activator.CreateInstance(in_Type, true);
			l_Component.m_GameObject = in_Object;
			in_Object.m_Components.Add(l_Component);
			return l_Component;
		}
		#endregion

		#region Lifecycle
		/// <summary>Sends Awake (first time) and OnEnable to the components of a hierarchy that just became active.</summary>
		internal static void Activate(GameObject in_Object)
		{
			if (g_LoadingDepth == 0)
			{
				ActivateTree(in_Object);
			}
		}

		/// <summary>Sends OnDisable in a hierarchy that just became inactive and stops its coroutines.</summary>
		internal static void Deactivate(GameObject in_Object)
		{
			DeactivateTree(in_Object);
			StopCoroutinesOfInactive();
		}

		/// <summary>A behaviour's enabled flag changed: OnEnable/OnDisable when its object is active.</summary>
		internal static void OnEnabledChanged(Behaviour in_Behaviour)
		{
			if (!in_Behaviour.m_IsAwake || in_Behaviour.m_IsDestroyed || !in_Behaviour.m_GameObject.activeInHierarchy)
			{
				return;
			}

			if (in_Behaviour.enabled && !in_Behaviour.m_IsEnabledCalled)
			{
				in_Behaviour.m_IsEnabledCalled = true;
				SendLifecycle(in_Behaviour, "OnEnable");
			}
			else if (!in_Behaviour.enabled && in_Behaviour.m_IsEnabledCalled)
			{
				in_Behaviour.m_IsEnabledCalled = false;
				SendLifecycle(in_Behaviour, "OnDisable");
			}
		}

		private static void ActivateTree(GameObject in_Object)
		{
			if (!in_Object.activeInHierarchy)
			{
				return;
			}

			foreach (Component l_Component in in_Object.m_Components.ToArray())
			{
				if (!in_Object.activeInHierarchy)
				{
					return;
				}

				ActivateComponent(l_Component);
			}

			Transform l_Transform = in_Object.transform;

			foreach (Transform l_Child in l_Transform.m_Children.ToArray())
			{
				if (ReferenceEquals(l_Child.m_Parent, l_Transform))
				{
					ActivateTree(l_Child.m_GameObject);
				}
			}
		}

		private static void ActivateComponent(Component in_Component)
		{
			if (in_Component.m_IsDestroyed)
			{
				return;
			}

			if (!in_Component.m_IsAwake)
			{
				in_Component.m_IsAwake = true;
				SendLifecycle(in_Component, "Awake");

				if (in_Component.m_IsDestroyed || !in_Component.m_GameObject.activeInHierarchy)
				{
					return;
				}
			}

			if (!in_Component.m_IsEnabledCalled && (!(in_Component is Behaviour l_Behaviour) || l_Behaviour.enabled))
			{
				in_Component.m_IsEnabledCalled = true;
				SendLifecycle(in_Component, "OnEnable");
			}
		}

		private static void DeactivateTree(GameObject in_Object)
		{
			foreach (Component l_Component in in_Object.m_Components.ToArray())
			{
				if (l_Component.m_IsEnabledCalled)
				{
					l_Component.m_IsEnabledCalled = false;
					SendLifecycle(l_Component, "OnDisable");
				}
			}

			foreach (Transform l_Child in in_Object.transform.m_Children.ToArray())
			{
				DeactivateTree(l_Child.m_GameObject);
			}
		}

		/// <summary>Sends Start to every ticking component that has not had it (repeats for components created by Start).</summary>
		private static void RunStarts()
		{
			bool l_IsAnyStarted = true;

			while (l_IsAnyStarted)
			{
				l_IsAnyStarted = false;

				foreach (Component l_Component in CollectTicking(null, false))
				{
					if (!l_Component.m_IsStarted && l_Component.m_IsEnabledCalled && !l_Component.m_IsDestroyed && !IsPendingDestroy(l_Component))
					{
						l_Component.m_IsStarted = true;
						l_IsAnyStarted = true;
						SendLifecycle(l_Component, "Start");
					}
				}
			}
		}

		/// <summary>Sends a per-frame message (Update, LateUpdate, FixedUpdate) to every started, ticking component that has it.</summary>
		private static void RunPhase(string in_Message)
		{
			foreach (Component l_Component in CollectTicking(in_Message, true))
			{
				if (l_Component.m_IsEnabledCalled && !l_Component.m_IsDestroyed)
				{
					SendLifecycle(l_Component, in_Message);
				}
			}
		}

		private static List<Component> CollectTicking(string in_Message, bool in_IsStartedOnly)
		{
			List<Component> l_Result = new List<Component>();

			for (int i = 0; i < g_Objects.Count; i++)
			{
				GameObject l_Object = g_Objects[i];

				if (l_Object.m_IsDestroyed || l_Object.m_IsPrefab)
				{
					continue;
				}

				foreach (Component l_Component in l_Object.m_Components)
				{
					if (l_Component.m_IsEnabledCalled && (!in_IsStartedOnly || l_Component.m_IsStarted) && (in_Message == null || FindMethod(l_Component.GetType(), in_Message, false) != null))
					{
						l_Result.Add(l_Component);
					}
				}
			}

			return l_Result;
		}

		private static bool IsPendingDestroy(Component in_Component)
		{
			if (in_Component.m_IsPendingDestroy)
			{
				return true;
			}

			for (Transform l_Transform = in_Component.m_GameObject.transform; l_Transform != null; l_Transform = l_Transform.m_Parent)
			{
				if (l_Transform.m_GameObject.m_IsPendingDestroy)
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Messages
		/// <summary>The method a message of that name reaches on a type: any access level, most derived class first; with an argument a one-parameter method is preferred, without one a parameterless one.</summary>
		internal static MethodInfo FindMethod(Type in_Type, string in_Name, bool in_HasArgument)
		{
			(Type, string, bool) l_Key = (in_Type, in_Name, in_HasArgument);

			if (!g_Methods.TryGetValue(l_Key, out MethodInfo l_Method))
			{
				for (Type l_Type = in_Type; l_Type != null && l_Method == null; l_Type = l_Type.BaseType)
				{
					foreach (MethodInfo l_Candidate in l_Type.GetMethods(ALL_INSTANCE))
					{
						int l_Count = l_Candidate.Name == in_Name && !l_Candidate.IsGenericMethodDefinition ? l_Candidate.GetParameters().Length : -1;

						if (l_Count == (in_HasArgument ? 1 : 0))
						{
							l_Method = l_Candidate;
							break;
						}

						if (l_Count == 0 || l_Count == 1)
						{
							l_Method = l_Method ?? l_Candidate;
						}
					}
				}

				g_Methods[l_Key] = l_Method;
			}

			return l_Method;
		}

		/// <summary>Calls a message method; exceptions are logged, as the engine does, and the frame goes on.</summary>
		internal static object Call(object in_Target, MethodInfo in_Method, object in_Argument)
		{
			try
			{
				return in_Method.Invoke(in_Target, in_Method.GetParameters().Length == 0 ? null : new object[] { in_Argument });
			}
			catch (TargetInvocationException l_Exception)
			{
				Debug.LogException(l_Exception.InnerException ?? l_Exception);
			}
			catch (ArgumentException l_Exception)
			{
				Debug.LogException(l_Exception);
			}

			return null;
		}

		/// <summary>Sends a parameterless lifecycle message to one component if it has the method.</summary>
		internal static void SendLifecycle(Component in_Component, string in_Message)
		{
			MethodInfo l_Method = FindMethod(in_Component.GetType(), in_Message, false);

			if (l_Method != null)
			{
				Call(in_Component, l_Method, null);
			}
		}

		/// <summary>GameObject.SendMessage: calls the method on every component of an active object that has it.</summary>
		internal static void SendMessage(GameObject in_Object, string in_Message, object in_Value, bool in_HasValue, SendMessageOptions in_Options)
		{
			bool l_IsReceived = false;

			if (in_Object.activeInHierarchy)
			{
				foreach (Component l_Component in in_Object.m_Components.ToArray())
				{
					MethodInfo l_Method = l_Component.m_IsDestroyed ? null : FindMethod(l_Component.GetType(), in_Message, in_HasValue);

					if (l_Method != null)
					{
						l_IsReceived = true;
						Call(l_Component, l_Method, in_Value);
					}
				}
			}

			if (!l_IsReceived && in_Options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + in_Message + " has no receiver!");
			}
		}

		/// <summary>Application.Quit: sends OnApplicationQuit to the active components once.</summary>
		internal static void SendApplicationQuit()
		{
			if (g_IsQuitSent)
			{
				return;
			}

			g_IsQuitSent = true;

			foreach (GameObject l_Object in LiveObjects())
			{
				if (l_Object.activeInHierarchy)
				{
					foreach (Component l_Component in l_Object.m_Components.ToArray())
					{
						if (l_Component.m_IsAwake)
						{
							SendLifecycle(l_Component, "OnApplicationQuit");
						}
					}
				}
			}
		}
		#endregion

		#region Destruction
		/// <summary>Object.Destroy: marks the object and destroys it at the end of the frame.</summary>
		internal static void Destroy(Object in_Object)
		{
			if (ReferenceEquals(in_Object, null) || in_Object.m_IsDestroyed || in_Object.m_IsPendingDestroy || IsTransform(in_Object))
			{
				return;
			}

			in_Object.m_IsPendingDestroy = true;
			g_PendingDestroys.Add(in_Object);
		}

		/// <summary>Object.DestroyImmediate.</summary>
		internal static void DestroyImmediate(Object in_Object)
		{
			if (ReferenceEquals(in_Object, null) || in_Object.m_IsDestroyed || IsTransform(in_Object))
			{
				return;
			}

			DestroyNow(in_Object);
		}

		private static bool IsTransform(Object in_Object)
		{
			if (in_Object is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + in_Object.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return true;
			}

			return false;
		}

		private static void DestroyNow(Object in_Object)
		{
			if (in_Object.m_IsDestroyed)
			{
				return;
			}

			if (in_Object is GameObject l_Object)
			{
				DeactivateTree(l_Object);
				SendDestroyTree(l_Object);

				if (!l_Object.m_IsDestroyed)
				{
					Transform l_Transform = l_Object.transform;

					if (l_Transform.m_Parent != null)
					{
						l_Transform.m_Parent.m_Children.Remove(l_Transform);
						l_Transform.m_Parent = null;
					}

					MarkDestroyed(l_Object);
				}
			}
			else if (in_Object is Component l_Component)
			{
				if (l_Component.m_IsEnabledCalled)
				{
					l_Component.m_IsEnabledCalled = false;
					SendLifecycle(l_Component, "OnDisable");
				}

				if (l_Component.m_IsAwake && !l_Component.m_IsDestroyed)
				{
					SendLifecycle(l_Component, "OnDestroy");
				}

				l_Component.m_GameObject.m_Components.Remove(l_Component);
				l_Component.m_IsDestroyed = true;
			}
			else
			{
				in_Object.m_IsDestroyed = true;
			}
		}

		private static void SendDestroyTree(GameObject in_Object)
		{
			foreach (Component l_Component in in_Object.m_Components.ToArray())
			{
				if (l_Component.m_IsAwake && !l_Component.m_IsDestroyed)
				{
					SendLifecycle(l_Component, "OnDestroy");
				}
			}

			foreach (Transform l_Child in in_Object.transform.m_Children.ToArray())
			{
				SendDestroyTree(l_Child.m_GameObject);
			}
		}

		private static void MarkDestroyed(GameObject in_Object)
		{
			in_Object.m_IsDestroyed = true;

			foreach (Component l_Component in in_Object.m_Components)
			{
				l_Component.m_IsDestroyed = true;
				l_Component.m_IsEnabledCalled = false;
			}

			foreach (Transform l_Child in in_Object.transform.m_Children)
			{
				MarkDestroyed(l_Child.m_GameObject);
			}
		}

		private static void RunPendingDestroys()
		{
			while (g_PendingDestroys.Count > 0)
			{
				Object l_Object = g_PendingDestroys[0];
				g_PendingDestroys.RemoveAt(0);
				DestroyNow(l_Object);
			}

			g_Objects.RemoveAll(l_Object => l_Object.m_IsDestroyed);
		}
		#endregion

		#region Instantiate
		/// <summary>Object.Instantiate: copies the hierarchy of a GameObject (or of a component's GameObject) and activates the copy.</summary>
		internal static Object Instantiate(Object in_Original, Vector3? in_Position, Quaternion? in_Rotation)
		{
			if (!in_Original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}

			GameObject l_Source = in_Original as GameObject;

			if (in_Original is Component l_SourceComponent)
			{
				l_Source = l_SourceComponent.m_GameObject;
			}

			// Any other kind of Object, such as a ScriptableObject, throws here, whereas Unity's
			// Instantiate copies it too.
			if (ReferenceEquals(l_Source, null))
			{
				throw new ArgumentException("The stand-in instantiates GameObjects and components only: " + in_Original);
			}

			Dictionary<object, object> l_Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> l_Sources = new List<Component>();
			GameObject l_Copy = CloneTree(l_Source, l_Map, l_Sources);
			Transform l_Transform = l_Copy.transform;

			l_Copy.name = l_Source.name + "(Clone)";
			l_Transform.m_LocalPosition = in_Position ?? l_Source.transform.position;
			l_Transform.m_LocalRotation = in_Rotation ?? l_Source.transform.rotation;
			l_Transform.m_LocalScale = l_Source.transform.m_LocalScale;

			foreach (Component l_Component in l_Sources)
			{
				CopyFields(l_Component, l_Map[l_Component], l_Component.GetType(), typeof(Component), l_Map);
			}

			Activate(l_Copy);
			return (Object)l_Map[in_Original];
		}

		private static GameObject CloneTree(GameObject in_Source, Dictionary<object, object> in_Map, List<Component> in_Sources)
		{
			GameObject l_Copy = new GameObject(in_Source.name);
			l_Copy.m_ActiveSelf = in_Source.m_ActiveSelf;
			l_Copy.tag = in_Source.tag;
			l_Copy.layer = in_Source.layer;
			in_Map[in_Source] = l_Copy;
			in_Map[in_Source.transform] = l_Copy.transform;

			foreach (Component l_Component in in_Source.m_Components)
			{
				if (!(l_Component is Transform) && !l_Component.m_IsDestroyed)
				{
					in_Map[l_Component] = CreateComponent(l_Copy, l_Component.GetType());
					in_Sources.Add(l_Component);
				}
			}

			foreach (Transform l_Child in in_Source.transform.m_Children)
			{
				Transform l_ChildCopy = CloneTree(l_Child.m_GameObject, in_Map, in_Sources).transform;
				l_ChildCopy.m_Parent = l_Copy.transform;
				l_ChildCopy.m_LocalPosition = l_Child.m_LocalPosition;
				l_ChildCopy.m_LocalRotation = l_Child.m_LocalRotation;
				l_ChildCopy.m_LocalScale = l_Child.m_LocalScale;
				l_Copy.transform.m_Children.Add(l_ChildCopy);
			}

			return l_Copy;
		}

		/// <summary>Copies the instance fields declared from <paramref name="in_Type"/> up to (not including) <paramref name="in_StopType"/>.</summary>
		private static void CopyFields(object in_Source, object in_Target, Type in_Type, Type in_StopType, Dictionary<object, object> in_Map)
		{
			for (Type l_Type = in_Type; l_Type != null && l_Type != in_StopType; l_Type = l_Type.BaseType)
			{
				if (!g_Fields.TryGetValue(l_Type, out FieldInfo[] l_Fields))
				{
					l_Fields = l_Type.GetFields(ALL_INSTANCE);
					g_Fields[l_Type] = l_Fields;
				}

				// Every instance field of every access level is copied, [NonSerialized] and
				// private ones included, and values of types outside the cases in CopyValue stay
				// shared with the original; Unity's Instantiate copies only the fields it
				// serializes, and the others keep the values the new object's constructor gives
				// them.
				foreach (FieldInfo l_Field in l_Fields)
				{
					l_Field.SetValue(in_Target, CopyValue(l_Field.GetValue(in_Source), in_Map));
				}
			}
		}

		/// <summary>Value copy for Instantiate: engine objects remapped into the copy, arrays, lists and [Serializable] game classes deep-copied, anything else shared.</summary>
		private static object CopyValue(object in_Value, Dictionary<object, object> in_Map)
		{
			if (in_Value == null || in_Value is string || in_Value.GetType().IsValueType)
			{
				return in_Value;
			}

			if (in_Map.TryGetValue(in_Value, out object l_Mapped))
			{
				return l_Mapped;
			}

			Type l_Type = in_Value.GetType();

			if (in_Value is Object)
			{
				return in_Value;
			}

			if (in_Value is Array l_Array && l_Array.Rank == 1)
			{
				Array l_Copy = Array.CreateInstance(l_Type.GetElementType(), l_Array.Length);
				in_Map[in_Value] = l_Copy;

				for (int i = 0; i < l_Array.Length; i++)
				{
					l_Copy.SetValue(CopyValue(l_Array.GetValue(i), in_Map), i);
				}

				return l_Copy;
			}

			if (l_Type.IsGenericType && l_Type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList l_List = (System.Collections.IList)in_Value;
				System.Collections.IList l_Copy = (System.Collections.IList)Activator.CreateInstance(l_Type, l_List.Count);
				in_Map[in_Value] = l_Copy;

				foreach (object l_Item in l_List)
				{
					l_Copy.Add(CopyValue(l_Item, in_Map));
				}

				return l_Copy;
			}

			if (l_Type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(l_Type) && !IsFrameworkType(l_Type))
			{
				object l_Copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(l_Type);
				in_Map[in_Value] = l_Copy;
				CopyFields(in_Value, l_Copy, l_Type, typeof(object), in_Map);
				return l_Copy;
			}

			return in_Value;
		}
		/// <summary>A .NET library type ([Serializable] there does not make it scene data).</summary>
		private static bool IsFrameworkType(Type in_Type)
		{
			string l_Namespace = in_Type.Namespace ?? "";
			return l_Namespace == "System" || l_Namespace.StartsWith("System.") || l_Namespace.StartsWith("Microsoft.");
		}
		#endregion

		#region Scenes
		/// <summary>Host.RegisterScene: build order is registration order.</summary>
		internal static void RegisterScene(string in_Name, Action in_Builder)
		{
			g_Scenes.Add(new KeyValuePair<string, Action>(in_Name, in_Builder));
		}

		/// <summary>Build index of a registered scene name, or -1.</summary>
		internal static int GetSceneIndex(string in_Name)
		{
			return g_Scenes.FindIndex(l_Scene => l_Scene.Key == in_Name);
		}

		/// <summary>Queues a scene load; null (with an error logged) when there is no such scene.</summary>
		internal static AsyncOperation QueueSceneLoad(int in_Index, string in_Requested, bool in_IsSync)
		{
			if (in_Index < 0 || in_Index >= g_Scenes.Count)
			{
				Debug.LogError("Scene '" + in_Requested + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}

			AsyncOperation l_Operation = new AsyncOperation(in_Index, in_IsSync);
			g_SceneLoads.Add(l_Operation);
			return l_Operation;
		}

		/// <summary>Unloads the active scene (everything but DontDestroyOnLoad objects and prefabs), runs the builder of scene <paramref name="in_Index"/> and activates what it built.</summary>
		internal static void LoadSceneNow(int in_Index)
		{
			foreach (GameObject l_Object in LiveObjects())
			{
				if (!l_Object.m_IsDestroyed && l_Object.transform.m_Parent == null && !l_Object.m_IsPrefab && l_Object.m_Scene != DONT_DESTROY_ON_LOAD_SCENE)
				{
					DestroyNow(l_Object);
				}
			}

			g_Objects.RemoveAll(l_Object => l_Object.m_IsDestroyed);
			g_ActiveScene = new Scene(g_Scenes[in_Index].Key, in_Index, g_NextSceneHandle++);
			g_LoadingDepth++;

			try
			{
				g_Scenes[in_Index].Value();
			}
			finally
			{
				g_LoadingDepth--;
			}

			foreach (GameObject l_Object in LiveObjects())
			{
				if (!l_Object.m_IsDestroyed && l_Object.transform.m_Parent == null)
				{
					ActivateTree(l_Object);
				}
			}

			SceneManager.RaiseSceneLoaded(g_ActiveScene);
		}

		/// <summary>Advances the queued loads: asynchronous ones climb to 0.9 over three frames and wait for allowSceneActivation.</summary>
		private static void ProcessSceneLoads()
		{
			while (g_SceneLoads.Count > 0)
			{
				AsyncOperation l_Operation = g_SceneLoads[0];

				if (!l_Operation.m_IsSync)
				{
					if (l_Operation.m_Progress < 0.9f)
					{
						l_Operation.m_Progress = Math.Min(0.9f, l_Operation.m_Progress + 0.3f);
						return;
					}

					if (!l_Operation.allowSceneActivation)
					{
						return;
					}
				}

				g_SceneLoads.RemoveAt(0);
				LoadSceneNow(l_Operation.m_SceneIndex);
				l_Operation.m_Progress = 1f;
				l_Operation.m_IsDone = true;
			}
		}
		#endregion

		#region Frame
		/// <summary>One frame: time and input advance, queued scene loads, Start, FixedUpdate steps (each followed by Physics2D.Simulate), Update, LateUpdate, coroutines, Invokes, end-of-frame destroys.</summary>
		internal static void RunFrame()
		{
			Time.BeginFrame(Host.FrameTime);
			Input.BeginFrame();
			ProcessSceneLoads();
			RunStarts();

			while (Time.BeginFixedStep())
			{
				try
				{
					RunPhase("FixedUpdate");
					Physics2D.Simulate();
				}
				finally
				{
					Time.EndFixedStep();
				}
			}

			RunStarts();
			RunPhase("Update");
			RunPhase("LateUpdate");
			// Coroutines resume only after LateUpdate here, whereas Unity resumes those waiting on
			// yield null or WaitForSeconds after Update and before LateUpdate.
			RunCoroutines();
			RunInvokes();
			RunPendingDestroys();
		}

		/// <summary>Host.Reset: forgets every object (no messages), scene, coroutine and Invoke.</summary>
		internal static void Reset()
		{
			foreach (GameObject l_Object in g_Objects)
			{
				MarkDestroyed(l_Object);
			}

			g_Objects.Clear();
			g_PendingDestroys.Clear();
			g_Scenes.Clear();
			g_SceneLoads.Clear();
			g_Coroutines.Clear();
			g_Invokes.Clear();
			g_ActiveScene = new Scene("", -1, 0);
			g_LoadingDepth = 0;
			g_IsQuitSent = false;
		}
		#endregion
	}
}
