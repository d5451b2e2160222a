/*
 * Marks its game object to survive scene loads when it wakes.
 */
using UnityEngine;

namespace DorneBex
{
public class KeepAlive : MonoBehaviour 
{
   void Awake()
   {
      DontDestroyOnLoad(gameObject);
   }
}
}
