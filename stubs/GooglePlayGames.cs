// Plain stand-in for the Google Play Games plug-in: not the plug-in. There is no account here, so
// achievements are not reported; what the game asks is told on standard output, tagged [play-games].
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Host.Tell("play-games", "Activate");
            return Instance;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.Tell("play-games", "ReportProgress " + achievementID + " " + progress + ": not signed in, false");
            callback(false);
        }
    }
}
