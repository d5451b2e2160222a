using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Puts the bear into Running at scene start without going through WakeUp.
	/// </summary>
	public class BearFSMTester : MonoBehaviour
	{
		void Awake()
		{
		}

		// Use this for initialization
		void Start()
		{
			BearController bearController = GetComponent<BearController>();

			bearController.CurrentState = BearController.CharacterState.Running;
		}

		// Update is called once per frame
		void Update()
		{
		}
	}
}
