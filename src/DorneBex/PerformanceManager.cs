/*
 * Measures the frame rate every m_CheckInterval frames and sorts it into normal, low or critical.
 * It also exposes a LimitFactor that grows as FPS falls. The first instance to wake becomes the
 * static Instance. Any later instance destroys only its own component, not its GameObject.
 */
using System;
using UnityEngine;
namespace DorneBex
{
	public class PerformanceManager : MonoBehaviour
	{
		public static PerformanceManager Instance
		{
			get
			{
				return PerformanceManager.g_Instance;
			}
		}

		public float LimitFactor
		{
			get
			{
				return this.m_LimitFactor;
			}
		}

		public bool IsNormal
		{
			get
			{
				return this.m_IsNormal;
			}
		}

		public bool IsLow
		{
			get
			{
				return this.m_IsLow;
			}
		}

		public bool IsCritical
		{
			get
			{
				return this.m_IsCritical;
			}
		}

		private void Awake()
		{
			if (PerformanceManager.g_Instance == null)
			{
				PerformanceManager.g_Instance = this;
			}
			else if (PerformanceManager.g_Instance != this)
			{
				UnityEngine.Object.Destroy(this);
			}
		}

		private void Start()
		{
			this.m_Count = 0;
			this.m_CheckTime = Time.time;
		}

		private void Update()
		{
			this.m_Count++;
			if (this.m_Count >= this.m_CheckInterval)
			{
				// FPS is the frames counted divided by the seconds elapsed, truncated: 10 frames
				// over 0.4 s gives 25.
				this.m_FPS = (int)(this.m_Count / (Time.time - this.m_CheckTime));
				this.m_Count = 0;
				this.m_CheckTime = Time.time;
				// Mathf.Lerp clamps t to 0..1, so LimitFactor is m_MaximumLimit at or below the
				// critical level and 1 at or above the low level. With the defaults, 25 FPS gives
				// t = 0.5 and a factor of 5.5.
				this.m_LimitFactor = Mathf.Lerp(this.m_MaximumLimit, 1f, (float)(this.m_FPS - this.m_CriticalLevel) / (this.m_LowLevel - this.m_CriticalLevel));
				// With the defaults, 30 FPS or more is normal, under 20 is critical, and anything
				// between is low.
				if (this.m_FPS >= this.m_LowLevel)
				{
					this.m_IsNormal = true;
					this.m_IsLow = false;
					this.m_IsCritical = false;
				}
				else if (this.m_FPS < this.m_CriticalLevel)
				{
					this.m_IsNormal = false;
					this.m_IsLow = false;
					this.m_IsCritical = true;
				}
				else
				{
					this.m_IsNormal = false;
					this.m_IsLow = true;
					this.m_IsCritical = false;
				}
			}
		}

		private static PerformanceManager g_Instance;

		[SerializeField]
		private int m_LowLevel = 30;

		[SerializeField]
		private int m_CriticalLevel = 20;

		[SerializeField]
		private int m_CheckInterval = 10;

		[SerializeField]
		private int m_MaximumLimit = 10;

		private int m_Count;

		private float m_CheckTime;

		private int m_FPS = 60;

		private float m_LimitFactor = 1f;

		private bool m_IsNormal = true;

		private bool m_IsLow;

		private bool m_IsCritical;
	}
}
