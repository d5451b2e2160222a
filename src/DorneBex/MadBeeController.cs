/*
 * Tracks bees that have hit the player. Each hit fills the next of five slots and shifts a slot
 * container attached to the player, and the fifth bee triggers game over. Smoke starts an Invoke
 * chain: Cough runs after a quarter of m_SmokeLength, FlyAway releases the last bee a quarter
 * later, and StopSmoking runs at the full length. Awake sets the static Instance, so the last
 * controller to wake is the one used.
 */
using UnityEngine;
namespace DorneBex
{
	public class MadBeeController : MonoBehaviour
	{
		public int BeeCount
		{
			get
			{
				return this.m_BeeCount;
			}
		}

		/// <summary>
		/// m_OffsetX starts at 5, drops on every hit and rises on every bee that flies away.
		/// Without any fly-aways it reaches 0 on the fifth hit.
		/// </summary>
		public bool IsBeesCatchedUp
		{
			get
			{
				return this.m_OffsetX == 0;
			}
		}

		public static MadBeeController Instance
		{
			get
			{
				return MadBeeController.g_Instance;
			}
		}

		private void Awake()
		{
			MadBeeController.g_Instance = this;
			// Child 0 becomes the slot container. It is reparented to the first Player-tagged
			// object that has a BearFXController, so the bee slots follow the bear. If no such
			// object exists, the container stays under this object.
			this.m_SlotContainer = base.transform.GetChild(0);
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			for (int i = 0; i < players.Length; i++)
			{
				GameObject player = players[i];
				if (player.GetComponent<BearFXController>() != null)
				{
					this.m_PlayerGO = player;
					this.m_SlotContainer.SetParent(this.m_PlayerGO.transform);
					// With the defaults (5, 5, -1) this gives x = -10, y = 1. Each hit moves the
					// container one unit right, and each departing bee moves it one unit back.
					this.m_SlotContainer.localPosition = new Vector3(-this.m_PermanentOffsetX - this.m_OffsetX, -this.m_OffsetY);
					break;
				}
			}
		}

		public Transform OnHit(BeeController2 in_Bee)
		{
			this.m_OffsetX--;
			this.m_BeeCount++;
			this.m_SlotContainer.localPosition = new Vector3(-this.m_PermanentOffsetX - this.m_OffsetX, -this.m_OffsetY);
			// The check is for exactly 5, so game over fires once, when the count reaches 5, and
			// not on later hits.
			if (this.m_BeeCount == 5)
			{
				GameOver.Instance.SetGameOver(false, "REVIVE_BEE", false);
			}
			// The bee takes the first empty entry. That entry's index selects the matching
			// transform in m_BeeSlots, which the caller receives.
			int slotIndex = 0;
			for (slotIndex = 0; slotIndex < this.m_BeesInSlot.Length; slotIndex++)
			{
				if (this.m_BeesInSlot[slotIndex] == null)
				{
					this.m_BeesInSlot[slotIndex] = in_Bee;
					break;
				}
			}
			Menus.Instance.ShowBeeHitTutorial(in_Bee.transform);
			return this.m_BeeSlots[slotIndex];
		}

		public void OnBeeSmoke()
		{
			BearFXController.Instance.StartSmoking();
			// Cough is scheduled only when bees are present. StopSmoking is cancelled and
			// rescheduled, so repeated smoke extends the effect instead of ending it early.
			if (this.m_BeeCount > 0)
			{
				base.Invoke("Cough", this.m_SmokeLength / 4f);
			}
			base.CancelInvoke("StopSmoking");
			base.Invoke("StopSmoking", this.m_SmokeLength);
		}

		private void StopSmoking()
		{
			BearFXController.Instance.StopSmoking();
		}

		private void Cough()
		{
			BeeController2 lastBee = this.GetLastBee(false);
			if (lastBee != null)
			{
				lastBee.Cough();
			}
			// FlyAway is scheduled even when no bee coughed; in that case it finds nothing and
			// does nothing.
			base.Invoke("FlyAway", this.m_SmokeLength / 4f);
		}

		private void FlyAway()
		{
			BeeController2 lastBee = this.GetLastBee(true);
			if (lastBee != null)
			{
				lastBee.FlyAway();
				this.m_BeeCount--;
				this.m_OffsetX++;
				this.m_SlotContainer.localPosition = new Vector3(-this.m_PermanentOffsetX - this.m_OffsetX, -this.m_OffsetY);
			}
		}

		public void FlyAwayAll()
		{
			// Releases occupied slots from last to first, undoing each hit's offset and tracking
			// one collect event per bee.
			for (BeeController2 lastBee = this.GetLastBee(true); lastBee != null; lastBee = this.GetLastBee(true))
			{
				lastBee.FlyAway();
				this.m_BeeCount--;
				this.m_OffsetX++;
				this.m_SlotContainer.localPosition = new Vector3(-this.m_PermanentOffsetX - this.m_OffsetX, -this.m_OffsetY);
				EventTracker.Instance.TrackBeeSmokerCollect();
			}
		}

		/// <summary>
		/// Scans from the highest index down, so the bee in the highest filled slot is returned.
		/// When in_Clear is true, that slot is emptied. The method returns null when all slots are
		/// empty.
		/// </summary>
		private BeeController2 GetLastBee(bool in_Clear)
		{
			BeeController2 result = null;
			for (int i = this.m_BeesInSlot.Length - 1; i >= 0; i--)
			{
				if (this.m_BeesInSlot[i] != null)
				{
					result = this.m_BeesInSlot[i];
					if (in_Clear)
					{
						this.m_BeesInSlot[i] = null;
					}
					break;
				}
			}
			return result;
		}

		private static MadBeeController g_Instance;

		private GameObject m_PlayerGO;

		[SerializeField]
		private Transform[] m_BeeSlots;

		private int m_BeeCount;

		private Transform m_SlotContainer;

		[SerializeField]
		private int m_PermanentOffsetX = 5;

		private int m_OffsetX = 5;

		[SerializeField]
		private float m_OffsetY = -1f;

		[SerializeField]
		private float m_SmokeLength = 4f;

		private BeeController2[] m_BeesInSlot = new BeeController2[5];
	}
}
