/*
 * Connects UniRate's rating prompt to a RateStatus value stored in PlayerData. While the component
 * is enabled, its handlers store 1000 when the user tries to rate and -1 when the user declines.
 * Asking for a reminder stores the level that OpenPrompt recorded. IsAllowedToShowRating reads
 * these values to decide whether to offer the prompt.
 */
using UnityEngine;

namespace DorneBex
{
	public class Rating : MonoBehaviour
	{
		private static Rating g_Instance;

		private int m_CurrentLevel;

		private void Awake()
		{
			g_Instance = this;
		}

		private void OnEnable()
		{
			UniRate.Instance.OnUserAttemptToRate += OnAttemptToRate;
			UniRate.Instance.OnUserDeclinedToRate += OnDeclinedToRate;
			UniRate.Instance.OnUserWantReminderToRate += OnRemindLater;
			UniRate.Instance.OnUniRateFaild += OnFailedToRate;
		}

		private void OnDisable()
		{
			UniRate.Instance.OnUserAttemptToRate -= OnAttemptToRate;
			UniRate.Instance.OnUserDeclinedToRate -= OnDeclinedToRate;
			UniRate.Instance.OnUserWantReminderToRate -= OnRemindLater;
			UniRate.Instance.OnUniRateFaild -= OnFailedToRate;
		}

		public void OpenRating()
		{
			UniRate.Instance.RateIfNetworkAvailable();
		}

		public void OpenPrompt()
		{
			m_CurrentLevel = PlayerData.Instance.ActiveLevel;

			UniRate.Instance.PromptIfNetworkAvailable();
		}

		public bool IsAllowedToShowRating()
		{
			// The prompt is allowed only above level 10 on levels ending in 1 (11, 21, 31 and so
			// on), never after a rating attempt or a decline, and not on the same level as a
			// remind-later; after a reminder at 21, level 21 is skipped and 31 is allowed.
			return PlayerData.Instance.RateStatus != -1 &&
				PlayerData.Instance.RateStatus != 1000 &&
				PlayerData.Instance.ActiveLevel > 10 &&
				PlayerData.Instance.ActiveLevel % 10 == 1 &&
				PlayerData.Instance.RateStatus != PlayerData.Instance.ActiveLevel;
		}

		public void OnAttemptToRate()
		{
			PlayerData.Instance.RateStatus = 1000;
		}

		public void OnDeclinedToRate()
		{
			PlayerData.Instance.RateStatus = -1;
		}

		public void OnRemindLater()
		{
			PlayerData.Instance.RateStatus = m_CurrentLevel;
		}

		public void OnFailedToRate(UniRate.Error in_Error)
		{
			Debug.LogWarning("Error on rating " + in_Error);
		}

		public static Rating Instance
		{
			get { return g_Instance; }
		}
	}
}
