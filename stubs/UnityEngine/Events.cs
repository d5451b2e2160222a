// Stand-in for the Unity engine's UnityEngine.Events namespace: the callback delegate types the project uses.
namespace UnityEngine.Events
{
	/// <summary>
	/// A callback with two arguments (e.g. SceneManager.sceneLoaded).
	/// </summary>
	public delegate void UnityAction<T0, T1>(T0 in_Arg0, T1 in_Arg1);
}
