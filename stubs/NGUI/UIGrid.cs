// Stand-in for NGUI's UIGrid: lays its active children out in a row or a column by cell size, in sibling order.
using UnityEngine;

/// <summary>
/// Arranges its children in a grid line.
/// </summary>
public class UIGrid : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// Direction the children are laid out in.
	/// </summary>
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	#endregion

	#region Fields
	/// <summary>
	/// Horizontal: a row to the right; Vertical: a column downwards.
	/// </summary>
	public Arrangement arrangement = Arrangement.Horizontal;

	/// <summary>
	/// Width of one cell in pixels (local units).
	/// </summary>
	public float cellWidth = 200f;

	/// <summary>
	/// Height of one cell in pixels (local units).
	/// </summary>
	public float cellHeight = 200f;
	#endregion

	#region Public Methods
	/// <summary>
	/// Places the active children one cell apart, starting at the grid's origin, in sibling order;
	/// each keeps its local z.
	/// </summary>
	public void Reposition()
	{
		int l_Index = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform l_Child = transform.GetChild(i);
			if (!l_Child.gameObject.activeSelf)
			{
				continue;
			}

			float l_Z = l_Child.localPosition.z;
			l_Child.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(l_Index * cellWidth, 0f, l_Z)
				: new Vector3(0f, -l_Index * cellHeight, l_Z);
			l_Index++;
		}
	}
	#endregion
}
