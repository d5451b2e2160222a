/*
 * Unity component that holds a GUISkin assignable in the Inspector.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour {
	
	public GUISkin guiSkin;
	
}
