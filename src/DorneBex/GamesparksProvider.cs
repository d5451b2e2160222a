/*
 * Backend provider built on GameSparks requests, driven by BackendManager. Login connects with the
 * Facebook access token from SocialManager, and on success starts loading high scores and account
 * data. Loading merges server values with local ones, keeps the higher of each and uploads any
 * local value the server lacks or holds lower. Each failed request is logged with all its error
 * keys and reported to BackendLoadingIndicator. Login and load failures are also passed to
 * BackendManager.Retry, while save failures are not. Successful saves call
 * OnFinishedSavingHighScore, so queued scores go out one after another.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using System.Collections.Generic;
using GameSparks.Api.Responses;

namespace DorneBex
{
    public class GamesparksProvider : MonoBehaviour, IBackendProvider
    {
        /// <summary>
        /// Set only by a successful Login; BackendManager checks it to decide whether to queue
        /// scores.
        /// </summary>
        private bool m_IsLoggedIn = false;

        private bool m_IsHighscoreLoaded = false;

        public bool IsLoggedIn { get { return m_IsLoggedIn; } }

        public bool IsHighscoresLoaded { get { return m_IsHighscoreLoaded; } }

        public void Init()
        {
            
        }

        public void Login()
        {
            // The request runs asynchronously, and the lambda handles the response later.
            new FacebookConnectRequest().SetAccessToken(SocialManager.AccessToken).SetDoNotLinkToCurrentPlayer(false).SetSwitchIfPossible(true).Send((response) =>
            {
                if (response.HasErrors)
                {
                    string errorMessage = "Error on logging in to gamesparks:";
                    // Builds one message line per error key, for example "\nkey: value" for each.
                    foreach (string key in response.Errors.BaseData.Keys)
                    {
                        errorMessage += "\n" + key + ": " + response.Errors.GetString(key);
                    }

                    Debug.LogError(errorMessage);

                    BackendLoadingIndicator.Instance.GoError();
                    // The leading true makes BackendManager wait its retry delay before logging in
                    // again.
                    BackendManager.Instance.Retry(new BackendCommand { Command = "Login", Parameters = new object[] { true } });
                }
                else
                {
                    // Set before the loads start so that scores saved from their results are sent
                    // rather than queued.
                    m_IsLoggedIn = true;

                    // Load our and our friends highscores
                    BackendManager.Instance.LoadHighScores();

                    BackendManager.Instance.LoadUserData();

                    BackendLoadingIndicator.Instance.GoSuccess(false);

                    Debug.Log("user logged in");
                }
            });
        }

        public void LoadHighScores()
        { 
            GSRequestData requestData = new GSRequestData();

            List<string> ids = new List<string>();
            // Asks for the user's own scores and every friend's in one request, the user's id
            // first.
            ids.Add(SocialManager.UserId);
            ids.AddRange(SocialManager.Instance.SocialData.Friends.Keys);

            requestData.AddStringList("Ids", ids);

            new LogEventRequest().SetEventKey("LOAD_HIGHSCORES").SetEventAttribute("JSONData", requestData).Send((response) =>
            {
                if (response.HasErrors)
                {
                    string errorMessage = "Error on loading high scores:";
                    foreach (string key in response.Errors.BaseData.Keys)
                    {
                        errorMessage += "\n" + key + ": " + response.Errors.GetString(key);
                    }

                    Debug.LogError(errorMessage);

                    BackendLoadingIndicator.Instance.GoError();
                    BackendManager.Instance.Retry(new BackendCommand { Command = "LoadHighScores", Parameters = new object[] { true } });
                }
                else
                {
                    // Starts with every local level 0 to LevelCount-1 and its local score; entries
                    // the server shows as equal or better are removed, and what remains is
                    // uploaded.
                    Dictionary<int, int> missingScores = new Dictionary<int, int>();
                    // Build a map of the missing score entries
                    // 1st fill the map with all levels avaible on the device
                    for (int i = 0; i < LevelConfiguration.Instance.LevelCount; ++i)
                    {
                        missingScores.Add(i, PlayerData.Instance.GetScoreForLevel(i));
                    }

                    List<GSData> scriptData = response.ScriptData.GetGSDataList("highscores");

                    for (int i = 0; i < scriptData.Count; ++i)
                    {
                        GSData result = scriptData[i];
                       if (result.ContainsKey("userId"))
                       {
                            string uid = result.GetString("userId");
                            // Takes the level index from the text after the first underscore of
                            // "key", for example a key ending "_4" gives level 4.
                            int index = int.Parse((result.GetString("key").Split('_'))[1]);
                            // A missing score counts as -1.
                            int score = result.GetInt("score") ?? -1;

                            // Entries for levels beyond the local configuration are logged and
                            // skipped.
                            if (index >= LevelConfiguration.Instance.LevelCount)
                            {
                                Debug.LogWarning("Online highscore entry index is higher than the numbre of levels found in the local level configuration! index:" + index + "  count:" + LevelConfiguration.Instance.LevelCount);
                            }
                            else 
                            {
                                // Is it our userid
                                if (SocialManager.UserId.Equals(uid))
                                {
                                    // Do we know this level locally from the config?
                                    if (!missingScores.ContainsKey(index))
                                    {
                                        Debug.LogWarning("Missing key, online highscore entry not found in local level configuration! key:" + index + "    config count:" + LevelConfiguration.Instance.LevelCount);
                                    }
                                    else
                                    {
                                        int localscore = missingScores[index];

                                        // Own score: a higher online value replaces the local one,
                                        // and an equal or higher one removes the level from the
                                        // upload. For example local 80 and online 100 gives local
                                        // 100 and no upload, while local 120 and online 100 keeps
                                        // 120 for upload.
                                        if (localscore <= score)
                                        {
                                            if (localscore < score)
                                            {
                                                PlayerData.Instance.SetScoreForLevel(index, score);
                                            }

                                            if (localscore <= score)
                                            {
                                                missingScores.Remove(index);
                                            }
                                        }
                                    }
                                }
                                else
                                {	// Its an friends id, save score in friend entry
                                    // A friend's score is stored as given, even when it is lower
                                    // than one stored earlier, and uid must already be a key of
                                    // Friends.
                                    SocialManager.Instance.SocialData.Friends[uid].Highscores[index] = score;
                                }
                            }
                        }
                    }

                    // Set before the missing scores are uploaded, so it does not wait for that
                    // save.
                    m_IsHighscoreLoaded = true;

                    if (missingScores.Count > 0)
                    {
                        BackendManager.Instance.SaveHighScores(missingScores);
                    }

                    BackendLoadingIndicator.Instance.GoSuccess(true);
                }
            });
        }

        public void LoadUserData()
        {
            // Reads the three currencies of the GameSparks account and merges them with
            // PlayerData.
            new AccountDetailsRequest().Send((in_AccountDetailsResponse) =>
            {
                if (in_AccountDetailsResponse.HasErrors)
                {
                    string errorMessage = "Error on fetching account details:";
                    foreach (string key in in_AccountDetailsResponse.Errors.BaseData.Keys)
                    {
                        errorMessage += "\n" + key + ": " + in_AccountDetailsResponse.Errors.GetString(key);
                    }

                    Debug.LogError(errorMessage);

                    BackendLoadingIndicator.Instance.GoError();
                    BackendManager.Instance.Retry(new BackendCommand { Command = "LoadUserData", Parameters = new object[] { true } });
                }
                else
                {
                    // Currency1 to 3 hold XP, theme and extra gelee, and a missing currency counts
                    // as 0.
                    int total = (int)(in_AccountDetailsResponse.Currency1 ?? 0);
                    int theme = (int)(in_AccountDetailsResponse.Currency2 ?? 0);
                    int extraGelee = (int)(in_AccountDetailsResponse.Currency3 ?? 0);

                    // Each value takes the server's number when the local one is not higher; if
                    // any local value is higher, all three are uploaded. For example local XP 500
                    // against server 400, and local theme 1 against server 2, ends as XP 500 and
                    // theme 2, and both are sent.
                    bool restore = false;
                    if (PlayerData.Instance.XP <= total)
                    {
                        PlayerData.Instance.XP = total;
                    }
                    else
                    {
                        restore = true;
                    }
                    if (PlayerData.Instance.Theme <= theme)
                    {
                        PlayerData.Instance.Theme = theme;
                    }
                    else
                    {
                        restore = true;
                    }
                    if (PlayerData.Instance.ExtraGelee <= extraGelee)
                    {
                        PlayerData.Instance.ExtraGelee = extraGelee;
                    }
                    else
                    {
                        restore = true;
                    }

                    if (restore)
                    {
                        BackendManager.Instance.SaveUserData(PlayerData.Instance.XP,
                                                             PlayerData.Instance.Theme,
                                                             PlayerData.Instance.ExtraGelee);
                    }
                }
            });
        }

        public void SaveHighScores(Dictionary<int, int> in_LevelAndScores)
        {
            // Sends every level in one event as a list of objects with level and score.
            GSRequestData jsonData = new GSRequestData();
            List<GSData> highscores = new List<GSData>();

            foreach (int level in in_LevelAndScores.Keys)
            {
                int score = in_LevelAndScores[level];

                // Scores of -1 or below are left out, yet the event is still sent when nothing
                // remains.
                if (score > -1)
                {
                    GSRequestData requestData = new GSRequestData();
                    requestData.AddNumber("level", level);
                    requestData.AddNumber("score", score);

                    highscores.Add(requestData);
                }
            }

            jsonData.AddObjectList("highscores", highscores);

            new LogEventRequest().SetEventKey("SAVE_HIGHSCORES").SetEventAttribute("JSONData", jsonData).Send((in_Response) =>
            {
                if (in_Response.HasErrors)
                {
                    string errorMessage = "Error on sending survey data:";
                    foreach (string key in in_Response.Errors.BaseData.Keys)
                    {
                        errorMessage += "\n" + key + ": " + in_Response.Errors.GetString(key);
                    }

                    Debug.LogError(errorMessage);

                    // No retry on failure, and the indicator is checked for null here only.
                    if (BackendLoadingIndicator.Instance != null)
                    {
                        BackendLoadingIndicator.Instance.GoError();
                    }
                }
                else
                {
                    BackendLoadingIndicator.Instance.GoSuccess(false);
                    // Lets BackendManager send the next queued high score.
                    BackendManager.Instance.OnFinishedSavingHighScore();
                }
            });
        }

        public void SaveUserData(int in_Total, int in_Theme, int in_ExtraGelee)
        {
            GSRequestData jsonData = new GSRequestData();
            {
                // Sends the three values under the names Total, Theme and ExtraGelee in one event.
                jsonData.AddNumber("Total", in_Total);
                jsonData.AddNumber("Theme", in_Theme);
                jsonData.AddNumber("ExtraGelee", in_ExtraGelee);
            }

            new LogEventRequest().SetEventKey("SAVE_USERDATA").SetEventAttribute("JSONData", jsonData).Send((in_Response) =>
            {
                if (in_Response.HasErrors)
                {
                    string errorMessage = "Error on sending survey data:";
                    foreach (string key in in_Response.Errors.BaseData.Keys)
                    {
                        errorMessage += "\n" + key + ": " + in_Response.Errors.GetString(key);
                    }

                    Debug.LogError(errorMessage);

                    BackendLoadingIndicator.Instance.GoError();
                }
                else
                {
                    BackendLoadingIndicator.Instance.GoSuccess(false);
                    // A successful user-data save also sends the next queued high score.
                    BackendManager.Instance.OnFinishedSavingHighScore();
                }
            });
        }
    }
}
