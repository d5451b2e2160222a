// Stand-in for NGUI's EventDelegate: a callback kept in a list (e.g. onFinished) and called when the list is executed.
using System;
using System.Collections.Generic;

/// <summary>
/// A callback entry of an NGUI event list.
/// </summary>
[Serializable]
public class EventDelegate
{
	#region Delegates
	/// <summary>
	/// A parameterless callback.
	/// </summary>
	public delegate void Callback();
	#endregion

	#region Fields
	private Callback m_Callback;
	#endregion

	#region Constructors
	/// <summary>
	/// An empty entry.
	/// </summary>
	public EventDelegate()
	{
	}

	/// <summary>
	/// An entry calling the given callback.
	/// </summary>
	public EventDelegate(Callback in_Callback)
	{
		m_Callback = in_Callback;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Calls the callback, if any. Returns whether there was one.
	/// </summary>
	public bool Execute()
	{
		if (m_Callback == null)
		{
			return false;
		}
		m_Callback();
		return true;
	}

	/// <summary>
	/// Adds the callback to the list unless it is already there; returns its entry.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> in_List, Callback in_Callback)
	{
		if (in_List == null)
		{
			return null;
		}

		foreach (EventDelegate l_Delegate in in_List)
		{
			if (l_Delegate != null && l_Delegate.m_Callback == in_Callback)
			{
				return l_Delegate;
			}
		}

		EventDelegate l_New = new EventDelegate(in_Callback);
		in_List.Add(l_New);
		return l_New;
	}

	/// <summary>
	/// Calls the entries the list holds now, in order; entries a callback adds meanwhile wait for the
	/// next execution.
	/// </summary>
	public static void Execute(List<EventDelegate> in_List)
	{
		if (in_List == null)
		{
			return;
		}

		foreach (EventDelegate l_Delegate in in_List.ToArray())
		{
			if (l_Delegate != null)
			{
				l_Delegate.Execute();
			}
		}
	}
	#endregion
}
