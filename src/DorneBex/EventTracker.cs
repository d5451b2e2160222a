using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Level singleton counting what happens in this run, for the level tasks.
	/// </summary>
	public class EventTracker : MonoBehaviour
	{
		#region Delegates
		/// <summary>Handler of OnHitByBee.</summary>
		public delegate void HitByBeeHandler();

		/// <summary>Raised whenever a bee stings the bear.</summary>
		public static event HitByBeeHandler OnHitByBee;
		#endregion

		#region Fields
		private static EventTracker g_Instance = null;

		private int m_Jumps;
		private int m_BeeJumps;
		private int m_MushroomJumps;
		private int m_HitsByBee;
		private int m_HoneyCollects;
		private int m_HiveCollects;
		private int m_HatsCollected;
		private int m_HatsLost;
		private int m_Smokers;
		private int m_Magnets;
		private int m_HoleJumps;
		private int m_FallsInHole;
		#endregion

		#region Properties
		/// <summary>The tracker of the loaded level.</summary>
		public static EventTracker Instance { get { return g_Instance; } }

		/// <summary>Jumps from the ground.</summary>
		public int Jumps { get { return m_Jumps; } }

		/// <summary>Jumps off a bee's back.</summary>
		public int BeeJumps { get { return m_BeeJumps; } }

		/// <summary>Jumps off a mushroom.</summary>
		public int MushroomJumps { get { return m_MushroomJumps; } }

		/// <summary>Stings by bees.</summary>
		public int HitsByBee { get { return m_HitsByBee; } }

		/// <summary>Single honey drops collected.</summary>
		public int HoneyCollects { get { return m_HoneyCollects; } }

		/// <summary>Bee hives collected.</summary>
		public int HiveCollects { get { return m_HiveCollects; } }

		/// <summary>Beekeeper hats lost to bees.</summary>
		public int HatsLost { get { return m_HatsLost; } }

		/// <summary>Bee smokers collected, and bees that flew off the bear.</summary>
		public int Smokers { get { return m_Smokers; } }

		/// <summary>Magnets collected.</summary>
		public int Magnets { get { return m_Magnets; } }

		/// <summary>Holes jumped over.</summary>
		public int HoleJumps { get { return m_HoleJumps; } }

		/// <summary>Falls into a hole.</summary>
		public int FallsInHole { get { return m_FallsInHole; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
		}
		#endregion

		#region Public Methods
		/// <summary>Counts a jump from the ground.</summary>
		public void TrackJump() { m_Jumps++; }

		/// <summary>Counts a jump off a bee.</summary>
		public void TrackBeeJump() { m_BeeJumps++; }

		/// <summary>Counts a jump off a mushroom.</summary>
		public void TrackMushroomJump() { m_MushroomJumps++; }

		/// <summary>Counts a sting and raises OnHitByBee.</summary>
		public void TrackHitByBee()
		{
			m_HitsByBee++;

			if (OnHitByBee != null)
			{
				OnHitByBee();
			}
		}

		/// <summary>Counts a collected honey drop.</summary>
		public void TrackHoneyCollect() { m_HoneyCollects++; }

		/// <summary>Counts a collected bee hive.</summary>
		public void TrackHiveCollect() { m_HiveCollects++; }

		/// <summary>Counts a picked-up beekeeper hat.</summary>
		public void TrackBeekepperHatCollect() { m_HatsCollected++; }

		/// <summary>Counts a beekeeper hat lost to a bee.</summary>
		public void TrackBeekepperHatLost() { m_HatsLost++; }

		/// <summary>Counts a bee smoker.</summary>
		public void TrackBeeSmokerCollect() { m_Smokers++; }

		/// <summary>Counts a collected magnet.</summary>
		public void TrackMagnetCollect() { m_Magnets++; }

		/// <summary>Counts a hole jumped over.</summary>
		public void TrackHoleJump() { m_HoleJumps++; }

		/// <summary>Counts a fall into a hole.</summary>
		public void TrackFallInHole() { m_FallsInHole++; }
		#endregion
	}
}
