/*
 * Saves the player's progress after a game and works out what the game earned. Process, which
 * DoWork runs, first writes the last-game file through SaveGameState so an unfinished game can be
 * resumed. Once the game is no longer playing, it also appends the game to the history file and
 * calls SaveAppStaticstic. That method compares the game's accumulated time with the stored best
 * perfect-game times for the same difficulty and grid size. It then updates and saves the app
 * statistics and compares the achievement lists from before and after the update to find new
 * achievements and points. CAwardResults carries these numbers back, and CSpecialSounds is a
 * separate lookup from image IDs to sounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;

namespace TorraNex.Android_Platform
{
    public class CSaveStatistics : CBackground
    {

        CEngine _eng;

        public CSaveStatistics(Activity Activity, CEngine Engine)
            : base(Activity, Engine)
        {
            _eng = Engine;
        }


        public override object DoWork(object Parameter)
        {
            // The parameter must be a CEngine; any other type throws InvalidCastException.
            return Process((CEngine)Parameter);
            
        }

        public CAwardResults Process(CEngine eng)
        {
            // With no game statistic nothing is written, and an empty CAwardResults comes back
            // with zero points and a null achievement list.
            if (eng.GameStaticstic != null)
            {
                // save the game even if it was skipped...as we always want 
                // to make sure the last game state is saved if the user leaves the app.  The user
                // may choose to skip the last game, but will be able to resume later
                SaveGameState(eng);

                // save staticstic data...not needed if user is skipping
                // or if user is resuming a game
                if (!eng.GameStaticstic.IsGameStatusPlaying)
                {
                    CHistoryManager hm = new CHistoryManager(new CFileSystem(CCommon.GAME_STATISTICS_FILE, true));
                    // Copies the first starting image onto the statistic before it goes into
                    // history; an empty list leaves FirstLockedImageID as it was.
                    if (eng.StartingImageIDs.Count > 0)
                    {
                        eng.GameStaticstic.FirstLockedImageID = eng.StartingImageIDs[0];
                    }
                    hm.AddToHistoryAndAdjustAccumitiveTimePlayed(eng.GameStaticstic, true);
                    return SaveAppStaticstic(eng);
                }
            }

            return new CAwardResults();
        }


        public static void SaveGameState(CEngine eng)
        {
            // The last-game file is rewritten on every call. A game still playing is saved in full
            // as resumable; anything else, including a missing statistic, only clears the
            // resumable flag.
            CLastGame lg = new CLastGame(new CFileSystem(CCommon.LAST_GAME_FILE, true));
            if (eng.GameStaticstic != null && eng.GameStaticstic.IsGameStatusPlaying)
            {
                lg.IsGameAbleToBeResumed = true;
                lg.SaveGame(eng);
            }
            else
            {
                lg.IsGameAbleToBeResumed = false;
                lg.Save();
            }
        }


        public static CAwardResults SaveAppStaticstic(CEngine eng, bool IgnoreDebug = false)
        {        
            // A game still in progress gets zero points and an empty list. Its time fields keep
            // their MaxValue defaults, and Difficulty and BoardSize stay None.
            if (eng.GameStaticstic.IsGameStatusPlaying)
            {
                return new CAwardResults() { NewPointsEarned = 0, TotalPoints = 0, lstNewlyEarnedAchievements = new List<CAchievement>() };
            }

            CAppStaticstic app = new CAppStaticstic(new CFileSystem(CCommon.APP_STATISTICS_FILE, true));

            CAppGridStaticstic agrs = app.GetAppDifficultyStaticstic(eng.GameParameters.Difficulty).GetAppGridStatisctic(eng.GameParameters.XSize, eng.GameParameters.YSize);
            // A missing stored best becomes TimeSpan.MaxValue, so any finished time compares as at
            // least as good.
            TimeSpan oldTimeRecordUltimate = agrs.BestPerfectGameTime == null ? TimeSpan.MaxValue : agrs.BestPerfectGameTime.Elapsed;
            TimeSpan oldTimeRecord7Days = agrs.BestPerfectGameTimelast7Days == null ? TimeSpan.MaxValue : agrs.BestPerfectGameTimelast7Days.Elapsed;
            TimeSpan oldTimeRecord24Hours = agrs.BestPerfectGameTimeLast24Hours == null ? TimeSpan.MaxValue : agrs.BestPerfectGameTimeLast24Hours.Elapsed;
            TimeSpan oldTimeRecordHour = agrs.BestPerfectGameTimeLastHour == null ? TimeSpan.MaxValue : agrs.BestPerfectGameTimeLastHour.Elapsed;
            
            TimeSpan newTimeRecordUltimate = TimeSpan.MaxValue;
            TimeSpan newTimeRecord7Days = TimeSpan.MaxValue;
            TimeSpan newTimeRecord24Hours = TimeSpan.MaxValue;
            TimeSpan newTimeRecordHour = TimeSpan.MaxValue;
            // A time counts only when the game ended with EndedExceptionalScore, and ties count
            // because the test is CompareTo <= 0. For example, a stored best of 2:00 and an
            // accumulated time of 1:50 set newTimeRecordUltimate to 1:50, while any other end
            // status leaves it at MaxValue. Each of the four periods is checked the same way
            // against its own stored best.
            if (eng.GameStaticstic.AccumitiveTimePlayed.CompareTo(oldTimeRecordUltimate) <= 0 && eng.GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
            {
                newTimeRecordUltimate = eng.GameStaticstic.AccumitiveTimePlayed;
            }
            if (eng.GameStaticstic.AccumitiveTimePlayed.CompareTo(oldTimeRecord7Days) <= 0 && eng.GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
            {
                newTimeRecord7Days = eng.GameStaticstic.AccumitiveTimePlayed;
            }
            if (eng.GameStaticstic.AccumitiveTimePlayed.CompareTo(oldTimeRecord24Hours) <= 0 && eng.GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
            {
                newTimeRecord24Hours = eng.GameStaticstic.AccumitiveTimePlayed;
            }
            if (eng.GameStaticstic.AccumitiveTimePlayed.CompareTo(oldTimeRecordHour) <= 0 && eng.GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
            {
                newTimeRecordHour = eng.GameStaticstic.AccumitiveTimePlayed;
            }


            // pre datapoint count
            CAchievementsManager amPre;
            // This manager must be built before UpdateStaticstics, so its IDs come from the
            // statistics as they were before this game.
            amPre = new CAchievementsManager(app, IgnoreDebug);            
            List<int> lstIDsAlreadyEarned = amPre.Achievements.Select(ach => ach.ID).ToList();            
            

            // add datapoint           
            app.UpdateStaticstics(eng.GameStaticstic);
            app.Save();


            // post datapoint count
            CAchievementsManager amPost;
            amPost = new CAchievementsManager(app, IgnoreDebug);
            // New achievements are those in the post-update list whose ID was absent before. For
            // example, IDs 1 and 2 before and 1, 2 and 5 after leave only achievement 5.
            List<CAchievement> lstNewlyEarnedAchievements = amPost.Achievements.Where(ach => !lstIDsAlreadyEarned.Contains(ach.ID)).ToList();
            

            // award difference in points
            int iTotalPoints = 0;
            // TotalPoints sums every achievement in the post-update list, while NewPointsEarned
            // sums only the new ones. If achievement 5 above is worth 10 points, NewPointsEarned
            // is 10.
            foreach (CAchievement ach in amPost.Achievements)
            {
                iTotalPoints += ach.Points;
            }
            int iNewPoints = 0;
            foreach (CAchievement ach in lstNewlyEarnedAchievements)
            {
                iNewPoints += ach.Points;
            }
            
            // return new achievements earned
            return new CAwardResults()
            {
                NewPointsEarned = iNewPoints,
                TotalPoints = iTotalPoints,
                lstNewlyEarnedAchievements = lstNewlyEarnedAchievements,
                OldTimeRecordUltimate = oldTimeRecordUltimate,
                NewTimeRecordUltimate = newTimeRecordUltimate,
                OldTimeRecord7Days = oldTimeRecord7Days,
                NewTimeRecord7Days = newTimeRecord7Days,
                OldTimeRecord24Hours = oldTimeRecord24Hours,
                NewTimeRecord24Hours = newTimeRecord24Hours,
                OldTimeRecordHour = oldTimeRecordHour,
                NewTimeRecordHour = newTimeRecordHour,
                IsNewUltimateTimeRecord = newTimeRecordUltimate != TimeSpan.MaxValue && oldTimeRecordUltimate != TimeSpan.MaxValue,
                IsNewTimeRecord7Days = newTimeRecord7Days != TimeSpan.MaxValue && oldTimeRecord7Days != TimeSpan.MaxValue,
                IsNewTimeRecord24Hours = newTimeRecord24Hours != TimeSpan.MaxValue && oldTimeRecord24Hours != TimeSpan.MaxValue,
                IsNewTimeRecordHour = newTimeRecordHour != TimeSpan.MaxValue && oldTimeRecordHour != TimeSpan.MaxValue,
                Difficulty = (CAchievement.enDifficulty)eng.GameParameters.Difficulty,
                BoardSize = CAchievement.ToBoardSize(eng.GameParameters)
            };
        }
    }

    /// <summary>
    /// Holds the result of a statistics save, where MaxValue means no time for that period. Each
    /// IsNew flag is set only when both the stored best and the new time are real values. So the
    /// first qualifying game on a board gets a new time but reports no record.
    /// </summary>
    public class CAwardResults
    {
        public List<CAchievement> lstNewlyEarnedAchievements;
        public int NewPointsEarned;
        public int TotalPoints;

        public TimeSpan OldTimeRecordUltimate = TimeSpan.MaxValue;
        public TimeSpan NewTimeRecordUltimate = TimeSpan.MaxValue;
        public bool IsNewUltimateTimeRecord;

        public TimeSpan OldTimeRecord7Days = TimeSpan.MaxValue;
        public TimeSpan NewTimeRecord7Days = TimeSpan.MaxValue;
        public bool IsNewTimeRecord7Days;

        public TimeSpan OldTimeRecord24Hours = TimeSpan.MaxValue;
        public TimeSpan NewTimeRecord24Hours = TimeSpan.MaxValue;
        public bool IsNewTimeRecord24Hours;

        public TimeSpan OldTimeRecordHour = TimeSpan.MaxValue;
        public TimeSpan NewTimeRecordHour = TimeSpan.MaxValue;
        public bool IsNewTimeRecordHour;

        public CAchievement.enBoardSize BoardSize = CAchievement.enBoardSize.None;
        public CAchievement.enDifficulty Difficulty = CAchievement.enDifficulty.None;


        /// <summary>
        /// True when any of the four periods has a new record.
        /// </summary>
        public bool IsNewTimeRecords { get { return IsNewUltimateTimeRecord || IsNewTimeRecordHour || IsNewTimeRecord24Hours || IsNewTimeRecord7Days; } }
        /// <summary>
        /// Looks at the first period flagged as a new record, in the order ultimate, 7 days, 24
        /// hours, hour, and reports a tie when that period's old and new times are equal. For
        /// example, an ultimate best of 1:50 matched exactly gives true whatever the shorter
        /// periods hold.
        /// </summary>
        public bool IsTieRecord{ get { return IsNewTimeRecords ? (IsNewUltimateTimeRecord ? OldTimeRecordUltimate == NewTimeRecordUltimate : (IsNewTimeRecord7Days ? OldTimeRecord7Days == NewTimeRecord7Days : (IsNewTimeRecord24Hours ? OldTimeRecord24Hours == NewTimeRecord24Hours : (IsNewTimeRecordHour ? OldTimeRecordHour == NewTimeRecordHour : false)))) : false;}}
    }

    public class CSpecialSounds
    {

        /// <summary>
        /// Keys are image IDs; the static constructor fills the table once, before first use.
        /// </summary>
        static Dictionary<int, CSound.enSound> _dictSpecialSounds;

        static CSpecialSounds()
        {

            _dictSpecialSounds = new Dictionary<int, CSound.enSound>();
            _dictSpecialSounds.Add(2130838109, CSound.enSound.Weasel);
            _dictSpecialSounds.Add(2130837772, CSound.enSound.Horse);
            _dictSpecialSounds.Add(2130837625, CSound.enSound.Plane);
            _dictSpecialSounds.Add(2130838103, CSound.enSound.UFO);
            _dictSpecialSounds.Add(2130837736, CSound.enSound.Cat);
            _dictSpecialSounds.Add(2130837739, CSound.enSound.Clock);
            _dictSpecialSounds.Add(2130837753, CSound.enSound.Dog);
        }

        public static bool HasSpecialSound(int iImageID)
        {
            return _dictSpecialSounds.ContainsKey(iImageID);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID not in the table, so check HasSpecialSound first.
        /// </summary>
        public static CSound.enSound ImageIDToSoundID(int iImageID)
        {
            return _dictSpecialSounds[iImageID];
        }
    }    
}
