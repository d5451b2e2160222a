/*
 * Copies the target's x onto this object every frame, in edit mode too, while keeping the y and z
 * read in Start. The target defaults to the main camera.
 */
using UnityEngine;
namespace DorneBex
{
	[ExecuteInEditMode]
	public class MoveWithCamera : MonoBehaviour
	{
		private void Start()
		{
			if (this.m_Target == null)
			{
				this.m_Target = Camera.main.transform;
			}
			this.m_Position = base.transform.position;
			this.UpdatePosition();
		}

		private void Update()
		{
			this.UpdatePosition();
		}

		private void UpdatePosition()
		{
			this.m_Position.x = this.m_Target.position.x;
			base.transform.position = this.m_Position;
		}

		[SerializeField]
		private Transform m_Target;

		private Vector3 m_Position;
	}
}
