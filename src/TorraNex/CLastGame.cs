/*
 * Keeps a resumable-game flag in a key-value store, with a version number beside it, and has the
 * engine save or reload its own state under the same "LastGame." key prefix. The constructor reads
 * the flag at once. SaveGame writes engine state, then the flag and version, then commits the
 * store. ResumeGame reloads engine state and attaches the given configuration.
 */
using System;
using TorraNex.Android_Platform;

namespace TorraNex
{
    public class CLastGame
    {
        /// <summary>
        /// Written beside the flag; Load treats any stored version below this as not resumable.
        /// </summary>
        int RESUME_VERSION = 1;
        string KEY_PREFIX = "LastGame.";
        string KEY_GAME_ABLE_TO_RESUME = "IsResume";
        string KEY_GAME_RESUME_VERSION = "Version";    

        IFileSystemAgent _fsa = null;
        public bool IsGameAbleToBeResumed { get; set; }
        public bool IsGameSeed { get; set; }
        public int GameSeed { get; set; }

        public CLastGame(IFileSystemAgent FileSystemAgent)
        {
            _fsa = FileSystemAgent;
            Load(KEY_PREFIX, _fsa);
        }

        public  void Save()
        {
            Save(KEY_PREFIX, _fsa);
            _fsa.Save();
        }


        /// <summary>
        /// Returns true on failure, not on success; exceptions from the engine load are logged and
        /// swallowed.
        /// </summary>
        public bool ResumeGame(CEngine eng, CConfiguration config)
        {
            bool bError = false;
            try
            {
                eng.Load(KEY_PREFIX, _fsa);
                eng.Config = config;
            }
            catch (Exception Err)
            {
                CCommon.LogError(Err.Message, false);
                bError = true;
            }
            return bError;
        }

        /// <summary>
        /// Also returns true on failure; the engine writes its keys first, then Save adds this
        /// object's keys and makes the single commit.
        /// </summary>
        public bool SaveGame(CEngine eng)
        {
            bool bError = false;
            try
            {
                eng.Save(KEY_PREFIX, _fsa);
                Save();
            }
            catch (Exception Err)
            {
                CCommon.LogError(Err.Message, false);
                bError = true;
            }
            return bError;

        }
                


        private void Save(string KeyPrefix, IFileSystemAgent FileSystem)
        {
            FileSystem.PutBool(KeyPrefix + KEY_GAME_ABLE_TO_RESUME, IsGameAbleToBeResumed);
            FileSystem.PutInt(KeyPrefix + KEY_GAME_RESUME_VERSION, RESUME_VERSION);
        }

        private void Load(string KeyPrefix, IFileSystemAgent FileSystem)
        {
            IsGameAbleToBeResumed = FileSystem.GetBool(KeyPrefix + KEY_GAME_ABLE_TO_RESUME, false);
            // A missing version reads as 0, so with RESUME_VERSION 1 a store lacking the key
            // clears the flag even when it was saved as true.
            int Version = FileSystem.GetInt(KeyPrefix + KEY_GAME_RESUME_VERSION, 0);
            if (Version < RESUME_VERSION)
            {
                IsGameAbleToBeResumed = false;
            }
 
        }
    }
}
