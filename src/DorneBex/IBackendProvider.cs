/*
 * Contract for a backend that logs in, loads and saves per-level high scores and user data, plus a
 * HighScore struct pairing a level with a score.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
    public interface IBackendProvider
    {
        void Init();
        void Login();
        void LoadHighScores();
        void LoadUserData();
        /// <summary>
        /// Each key is a level and each value its score, the same pairing HighScore holds.
        /// </summary>
        void SaveHighScores(Dictionary<int, int> in_LevelAndScores);
        void SaveUserData(int in_Total, int in_Theme, int in_ExtraGelee);
        bool IsLoggedIn { get; }
        bool IsHighscoresLoaded { get; }
    }

    public struct HighScore
    {
        public int Level;
        public int Score;
    }
}
