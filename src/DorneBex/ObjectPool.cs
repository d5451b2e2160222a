/*
 * Recycles GameObjects by keeping idle copies in lists keyed by prefab name and by tracking each
 * spawned object that carries ReturnToPool. Start initializes and tracks the objects already under
 * "_Level", then preloads the theme and configured prefabs. Spawn reuses the oldest idle copy or
 * instantiates a new one, places it, runs ReturnToPool.Initialize and tracks it. Update despawns
 * tracked objects the camera has passed, and Despawn returns an object to its list and calls
 * ReturnToPool.Deactivate. A spawned object is renamed to its prefab's name so that its list can
 * be found again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
	public class ObjectPool : MonoBehaviour 
	{
		private static ObjectPool							g_Instance							= null;

		[SerializeField]
		private bool										m_InitThemePrefabs					= false;

		/// <summary>
		/// Prefabs which should be initiated on start with a given amount
		/// </summary>
		[SerializeField]
		private InitialObject[]								m_InitialPrefabs;

		private bool										m_IsShowGameObjects					= false;

		/// <summary>
		/// Key name of the element - List of objects for that key
		/// </summary>
		private Dictionary<string, List<GameObject>>		m_Pool								= new Dictionary<string, List<GameObject>>();

		/// <summary>
		/// Spawned objects which must be returned to the pool
		/// </summary>
		[SerializeField]
		private List<ReturnToPool>							m_SpawnedObjects					= new List<ReturnToPool>();

		public static ObjectPool							Instance							{ get { return g_Instance; } }

		public Dictionary<string, List<GameObject>>			Pool																{ get { return m_Pool; } }

		public bool											IsShowGameObjects					{ get { return m_IsShowGameObjects; } set { m_IsShowGameObjects = value; } }

		public InitialObject[]								InitialPrefabs						{ get { return m_InitialPrefabs; } set { m_InitialPrefabs = value; } }
		#region Init
		private void Awake()
		{
			g_Instance											= this;
		}
		
		private void Start()
		{
			// Needs a scene object named "_Level". Its ReturnToPool children are initialized and
			// tracked like spawned objects, so Update can despawn them too.
			ReturnToPool[] prepositionedSpawned					= GameObject.Find("_Level").GetComponentsInChildren<ReturnToPool>();
			
			for (int i = 0; i < prepositionedSpawned.Length; i++)
			{
				prepositionedSpawned[i].Initialize();
				m_SpawnedObjects.Add(prepositionedSpawned[i]);
			}
			
			if (m_InitThemePrefabs && !GameConfiguration.Instance.IsPregeneratePlattforms)
			{
				foreach (InitialObject initialObject in ThemesManager.Instance.GetAllPrefabs())
				{
					InitPrefab(initialObject.Prefab, initialObject.Count);
				}
			}
			
			foreach (InitialObject initialObject in m_InitialPrefabs)
			{
				InitPrefab(initialObject.Prefab, initialObject.Count);
			}
		}

		private void Update()
		{
			// Check if we can despawn something which stays outside the player's left border
			if (m_SpawnedObjects.Count > 0)
			{
				float mainCameraCenterX						= Camera.main.transform.position.x;
				
				// Scans from the end and despawns at most one object per frame; the break also
				// keeps the index valid after the removal. With borders [50, 200, 80] and camera x
				// 100, index 2 goes this frame and index 0 the next.
				for (int i = m_SpawnedObjects.Count - 1; i >= 0; i--)
				{
					if (mainCameraCenterX > m_SpawnedObjects[i].MiddleScreenBorder)
					{
						Despawn(i);
						break;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Instantiates an object which is intended to be destoyed
		/// </summary>
		private void InitPrefab(GameObject in_Prefab, int in_Count)
		{
			// Get or create the list for the given key
			List<GameObject> spawnObjects						= GetPoolObjects(in_Prefab.name, true);
			
			for (int j = 0; j < in_Count; j++)
			{
				// Preloaded copies are created at y 10000, parented under the pool and given the
				// prefab's name so Spawn finds them by key.
				GameObject spawnObject							= Instantiate(in_Prefab, Vector3.up * 10000f, Quaternion.identity);
				spawnObject.name								= in_Prefab.name;
				spawnObject.transform.parent					= transform;
				spawnObjects.Add(spawnObject);
			}
		}
		
		/// <summary>
		/// Returns the list of objects (pool) for a given key
		/// </summary>
		private List<GameObject> GetPoolObjects(string in_Key, bool in_IsInit)
		{
			List<GameObject> poolObjects;

			if (m_Pool.ContainsKey(in_Key))
			{
				poolObjects										= m_Pool[in_Key];
			}
			else
			{
				// A list created outside preloading is logged and recorded with count 0;
				// preloading creates lists silently.
				if (!in_IsInit)
				{
					Debug.Log("Creating pool for \"" + in_Key + "\"");
					
					ObjectPoolRecorder.Instance.Record(in_Key, 0);
				}
				
				poolObjects										= new List<GameObject>();
				m_Pool.Add(in_Key, poolObjects);
			}

			return poolObjects;
		}
		
		public GameObject Spawn(GameObject in_Prefab)
		{
			return Spawn(in_Prefab, Vector3.zero);
		}
		
		public GameObject Spawn(GameObject in_Prefab, Vector3 in_Position)
		{
			return Spawn(in_Prefab, in_Position, Quaternion.identity);
		}
		
		public GameObject Spawn(GameObject in_Prefab, Vector3 in_Position, Quaternion in_Rotation)
		{
			return Spawn(in_Prefab, in_Position, in_Rotation, in_Prefab.transform.localScale);
		}
		
		public GameObject Spawn(GameObject in_Prefab, Vector3 in_Position, Quaternion in_Rotation, Transform in_Parent)
		{
			return Spawn(in_Prefab, in_Position, in_Rotation, in_Prefab.transform.localScale, in_Parent);
		}
		
		public GameObject Spawn(GameObject in_Prefab, Vector3 in_Position, Quaternion in_Rotation, Vector3 in_Scale)
		{
			return Spawn(in_Prefab, in_Position, in_Rotation, in_Scale, null);
		}
		
		public GameObject Spawn(GameObject in_Prefab, Vector3 in_Position, Quaternion in_Rotation, Vector3 in_Scale, Transform in_Parent)
		{
			GameObject spawnObject;

			List<GameObject> poolObjects						= GetPoolObjects(in_Prefab.name, false);

			// Takes from the front, so the copy that has waited longest is reused first.
			if (poolObjects.Count > 0)
			{
				spawnObject										= poolObjects[0];
				poolObjects.RemoveAt(0);
			}
			else
			{
				// An empty list means a fresh Instantiate, recorded with count 1.
				ObjectPoolRecorder.Instance.Record(in_Prefab.name, 1);
				
				spawnObject										= Instantiate(in_Prefab, in_Position, in_Rotation);
				spawnObject.name								= in_Prefab.name;
			}

			// Without a parent, a reused copy stays under the pool transform where
			// DeactivateObject put it.
			if (in_Parent != null)
			{
				spawnObject.transform.SetParent(in_Parent);
			}
			
			// Set every time because a reused copy still has the pose it had when it was pooled.
			spawnObject.transform.rotation						= in_Rotation;
			spawnObject.transform.position						= in_Position;
			spawnObject.transform.localScale					= in_Scale;

			ScaleRandomizer scaleRandomizer						= spawnObject.GetComponent<ScaleRandomizer>();

			if (scaleRandomizer != null)
			{
				// Set before returnToPool.Initialize, which runs the object's randomizers.
				scaleRandomizer.StartScale						= in_Scale;
			}

			ReturnToPool returnToPool							= spawnObject.GetComponent<ReturnToPool>();

			// Objects without ReturnToPool are returned placed but neither initialized nor
			// tracked, so Update never despawns them.
			if (returnToPool == null)
			{
				UnityEngine.Debug.LogError("MISSING RETURN TO POOL SCRIPT ON GAMEOBJECT " + spawnObject.name);

				return spawnObject;
			}

			returnToPool.Initialize();
			
			m_SpawnedObjects.Add(returnToPool);
			
			return spawnObject;
		}
		
		/// <summary>
		/// The index refers to m_SpawnedObjects, as Update uses it.
		/// </summary>
		public void Despawn(int in_Index)
		{
			GameObject spawnObject								= m_SpawnedObjects[in_Index].gameObject;
			
			DeactivateObject(spawnObject);
			
			m_SpawnedObjects.RemoveAt(in_Index);
		}
		
		/// <summary>
		/// Finds the tracked entry through the object's ReturnToPool component; pickups call this
		/// on themselves when collected.
		/// </summary>
		public void Despawn(GameObject in_Object)
		{
			DeactivateObject(in_Object);
			
			m_SpawnedObjects.Remove(in_Object.GetComponent<ReturnToPool>());
		}
		
		/// <summary>
		/// Puts the object back in the list for its name, runs ReturnToPool.Deactivate and
		/// reparents it under the pool. It does not remove the object from tracking.
		/// </summary>
		public void DeactivateObject(GameObject in_Object)
		{
			List<GameObject> poolObjects						= GetPoolObjects(in_Object.name, false);

			poolObjects.Add(in_Object);
			
			in_Object.GetComponent<ReturnToPool>().Deactivate();
			
			in_Object.transform.parent							= transform;
		}
		
		/// <summary>
		/// Destroys each idle copy under the key and empties the list; spawned copies outside the
		/// list are left alone. The inner Destroy call takes a GameObject, so it resolves to
		/// Unity's Object.Destroy and not to this string overload.
		/// </summary>
		public void Destroy(string in_Key)
		{
			List<GameObject> spawnObjects						= GetPoolObjects(in_Key, false);

			foreach (GameObject spawnObject in spawnObjects)
			{
				Destroy(spawnObject);
			}
			
			spawnObjects.Clear();
		}
		
		public void DestoyAll()
		{
			// by getting all registered keys (instantiated prefabs)
			foreach (string poolKey in m_Pool.Keys)
			{
				// Each key already exists, so GetPoolObjects inside Destroy adds nothing to m_Pool
				// while its keys are being enumerated.
				Destroy(poolKey);
			}
		}
		
		/// <summary>
		/// TrackObject and UnTrackObject change only the tracking list; they do not call Initialize
		/// or Deactivate.
		/// </summary>
		public void TrackObject(ReturnToPool in_ReturnToPool)
		{
			m_SpawnedObjects.Add(in_ReturnToPool);
		}
		
		public void UnTrackObject(ReturnToPool in_ReturnToPool)
		{
			m_SpawnedObjects.Remove(in_ReturnToPool);
		}
	}
}
