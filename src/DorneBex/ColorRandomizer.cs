/*
 * Draws one color at random from the serialized list and applies that same color to every
 * SpriteRenderer on this object and its children.
 */
using UnityEngine;

namespace DorneBex
{
		[RequireComponent(typeof(SpriteRenderer))]
	public class ColorRandomizer : AbstractRandomizer
	{
		[SerializeField]
		private Color[] m_Colors;

		public override void Randomize()
		{
			Color l_Color = m_Colors[Random.Range(0, m_Colors.Length)];
			SpriteRenderer[] l_SpriteRenderers = GetComponentsInChildren<SpriteRenderer>();

			foreach (SpriteRenderer l_SpriteRenderer in l_SpriteRenderers)
			{
				l_SpriteRenderer.color = l_Color;
			}
		}
	}
}
