using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// Contract for a social login service that exposes login state, user id, access token and
    /// social data.
    /// </summary>
    public interface ISocialProvider
    {
        void Init();
        void Login();
        void Logout();
        bool IsLoggedIn { get; }
        string UserId { get; }
        string AccessToken { get; }
        SocialData SocialData { get; }
    }
}
