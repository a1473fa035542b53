// Stand-in for Google Play Games (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): sign-in, saved
// games and the leaderboard screen. Saved games are files in the cloud folder (GAME_CLOUD_PATH), one
// per filename with its played time beside it; Google's screens are plain log lines. Sign-in
// succeeds unless a test makes it fail.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        internal static bool signInFails;

        public static PlayGamesPlatform Instance { get; internal set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null)
                Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(null);
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !signInFails;
            callback(authenticated);
        }

        public ISavedGameClient SavedGame { get; } = new SavedGameFiles();

        public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("Play Games leaderboard " + leaderboardId); }
    }

    class SavedGameFiles : ISavedGameClient
    {
        class SavedGameFile : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public string FilePath { get { return Path.Combine(Application.cloudPath, "savedgames", Filename); } }
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("Play Games saved-game screen: " + uiTitle);
            callback(SelectUIStatus.UserClosedUI, null);
        }

        /// <summary>
        /// The source and resolutionStrategy arguments are ignored here. Play Games uses them to
        /// choose where to read from and to resolve conflicting saves; with UseLongestPlaytime it
        /// keeps the save with the most played time.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.authenticated)
                callback(SavedGameRequestStatus.AuthenticationError, null);
            else
            {
                var file = new SavedGameFile { Filename = filename };
                if (File.Exists(file.FilePath + ".playedtime"))
                    file.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(File.ReadAllText(file.FilePath + ".playedtime")));
                callback(SavedGameRequestStatus.Success, file);
            }
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            string path = ((SavedGameFile)metadata).FilePath;
            callback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var file = (SavedGameFile)metadata;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file.FilePath));
                File.WriteAllBytes(file.FilePath, updatedBinaryData);
                File.WriteAllText(file.FilePath + ".playedtime", updateForMetadata.PlayedTime.Ticks.ToString());
            }
            catch (IOException)
            {
                callback(SavedGameRequestStatus.InternalError, metadata);
                return;
            }
            // Description exists only in the returned metadata and is never written to disk, so
            // reopening the file gives a null Description. Play Games stores the description with
            // the saved game.
            callback(SavedGameRequestStatus.Success, new SavedGameFile { Filename = file.Filename, Description = updateForMetadata.Description, TotalTimePlayed = updateForMetadata.PlayedTime });
        }

        public void Delete(ISavedGameMetadata metadata) { File.Delete(((SavedGameFile)metadata).FilePath); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// EnableSavedGames does nothing here, and SavedGame works whether or not it was
            /// called. In the plug-in, this call is what turns saved games on for the client.
            /// </summary>
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, InternalError = -2, AuthenticationError = -3 }

    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2 }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string Description { get; private set; }
        public TimeSpan PlayedTime { get; private set; }

        public class Builder
        {
            string description;
            TimeSpan playedTime;
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { this.playedTime = playedTime; return this; }
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { Description = description, PlayedTime = playedTime }; }
        }
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }
}
