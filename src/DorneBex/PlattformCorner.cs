/*
 * Describes a platform end piece: ActiveWidth is the walkable part of its width, and IsLeftSided
 * tells which end it sits at. Plattform reads ActiveWidth to size the platform. In the editor, an
 * unscaled corner draws a yellow line over its active span.
 */
using UnityEngine;
namespace DorneBex
{
	public class PlattformCorner : MonoBehaviour
	{
		public bool IsLeftSided
		{
			get
			{
				return this.m_IsLeftSided;
			}
		}

		public float ActiveWidth
		{
			get
			{
				return this.m_ActiveWidth;
			}
		}

		private void Start()
		{
			this.m_Width = Utils.GetWidth(base.transform);
		}

		private void OnDrawGizmos()
		{
			if (base.transform.parent == null || base.transform.parent.localScale == Vector3.one)
			{
				this.m_Width = Utils.GetWidth(base.transform);
				Gizmos.color = Color.yellow;
				// For a left corner, the active span is the right-hand part, from Width -
				// ActiveWidth to Width. For a right corner it runs from 0 to ActiveWidth.
				Vector3 from = new Vector3(base.transform.position.x + ((!this.m_IsLeftSided) ? 0f : (this.m_Width - this.m_ActiveWidth)), base.transform.position.y, base.transform.position.z);
				Vector3 to = new Vector3(base.transform.position.x + ((!this.m_IsLeftSided) ? this.m_ActiveWidth : this.m_Width), base.transform.position.y, base.transform.position.z);
				Gizmos.DrawLine(from, to);
			}
		}

		[SerializeField]
		private bool m_IsLeftSided = true;

		[SerializeField]
		private float m_ActiveWidth = 1f;

		private float m_Width;
	}
}
