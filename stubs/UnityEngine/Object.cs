// Stand-in for the Unity engine's Object (UnityEngine): base of all engine objects; instantiation, destruction, lookup and the engine-style null check.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base class of everything the engine manages. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		#region Fields
		private string m_Name = "";

		/// <summary>Set once the object has been destroyed.</summary>
		internal bool m_IsDestroyed;

		/// <summary>Set when <see cref="Destroy"/> has been called; the object goes at the end of the frame.</summary>
		internal bool m_IsPendingDestroy;
		#endregion

		#region Properties
		/// <summary>
		/// The name of the object (for a component, the name of its GameObject).
		/// </summary>
		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Makes a live copy of <paramref name="original"/> and returns it typed.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Instantiate(original, null, null);
		}

		/// <summary>
		/// Makes a live copy placed at a world position and rotation, and returns it typed.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Instantiate(original, position, rotation);
		}

		/// <summary>
		/// Destroys a GameObject, component or asset at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		/// <summary>
		/// Destroys a GameObject, component or asset at once.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyImmediate(obj);
		}

		/// <summary>
		/// Keeps the root of the target's hierarchy alive when a scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Engine.DontDestroyOnLoad(target);
		}

		/// <summary>
		/// The first component (or GameObject) of type <typeparamref name="T"/> on an active object, or null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>
		/// All components (or GameObjects) of type <typeparamref name="T"/> on active objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l_Result = new List<T>();

			foreach (Object l_Object in Engine.FindObjects(typeof(T), false))
			{
				l_Result.Add((T)l_Object);
			}

			return l_Result.ToArray();
		}

		/// <summary>
		/// The first object of the given type on an active object, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			List<Object> l_Found = Engine.FindObjects(type, true);
			return l_Found.Count > 0 ? l_Found[0] : null;
		}

		/// <summary>
		/// "name (Type)", or "null" once destroyed.
		/// </summary>
		public override string ToString()
		{
			return m_IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// Engine-style equality: a destroyed object equals null.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}

			return this == (Object)other;
		}

		/// <summary>
		/// Reference hash.
		/// </summary>
		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region Operators
		/// <summary>
		/// True when both are the same live object, or both are null or destroyed.
		/// </summary>
		public static bool operator ==(Object x, Object y)
		{
			bool l_IsXNull = ReferenceEquals(x, null) || x.m_IsDestroyed;
			bool l_IsYNull = ReferenceEquals(y, null) || y.m_IsDestroyed;

			if (l_IsXNull || l_IsYNull)
			{
				return l_IsXNull && l_IsYNull;
			}

			return ReferenceEquals(x, y);
		}

		/// <summary>
		/// Negation of ==.
		/// </summary>
		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		/// <summary>
		/// True for a live (not null, not destroyed) object.
		/// </summary>
		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.m_IsDestroyed;
		}
		#endregion

		#region Internal Methods
		/// <summary>Reads the name; components forward to their GameObject.</summary>
		internal virtual string GetName()
		{
			return m_Name;
		}

		/// <summary>Writes the name; components forward to their GameObject.</summary>
		internal virtual void SetName(string in_Name)
		{
			m_Name = in_Name;
		}
		#endregion
	}
}
