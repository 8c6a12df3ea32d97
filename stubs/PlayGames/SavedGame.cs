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
        TimeoutError,
        InternalError,
        AuthenticationError,
        BadInputError
    }

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            string m_Description;
            TimeSpan? m_PlayedTime;

            public Builder WithUpdatedDescription(string description)
            {
                m_Description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                m_PlayedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = m_Description, UpdatedPlayedTime = m_PlayedTime };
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
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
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
            callback(status, new SavedGameMetadata
            {
                Filename = metadata.Filename,
                Description = updateForMetadata.UpdatedDescription ?? metadata.Description,
                TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed
            });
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
