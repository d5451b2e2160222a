// Stand-in for the GameSparks SDK's data containers (GameSparks.Core): GSData and GSRequestData over a plain dictionary.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
	/// <summary>
	/// Data of a response: a dictionary of strings, numbers (long), nested GSData and lists.
	/// </summary>
	public class GSData
	{
		#region Fields
		private readonly Dictionary<string, object> m_Data;
		#endregion

		#region Constructors
		/// <summary>Empty data.</summary>
		public GSData()
		{
			m_Data = new Dictionary<string, object>();
		}

		internal GSData(Dictionary<string, object> in_Data)
		{
			m_Data = in_Data;
		}
		#endregion

		#region Public Properties and Methods
		/// <summary>The underlying dictionary.</summary>
		public IDictionary<string, object> BaseData
		{
			get { return m_Data; }
		}

		/// <summary>Whether the key is present.</summary>
		public bool ContainsKey(string in_Key)
		{
			return m_Data.ContainsKey(in_Key);
		}

		/// <summary>The value as a string, or null.</summary>
		public string GetString(string in_Key)
		{
			object l_Value;
			return m_Data.TryGetValue(in_Key, out l_Value) && l_Value != null ? l_Value.ToString() : null;
		}

		/// <summary>The numeric value as an int, or null when missing or not a number.</summary>
		public int? GetInt(string in_Key)
		{
			long? l_Value = GetLong(in_Key);
			return l_Value.HasValue ? (int?)l_Value.Value : null;
		}

		/// <summary>The list of data objects, or null.</summary>
		public List<GSData> GetGSDataList(string in_Key)
		{
			object l_Value;
			return m_Data.TryGetValue(in_Key, out l_Value) ? l_Value as List<GSData> : null;
		}
		#endregion

		#region Internal Methods
		internal long? GetLong(string in_Key)
		{
			object l_Value;
			if (!m_Data.TryGetValue(in_Key, out l_Value) || !(l_Value is long || l_Value is int || l_Value is double))
			{
				return null;
			}
			return Convert.ToInt64(l_Value);
		}

		internal List<string> GetStringList(string in_Key)
		{
			object l_Value;
			return m_Data.TryGetValue(in_Key, out l_Value) ? l_Value as List<string> : null;
		}

		internal GSData GetGSData(string in_Key)
		{
			object l_Value;
			return m_Data.TryGetValue(in_Key, out l_Value) ? l_Value as GSData : null;
		}
		#endregion
	}

	/// <summary>
	/// Data to send with a request.
	/// </summary>
	public class GSRequestData : GSData
	{
		/// <summary>Adds a number.</summary>
		public GSRequestData AddNumber(string in_Key, long in_Value)
		{
			BaseData[in_Key] = in_Value;
			return this;
		}

		/// <summary>Adds a list of strings.</summary>
		public GSRequestData AddStringList(string in_Key, List<string> in_Values)
		{
			BaseData[in_Key] = new List<string>(in_Values);
			return this;
		}

		/// <summary>Adds a list of data objects.</summary>
		public GSRequestData AddObjectList(string in_Key, List<GSData> in_Values)
		{
			BaseData[in_Key] = new List<GSData>(in_Values);
			return this;
		}
	}
}
