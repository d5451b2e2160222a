/*
 * Implements the social provider on top of the Facebook SDK. Init starts the SDK only when
 * Facebook is enabled in the game configuration, and disables the component until the SDK answers.
 * Once the SDK is initialised and logged in, three independent requests fetch the profile, the
 * profile picture and the friend list. Their results go into static SocialData and user id fields
 * that every instance shares. Each request drives the backend loading indicator with Show, then
 * GoSuccess or GoError, and a failed profile request retries after SocialManager's RetryDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace DorneBex
{
    public class FacebookProvider : MonoBehaviour, ISocialProvider
    {
        #region member variable
        /// <summary>
        /// Friend picture callbacks carry the URL and the friend, so a failed load can be retried
        /// for the same friend.
        /// </summary>
        private delegate void LoadFriendPictureCallback(Texture texture, string in_URL, FriendData friendData);

        private delegate void LoadMyPictureCallback(Texture texture);

        /// <summary>
        /// Static, so friend entries and the user texture persist across instances and logins.
        /// </summary>
        private static SocialData g_Data = new SocialData();

        private static string g_Id = string.Empty;
        #endregion

        #region member methods
        public void Init()
        {
            if (GameConfiguration.Instance.IsFacebookEnabled)
            {
                if (!FB.IsInitialized)
                {
                    FB.Init(SetInit, OnHideUnity);
                    // Stays disabled until the SDK calls SetInit back, which enables it again.
                    enabled = false;
                }
                else
                {
                    SetInit();
                }
            }
        }

        public void Login()
        {
            // Asks for email and friends access; the friend list request depends on the second
            // permission.
            FB.LogInWithReadPermissions(new List<string> { "email", "user_friends" }, LoginCallback);
        }

        public void Logout()
        {
            FB.LogOut();
        }

        /// <summary>
        /// Also serves as the init callback, so a session that is still logged in from an earlier
        /// run goes straight to OnLoggedIn.
        /// </summary>
        private void SetInit()
        {
            enabled = true;

            if (FB.IsInitialized)
            {
                ActivateApp();

                if (FB.IsLoggedIn)
                {
                    OnLoggedIn();
                }
            }
            else
            {
                Debug.LogError("Failed to Initialize the Facebook SDK");
            }
        }

        /// <summary>
        /// The SDK reports when its own UI covers the game. Game time stops while the game is
        /// hidden and runs at normal speed again when it is shown.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
            if (isGameShown)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Logs an app activation each time the app returns from pause.
            if (!pauseStatus && FB.IsInitialized)
            {
                ActivateApp();
            }
        }

        private void LoginCallback(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                OnLoggedIn();
            }
            else
            {
                Debug.LogError("Error on logging in: " + result.Error);
            }
        }

        private void ActivateApp()
        {
            FB.ActivateApp();
        }

        /// <summary>
        /// The three requests run side by side, and each one calls Show and later its own GoSuccess
        /// or GoError.
        /// </summary>
        private void OnLoggedIn()
        {
            RequestProfilData();
            RequestProfilPicture();
            RequestFriendList();
        }
        private void RequestProfilData()
        {
            BackendLoadingIndicator.Instance.Show();
            FB.API("/me?fields=id,first_name", HttpMethod.GET, ProfilDataCallback);
        }
        private void RequestProfilPicture()
        {
            BackendLoadingIndicator.Instance.Show();
            this.LoadPicture(FacebookUtils.GetPictureURL("me", 128, 128), new LoadMyPictureCallback(MyPictureCallback));
        }

        private void RequestFriendList()
        {
            BackendLoadingIndicator.Instance.Show();
            // Only the first response page is read, so at most 100 friends are listed.
            FB.API("/me/friends?fields=id,first_name,picture&limit=100", HttpMethod.GET, GetFriendsCallback);
        }

        /// <summary>
        /// Asks the Graph API for the picture's data.url, then downloads the image from that URL in
        /// a coroutine. On an API error the callback gets null instead.
        /// </summary>
        private void LoadPicture(string url, LoadMyPictureCallback callback)
        {
            FB.API(url, HttpMethod.GET, result =>
            {
                if (result.Error != null)
                {
                    Debug.LogError(result.Error);
                    callback(null);
                    return;
                }
                string pictureUrl = (string)((Dictionary<string, object>)result.ResultDictionary["data"])["url"];

                this.StartCoroutine(this.LoadPictureEnumerator(pictureUrl, callback));
            });
        }

        private IEnumerator LoadPictureEnumerator(string url, LoadMyPictureCallback callback)
        {
            WWW www = new WWW(url);

            yield return www;

            callback(www.texture);
        }

        private IEnumerator LoadPictureEnumerator(string in_URL, LoadFriendPictureCallback in_Callback, FriendData in_FriendData)
        {
            WWW www = new WWW(in_URL);

            yield return www;

            in_Callback(www.texture, in_URL, in_FriendData);
        }

        /// <summary>
        /// Missing result data also counts as a failure. The retry uses Invoke with the method name
        /// as a string, so renaming RequestProfilData breaks it.
        /// </summary>
        private void ProfilDataCallback(IGraphResult result)
        {
            if (result.Error != null || result.ResultDictionary == null)
            {
                Debug.LogError(result.Error);
                BackendLoadingIndicator.Instance.GoError();

                // retry.
                this.Invoke("RequestProfilData", SocialManager.Instance.RetryDelay);
                return;
            }

            g_Data.UserName = (string)result.ResultDictionary["first_name"];
            g_Id = (string)result.ResultDictionary["id"];

            // When the account differs from the one saved, the local player data is reset before
            // the new id is stored.
            if (!string.IsNullOrEmpty(PlayerData.Instance.FacebookID) && !PlayerData.Instance.FacebookID.Equals(g_Id))
            {
                PlayerData.Instance.Reset(false);
            }

            PlayerData.Instance.FacebookID = g_Id;

            BackendLoadingIndicator.Instance.GoSuccess(false);

            // Only the profile request goes on to the backend login; the picture and friend
            // requests finish on their own.
            SocialManager.Instance.OnLoggedInCallback();
        }

        private void MyPictureCallback(Texture texture)
        {
            if (texture == null)
            {
                Debug.LogError("Error loading user picture");
                BackendLoadingIndicator.Instance.GoError();

                // retry.
                this.Invoke("RequestProfilPicture", SocialManager.Instance.RetryDelay);
                return;
            }

            BackendLoadingIndicator.Instance.GoSuccess(false);
            g_Data.UserTexture = texture;
        }

        private void GetFriendsCallback(IGraphResult result)
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                BackendLoadingIndicator.Instance.GoError();

                // retry.
                this.Invoke("RequestFriendList", SocialManager.Instance.RetryDelay);
                return;
            }

            // The data entry is read as a list of dictionaries, one per friend.
            List<object> l_Friends = (List<object>)result.ResultDictionary["data"];

            HandleFriendsList(l_Friends);
        }

        private void HandleFriendsList(List<object> in_Friends)
        {
            Dictionary<string, object> l_Entry;
            string l_Id;
            string l_First_name;
            string l_URL;

            FriendData l_FriendData;

            foreach (object entry in in_Friends)
            {
                l_Entry = (Dictionary<string, object>)entry;

                l_Id = (string)l_Entry["id"];
                l_First_name = (string)l_Entry["first_name"];
                l_URL = (string)((Dictionary<string, object>)((Dictionary<string, object>)l_Entry["picture"])["data"])["url"];

                l_FriendData = new FriendData();
                l_FriendData.UID = l_Id;
                l_FriendData.Name = l_First_name;
                // One slot per level, and every slot starts at -1.
                l_FriendData.Highscores = new int[LevelConfiguration.Instance.LevelCount];

                for (int level = 0; level < l_FriendData.Highscores.Length; level++)
                {
                    l_FriendData.Highscores[level] = -1;
                }

                // A friend already known from an earlier login is replaced.
                g_Data.Friends[l_Id] = l_FriendData;

                BackendLoadingIndicator.Instance.Show();
                // Each friend's picture downloads in its own coroutine and adds its own Show.
                this.StartCoroutine(this.LoadPictureEnumerator(l_URL, new LoadFriendPictureCallback(FriendPictureCallback), l_FriendData));
            }

            // Set, and reported as success, as soon as the entries exist, before the pictures have
            // arrived.
            SocialManager.IsFriendsLoaded = true;

            BackendLoadingIndicator.Instance.GoSuccess(true);
        }

        /// <summary>
        /// A failed friend picture is retried at once, with no delay and no retry limit.
        /// </summary>
        private void FriendPictureCallback(Texture in_Texture, string in_URL, FriendData in_FriendData)
        {
            if (in_Texture == null)
            {
                Debug.LogError("Error loading user picture");
                BackendLoadingIndicator.Instance.GoError();

                // retry.
                this.StartCoroutine(this.LoadPictureEnumerator(in_URL, new LoadFriendPictureCallback(FriendPictureCallback), in_FriendData));
                BackendLoadingIndicator.Instance.Show();
                return;
            }

            BackendLoadingIndicator.Instance.GoSuccess(true);

            in_FriendData.UserTexture = in_Texture;
        }

        #region public properties
        public SocialData SocialData
        {
            get { return g_Data; }
        }

        public string UserId
        {
            get { return g_Id; }
        }

        public string AccessToken
        {
            get { return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString; }
        }

        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }
        #endregion
        #endregion
    }
}
