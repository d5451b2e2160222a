// Stand-in for the UniRate rating plug-in: opens the store page to rate, or holds a rating prompt that the host answers with UniRate.Instance.AnswerPrompt.
// Test knob: UniRate.IsNetworkAvailable (true by default); when false, RateIfNetworkAvailable and PromptIfNetworkAvailable raise OnUniRateFaild.
using System;
using UnityEngine;

/// <summary>
/// Asks the player to rate the app in the store.
/// </summary>
public class UniRate
{
	#region Types
	/// <summary>Why rating could not be offered.</summary>
	public enum Error
	{
		/// <summary>There is no network connection.</summary>
		NetworkNotReachable
	}

	/// <summary>Stand-in only: the player's answer to the rating prompt.</summary>
	public enum Answer
	{
		/// <summary>Rate now: opens the store page.</summary>
		Rate,
		/// <summary>Remind me later.</summary>
		RemindLater,
		/// <summary>No, thanks.</summary>
		Decline
	}
	#endregion

	#region Fields
	private const string APP_ID = "com.example.dornebex";

	private static UniRate g_Instance = null;

	private UniRateMarketType m_MarketType = UniRateMarketType.GooglePlay;

	private bool m_IsPromptShown = false;
	#endregion

	#region Events
	/// <summary>The player went to the store page to rate.</summary>
	public event Action OnUserAttemptToRate;

	/// <summary>The player declined to rate.</summary>
	public event Action OnUserDeclinedToRate;

	/// <summary>The player wants to be reminded later.</summary>
	public event Action OnUserWantReminderToRate;

	/// <summary>Rating could not be offered.</summary>
	public event Action<Error> OnUniRateFaild;
	#endregion

	#region Properties
	/// <summary>The plug-in, created on first access.</summary>
	public static UniRate Instance
	{
		get
		{
			if (g_Instance == null)
			{
				g_Instance = new UniRate();
			}
			return g_Instance;
		}
	}

	/// <summary>Stand-in only, for tests: whether the network is reachable. True by default.</summary>
	public static bool IsNetworkAvailable { get; } = true;
	#endregion

	#region Public Methods
	/// <summary>
	/// Opens the store page and raises OnUserAttemptToRate; raises OnUniRateFaild without network.
	/// </summary>
	public void RateIfNetworkAvailable()
	{
		if (!IsNetworkAvailable)
		{
			Fail();
			return;
		}

		Rate();
	}

	/// <summary>
	/// Shows the rating prompt (rate, remind later, decline), which waits for <see cref="AnswerPrompt"/>;
	/// raises OnUniRateFaild without network.
	/// </summary>
	public void PromptIfNetworkAvailable()
	{
		if (!IsNetworkAvailable)
		{
			Fail();
			return;
		}

		m_IsPromptShown = true;
		Debug.Log("UniRate: rating prompt shown (rate, remind later, decline)");
	}

	/// <summary>
	/// Stand-in only, for the host: answers the shown prompt, which raises the matching event (Rate also
	/// opens the store page). Returns false when no prompt is shown.
	/// </summary>
	public bool AnswerPrompt(Answer in_Answer)
	{
		if (!m_IsPromptShown)
		{
			return false;
		}

		m_IsPromptShown = false;
		switch (in_Answer)
		{
			case Answer.Rate:
				Rate();
				break;
			case Answer.RemindLater:
				if (OnUserWantReminderToRate != null)
				{
					OnUserWantReminderToRate();
				}
				break;
			case Answer.Decline:
				if (OnUserDeclinedToRate != null)
				{
					OnUserDeclinedToRate();
				}
				break;
		}
		return true;
	}
	#endregion

	#region Private Methods
	private void Rate()
	{
		Application.OpenURL(m_MarketType == UniRateMarketType.AmazonAppstore ? "amzn://apps/android?p=" + APP_ID : "market://details?id=" + APP_ID);
		if (OnUserAttemptToRate != null)
		{
			OnUserAttemptToRate();
		}
	}

	private void Fail()
	{
		if (OnUniRateFaild != null)
		{
			OnUniRateFaild(Error.NetworkNotReachable);
		}
	}
	#endregion
}
