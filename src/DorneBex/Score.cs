/*
 * Keeps the honey total and a displayed count that catches up one step per play of the label's
 * Increase animation. That animation speeds up by m_SpeedFactor for each step still pending. A
 * reduction sets the display at once and plays Decrease. Start looks up the animator and label
 * under the first child of HoneyPot, so HoneyPot must be ready before it runs.
 */
using UnityEngine;

namespace DorneBex
{
	public class Score : MonoBehaviour
	{
		private static Score g_Instance = null;

		[SerializeField]
		private int m_Honey;

		private int m_DisplayScore;

		private UILabel m_ScoreLabel;
		protected Animator m_Animator;

		private ActiveAnimation m_ActiveAnimation;

		[SerializeField]
		private float m_SpeedFactor = 1.3f;

		private float m_StartSpeed;

		private void Awake()
		{
			g_Instance = this;
		}

		private void Start()
		{
			m_Animator = HoneyPot.Instance.transform.GetChild(0).GetComponent<Animator>();
			m_ScoreLabel = m_Animator.transform.Find("Label").GetComponent<UILabel>();
			m_ScoreLabel.text = "0";
			m_StartSpeed = m_Animator.speed;
		}

		public void CountHoney(int in_Value)
		{
			m_Honey += in_Value;
			IncreaseScore();
		}

		private void IncreaseScore()
		{
			if (m_Animator == null)
			{
				m_DisplayScore = m_Honey;
				m_ScoreLabel.text = m_DisplayScore.ToString();
				return;
			}

			// Speed grows with the gap between the total and the display: with a start speed of 1,
			// a factor of 1.3, a total of 5 and a display of 2, the speed is 1.3^2 = 1.69, while a
			// gap of one keeps the start speed.
			m_Animator.speed = m_StartSpeed * Mathf.Pow(m_SpeedFactor, m_Honey-m_DisplayScore-1);

			if (m_ActiveAnimation == null || !m_ActiveAnimation.isPlaying)
			{
				m_DisplayScore++;
				m_ScoreLabel.text = m_DisplayScore.ToString();

				m_ActiveAnimation = ActiveAnimation.Play(m_Animator, "Increase", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
				// Each finish calls back into IncreaseScore while the display is still behind, so
				// the count rises one step per animation.
				EventDelegate.Add(m_ActiveAnimation.onFinished, OnIncreaseAnimationFinished);
			}
		}

		private void OnIncreaseAnimationFinished()
		{
			if (m_DisplayScore < m_Honey)
			{
				IncreaseScore();
			}
		}

		/// <summary>
		/// Mathf.RoundToInt rounds halves to even, so 10 honey at 0.25 gives 2.5, rounded to 2, and
		/// a loss of 8.
		/// </summary>
		public int GetLostHoney(float in_Mutiplier)
		{
			return m_Honey - Mathf.RoundToInt(m_Honey * in_Mutiplier);
		}

		public void ReduceHoney(float in_Mutiplier)
		{
			m_Honey = Mathf.RoundToInt(m_Honey * in_Mutiplier);
			DecreaseScore();
		}

		private void DecreaseScore()
		{
			if (m_Animator == null)
			{
				m_DisplayScore = m_Honey;
				m_ScoreLabel.text = m_DisplayScore.ToString();
				return;
			}

			m_Animator.speed = m_StartSpeed;

			m_DisplayScore = m_Honey;
			m_ScoreLabel.text = m_DisplayScore.ToString();

			m_ActiveAnimation = ActiveAnimation.Play(m_Animator, "Decrease", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		}

		public static Score Instance
		{
			get { return g_Instance; }
		}

		public int Honey
		{
			get { return m_Honey; }
		}
	}
}
