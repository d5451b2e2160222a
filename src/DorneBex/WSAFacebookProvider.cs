/*
 * Empty component that does not implement ISocialProvider, so SocialManager never selects it.
 */
using UnityEngine;

namespace DorneBex
{
    public class WSAFacebookProvider : MonoBehaviour
    {
    }
}
