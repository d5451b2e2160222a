// Stand-in for the Unity engine's script attributes (UnityEngine): SerializeField, Tooltip, HideInInspector, RequireComponent (honoured by AddComponent), ExecuteInEditMode.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Serializes a private field (scene data and Resources JSON may set it).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Inspector hint for a field; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		/// <summary>The hint text.</summary>
		public readonly string tooltip;

		/// <summary>With the hint text.</summary>
		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	/// <summary>
	/// Hides a field in the inspector; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// AddComponent first adds the required component types that are missing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>The required type.</summary>
		public Type m_Type0;

		/// <summary>Requires one component type.</summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	/// <summary>
	/// Runs a script in the editor too; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
