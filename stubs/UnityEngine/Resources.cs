// Stand-in for the Unity engine's Resources and ScriptableObject (UnityEngine): settings assets read from Resources/<path>.json beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Base of data assets.
	/// </summary>
	public class ScriptableObject : Object
	{
	}

	/// <summary>
	/// Loads assets: <c>Resources/&lt;path&gt;.json</c> in the program's folder names a ScriptableObject type ("$type") and its serialized fields.
	/// </summary>
	public static class Resources
	{
		#region Fields
		private static Dictionary<string, Object> g_Loaded = new Dictionary<string, Object>();
		#endregion

		#region Public Methods
		/// <summary>The asset at <paramref name="path"/> (the same object on every call), or null when there is no such file.</summary>
		public static Object Load(string path)
		{
			if (g_Loaded.TryGetValue(path, out Object l_Asset) && l_Asset)
			{
				return l_Asset;
			}

			// Unity loads assets packed into the build from any Resources folder. This stub only
			// finds a loose JSON file under Resources beside the program, and only when the path
			// matches that file's name.
			string l_File = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");

			if (!File.Exists(l_File))
			{
				return null;
			}

			using (JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(l_File)))
			{
				JsonElement l_Root = l_Document.RootElement;
				string l_TypeName = l_Root.GetProperty("$type").GetString();
				Type l_Type = FindType(l_TypeName);

				if (l_Type == null || !typeof(ScriptableObject).IsAssignableFrom(l_Type))
				{
					throw new FormatException(l_File + ": '" + l_TypeName + "' is not a ScriptableObject type.");
				}

				l_Asset = (Object)Activator.CreateInstance(l_Type, true);
				l_Asset.name = Path.GetFileName(path);
				Fill(l_Asset, l_Type, l_Root);
			}

			g_Loaded[path] = l_Asset;
			return l_Asset;
		}
		#endregion

		#region Internal Methods
		/// <summary>Forgets the loaded assets (Host.Reset).</summary>
		internal static void Reset()
		{
			g_Loaded.Clear();
		}
		#endregion

		#region Private Methods
		private static Type FindType(string in_Name)
		{
			foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type l_Type = l_Assembly.GetType(in_Name);

				if (l_Type != null)
				{
					return l_Type;
				}
			}

			return null;
		}

		/// <summary>Sets the serialized fields named by the JSON object's properties.</summary>
		private static void Fill(object in_Target, Type in_Type, JsonElement in_Json)
		{
			foreach (JsonProperty l_Property in in_Json.EnumerateObject())
			{
				if (l_Property.Name == "$type")
				{
					continue;
				}

				FieldInfo l_Field = FindSerializedField(in_Type, l_Property.Name);

				if (l_Field == null)
				{
					// Unity skips serialized data that matches no field of the type, but this stub
					// throws a FormatException for any JSON property without a matching public or
					// [SerializeField] field.
					throw new FormatException("Unknown property '" + l_Property.Name + "' for " + in_Type.FullName + ".");
				}

				l_Field.SetValue(in_Target, Read(l_Field.FieldType, l_Property.Value));
			}
		}

		/// <summary>A public or [SerializeField] instance field of that name, base classes included.</summary>
		private static FieldInfo FindSerializedField(Type in_Type, string in_Name)
		{
			for (Type l_Type = in_Type; l_Type != null; l_Type = l_Type.BaseType)
			{
				FieldInfo l_Field = l_Type.GetField(in_Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

				if (l_Field != null && ((l_Field.IsPublic && !l_Field.IsNotSerialized) || l_Field.IsDefined(typeof(SerializeField), false)))
				{
					return l_Field;
				}
			}

			return null;
		}

		private static object Read(Type in_Type, JsonElement in_Json)
		{
			if (in_Json.ValueKind == JsonValueKind.Null)
			{
				return in_Type.IsValueType ? Activator.CreateInstance(in_Type) : null;
			}

			if (in_Type == typeof(string))
			{
				return in_Json.GetString();
			}

			if (in_Type == typeof(bool))
			{
				return in_Json.GetBoolean();
			}

			if (in_Type == typeof(int))
			{
				return in_Json.GetInt32();
			}

			if (in_Type == typeof(long))
			{
				return in_Json.GetInt64();
			}

			if (in_Type == typeof(float))
			{
				return in_Json.GetSingle();
			}

			if (in_Type == typeof(double))
			{
				return in_Json.GetDouble();
			}

			if (in_Type.IsEnum)
			{
				return in_Json.ValueKind == JsonValueKind.String ? Enum.Parse(in_Type, in_Json.GetString()) : Enum.ToObject(in_Type, in_Json.GetInt32());
			}

			if (in_Type == typeof(LayerMask))
			{
				return (LayerMask)in_Json.GetInt32();
			}

			if (in_Type.IsArray)
			{
				Type l_ElementType = in_Type.GetElementType();
				Array l_Array = Array.CreateInstance(l_ElementType, in_Json.GetArrayLength());
				int l_Index = 0;

				foreach (JsonElement l_Item in in_Json.EnumerateArray())
				{
					l_Array.SetValue(Read(l_ElementType, l_Item), l_Index++);
				}

				return l_Array;
			}

			if (in_Type.IsGenericType && in_Type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l_List = (IList)Activator.CreateInstance(in_Type);

				foreach (JsonElement l_Item in in_Json.EnumerateArray())
				{
					l_List.Add(Read(in_Type.GetGenericArguments()[0], l_Item));
				}

				return l_List;
			}

			if (in_Json.ValueKind == JsonValueKind.Object && (in_Type.IsValueType || in_Type.IsDefined(typeof(SerializableAttribute), false)))
			{
				object l_Value = Activator.CreateInstance(in_Type, true);
				Fill(l_Value, in_Type, in_Json);
				return l_Value;
			}

			throw new FormatException("Cannot read a " + in_Type.FullName + " from " + in_Json.ValueKind + ".");
		}
		#endregion
	}
}
