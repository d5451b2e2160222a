/*
 * Button hook that plays the menu press sound on press-down and the click sound on click.
 */
using UnityEngine;

namespace DorneBex
{
	public class PlayButtonSound : MonoBehaviour
	{
		#region member methods
		public void OnPress(bool in_IsPressed)
		{
			if(in_IsPressed)
			{
				MenuSound.Instance.PlayPress();
			}
		}

		public void OnClick()
		{
			MenuSound.Instance.PlayClick();
		}
		#endregion
	}
}
