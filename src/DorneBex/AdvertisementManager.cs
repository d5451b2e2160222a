/*
 * Single-instance wrapper around Unity Ads: the first AdvertisementManager to wake becomes
 * Instance, and any later one destroys its own GameObject. IsReady asks the Unity Ads API whether
 * an ad can be shown. ShowVideoAdInterstitial plays a video ad and turns its result into one
 * success flag, which goes first to every OnInterstitialAdCallback subscriber and then to the
 * callback the caller passed in.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;


namespace DorneBex
{
    public class AdvertisementManager : MonoBehaviour
    {
        /// <summary>
        /// Receives true only when the ad was watched to the end.
        /// </summary>
        public delegate void InterstitialAdCallback( bool in_IsSuccess );


        private static AdvertisementManager g_Instance = null;

        public event InterstitialAdCallback OnInterstitialAdCallback;

        /// <summary>
        /// Static and set once by the first Awake; nothing in this class clears it, so every
        /// AdvertisementManager that wakes afterwards removes its GameObject.
        /// </summary>
        private static bool g_IsInitialized = false;

        private InterstitialAdCallback m_CurrentCallback = null;

        // WSA Ad IDs
        private readonly string m_WSA_MobileAppID = "YOUR_WSA_MOBILE_APP_ID";
        private readonly string m_WSA_MobileAdID = "YOUR_WSA_MOBILE_AD_ID";

        private readonly string m_WSA_DesktopAppID = "YOUR_WSA_DESKTOP_APP_ID";
        private readonly string m_WSA_DesktopAdID = "YOUR_WSA_DESKTOP_AD_ID";

        private readonly string m_WSA_DebugAppID = "YOUR_WSA_DEBUG_APP_ID";
        private readonly string m_WSA_DebugAdID = "YOUR_WSA_DEBUG_AD_ID";

        private readonly string m_WSA_BannerAdID_WP8 = "YOUR_WSA_BANNER_AD_ID_WP8";
        private readonly string m_WSA_BannerAdID_Desktop = "YOUR_WSA_BANNER_AD_ID_DESKTOP";

        [SerializeField]
        private float m_RetryDelay = 60f;


        /// <summary>
        /// The setter lets callers replace or clear the instance without touching g_IsInitialized,
        /// so a cleared Instance does not let a new manager register.
        /// </summary>
        public static AdvertisementManager Instance
        {
            get { return g_Instance; }
            set { g_Instance = value; }
        }

        public bool IsReady
        {
            get
            {
                // Called without a placement name, so it reports on the SDK's default placement,
                // not the one ShowVideoAdInterstitial plays.
                return Advertisement.IsReady();
            }
        }


        void Awake()
        {
            if ( g_IsInitialized )
            {
                Debug.LogError("DestroyImmediate");
                // Destroys the whole GameObject at once rather than at frame end, so the duplicate
                // never runs Start or Update.
                GameObject.DestroyImmediate(gameObject);
                return;
            }

            g_Instance = this;
            g_IsInitialized = true;
        }

        void OnDestroy()
        {
        }

        public void ShowAd()
        {
        }

        public void HideAd()
        {
        }

        public void ShowVideoAdInterstitial( InterstitialAdCallback in_Callback )
        {
            // Plays the named placement; the lambda runs later, when Unity Ads reports how the
            // showing ended.
            Advertisement.Show("incentivisedVideoZone", new ShowOptions
            {
                resultCallback = result =>
                {
                    bool isSuccess = false;
                    // Only Finished counts as success; Skipped, Failed and any other result all
                    // leave isSuccess false.
                    switch (result)
                    {
                        case ShowResult.Finished:
                            isSuccess = true;
                            break;
                        case ShowResult.Skipped:
                            break;
                        case ShowResult.Failed:
                            break;
                        default:
                            break;
                    }

                    // Both receivers get the same flag, and both null checks let either be absent,
                    // for example ShowVideoAdInterstitial(null).
                    if (OnInterstitialAdCallback != null)
                    {
                        OnInterstitialAdCallback(isSuccess);
                    }

                    if (in_Callback != null)
                    {
                        in_Callback(isSuccess);
                    }
                }
            });
        }
    }
}
