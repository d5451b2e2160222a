using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using DorneBex.Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorneBex.Tests
{
	/// <summary>
	/// Starts each test fresh, as a new process would: the stand-in's scenes are destroyed, the static
	/// fields of the game, the stand-ins and the example are reset and their type initializers run again.
	/// </summary>
	public static class Game
	{
		#region Public Methods

		/// <summary>
		/// A fresh process with an empty persistent-data folder, in a folder of its own beside which the
		/// game server keeps its data; returns the persistent-data folder.
		/// </summary>
		public static string Reset()
		{
			string l_Folder = Path.Combine(Path.GetTempPath(), "DorneBexTests", Guid.NewGuid().ToString("N"), "PersistentData");
			Directory.CreateDirectory(l_Folder);
			Reset(l_Folder);
			return l_Folder;
		}

		/// <summary>
		/// A fresh process that keeps the given persistent-data folder, as the next start of the game would.
		/// </summary>
		public static void Reset(string in_Folder)
		{
			Host.Reset();
			ResetStatics(typeof(Host).Assembly);
			ResetStatics(typeof(Scenes).Assembly);
			Host.PersistentDataPath = in_Folder;
			Host.SetRandomSeed(1);
		}

		/// <summary>
		/// Starts the game as the example does: scene 0 (managers, loading screen).
		/// </summary>
		public static void Start(bool in_IsDebug = false)
		{
			Scenes.Register(in_IsDebug);
			Host.Start();
		}

		/// <summary>
		/// Runs one of the example's commands and returns its status line.
		/// </summary>
		public static string Do(string in_Command)
		{
			Program.Execute(in_Command);
			return Program.Status();
		}

		#endregion

		#region Private Methods

		private static void ResetStatics(Assembly in_Assembly)
		{
			foreach (Type l_Type in in_Assembly.GetTypes())
			{
				if (l_Type.ContainsGenericParameters || l_Type.IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					continue;
				}

				foreach (FieldInfo l_Field in l_Type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!l_Field.IsLiteral && !l_Field.IsInitOnly)
					{
						l_Field.SetValue(null, null);
					}
				}

				if (l_Type.TypeInitializer != null)
				{
					// Reflection runs a type initializer only once; a call emitted by hand runs it again.
					DynamicMethod l_Rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, l_Type.Module, true);
					ILGenerator l_Code = l_Rerun.GetILGenerator();
					l_Code.Emit(OpCodes.Call, l_Type.TypeInitializer);
					l_Code.Emit(OpCodes.Ret);
					((Action)l_Rerun.CreateDelegate(typeof(Action)))();
				}
			}
		}

		#endregion
	}
}
