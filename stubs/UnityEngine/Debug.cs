// Stand-in for the Unity engine's Debug, LogType, Application and UnityException (UnityEngine): the log goes to standard output and to Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Kind of a log message.
	/// </summary>
	public enum LogType
	{
		/// <summary>An error.</summary>
		Error = 0,
		/// <summary>A failed assertion.</summary>
		Assert = 1,
		/// <summary>A warning.</summary>
		Warning = 2,
		/// <summary>A plain message.</summary>
		Log = 3,
		/// <summary>An exception thrown by a script.</summary>
		Exception = 4
	}

	/// <summary>
	/// Exception type the engine and game scripts throw.
	/// </summary>
	public class UnityException : Exception
	{
		/// <summary>With a message.</summary>
		public UnityException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Logging: each message is printed to standard output (warnings prefixed "Warning: ", errors "Error: ", exceptions "Exception: ") and raised on Application.logMessageReceived with a stack trace.
	/// </summary>
	public static class Debug
	{
		#region Public Methods
		/// <summary>Logs a message.</summary>
		public static void Log(object message)
		{
			Write(LogType.Log, ToText(message), Environment.StackTrace);
		}

		/// <summary>Logs a warning.</summary>
		public static void LogWarning(object message)
		{
			Write(LogType.Warning, ToText(message), Environment.StackTrace);
		}

		/// <summary>Logs an error.</summary>
		public static void LogError(object message)
		{
			Write(LogType.Error, ToText(message), Environment.StackTrace);
		}

		/// <summary>Logs an exception ("Type: message" with the exception's stack trace).</summary>
		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}
		#endregion

		#region Private Methods
		private static string ToText(object in_Message)
		{
			return in_Message == null ? "Null" : in_Message.ToString();
		}

		private static void Write(LogType in_Type, string in_Text, string in_StackTrace)
		{
			switch (in_Type)
			{
				case LogType.Warning:
					Console.WriteLine("Warning: " + in_Text);
					break;
				case LogType.Error:
				case LogType.Assert:
					Console.WriteLine("Error: " + in_Text);
					break;
				case LogType.Exception:
					Console.WriteLine("Exception: " + in_Text + "\n" + in_StackTrace);
					break;
				default:
					Console.WriteLine(in_Text);
					break;
			}

			Application.RaiseLogMessage(in_Text, in_StackTrace, in_Type);
		}
		#endregion
	}

	/// <summary>
	/// The running application.
	/// </summary>
	public static class Application
	{
		#region Types
		/// <summary>Handler of logMessageReceived.</summary>
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		#endregion

		#region Events
		/// <summary>Raised for every logged message.</summary>
		public static event LogCallback logMessageReceived;
		#endregion

		#region Properties
		/// <summary>Folder for saved data (Host.PersistentDataPath); created when read.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.PersistentDataPath);
				return Host.PersistentDataPath;
			}
		}

		/// <summary>Always true: the game is running.</summary>
		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>Always false: this is a player, not the editor.</summary>
		public static bool isEditor
		{
			get { return false; }
		}
		#endregion

		#region Public Methods
		/// <summary>No browser or store here: logs "OpenURL: &lt;url&gt;".</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>Sends OnApplicationQuit to the active scripts and tells the host to stop (Host.IsQuitRequested).</summary>
		public static void Quit()
		{
			Host.IsQuitRequested = true;
			Engine.SendApplicationQuit();
		}
		#endregion

		#region Internal Methods
		/// <summary>Raises logMessageReceived; a failing handler is reported on standard output only.</summary>
		internal static void RaiseLogMessage(string in_Condition, string in_StackTrace, LogType in_Type)
		{
			if (logMessageReceived == null)
			{
				return;
			}

			foreach (LogCallback l_Handler in logMessageReceived.GetInvocationList())
			{
				try
				{
					l_Handler(in_Condition, in_StackTrace, in_Type);
				}
				catch (Exception l_Exception)
				{
					Console.WriteLine("Exception in a log handler: " + l_Exception);
				}
			}
		}

		/// <summary>Drops every handler (Host.Reset).</summary>
		internal static void ClearHandlers()
		{
			logMessageReceived = null;
		}
		#endregion
	}
}
