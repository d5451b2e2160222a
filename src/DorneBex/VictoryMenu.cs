/*
 * Plays the level-result sequence, then shows the friends' highscore list. OpenMenu resets the
 * display state. With a score of 0 it goes straight to the highscore list. Otherwise it starts a
 * chain: the honey score counts up point by point, an optional new-record badge plays, each
 * collected gelee slot lights up, newly earned gelee fly into the global counter, and that counter
 * fades out. Each step schedules the next by method name through Invoke or through an animation's
 * onFinished callback, so renaming a step method means updating the matching Invoke string. Delays
 * and clip names come from the serialized VictoryMenuAnimations.
 */
using UnityEngine;
using System.Collections.Generic;
using DorneBex;

namespace DorneBex
{
public class VictoryMenu : Menu
{
#region Classes
	/// <summary>
	/// Animation references, clip names and delays for each stage; HoneyCounter is found in Start
	/// rather than set in the inspector.
	/// </summary>
	[System.Serializable]
	public class VictoryMenuAnimations
	{
		[HideInInspector]
		public GameObject HoneyCounter;
		public Animator InnerHoneyCounterAnimator;
		public Animation NewRecordAnimation;
		/// <summary>
		/// Slots 0 to CollectedGelee−1 are switched from the inactive object to the active one.
		/// </summary>
		public GameObject[] GeleeRoyaleActives;
		public GameObject[] GeleeRoyaleInactives;
		public Animation GeleeCounterAnimation;
		/// <summary>
		/// Indexed from 3−NewGelee to 2, so three entries are needed; with NewGelee 1 only index 2
		/// flies.
		/// </summary>
		public GameObject[] FlyingGeleeEffects;
		public Animation HighscoreFadeInAnimation;

		public string HoneyCounterFlyOut = "Score@FlyOut";
		public float DelayAfterStart = 0.7f;

		public string InnerHoneyCounterCount = "Increase";
		public string InnerHoneyCounterGlowIn = "GlowIn";
		public string InnerHoneyCounterGlowOut = "GlowOut";

		public float DelayAfterHoneyCount = 0.7f;
		public float DelayAfterNewRecord = 0.7f;

		public float DelayBetweenGeleeRoyaleCount = 0.7f;
		public float DelayAfterGeleeRoyaleCount = 0.7f;

		public string GeleeCounterFadeIn = "GeleeCounter@FadeIn";
		public float DelayAfterGeleeCounterFadeIn = 0.2f;

		public string GeleeCounterFadeOut = "GeleeCounter@FadeOut";

		public float DelayBetweenGeleeCounterCount = 0.5f;
		public float DelayAfterGeleeCounterCount = 0.2f;
		public float FlyGeleeEffectLength = 1f;
		public string GeleeCounterCount = "GeleeCounter@Count";

		public float DelayAfterGeleeCounterFadeOut = 0.5f;
	}
#endregion

#region Editor Parameters
	[SerializeField] private UILabel m_ScoreLabel;
	[SerializeField] private GameObject m_NewHighScore;
	[SerializeField] private UIWidget m_HighScoreContainer;
	[SerializeField] private GameObject m_HighscoreEntryPrefab;
	[SerializeField] private GameObject[] m_Titles;
	[SerializeField] private Transform m_GeleeEffectTarget;
	[SerializeField] private GeleeRoyaleCounter m_GeleeCounter;

	[SerializeField] private VictoryMenu.VictoryMenuAnimations m_Animations;

	/// <summary>
	/// Three labels showing the level's Score1Gelee, Score2Gelee and Score3Gelee thresholds.
	/// </summary>
	[SerializeField] private UILabel[] m_NeededHoneyLabels;

	/// <summary>
	/// Base of the exponential speed-up used in IncreaseScore.
	/// </summary>
	[SerializeField] private float m_SpeedFactor = 1.3f;
#endregion
	
#region Internal Structures
	/// <summary>
	/// Honey value currently shown; counts up toward Score.Instance.Honey.
	/// </summary>
	private int m_DisplayScore;
	private ActiveAnimation m_ActiveAnimation;
	/// <summary>
	/// Animator speed captured in Start; it scales the delay between score increments.
	/// </summary>
	private float m_StartSpeed;

	private int m_LevelIndex;
	private LevelResultData m_LevelResult;
	private int m_ActiveGeleeCount;
	private int m_GlobalGeleeCount;

	/// <summary>
	/// Makes the glow-out and the stages after it start only once per opening.
	/// </summary>
	private bool m_IsIncreaseAnimationFinished;
#endregion

#region Event Handling
	/// <summary>
	/// The grandparent must have a direct child named Score, otherwise this throws.
	/// </summary>
	void Start()
	{
		if (m_Animations.InnerHoneyCounterAnimator != null)
			m_StartSpeed = m_Animations.InnerHoneyCounterAnimator.speed;

		// Find honey counter in scene to animate flyout
		m_Animations.HoneyCounter = transform.parent.parent.Find ("Score")?.gameObject;
		if (m_Animations.HoneyCounter == null)
			throw new UnityException ("The honey counter (game object named 'Score') could not be found. Did you mess up scene hierarchy? -_-");
	}
#endregion

#region Public Functions
	/// <summary>
	/// Resets all sequence state on every opening so the menu can be shown again.
	/// </summary>
	public override void OpenMenu()
	{
		base.OpenMenu();

		// Invoke delays run on scaled time, so a paused time scale would stall the whole sequence.
		Time.timeScale = 1f;

		m_IsIncreaseAnimationFinished = false;

		PauseButton.Instance.gameObject.SetActive(false);
	
		m_Animations.HoneyCounter.GetComponent<Animation> ().Play(m_Animations.HoneyCounterFlyOut);

		m_LevelResult = PlayerData.Instance.LastLevelResult;
		m_LevelIndex = PlayerData.Instance.ActiveLevel;

		m_DisplayScore = 0;
		m_ScoreLabel.text = "0";
		m_ActiveGeleeCount = 0;
		m_GlobalGeleeCount = 0;

		m_NeededHoneyLabels[0].text = LevelConfiguration.Instance.GetCurrentLevel().Score1Gelee.ToString();
		m_NeededHoneyLabels[1].text = LevelConfiguration.Instance.GetCurrentLevel().Score2Gelee.ToString();
		m_NeededHoneyLabels[2].text = LevelConfiguration.Instance.GetCurrentLevel().Score3Gelee.ToString();

		// Exactly one title is active for 0 to 3 gelee, with 0 and 1 sharing the first; higher
		// counts activate none.
		m_Titles[0].SetActive(m_LevelResult.CollectedGelee <= 1);
		m_Titles[1].SetActive(m_LevelResult.CollectedGelee == 2);
		m_Titles[2].SetActive(m_LevelResult.CollectedGelee == 3);
		
		// hide the high score container
		m_HighScoreContainer.rightAnchor.absolute -= m_HighScoreContainer.width;

		// if it is not a success, show the highscore list now, else show all result animations
		if (m_LevelResult.Score == 0)
		{
			// A score of 0 skips every count-up stage.
			OnSetupHighscoreList();
		}
		else 
		{
			Invoke("ScoreGlowIn", m_Animations.DelayAfterStart);
		}
	}

	/// <summary>
	/// Counting starts when the glow-in finishes, or immediately if no animation could be started.
	/// </summary>
	private void ScoreGlowIn()
	{
		m_ActiveAnimation = ActiveAnimation.Play(m_Animations.InnerHoneyCounterAnimator, m_Animations.InnerHoneyCounterGlowIn, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		if (m_ActiveAnimation != null)
		{
			EventDelegate.Add(m_ActiveAnimation.onFinished, IncreaseScore);
		}
		else
		{
			IncreaseScore();
		}
	}

	/// <summary>
	/// Without an animator, the score jumps to its final value. Otherwise each step adds one point
	/// and waits 0.4 / (startSpeed × factor^(Honey−shown−1)). With Honey 10, speed 1 and factor
	/// 1.3, the first wait is about 0.4/8.16 ≈ 0.05 s and the last is 0.4 × 1.3 = 0.52 s, so
	/// counting slows toward the end.
	/// </summary>
	private void IncreaseScore()
	{
		if (m_Animations.InnerHoneyCounterAnimator == null)
		{
			m_DisplayScore = Score.Instance.Honey;
			m_ScoreLabel.text = m_DisplayScore.ToString();

			OnIncreaseAnimationFinished();
		}
		else
		{
			m_DisplayScore++;
			m_ScoreLabel.text = m_DisplayScore.ToString();
			MenuSound.Instance.PlayPling();

			Invoke("OnIncreaseAnimationFinished", .4f / (m_StartSpeed * Mathf.Pow(m_SpeedFactor, Score.Instance.Honey - m_DisplayScore - 1)));
		}
	}

	/// <summary>
	/// Alternates with IncreaseScore until the shown value reaches Score.Instance.Honey. Then it
	/// plays the glow-out once and goes to the new-record badge or straight to the gelee count.
	/// </summary>
	private void OnIncreaseAnimationFinished()
	{
		if(m_DisplayScore < Score.Instance.Honey)
		{
			IncreaseScore();
		}
		else if (!m_IsIncreaseAnimationFinished)
		{
			m_IsIncreaseAnimationFinished = true;
			m_ActiveAnimation = ActiveAnimation.Play(m_Animations.InnerHoneyCounterAnimator, m_Animations.InnerHoneyCounterGlowOut, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			
			if (m_LevelResult.IsNewHighscore)
			{
				Invoke("OnNewRecord", m_Animations.DelayAfterHoneyCount);
			}
			else
			{
				Invoke("OnLevelGeleeCount", m_Animations.DelayAfterHoneyCount);
			}
		}
	}

	/// <summary>
	/// The chain continues only through the badge animation's onFinished callback.
	/// </summary>
	private void OnNewRecord()
	{
		m_ActiveAnimation = ActiveAnimation.Play(m_Animations.NewRecordAnimation, "NewHighscoreBadge", AnimationOrTween.Direction.Forward);
		if (m_ActiveAnimation != null)
		{
			EventDelegate.Add(m_ActiveAnimation.onFinished, OnNewRecordFinished);
		}
	}
	
	private void OnNewRecordFinished()
	{
		Invoke("OnLevelGeleeCount", m_Animations.DelayAfterNewRecord);
      MenuSound.Instance.PlayBang ();
	}

	/// <summary>
	/// Lights one slot per call. With CollectedGelee 2: slot 0, wait DelayBetweenGeleeRoyaleCount,
	/// slot 1, wait DelayAfterGeleeRoyaleCount, then fade in the global counter. With 0 it fades in
	/// at once.
	/// </summary>
	private void OnLevelGeleeCount()
	{
		if (m_ActiveGeleeCount < m_LevelResult.CollectedGelee)
		{
			m_Animations.GeleeRoyaleActives[m_ActiveGeleeCount].SetActive(true);
			m_Animations.GeleeRoyaleInactives[m_ActiveGeleeCount].SetActive(false);
			m_ActiveGeleeCount++;
			MenuSound.Instance.PlayGlitterBang();
			if (m_ActiveGeleeCount < m_LevelResult.CollectedGelee)
			{
				Invoke("OnLevelGeleeCount", m_Animations.DelayBetweenGeleeRoyaleCount);
			}
			else 
			{
				Invoke("OnGlobalGeleeFadeIn", m_Animations.DelayAfterGeleeRoyaleCount);
			}
		}
		else 
		{
			OnGlobalGeleeFadeIn();
		}
	}

	/// <summary>
	/// The counter first shows the balance without this level's new gelee plus those already flown,
	/// e.g. balance 7 with 2 new shows 5. With no new gelee the sequence goes straight to the
	/// highscore list.
	/// </summary>
	private void OnGlobalGeleeFadeIn()
	{
		if (m_LevelResult.NewGelee > 0)
		{
			m_GeleeCounter.UpdateDisplay(PlayerData.Instance.GeleeRoyal - m_LevelResult.NewGelee + m_GlobalGeleeCount);
			m_ActiveAnimation = ActiveAnimation.Play(m_Animations.GeleeCounterAnimation, m_Animations.GeleeCounterFadeIn, AnimationOrTween.Direction.Forward);
			EventDelegate.Add(m_ActiveAnimation.onFinished, OnGlobalGeleeFadeInFinished);
			Invoke("PlayFlyIn", 0.5f);
		}
		else 
		{
			OnSetupHighscoreList();
		}
	}

	private void PlayFlyIn()
	{
		MenuSound.Instance.PlayFlyIn();
	}
	
	private void OnGlobalGeleeFadeInFinished()
	{
		Invoke("OnGlobalGeleeCount", m_Animations.DelayAfterGeleeCounterFadeIn);
	}
	
	/// <summary>
	/// All NewGelee effects fly together in one pass toward the counter target. The effect handler
	/// then shows the full balance and schedules the fade-out.
	/// </summary>
	private void OnGlobalGeleeCount()
	{
		if (m_GlobalGeleeCount < m_LevelResult.NewGelee)
		{
			for(int i = 3 - m_LevelResult.NewGelee; i < 3; i++)
			{
				m_Animations.FlyingGeleeEffects[i].GetComponent<ParticleSystem>().Play();
				TweenPosition tween = m_Animations.FlyingGeleeEffects[i].GetComponent<TweenPosition>();
				tween.worldSpace = true;
				// Each tween runs from the effect's current world position to the target, over
				// FlyGeleeEffectLength seconds.
				tween.from = tween.transform.position;
				tween.to = m_GeleeEffectTarget.position;
				tween.duration = m_Animations.FlyGeleeEffectLength;
				tween.enabled = true;
				tween.PlayForward();
			}
			MenuSound.Instance.PlayGlitter();
			Invoke("OnGlobalGeleeCountEffect", m_Animations.FlyGeleeEffectLength);
		}
		else
		{
			Invoke("OnGlobalGeleeFadeOut", m_Animations.DelayAfterGeleeCounterCount);
		}
	}

	/// <summary>
	/// The flying effekt is over
	/// </summary>
	private void OnGlobalGeleeCountEffect()
	{
		// Generate new gelee
		m_GeleeCounter.UpdateDisplay(PlayerData.Instance.GeleeRoyal);
	 	// Stops the same slots that OnGlobalGeleeCount started.
	 	for(int i = 3 - m_LevelResult.NewGelee; i < 3; i++)
		{
			m_Animations.FlyingGeleeEffects[i].GetComponent<ParticleSystem>().Stop();
		}
		m_ActiveAnimation = ActiveAnimation.Play(m_Animations.GeleeCounterAnimation, m_Animations.GeleeCounterCount, AnimationOrTween.Direction.Forward);
		m_GeleeEffectTarget.GetComponentInChildren<ParticleSystem>().Play();
		m_GlobalGeleeCount++;
		MenuSound.Instance.PlayGlitterBang();
		Invoke("OnGlobalGeleeFadeOut", m_Animations.DelayAfterGeleeCounterCount);
	}

	/// <summary>
	/// The highscore list is set up after this fade-out's onFinished callback and a further delay.
	/// </summary>
	private void OnGlobalGeleeFadeOut()
	{
		m_ActiveAnimation = ActiveAnimation.Play(m_Animations.GeleeCounterAnimation, m_Animations.GeleeCounterFadeOut, AnimationOrTween.Direction.Forward);
		EventDelegate.Add(m_ActiveAnimation.onFinished, OnGlobalGeleeFadeOutFinished);
		MenuSound.Instance.PlayFlyOut();
	}

	private void OnGlobalGeleeFadeOutFinished()
	{
		Invoke("OnSetupHighscoreList", m_Animations.DelayAfterGeleeCounterFadeOut);
	}

	/// <summary>
	/// Shows nothing unless the player is logged in. Otherwise it lists up to five friends for this
	/// level with the player inserted by score. Old grid entries are destroyed first because the
	/// menu can open again.
	/// </summary>
	private void OnSetupHighscoreList()
	{
		if (SocialManager.IsLoggedIn)
		{
			// destroy previous generated entries
			UIGrid grid = m_HighScoreContainer.GetComponentInChildren<UIGrid>();
			for (int i = grid.transform.childCount-1; i >= 0; i--)
			{
				DestroyImmediate(grid.transform.GetChild(i).gameObject);
			}

			// generate entries
			List<FriendData> friends = SocialManager.Instance.SocialData.GetHighscores(m_LevelIndex);
			bool isUserListed = false;
			int lastRanking = 0;
			int lastScore = int.MaxValue;
			int equalRankedSteps = 0;

			int userRankedScore = PlayerData.Instance.GetScoreForLevel(m_LevelIndex);

			for (int i = 0; i < Mathf.Min(friends.Count, 5); i++)
			{
				FriendData friend = friends[i];
				GameObject highscoreEntry;
				int friendScore = friend.Highscores[m_LevelIndex];

				// Ties share a rank and the next lower score skips past them; the steps assume
				// descending order. Friends 300, 200, 200, 100 with the player at 200 get ranks 1,
				// 2 (player), 2, 2, 5.
				if (friendScore < lastScore)
				{
					lastRanking += 1 + equalRankedSteps;
					equalRankedSteps = 0;
				}
				else 
				{
					equalRankedSteps++;
				}

				// The player goes before the first friend they tie or beat, sharing that rank on a
				// tie; a strictly higher score moves the friend one rank down.
				if (!isUserListed && userRankedScore >= friendScore)
				{
					highscoreEntry = GameObject.Instantiate(m_HighscoreEntryPrefab);
					highscoreEntry.GetComponent<HighscoreEntry>().Init(SocialManager.Instance.SocialData.UserName, userRankedScore, SocialManager.Instance.SocialData.UserTexture, lastRanking, null, true);
					// Reparenting keeps world scale, so local scale is reset to one afterwards.
					highscoreEntry.transform.parent = grid.transform;
					highscoreEntry.transform.localScale = Vector3.one;

					isUserListed = true;

					if (userRankedScore > friendScore)
					{
						lastRanking++;
					}
					else 
					{
						equalRankedSteps++;
					}
				}

				highscoreEntry = GameObject.Instantiate(m_HighscoreEntryPrefab);
				highscoreEntry.GetComponent<HighscoreEntry>().Init(friend.Name, friendScore, friend.UserTexture, lastRanking, friend);
				highscoreEntry.transform.parent = grid.transform;
				highscoreEntry.transform.localScale = Vector3.one;
				lastScore = friendScore;
			}

			// A player below all listed friends is appended: friends 300, 200 and player 100 give
			// rank 2 + 1 + 0 = 3.
			if (!isUserListed)
			{
				GameObject highscoreEntry = GameObject.Instantiate(m_HighscoreEntryPrefab);
				highscoreEntry.GetComponent<HighscoreEntry>().Init(SocialManager.Instance.SocialData.UserName, userRankedScore, SocialManager.Instance.SocialData.UserTexture, lastRanking + 1 + equalRankedSteps, null, true);
				highscoreEntry.transform.parent = grid.transform;
				highscoreEntry.transform.localScale = Vector3.one;
			}

			// finally reposition the grid
			grid.Reposition();
			grid.GetComponentInParent<UIScrollView>().ResetPosition();

			// and fade it in
			ActiveAnimation.Play(m_Animations.HighscoreFadeInAnimation, AnimationOrTween.Direction.Forward);
			MenuSound.Instance.PlayFlyIn();
		}
	}

	/// <summary>
	/// Unless all menus are closing for another transition, this shows loading, asks the menu to
	/// focus the current level and loads the menu with no delay.
	/// </summary>
	public override void AdvertisementCallback(bool in_IsSuccess)
	{
		base.AdvertisementCallback(in_IsSuccess);

		// if we are not closing all menus (by going to the next level)
		if (!IsCallingEventsOnClosing)
		{
         Menus.Instance.Show (DorneBex.MenuType.Loading);
			PlayerData.Instance.LastLevelResult.ReturnToMenuState = ReturnToMenuStates.FocusCurrent;
			SceneManager.Instance.LoadMenu(0f);
		}
	}
#endregion

}
}
