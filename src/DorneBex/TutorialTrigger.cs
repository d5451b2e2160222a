using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Trigger in a tutorial section: when the player enters, its tutorial menu opens at the object
	/// the section's spawners handed over, and the section spawner goes on spawning.
	/// </summary>
	public class TutorialTrigger : MonoBehaviour
	{
		#region Fields
		[SerializeField]
		private MenuType m_MenuType = MenuType.JumpTutorial;

		private GameObject m_SpawnedObject;

		private bool m_IsPassed;
		#endregion

		#region Properties
		/// <summary>The object the tutorial is about (a bee, a mushroom, ...), set by a spawner.</summary>
		public GameObject SpawnedObject
		{
			set { m_SpawnedObject = value; }
		}
		#endregion

		#region Unity Methods
		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			if (!m_IsPassed && (GameConfiguration.Instance.PlayerMask.value & 1 << in_Other.gameObject.layer) == 1 << in_Other.gameObject.layer)
			{
				m_IsPassed = true;
				Menus.Instance.Show(m_MenuType, m_SpawnedObject != null ? m_SpawnedObject.transform : transform);
				SectionSpawner.Instance.OnPassTutorialSection(null);
			}
		}
		#endregion
	}
}
