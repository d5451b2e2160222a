// Stand-in for NGUI's UIRoot: marks the top of a UI hierarchy (its scale turns pixels into world units).
using UnityEngine;

/// <summary>
/// The root of an NGUI hierarchy.
/// </summary>
public class UIRoot : MonoBehaviour
{
}
