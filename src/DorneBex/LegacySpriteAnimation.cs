/*
 * Cycles a SpriteRenderer through a sprite array, also in edit mode.
 */
using UnityEngine;

namespace DorneBex
{
[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class LegacySpriteAnimation : MonoBehaviour
{
#region Editor Parameters
	[SerializeField] private Sprite[] m_Frames;
	[SerializeField] private int m_Multiplicator = 33;
#endregion

#region Internal Structures
	private SpriteRenderer m_Renderer;
#endregion

#region Event Handling
	void Start()
	{
		m_Renderer = GetComponent<SpriteRenderer>();
	}
	
	void Update()
	{
		// Frame index wraps elapsed time times m_Multiplicator: at 33 and 1.5 s with 12 frames, 49
		// % 12 shows frame 1.
		if (m_Frames != null && m_Frames.Length > 0)
			m_Renderer.sprite = m_Frames[(int)(Time.time * m_Multiplicator) % m_Frames.Length];
	}
#endregion

}
}
