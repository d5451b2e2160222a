// Stand-in helper shared by the service stand-ins (ads, billing, sign-in, game server): delivers their answers on the next frame, as the real services answer asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hidden persistent component that runs the actions posted by the service stand-ins on a later frame.
/// Created on first use and again after the host destroyed it (Host.Reset).
/// </summary>
internal sealed class ServiceRunner : MonoBehaviour
{
	#region Fields
	private static ServiceRunner g_Instance = null;

	private static List<KeyValuePair<int, Action>> g_Pending = new List<KeyValuePair<int, Action>>();
	#endregion

	#region Internal Methods
	/// <summary>
	/// Runs <paramref name="in_Action"/> on the next frame (never in the frame it was posted).
	/// </summary>
	internal static void NextFrame(Action in_Action)
	{
		if (g_Instance == null)
		{
			GameObject l_Object = new GameObject("ServiceStandIns");
			UnityEngine.Object.DontDestroyOnLoad(l_Object);
			g_Instance = l_Object.AddComponent<ServiceRunner>();
		}

		g_Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, in_Action));
	}
	#endregion

	#region Private Methods
	private void Update()
	{
		// Actions posted this frame (also by the actions run here) wait for the next one.
		List<KeyValuePair<int, Action>> l_Due = g_Pending.FindAll(in_Entry => in_Entry.Key < Time.frameCount);
		g_Pending.RemoveAll(in_Entry => in_Entry.Key < Time.frameCount);

		foreach (KeyValuePair<int, Action> l_Entry in l_Due)
		{
			l_Entry.Value();
		}
	}
	#endregion
}
