/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace DorneBex
{
	public class SyranexQuestionsButton : MonoBehaviour
    {
	}
}
