// Stand-in for Google Play Games saved games: each game a file under persistentDataPath/SavedGames, answered at once.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
        BadInputError
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public Builder WithUpdatedDescription(string description)
            {
                // The description and played time are dropped here, so a commit stores only the
                // bytes; Play Games keeps both as metadata of the saved game.
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
    }

    class SavedGameClient : ISavedGameClient
    {
        readonly PlayGamesPlatform m_Platform;

        public SavedGameClient(PlayGamesPlatform platform)
        {
            m_Platform = platform;
        }

        static string PathOf(ISavedGameMetadata game)
        {
            return Path.Combine(Path.Combine(Application.persistentDataPath, "SavedGames"), game.Filename);
        }

        SavedGameRequestStatus Check(string filename)
        {
            if (!m_Platform.localUser.authenticated)
            {
                return SavedGameRequestStatus.AuthenticationError;
            }
            return Regex.IsMatch(filename ?? "", @"^[A-Za-z0-9\-._~]{1,100}$") ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError;
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The data source and conflict strategy are ignored, and the callback runs before this
            // call returns; Play Games answers asynchronously.
            SavedGameRequestStatus status = Check(filename);
            Debug.Log("GPGS open saved game " + filename + ": " + status);
            if (status != SavedGameRequestStatus.Success)
            {
                callback(status, null);
                return;
            }
            callback(status, new SavedGameMetadata { Filename = filename });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(metadata.Filename);
            Debug.Log("GPGS commit saved game " + metadata.Filename + " (" + updatedBinaryData.Length + " bytes): " + status);
            if (status != SavedGameRequestStatus.Success)
            {
                callback(status, null);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(metadata)));
            File.WriteAllBytes(PathOf(metadata), updatedBinaryData);
            callback(status, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check(metadata.Filename);
            byte[] data = status == SavedGameRequestStatus.Success && File.Exists(PathOf(metadata)) ? File.ReadAllBytes(PathOf(metadata)) : new byte[0];
            Debug.Log("GPGS read saved game " + metadata.Filename + " (" + data.Length + " bytes): " + status);
            completedCallback(status, status == SavedGameRequestStatus.Success ? data : null);
        }
    }
}
