/*
 * Start button of a level. Awake holds the bee and hornet controllers until the game starts, a
 * click plays the button's animation and hides MrsBear when no menu is open, and Disable wakes the
 * bear, releases the controllers, hides the button and shows the level tasks.
 */
using UnityEngine;

namespace DorneBex
{
	public class GoButton : MonoBehaviour
	{
		private void Awake()
		{
			BeeController2.IsGameStarted = false;
			HornetController.IsGameStarted = false;
		}
		public void OnClick()
		{
			// Clicks are ignored while any menu is open.
			if (MenuType.NONE.Equals(Menus.Instance.CurrentMenuType))
			{
				GetComponent<Animation>().Play();
				MenuSound.Instance.PlayPlock();

				if (MrsBear.Instance != null)
				{
					MrsBear.Instance.Hide();
				}
			}
		}

		public void Disable()
		{
			if (BearController.Instance != null)
			{
				BearController.Instance.WakeUp();
			}

			BeeController2.IsGameStarted = true;
			HornetController.IsGameStarted = true;

			gameObject.SetActive(false);

			// Without a task manager, the honey pot animation plays instead of showing tasks.
			if (LevelTaskManager.Instance == null)
			{
				HoneyPot.Instance.GetComponent<Animation>().Play();
			}

			else
			{
				LevelTaskManager.Instance.Show();
			}
		}
	}
}
