/*
 * Decides which achievements in a fixed static table of CAchievement entries the player has
 * earned, by running each entry's predicate against a CAppStaticstic snapshot of game statistics.
 * The constructor reads the saved streak flags from the achievements file through an
 * IFileSystemAgent and then calls Refresh. Refresh numbers every table entry and gathers the
 * earned ones into the public Achievements list. Most predicates are plain comparisons of a win,
 * loss, perfect-game, first-date or best-time figure with the entry's ParmValue. The streak
 * predicates instead latch a bool field per threshold, which stays true once set and is written
 * back through Save, so Load and Save must agree on every key.
 */
namespace TorraNex
{
    using System.Collections.Generic;

    //*************************************************************
    //**
    //** class CAchievementsManager
    //** ==========================
    //**
    //*************************************************************
    public class CAchievementsManager : IFileSystemClient
    {
        /// <summary>
        /// Storage keys for the latched streak flags, one per streak predicate. Each key is
        /// KEY_PREFIX followed by a short suffix, so every stored key starts with "CAM.". Save and
        /// Load pair each key with the same field. Changing a suffix means a flag saved under the
        /// old key is no longer found, and Load then returns its default of false. The suffixes
        /// must stay distinct: two flags sharing one key would overwrite each other in Save and
        /// read back the same value in Load.
        /// </summary>
        const string 
            KEY_PREFIX = "CAM.",
            KEY_WON_2_IN_A_ROW = KEY_PREFIX + "w2iar",
            KEY_WON_5_IN_A_ROW = KEY_PREFIX + "w5iar",
            KEY_WON_10_IN_A_ROW = KEY_PREFIX + "w10iar",
            KEY_WON_25_IN_A_ROW = KEY_PREFIX + "w25iar",
            KEY_WON_50_IN_A_ROW = KEY_PREFIX + "w50iar",
            KEY_WON_75_IN_A_ROW = KEY_PREFIX + "w75iar",
            KEY_WON_100_IN_A_ROW = KEY_PREFIX + "w100iar",
            KEY_WON_5_EASY_IN_A_ROW = KEY_PREFIX + "w5eiar",
            KEY_WON_10_EASY_IN_A_ROW = KEY_PREFIX + "w10eiar",
            KEY_WON_25_EASY_IN_A_ROW = KEY_PREFIX + "w25eiar",
            KEY_WON_50_EASY_IN_A_ROW = KEY_PREFIX + "w50ear",
            KEY_WON_75_EASY_IN_A_ROW = KEY_PREFIX + "w75ear",
            KEY_WON_100_EASY_IN_A_ROW = KEY_PREFIX + "w100eiar",
            KEY_WON_5_NORMAL_IN_A_ROW = KEY_PREFIX + "w5niar",
            KEY_WON_10_NORMAL_IN_A_ROW = KEY_PREFIX + "w10niar",
            KEY_WON_25_NORMAL_IN_A_ROW = KEY_PREFIX + "w25niar",
            KEY_WON_50_NORMAL_IN_A_ROW = KEY_PREFIX + "w50nar",
            KEY_WON_75_NORMAL_IN_A_ROW = KEY_PREFIX + "w75nar",
            KEY_WON_100_NORMAL_IN_A_ROW = KEY_PREFIX + "w100niar",
            KEY_WON_5_HARD_IN_A_ROW = KEY_PREFIX + "w5hiar",
            KEY_WON_10_HARD_IN_A_ROW = KEY_PREFIX + "w10hiar",
            KEY_WON_25_HARD_IN_A_ROW = KEY_PREFIX + "w25hiar",
            KEY_WON_50_HARD_IN_A_ROW = KEY_PREFIX + "w50har",
            KEY_WON_75_HARD_IN_A_ROW = KEY_PREFIX + "w75har",
            KEY_WON_100_HARD_IN_A_ROW = KEY_PREFIX + "w100hiar",
            KEY_WON_5_LUDICROUS_IN_A_ROW = KEY_PREFIX + "w5liar",
            KEY_WON_10_LUDICROUS_IN_A_ROW = KEY_PREFIX + "w10liar",
            KEY_WON_25_LUDICROUS_IN_A_ROW = KEY_PREFIX + "w25liar",
            KEY_WON_50_LUDICROUS_IN_A_ROW = KEY_PREFIX + "w50lar",
            KEY_WON_75_LUDICROUS_IN_A_ROW = KEY_PREFIX + "w75lar",
            KEY_WON_100_LUDICROUS_IN_A_ROW = KEY_PREFIX + "w100liar";

        /// <summary>
        /// Latched streak flags, one per streak predicate and threshold. A predicate sets its flag
        /// to true the first time the matching WinsInARow count reaches the threshold. Apart from
        /// Load reading a stored false, nothing here sets a flag back to false. The "= false"
        /// initializers only restate the C# default for bool fields, and the constructor overwrites
        /// every flag through Load before any predicate runs. These flags are what keep a streak
        /// achievement earned after the live streak has broken.
        /// </summary>
        bool _bWon2InARow = false,
            _bWon5InARow,
            _bWon10InARow,
            _bWon25InARow,
            _bWon50InARow,
            _bWon75InARow,
            _bWon100InARow,
            _bWon5EasyInARow = false,
            _bWon10EasyInARow,
            _bWon25EasyInARow,
            _bWon50EasyInARow,
            _bWon75EasyInARow,
            _bWon100EasyInARow,
            _bWon5NormalInARow = false,
            _bWon10NormalInARow,
            _bWon25NormalInARow,
            _bWon50NormalInARow,
            _bWon75NormalInARow,
            _bWon100NormalInARow,
            _bWon5HardInARow = false,
            _bWon10HardInARow,
            _bWon25HardInARow,
            _bWon50HardInARow,
            _bWon75HardInARow,
            _bWon100HardInARow,
            _bWon5LudicrousInARow = false,
            _bWon10LudicrousInARow,
            _bWon25LudicrousInARow,
            _bWon50LudicrousInARow,
            _bWon75LudicrousInARow,
            _bWon100LudicrousInARow;

        /// <summary>
        /// Result of the most recent Refresh: the earned subset of the static table, in table
        /// order. Refresh clears and refills this same list object and returns it, so a caller
        /// holding the reference sees its contents change on the next Refresh. The elements are the
        /// shared static CAchievement instances from _lstAchievements, not per-manager copies, so
        /// every manager's list points at the same objects.
        /// </summary>
        public List<CAchievement> Achievements = new List<CAchievement>();


        //************
        //** .ctor  **
        //************
        public CAchievementsManager(CAppStaticstic AppStatistics, bool IgnoreDebug = false)
        {
            // Opens the file named by CCommon.ACHIEVEMENTS_FILE through the Android platform
            // agent. The agent is a local, so it is dropped when the constructor returns, and
            // _save later opens its own.
            IFileSystemAgent FileSystem = new Android_Platform.CFileSystem(CCommon.ACHIEVEMENTS_FILE, true);
            // Must run before Refresh. The streak predicates compare the live counts against these
            // flags. Without the loaded flags, a streak earned in an earlier session that has
            // since broken would report as not earned. An empty prefix makes the keys the bare
            // "CAM." constants, which match what _save writes.
            Load("", FileSystem);
            // Fills Achievements right away, so the list is usable as soon as construction
            // finishes. Streak predicates can call _save, so constructing the manager can itself
            // write the file when a current streak crosses a threshold that is not yet latched.
            Refresh(AppStatistics, IgnoreDebug);
        }

        //*********
        //** _save()
        //*********
        private void _save()
        {
            // Each call opens a new agent on the same file the constructor read, because no agent
            // is kept in a field.
            IFileSystemAgent FileSystem = new Android_Platform.CFileSystem(CCommon.ACHIEVEMENTS_FILE, true);
            // Writes all 31 streak flags with an empty prefix, not only the one that just changed.
            // That keeps the stored set complete and matching the keys Load reads in the
            // constructor.
            Save("", FileSystem);
            // Runs after Save has put every flag into the agent, so what the agent writes out
            // includes all 31 current values, including the flag the calling predicate has just
            // latched.
            FileSystem.Save();
        }


        //***************
        //** Refresh() **
        //***************
        public List<CAchievement> Refresh(CAppStaticstic AppStatistics, bool IgnoreDebug)
        {
            // Clearing first means the list reflects only this evaluation. Without it, each
            // Refresh would append the same earned entries again as duplicates.
            Achievements.Clear();

            // Counter for the IDs. IDs are 1-based table positions: the first entry gets 1 and the
            // last entry gets the table length.
            int lId = 0;
            // Walks the static table in declaration order. That order fixes both the ID numbering
            // and the order of entries in the returned list.
            foreach (CAchievement Ach in _lstAchievements)
            {
                // Incremented before the debug filter, so a skipped entry still uses up an ID. An
                // entry's ID therefore depends only on its position and not on IgnoreDebug.
                // Inserting an entry mid-table shifts the IDs of every later entry.
                lId++;
                // Writes to the shared static instance, so the ID is visible through every manager
                // and every list returned earlier. Because the value comes only from position,
                // repeated calls write the same number each time.
                Ach.ID = lId;
                // Equivalent to !IgnoreDebug || !Ach.Debug. When IgnoreDebug is false, every entry
                // is evaluated. When it is true, entries whose Debug flag is set are skipped: they
                // never enter Achievements and their predicates never run.
                if ((IgnoreDebug && Ach.Debug == false) || !IgnoreDebug)
                {
                    // CalcIsAchieved receives the statistics, this manager and the entry's
                    // ParmValue, matching the parameter list of the static predicates below, one
                    // of which was given to each table entry. Passing this manager is what lets
                    // the streak predicates read and latch its flags. Evaluation can therefore
                    // have side effects, since a newly reached streak threshold calls _save in the
                    // middle of the loop.
                    if (Ach.CalcIsAchieved(AppStatistics, this, Ach.ParmValue) == true)
                    {
                        // Adds the shared instance itself, so the list follows table order and
                        // holds at most one reference per entry per Refresh.
                        Achievements.Add(Ach);
                    }
                }
            }

            // Returns the Achievements field itself, not a copy. The next Refresh empties and
            // refills the same object.
            return Achievements;
        }

        //********************
        //** CompletedFirstGame()
        //********************
        //** Did we complete our first game?. We only care about the first game, so ignore the 
        //** ParmValue.
        //********************
        static bool CompletedFirstGame(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // NO_VALUE (DateTime.MaxValue) marks a date that was never set. CompareTo returns 0
            // only for an exactly equal DateTime, so any recorded date makes this true, however
            // early or late it is. Example: a real date gives a nonzero result and true; MaxValue
            // gives 0 and false. Neither the entry argument nor ParmValue is read.
            return AppStatistics.FirstCompletedGame.CompareTo(NO_VALUE) != 0;
        }

        //*********************
        //** WonNumberOfGame()
        //*********************
        //** Did we win a certain number of games?
        //********************
        static bool WonNumberOfGame(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // An unboxing cast, which needs the boxed value to be an int (the table passes int
            // literals such as 42, 100, 500 and 1000). A boxed long or double would throw
            // InvalidCastException, and a null ParmValue would throw NullReferenceException.
            int lNumGamesNeeded = (int)ParmValue;

            // The threshold is inclusive. With ParmValue 42 the entry is earned once TotalGamesWon
            // is 42 or more: 41 gives false and 42 gives true. Nothing is latched, so the result
            // always follows the current count on each Refresh.
            return AppStatistics.TotalGamesWon >= lNumGamesNeeded;
        }

        //**********************
        //** LostNumberOfGame()
        //**********************
        //** Did we lost a certain number of games?
        //********************
        static bool LostNumberOfGame(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Same unboxing rule as the win counters. The two loss entries in the table pass 5 and
            // 10.
            int lNumGamesNeeded = (int)ParmValue;

            // Inclusive on losses. TotalGamesLost of 5 earns the 5-loss entry; at 10 or more the
            // 10-loss entry is earned as well, so both appear together once the larger count is
            // reached.
            return AppStatistics.TotalGamesLost >= lNumGamesNeeded;
        }

        //*****************************
        //** WonNumberOfGame3x3()
        //*****************************
        //** Did we win a certain number of 3x3 games?
        //********************
        static bool WonNumberOfGame3x3(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // The 3x3 entries in the table pass 100, 500 or 1000 here, always as boxed ints.
            int lNumGamesNeeded = (int)ParmValue;


            // Reads only the 3x3 grid's statistics, so wins on other board sizes never count here.
            // Example: 99 wins on 3x3 plus any number of 4x4 wins leaves the 100-win 3x3 entry
            // unearned, and the 100th 3x3 win earns it.
            return AppStatistics.GetAppGridStaticstic(3, 3).TotalGamesWon >= lNumGamesNeeded;
        }

        //******************
        //** CompletedFirst3x3Game()
        //************************
        //**  Did we complete our first 3x3 game?. We only care about the first 3x3 game win, so ignore the 
        //** ParmValue.
        //********************
        static bool CompletedFirst3x3Game(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Same sentinel test as the overall first-game check, applied to the 3x3 grid's
            // FirstCompletedGame. Only the 3x3 record is consulted, so games on other sizes leave
            // this false. ParmValue is not read, and the table passes none for this entry.
            return AppStatistics.GetAppGridStaticstic(3, 3).FirstCompletedGame.CompareTo(NO_VALUE) != 0;
        }

        //******************
        //** CompletedFirst4x4Game()
        //***********************
        //**  Did we complete our first game?. We only care about the first gameXgame win, so ignore the 
        //** ParmValue.
        //********************
        static bool CompletedFirst4x4Game(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Sentinel test on the 4x4 grid's FirstCompletedGame. Any date other than NO_VALUE
            // earns the entry, and 3x3 or 5x5 games have no effect on it.
            return AppStatistics.GetAppGridStaticstic(4, 4).FirstCompletedGame.CompareTo(NO_VALUE) != 0;
        }

        //******************
        //** CompletedFirst5x5Game()
        //***********************
        //**  Did we complete our first 5x5 game?. We only care about the first 5x5 game win, so ignore the 
        //** ParmValue.
        //********************
        static bool CompletedFirst5x5Game(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Sentinel test on the 5x5 grid's FirstCompletedGame, independent of the smaller
            // grids. A player can hold this entry without the 3x3 or 4x4 ones if only 5x5 games
            // were recorded.
            return AppStatistics.GetAppGridStaticstic(5, 5).FirstCompletedGame.CompareTo(NO_VALUE) != 0;
        }




        //************************
        //** WonNumberOfGame4x4()
        //************************
        //** Did we won a certain number of 4x4 games?
        //********************
        static bool WonNumberOfGame4x4(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required count. The 4x4 table entries pass 100, 500 and 1000.
            int lNumGamesNeeded = (int)ParmValue;

            // Inclusive comparison against the 4x4 grid's wins only. With 500 wins on 4x4, both
            // the 100- and 500-win 4x4 entries are true on the same Refresh, and the 1000-win
            // entry is false.
            return AppStatistics.GetAppGridStaticstic(4, 4).TotalGamesWon >= lNumGamesNeeded;
        }

        //***************************
        //** WonNumberOfGame5x5()
        //****************************
        //** Did we win a certain number of 5x5 games?
        //********************
        static bool WonNumberOfGame5x5(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required count. The 5x5 table entries pass 100, 500 and 1000.
            int lNumGamesNeeded = (int)ParmValue;


            // Inclusive comparison against the 5x5 grid's wins only. Example: 999 wins on 5x5
            // earns the 100- and 500-win entries but not the 1000-win entry, which becomes true at
            // exactly 1000.
            return AppStatistics.GetAppGridStaticstic(5, 5).TotalGamesWon >= lNumGamesNeeded;
        }



        //***************************
        //** WonNumberOfGameEasy()
        //***************************
        //** Did we won a certain number of EASY games?
        //********************
        static bool WonNumberOfGameEasy(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // The Easy entries pass counts from 100 to 1000 in steps of 100, so ten entries share
            // this predicate and differ only in ParmValue.
            int lNumGamesNeeded = (int)ParmValue;

            // Reads the per-difficulty statistics for Easy, so wins at other difficulties never
            // add to this count. Example: 299 Easy wins with ParmValue 300 gives false; with
            // ParmValue 200 it gives true.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).TotalGamesWon >= lNumGamesNeeded;
        }

        //***************************
        //** WonNumberOfGameNormal()
        //***************************
        //** Did we won a certain number of MEDIUM games?
        //********************
        static bool WonNumberOfGameNormal(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required count for the Medium win entries, which pass 100 through 1000.
            int lNumGamesNeeded = (int)ParmValue;

            // Despite the Normal in the method name, the statistics are looked up with
            // enDifficulty.Medium, and the table pairs this predicate with the MEDIUM entries. The
            // comparison is inclusive, as with the other counters.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).TotalGamesWon >= lNumGamesNeeded;
        }

        //***************************
        //** WonNumberOfGameHard()
        //***************************
        //** Did we won a certain number of Hard games?
        //********************
        static bool WonNumberOfGameHard(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required count for the Hard win entries, 100 through 1000.
            int lNumGamesNeeded = (int)ParmValue;

            // Counts only Hard wins. Example: 1000 Hard wins makes all ten Hard win entries true
            // on the same Refresh, because each compares the same total with its own ParmValue.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).TotalGamesWon >= lNumGamesNeeded;
        }

        //******************************
        //** WonNumberOfGameLudicrous()
        //******************************
        //** Did we won a certain number of Ludicrous games?
        //********************
        static bool WonNumberOfGameLudicrous(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required count for the Ludicrous win entries, 100 through 1000.
            int lNumGamesNeeded = (int)ParmValue;

            // Inclusive comparison against Ludicrous wins only. A count of 150 earns the 100-win
            // Ludicrous entry and none of the higher ones.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).TotalGamesWon >= lNumGamesNeeded;
        }


        //***************************
        //** WonNumberOfPerfectGameEasy()
        //***************************
        //** Did we won a certain number of PERFECT EASY games?
        //********************
        static bool WonNumberOfPerfectGameEasy(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // The perfect-game entries pass 1, 50, 75, 100, 150 and then 200 through 1000 in steps
            // of 100.
            int lNumGamesNeeded = (int)ParmValue;

            // Compares TotalPerfectGames, not TotalGamesWon, so ordinary wins never advance these
            // entries. With ParmValue 1, the first recorded perfect Easy game earns the entry.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).TotalPerfectGames >= lNumGamesNeeded;
        }

        //***************************
        //** WonNumberOfPerfectGameNormal()
        //***************************
        //** Did we won a certain number of PERFECT MEDIUM games?
        //********************
        static bool WonNumberOfPerfectGameNormal(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required perfect-game count for the Medium entries.
            int lNumGamesNeeded = (int)ParmValue;

            // Perfect-game total for enDifficulty.Medium, compared inclusively. Example: 74
            // perfect Medium games earns the 1- and 50-game entries but not the 75-game entry.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).TotalPerfectGames >= lNumGamesNeeded;
        }

        //***************************
        //** WonNumberOfPerfectGameHard()
        //***************************
        //** Did we won a certain number of PERFECT Hard games?
        //********************
        static bool WonNumberOfPerfectGameHard(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required perfect-game count for the Hard entries.
            int lNumGamesNeeded = (int)ParmValue;

            // Perfect-game total for Hard only. Perfect games at other difficulties are counted in
            // their own statistics and never reach this comparison.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).TotalPerfectGames >= lNumGamesNeeded;
        }

        //******************************
        //** WonNumberOfPerfectGameLudicrous()
        //******************************
        //** Did we won a certain number of PERFECT Ludicrous games?
        //********************
        static bool WonNumberOfPerfectGameLudicrous(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes the required perfect-game count for the Ludicrous entries.
            int lNumGamesNeeded = (int)ParmValue;

            // Inclusive comparison on Ludicrous perfect games. At 1000, every Ludicrous
            // perfect-game entry from 1 up is true at once.
            return AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).TotalPerfectGames >= lNumGamesNeeded;
        }


        //********************
        //** Won2InARow()
        //****************
        //** Did we win 2 games in a row?
        //********************
        static bool Won2InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Inclusive threshold on the overall streak: a WinsInARow of 2 or more gives a raw
            // result of true. This raw value reflects only the live streak; the latched field
            // decides what is finally returned. The entry argument and ParmValue are not read.
            bool bResult = AppStatistics.WinsInARow >= 2;

            // Action is needed only when the live result and the latched flag disagree. When they
            // match (both false, or both true after latching), the raw result is returned as is
            // and nothing is saved.
            if (bResult != AchievementsManager._bWon2InARow)
            {
                // The live streak reached the threshold while the flag is still false, so this is
                // the first crossing and the flag gets latched.
                if (bResult == true)
                {
                    // Set before _save so that the written file holds the new true. If the two
                    // lines were swapped, the old false would be stored.
                    AchievementsManager._bWon2InARow = true;
                    // Saves every streak flag at once, so the latch survives a restart even if the
                    // streak breaks before anything else is saved. Later calls at 2 or more see a
                    // matching flag and skip the save.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon2InARow;
                }
            }
            // Example: WinsInARow 3 with the flag false latches and returns true. A later
            // WinsInARow of 0 takes the else branch and still returns true from the flag.
            return bResult;
        }

        //********************
        //** Won5InARow()
        //****************
        //** Did we win 5 games in a row?
        //********************
        static bool Won5InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Overall streak with threshold 5. WinsInARow of 4 gives false and 5 gives true.
            bool bResult = AppStatistics.WinsInARow >= 5;

            // Compared against the 5-win latch. Matching values skip both the latch and the save.
            if (bResult != AchievementsManager._bWon5InARow)
            {
                if (bResult == true)
                {
                    // Latched before saving, so the new value is among those written.
                    AchievementsManager._bWon5InARow = true;
                    // Runs only on the call where the flag flips from false to true. After that
                    // the flag matches any live result of 5 or more, and no further save happens
                    // from here.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon5InARow;
                }
            }
            // Returns false only while the flag is unlatched and the live streak is under 5. Once
            // latched, a streak that falls back to 0 still yields true.
            return bResult;
        }

        //********************
        //** Won10InARow()
        //****************
        //** Did we win 10 games in a row?
        //********************
        static bool Won10InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Overall streak with threshold 10. Example: WinsInARow of 9 gives false and 10 gives
            // true.
            bool bResult = AppStatistics.WinsInARow >= 10;

            // Disagreement with the 10-win latch is the only case that changes state or writes the
            // file.
            if (bResult != AchievementsManager._bWon10InARow)
            {
                if (bResult == true)
                {
                    // Latched in memory first, so the following save stores the new true along
                    // with the other 30 flags.
                    AchievementsManager._bWon10InARow = true;
                    // One save per newly earned 10-win streak. Reaching 10 again after a break
                    // finds the flag already true and writes nothing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon10InARow;
                }
            }
            // Example: streak 12 with the flag false latches and returns true. A later streak of 3
            // disagrees with the flag, and the else branch returns the latched true.
            return bResult;
        }

        //********************
        //** Won25InARow()
        //****************
        //** Did we win 25 games in a row?
        //********************
        static bool Won25InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Overall streak with threshold 25. Streaks of 24 or less give a raw false.
            bool bResult = AppStatistics.WinsInARow >= 25;

            // Checked against the 25-win latch. When both are false (no streak of 25 has ever been
            // recorded), the method simply returns false.
            if (bResult != AchievementsManager._bWon25InARow)
            {
                if (bResult == true)
                {
                    // The flag must be true before _save reads it through Save, otherwise the
                    // stored value would stay false.
                    AchievementsManager._bWon25InARow = true;
                    // Saves immediately, so an app shutdown after this point keeps the 25-win
                    // streak earned.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon25InARow;
                }
            }
            // Example: streak 30 latches; a later streak of 1 still returns true because the
            // latched flag replaces the live false.
            return bResult;
        }

        //********************
        //** Won50InARow()
        //****************
        //** Did we win 50 games in a row?
        //********************
        static bool Won50InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Overall streak with threshold 50, so 49 gives false and 50 gives true.
            bool bResult = AppStatistics.WinsInARow >= 50;

            // A mismatch with the 50-win latch is either a first crossing (live true) or a broken
            // streak after latching (live false).
            if (bResult != AchievementsManager._bWon50InARow)
            {
                if (bResult == true)
                {
                    // Latch before the save call, so the file records the 50-win streak as earned.
                    AchievementsManager._bWon50InARow = true;
                    // The whole flag set is rewritten, not only this flag; that is harmless, since
                    // the other fields still hold their loaded or latched values.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon50InARow;
                }
            }
            // Example: streak 50 latches and returns true. On every later call the result is true
            // whatever the live streak is.
            return bResult;
        }

        //********************
        //** Won75InARow()
        //****************
        //** Did we win 75 games in a row?
        //********************
        static bool Won75InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Overall streak with threshold 75, compared inclusively: 75 is enough.
            bool bResult = AppStatistics.WinsInARow >= 75;

            // Compares the live result with the 75-win latch. A match means there is nothing to
            // record.
            if (bResult != AchievementsManager._bWon75InARow)
            {
                if (bResult == true)
                {
                    // Set first so that Save writes this flag as true.
                    AchievementsManager._bWon75InARow = true;
                    // Persists the new 75-win latch together with every other flag in one write.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon75InARow;
                }
            }
            // Example: streak 80 gives true and latches; a later streak of 10 gives true from the
            // flag; a fresh manager on a file without this key starts with the flag false.
            return bResult;
        }

        //********************
        //** Won100InARow()
        //****************
        //** Did we win 100 games in a row?
        //********************
        static bool Won100InARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Overall streak with threshold 100, the highest overall streak entry. Example: 99
            // gives false and 100 gives true.
            bool bResult = AppStatistics.WinsInARow >= 100;

            // Disagreement with the 100-win latch triggers either latching or the fallback to the
            // stored true.
            if (bResult != AchievementsManager._bWon100InARow)
            {
                if (bResult == true)
                {
                    // Latched in memory so that both this call's return and the save see true.
                    AchievementsManager._bWon100InARow = true;
                    // Saves the moment the 100-win streak is first reached, so it is kept even if
                    // the next game is lost.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon100InARow;
                }
            }
            // True from here on once latched, whatever the live streak is. False only while no
            // 100-win streak has been recorded since the flag was loaded.
            return bResult;
        }


        //********************
        //** Won5EasyInARow()
        //****************
        //** Did we win 5 games in a row?
        //********************
        static bool Won5EasyInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Uses the Easy difficulty's own WinsInARow, not the overall streak, with threshold 5.
            // Example: an Easy streak of 5 gives true whatever the overall streak is.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).WinsInARow >= 5;

            // Compared with the Easy 5-win latch, which is independent of the overall 5-win latch.
            if (bResult != AchievementsManager._bWon5EasyInARow)
            {
                if (bResult == true)
                {
                    // Latch before saving, so the file records the Easy 5-win streak.
                    AchievementsManager._bWon5EasyInARow = true;
                    // Writes every flag. A mid-Refresh save like this one can happen once per
                    // newly crossed threshold, so several saves may run in a single Refresh.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon5EasyInARow;
                }
            }
            // Example: Easy streak 6 latches and returns true. After an Easy loss resets that
            // streak, the else branch keeps the result true.
            return bResult;
        }

        //********************
        //** Won10EasyInARow()
        //****************
        //** Did we win 10 games in a row?
        //********************
        static bool Won10EasyInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Easy streak threshold 10, inclusive. Example: an Easy streak of 10 crosses both this
            // and the 5-game Easy threshold, so two latches and two saves happen in the same
            // Refresh.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).WinsInARow >= 10;

            // Only a mismatch with the Easy 10-win latch needs handling.
            if (bResult != AchievementsManager._bWon10EasyInARow)
            {
                if (bResult == true)
                {
                    // Flag set first so the save writes it as true.
                    AchievementsManager._bWon10EasyInARow = true;
                    // Persists the Easy 10-win latch along with all the other flags.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon10EasyInARow;
                }
            }
            // Returns the latched value after a broken Easy streak, so the entry stays in
            // Achievements.
            return bResult;
        }

        //********************
        //** Won25EasyInARow()
        //****************
        //** Did we win 25 games in a row?
        //********************
        static bool Won25EasyInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Easy streak threshold 25. An Easy streak of 24 gives a raw false.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).WinsInARow >= 25;

            // Compared with the Easy 25-win latch.
            if (bResult != AchievementsManager._bWon25EasyInARow)
            {
                if (bResult == true)
                {
                    // Latch in memory before writing.
                    AchievementsManager._bWon25EasyInARow = true;
                    // Written right away, so this achievement does not depend on any later save.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon25EasyInARow;
                }
            }
            // Example: Easy streak 25 latches and returns true. Afterwards the flag keeps the
            // result true even when the Easy streak is 0.
            return bResult;
        }

        //********************
        //** Won50EasyInARow()
        //****************
        //** Did we win 50 games in a row?
        //********************
        static bool Won50EasyInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Easy streak threshold 50, inclusive: 50 is enough.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).WinsInARow >= 50;

            // A mismatch with the Easy 50-win latch is the only path that latches or overrides the
            // result.
            if (bResult != AchievementsManager._bWon50EasyInARow)
            {
                if (bResult == true)
                {
                    // Set before saving, so the new state is what gets stored.
                    AchievementsManager._bWon50EasyInARow = true;
                    // Persists all flags, including this newly latched one.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon50EasyInARow;
                }
            }
            // Example: Easy streak 49 with the flag false matches and returns false with no save.
            // Streak 50 latches and returns true.
            return bResult;
        }

        //********************
        //** Won75EasyInARow()
        //****************
        //** Did we win 75 games in a row?
        //********************
        static bool Won75EasyInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Easy streak threshold 75, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).WinsInARow >= 75;

            // Compared with the Easy 75-win latch.
            if (bResult != AchievementsManager._bWon75EasyInARow)
            {
                if (bResult == true)
                {
                    // Latch first so Save sees the value.
                    AchievementsManager._bWon75EasyInARow = true;
                    // Saves every flag once, on the first crossing of 75 Easy wins in a row.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon75EasyInARow;
                }
            }
            // Once latched, the Easy 75 entry stays earned on every later Refresh of this manager
            // and of any manager that loads the saved flag.
            return bResult;
        }

        //********************
        //** Won100EasyInARow()
        //****************
        //** Did we win 100 games in a row?
        //********************
        static bool Won100EasyInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Easy streak threshold 100, the top Easy streak entry. 99 gives false and 100 gives
            // true.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).WinsInARow >= 100;

            // Mismatch check against the Easy 100-win latch.
            if (bResult != AchievementsManager._bWon100EasyInARow)
            {
                if (bResult == true)
                {
                    // Latched before writing, so the file records it.
                    AchievementsManager._bWon100EasyInARow = true;
                    // Persists the full flag set including the Easy 100-win latch.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon100EasyInARow;
                }
            }
            // Returns true once latched, or the live result while the flag is still false.
            return bResult;
        }



        //********************
        //** Won5NormalInARow()
        //****************
        //** Did we win 5 games in a row?
        //********************
        static bool Won5NormalInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Uses the Medium difficulty's streak (the method name says Normal, the statistics key
            // is enDifficulty.Medium), threshold 5.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).WinsInARow >= 5;

            // Compared with the Normal 5-win latch; matching values return without saving.
            if (bResult != AchievementsManager._bWon5NormalInARow)
            {
                if (bResult == true)
                {
                    // Latch before saving so the stored flag is true.
                    AchievementsManager._bWon5NormalInARow = true;
                    // Persists every flag; the key used for this one is KEY_WON_5_NORMAL_IN_A_ROW
                    // in Save.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon5NormalInARow;
                }
            }
            // Example: a Medium streak of 5 latches and returns true. A later Medium streak of 2
            // returns true from the flag.
            return bResult;
        }

        //********************
        //** Won10NormalInARow()
        //****************
        //** Did we win 10 games in a row?
        //********************
        static bool Won10NormalInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Medium streak threshold 10, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).WinsInARow >= 10;

            // Compared with the Normal 10-win latch.
            if (bResult != AchievementsManager._bWon10NormalInARow)
            {
                if (bResult == true)
                {
                    // Set first so the save stores true.
                    AchievementsManager._bWon10NormalInARow = true;
                    // Writes all flags at the moment of the first Medium 10-win crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon10NormalInARow;
                }
            }
            // Latched result replaces the live false once the Medium streak breaks.
            return bResult;
        }

        //********************
        //** Won25NormalInARow()
        //****************
        //** Did we win 25 games in a row?
        //********************
        static bool Won25NormalInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Medium streak threshold 25. A streak of 24 gives a raw false.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).WinsInARow >= 25;

            // Compared with the Normal 25-win latch.
            if (bResult != AchievementsManager._bWon25NormalInARow)
            {
                if (bResult == true)
                {
                    // Latch before the write.
                    AchievementsManager._bWon25NormalInARow = true;
                    // Persists the new latch together with the rest.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon25NormalInARow;
                }
            }
            // Example: Medium streak 26 latches and returns true. Later calls return true
            // regardless of the live streak.
            return bResult;
        }

        //********************
        //** Won50NormalInARow()
        //****************
        //** Did we win 50 games in a row?
        //********************
        static bool Won50NormalInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Medium streak threshold 50, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).WinsInARow >= 50;

            // Only a disagreement with the Normal 50-win latch changes state.
            if (bResult != AchievementsManager._bWon50NormalInARow)
            {
                if (bResult == true)
                {
                    // Set before saving, so the file holds true.
                    AchievementsManager._bWon50NormalInARow = true;
                    // Saves all flags on the first Medium 50-win crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon50NormalInARow;
                }
            }
            // True once latched; false while no Medium streak of 50 has been recorded.
            return bResult;
        }

        //********************
        //** Won75NormalInARow()
        //****************
        //** Did we win 75 games in a row?
        //********************
        static bool Won75NormalInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Medium streak threshold 75, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).WinsInARow >= 75;

            // Compared with the Normal 75-win latch.
            if (bResult != AchievementsManager._bWon75NormalInARow)
            {
                if (bResult == true)
                {
                    // Flag set first so Save writes it.
                    AchievementsManager._bWon75NormalInARow = true;
                    // Persists every flag, including this one.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon75NormalInARow;
                }
            }
            // Example: Medium streak 75 latches and returns true. A Medium streak of 0 afterwards
            // still returns true.
            return bResult;
        }

        //********************
        //** Won100NormalInARow()
        //****************
        //** Did we win 100 games in a row?
        //********************
        static bool Won100NormalInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Medium streak threshold 100, the top Medium streak entry.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Medium).WinsInARow >= 100;

            // Mismatch check against the Normal 100-win latch.
            if (bResult != AchievementsManager._bWon100NormalInARow)
            {
                if (bResult == true)
                {
                    // Latch before writing.
                    AchievementsManager._bWon100NormalInARow = true;
                    // Writes the full flag set once, when this latch first flips.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon100NormalInARow;
                }
            }
            // The returned value stays true after latching, keeping the entry in Achievements.
            return bResult;
        }



        //********************
        //** Won5HardInARow()
        //****************
        //** Did we win 5 games in a row?
        //********************
        static bool Won5HardInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Uses the Hard difficulty's own streak, threshold 5. Hard wins in a row are not mixed
            // with streaks at other difficulties here.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).WinsInARow >= 5;

            // Compared with the Hard 5-win latch.
            if (bResult != AchievementsManager._bWon5HardInARow)
            {
                if (bResult == true)
                {
                    // Set first so the save stores it.
                    AchievementsManager._bWon5HardInARow = true;
                    // Persists all flags on the first Hard 5-win crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon5HardInARow;
                }
            }
            // Example: Hard streak 7 latches and returns true; after the Hard streak resets, the
            // else branch keeps true.
            return bResult;
        }

        //********************
        //** Won10HardInARow()
        //****************
        //** Did we win 10 games in a row?
        //********************
        static bool Won10HardInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Hard streak threshold 10, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).WinsInARow >= 10;

            // Compared with the Hard 10-win latch.
            if (bResult != AchievementsManager._bWon10HardInARow)
            {
                if (bResult == true)
                {
                    // Latch before saving.
                    AchievementsManager._bWon10HardInARow = true;
                    // Saves every flag; this write is what carries the Hard 10-win latch to the
                    // next constructor's Load.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon10HardInARow;
                }
            }
            // True once latched, otherwise the live comparison.
            return bResult;
        }

        //********************
        //** Won25HardInARow()
        //****************
        //** Did we win 25 games in a row?
        //********************
        static bool Won25HardInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Hard streak threshold 25. Example: 24 gives false and 25 gives true.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).WinsInARow >= 25;

            // Compared with the Hard 25-win latch.
            if (bResult != AchievementsManager._bWon25HardInARow)
            {
                if (bResult == true)
                {
                    // Set before writing.
                    AchievementsManager._bWon25HardInARow = true;
                    // Persists all flags on the first crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon25HardInARow;
                }
            }
            // The latched true replaces any later live false.
            return bResult;
        }

        //********************
        //** Won50HardInARow()
        //****************
        //** Did we win 50 games in a row?
        //********************
        static bool Won50HardInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Hard streak threshold 50, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).WinsInARow >= 50;

            // Compared with the Hard 50-win latch.
            if (bResult != AchievementsManager._bWon50HardInARow)
            {
                if (bResult == true)
                {
                    // Latch first so the file records true.
                    AchievementsManager._bWon50HardInARow = true;
                    // Writes the full flag set once for this latch.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon50HardInARow;
                }
            }
            // Example: Hard streak 50 latches and returns true; a Hard streak of 3 afterwards
            // still returns true.
            return bResult;
        }

        //********************
        //** Won75HardInARow()
        //****************
        //** Did we win 75 games in a row?
        //********************
        static bool Won75HardInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Hard streak threshold 75, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).WinsInARow >= 75;

            // Compared with the Hard 75-win latch.
            if (bResult != AchievementsManager._bWon75HardInARow)
            {
                if (bResult == true)
                {
                    // Set before the save.
                    AchievementsManager._bWon75HardInARow = true;
                    // Persists every flag, including this new one.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon75HardInARow;
                }
            }
            // True after latching; false only before the first Hard streak of 75.
            return bResult;
        }

        //********************
        //** Won100HardInARow()
        //****************
        //** Did we win 100 games in a row?
        //********************
        static bool Won100HardInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Hard streak threshold 100, the top Hard streak entry.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Hard).WinsInARow >= 100;

            // Compared with the Hard 100-win latch.
            if (bResult != AchievementsManager._bWon100HardInARow)
            {
                if (bResult == true)
                {
                    // Latch before writing.
                    AchievementsManager._bWon100HardInARow = true;
                    // Saves all flags on the first Hard 100-win crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon100HardInARow;
                }
            }
            // Returns the latched value once the live Hard streak falls below 100.
            return bResult;
        }


        //********************
        //** Won5LudicrousInARow()
        //****************
        //** Did we win 5 games in a row?
        //********************
        static bool Won5LudicrousInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Uses the Ludicrous difficulty's own streak, threshold 5. Example: a Ludicrous streak
            // of 5 gives true.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).WinsInARow >= 5;

            // Compared with the Ludicrous 5-win latch.
            if (bResult != AchievementsManager._bWon5LudicrousInARow)
            {
                if (bResult == true)
                {
                    // Set first so the save stores true.
                    AchievementsManager._bWon5LudicrousInARow = true;
                    // Persists all flags at the first Ludicrous 5-win crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon5LudicrousInARow;
                }
            }
            // Latched true survives a broken Ludicrous streak.
            return bResult;
        }

        //********************
        //** Won10LudicrousInARow()
        //****************
        //** Did we win 10 games in a row?
        //********************
        static bool Won10LudicrousInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Ludicrous streak threshold 10, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).WinsInARow >= 10;

            // Compared with the Ludicrous 10-win latch.
            if (bResult != AchievementsManager._bWon10LudicrousInARow)
            {
                if (bResult == true)
                {
                    // Latch before writing.
                    AchievementsManager._bWon10LudicrousInARow = true;
                    // Saves every flag once for this latch.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon10LudicrousInARow;
                }
            }
            // Example: a Ludicrous streak of 10 latches and returns true; later calls return true
            // whatever the streak is.
            return bResult;
        }

        //********************
        //** Won25LudicrousInARow()
        //****************
        //** Did we win 25 games in a row?
        //********************
        static bool Won25LudicrousInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Ludicrous streak threshold 25. 24 gives false.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).WinsInARow >= 25;

            // Compared with the Ludicrous 25-win latch.
            if (bResult != AchievementsManager._bWon25LudicrousInARow)
            {
                if (bResult == true)
                {
                    // Set before saving.
                    AchievementsManager._bWon25LudicrousInARow = true;
                    // Persists the full flag set.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon25LudicrousInARow;
                }
            }
            // True once latched, otherwise the live result.
            return bResult;
        }

        //********************
        //** Won50LudicrousInARow()
        //****************
        //** Did we win 50 games in a row?
        //********************
        static bool Won50LudicrousInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Ludicrous streak threshold 50, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).WinsInARow >= 50;

            // Compared with the Ludicrous 50-win latch.
            if (bResult != AchievementsManager._bWon50LudicrousInARow)
            {
                if (bResult == true)
                {
                    // Latch first so the file holds true.
                    AchievementsManager._bWon50LudicrousInARow = true;
                    // Saves all flags on the first crossing.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon50LudicrousInARow;
                }
            }
            // Example: Ludicrous streak 51 latches and returns true; a later streak of 0 still
            // returns true.
            return bResult;
        }

        //********************
        //** Won75LudicrousInARow()
        //****************
        //** Did we win 75 games in a row?
        //********************
        static bool Won75LudicrousInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Ludicrous streak threshold 75, inclusive.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).WinsInARow >= 75;

            // Compared with the Ludicrous 75-win latch.
            if (bResult != AchievementsManager._bWon75LudicrousInARow)
            {
                if (bResult == true)
                {
                    // Set before writing.
                    AchievementsManager._bWon75LudicrousInARow = true;
                    // Persists every flag, including this one.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon75LudicrousInARow;
                }
            }
            // The latch keeps the entry earned after the streak ends.
            return bResult;
        }

        //********************
        //** Won100LudicrousInARow()
        //****************
        //** Did we win 100 games in a row?
        //********************
        static bool Won100LudicrousInARow(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Ludicrous streak threshold 100, the top Ludicrous streak entry. 99 gives false and
            // 100 gives true.
            bool bResult = AppStatistics.GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Ludicrous).WinsInARow >= 100;

            // Compared with the Ludicrous 100-win latch.
            if (bResult != AchievementsManager._bWon100LudicrousInARow)
            {
                if (bResult == true)
                {
                    // Latch before the save so the write includes it.
                    AchievementsManager._bWon100LudicrousInARow = true;
                    // Saves all flags the first time a Ludicrous streak of 100 is seen.
                    AchievementsManager._save();
                }
                else
                {
                    // Don't uncheck a checked medal, just don't save it until the count is hit again.
                    bResult = AchievementsManager._bWon100LudicrousInARow;
                }
            }
            // True once latched; false only while no Ludicrous 100-win streak has been recorded
            // since the flag was loaded.
            return bResult;
        }

        //********************
        //** WonTimeRecord()
        //***************
        //** Did we win in specific time limit in a perfect game?
        //********************
        static bool WonTimeRecord(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Picks the statistics by the entry's own Difficulty, XSize and YSize rather than by
            // ParmValue. The cast converts the entry's Difficulty to CGameParameters.enDifficulty
            // by numeric value, so the two difficulty numberings must line up for the right
            // statistics to be read.
            CAppGridStaticstic gameGrid = AppStatistics.GetAppDifficultyStaticstic((CGameParameters.enDifficulty)Achievement.Difficulty).GetAppGridStatisctic(Achievement.XSize, Achievement.YSize);
            // TimeSpan(hours, minutes, seconds) with ParmValue as the seconds. Values above 59
            // carry into minutes and hours: 300 becomes 5 minutes, 3600 one hour and 18000 five
            // hours.
            System.TimeSpan parmTime = new System.TimeSpan(0, 0, (int)ParmValue);
            // An at-or-under test: CompareTo gives zero or a negative result when the best
            // perfect-game time is no longer than the limit. With a 60-second limit, a best of 59s
            // or 60s earns the entry and 61s does not. One fast best time earns every slower
            // barrier for the same difficulty and size together.
            return gameGrid.BestPerfectGameTime.Elapsed.CompareTo(parmTime) <= 0;
        }

        //********************************
        //** LoadedTheGame()
        //*******************************
        //** Did we load the game? - Means they found the platform.
        //********************
        static bool LoadedTheGame(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        { 
            // Always true, so this entry is in Achievements on every Refresh that evaluates it.
            // Statistics and ParmValue are ignored.
            return true;
        }

        //********************
        //** WonADifficultyGame()
        //****************
        //** Did we win a game with a specific difficulty?
        //********************
        static bool WonADifficultyGame(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            // Unboxes to CGameParameters.enDifficulty. The four first-win-by-difficulty entries
            // pass values of that enum, and an unboxing cast needs the boxed value to be that enum
            // or its underlying integer type.
            CGameParameters.enDifficulty parmDifficulty = (CGameParameters.enDifficulty)ParmValue;

            // Uses FirstGameWin for the chosen difficulty with the NO_VALUE sentinel, so any
            // recorded first win earns the entry. Example: a recorded Hard first-win date earns
            // the Hard entry and leaves Easy, Medium and Ludicrous unchanged.
            return AppStatistics.GetAppDifficultyStaticstic(parmDifficulty).FirstGameWin.CompareTo(NO_VALUE) != 0;    // Not equal means it was set to some value we got a game win.
        }




        //* Reload Stuff
        //**************
        //** Save()
        //**************
        public void Save(string KeyPrefix, IFileSystemAgent FileSystem)
        {
            // Each flag is written under KeyPrefix plus its key constant; _save passes an empty
            // prefix, so the stored key is the constant itself. The key-to-field pairs here must
            // match Load exactly, or a flag would be read back into the wrong field. This line
            // stores the latch set by Won2InARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_2_IN_A_ROW, _bWon2InARow);
            // Stores the overall 5-win latch set by Won5InARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_5_IN_A_ROW, _bWon5InARow);
            // Stores the overall 10-win latch set by Won10InARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_10_IN_A_ROW, _bWon10InARow);
            // Stores the overall 25-win latch set by Won25InARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_25_IN_A_ROW, _bWon25InARow);
            // Stores the overall 50-win latch set by Won50InARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_50_IN_A_ROW, _bWon50InARow);
            // Stores the overall 75-win latch set by Won75InARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_75_IN_A_ROW, _bWon75InARow);
            // Stores the overall 100-win latch, the last of the seven overall streak flags.
            FileSystem.PutBool(KeyPrefix + KEY_WON_100_IN_A_ROW, _bWon100InARow);


            // Easy streak flags start here, six of them, covering thresholds 5, 10, 25, 50, 75 and
            // 100. Each is latched by the predicate of the same threshold that reads the Easy
            // difficulty's WinsInARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_5_EASY_IN_A_ROW, _bWon5EasyInARow);
            // Stores the Easy 10-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_10_EASY_IN_A_ROW, _bWon10EasyInARow);
            // Stores the Easy 25-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_25_EASY_IN_A_ROW, _bWon25EasyInARow);
            // Stores the Easy 50-win latch under its own key, which Load reads back with the same
            // constant.
            FileSystem.PutBool(KeyPrefix + KEY_WON_50_EASY_IN_A_ROW, _bWon50EasyInARow);
            // Stores the Easy 75-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_75_EASY_IN_A_ROW, _bWon75EasyInARow);
            // Stores the Easy 100-win latch, the last Easy flag.
            FileSystem.PutBool(KeyPrefix + KEY_WON_100_EASY_IN_A_ROW, _bWon100EasyInARow);



            // Normal streak flags, six of them, latched by the predicates that read
            // enDifficulty.Medium statistics.
            FileSystem.PutBool(KeyPrefix + KEY_WON_5_NORMAL_IN_A_ROW, _bWon5NormalInARow);
            // Stores the Normal 10-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_10_NORMAL_IN_A_ROW, _bWon10NormalInARow);
            // Stores the Normal 25-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_25_NORMAL_IN_A_ROW, _bWon25NormalInARow);
            // Stores the Normal 50-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_50_NORMAL_IN_A_ROW, _bWon50NormalInARow);
            // Stores the Normal 75-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_75_NORMAL_IN_A_ROW, _bWon75NormalInARow);
            // Stores the Normal 100-win latch, the last Normal flag.
            FileSystem.PutBool(KeyPrefix + KEY_WON_100_NORMAL_IN_A_ROW, _bWon100NormalInARow);



            // Hard streak flags, six of them, latched by the predicates that read the Hard
            // difficulty's WinsInARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_5_HARD_IN_A_ROW, _bWon5HardInARow);
            // Stores the Hard 10-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_10_HARD_IN_A_ROW, _bWon10HardInARow);
            // Stores the Hard 25-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_25_HARD_IN_A_ROW, _bWon25HardInARow);
            // Stores the Hard 50-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_50_HARD_IN_A_ROW, _bWon50HardInARow);
            // Stores the Hard 75-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_75_HARD_IN_A_ROW, _bWon75HardInARow);
            // Stores the Hard 100-win latch, the last Hard flag.
            FileSystem.PutBool(KeyPrefix + KEY_WON_100_HARD_IN_A_ROW, _bWon100HardInARow);



            // Ludicrous streak flags, six of them, latched by the predicates that read the
            // Ludicrous difficulty's WinsInARow.
            FileSystem.PutBool(KeyPrefix + KEY_WON_5_LUDICROUS_IN_A_ROW, _bWon5LudicrousInARow);
            // Stores the Ludicrous 10-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_10_LUDICROUS_IN_A_ROW, _bWon10LudicrousInARow);
            // Stores the Ludicrous 25-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_25_LUDICROUS_IN_A_ROW, _bWon25LudicrousInARow);
            // Stores the Ludicrous 50-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_50_LUDICROUS_IN_A_ROW, _bWon50LudicrousInARow);
            // Stores the Ludicrous 75-win latch.
            FileSystem.PutBool(KeyPrefix + KEY_WON_75_LUDICROUS_IN_A_ROW, _bWon75LudicrousInARow);
            // Stores the Ludicrous 100-win latch. This is the last of the 31 flags, so every field
            // declared above has a matching write.
            FileSystem.PutBool(KeyPrefix + KEY_WON_100_LUDICROUS_IN_A_ROW, _bWon100LudicrousInARow);
        }


        //*************
        //** Load()
        //*************
        public void Load(string KeyPrefix, IFileSystemAgent FileSystem)
        {
            // Reads each flag with false as the default, so a key that is not in the file leaves
            // the flag unlatched and the streak must be reached again. Called by the constructor
            // before Refresh, replacing the field initializers. Being public, a later call
            // overwrites any flags latched in memory with the stored values.
            _bWon2InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_2_IN_A_ROW, false);
            // Overall 5-win latch, read with the same key Save wrote.
            _bWon5InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_5_IN_A_ROW, false);
            // Overall 10-win latch.
            _bWon10InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_10_IN_A_ROW, false);
            // Overall 25-win latch.
            _bWon25InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_25_IN_A_ROW, false);
            // Overall 50-win latch.
            _bWon50InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_50_IN_A_ROW, false);
            // Overall 75-win latch.
            _bWon75InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_75_IN_A_ROW, false);
            // Overall 100-win latch, the last of the seven overall flags.
            _bWon100InARow = FileSystem.GetBool(KeyPrefix + KEY_WON_100_IN_A_ROW, false);

            // Easy streak flags, read in the same order and with the same keys as Save writes
            // them.
            _bWon5EasyInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_5_EASY_IN_A_ROW, false);
            _bWon10EasyInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_10_EASY_IN_A_ROW, false);
            _bWon25EasyInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_25_EASY_IN_A_ROW, false);
            // Easy 50-win latch; the key constant is shared with Save, so whatever suffix it holds
            // matches on both sides.
            _bWon50EasyInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_50_EASY_IN_A_ROW, false);
            _bWon75EasyInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_75_EASY_IN_A_ROW, false);
            // Easy 100-win latch, the last Easy flag.
            _bWon100EasyInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_100_EASY_IN_A_ROW, false);


            // Normal streak flags, matched to the Medium-statistics predicates.
            _bWon5NormalInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_5_NORMAL_IN_A_ROW, false);
            _bWon10NormalInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_10_NORMAL_IN_A_ROW, false);
            _bWon25NormalInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_25_NORMAL_IN_A_ROW, false);
            // Normal 50-win latch, read through the same constant Save uses.
            _bWon50NormalInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_50_NORMAL_IN_A_ROW, false);
            _bWon75NormalInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_75_NORMAL_IN_A_ROW, false);
            // Normal 100-win latch, the last Normal flag.
            _bWon100NormalInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_100_NORMAL_IN_A_ROW, false);



            // Hard streak flags, six of them.
            _bWon5HardInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_5_HARD_IN_A_ROW, false);
            _bWon10HardInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_10_HARD_IN_A_ROW, false);
            _bWon25HardInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_25_HARD_IN_A_ROW, false);
            // Hard 50-win latch.
            _bWon50HardInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_50_HARD_IN_A_ROW, false);
            _bWon75HardInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_75_HARD_IN_A_ROW, false);
            // Hard 100-win latch, the last Hard flag.
            _bWon100HardInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_100_HARD_IN_A_ROW, false);



            // Ludicrous streak flags, six of them.
            _bWon5LudicrousInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_5_LUDICROUS_IN_A_ROW, false);
            _bWon10LudicrousInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_10_LUDICROUS_IN_A_ROW, false);
            _bWon25LudicrousInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_25_LUDICROUS_IN_A_ROW, false);
            // Ludicrous 50-win latch.
            _bWon50LudicrousInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_50_LUDICROUS_IN_A_ROW, false);
            _bWon75LudicrousInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_75_LUDICROUS_IN_A_ROW, false);
            // Ludicrous 100-win latch. With it, all 31 fields that Save writes are restored.
            _bWon100LudicrousInARow = FileSystem.GetBool(KeyPrefix + KEY_WON_100_LUDICROUS_IN_A_ROW, false);
        }


        /// <summary>
        /// Marks a date that was never set. The first-game and first-win predicates compare against
        /// it, and any other DateTime counts as recorded. The field is public static and not
        /// readonly, so assigning it anywhere changes what every one of those checks treats as
        /// unset.
        /// </summary>
        public static System.DateTime NO_VALUE = System.DateTime.MaxValue;
        /// <summary>
        /// Static catalogue that Refresh evaluates in order. Each entry pairs display text and an
        /// integer argument with a predicate, and most also carry a ParmValue that the predicate
        /// casts: int counts, CGameParameters.enDifficulty for WonADifficultyGame, and seconds for
        /// WonTimeRecord. Many integer arguments are computed as a count times a rate, for example
        /// (int)Math.Round(300f * 0.14f) = 42 and (int)Math.Round(25 * 2.2f) = 55. The // numbers
        /// are labels only; each entry's ID comes from its position, as counted by Refresh.
        /// </summary>
        static CAchievement[] _lstAchievements = 
        {
             // 0
             new CAchievement(CAchievement.enBase.Difficulty,
                      CAchievement.enDifficulty.None,
                      "Launching the Game",
                      "You were successful in locating and launching the game. You're on your way!",
                      5,
                      LoadedTheGame),

             // 1
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enDifficulty.None,
                      "Won an EASY Game",
                      "You won your first EASY difficulty game. Call yourself a winner!",
                      5,
                      WonADifficultyGame,
                      CGameParameters.enDifficulty.Easy),


            
             // 2
             new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enDifficulty.None,
                      "Won a MEDIUM Game",
                      "You won your first MEDIUM difficulty game. Call yourself normal.",
                      7,
                      WonADifficultyGame,
                      CGameParameters.enDifficulty.Medium),

             // 3
              new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enDifficulty.None,
                      "Won a HARD Game",
                      "You won your first HARD difficulty game. You have proven that you're up for the challenge.",
                      9,
                      WonADifficultyGame,
                      CGameParameters.enDifficulty.Hard),

             // 4
              new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enDifficulty.None,
                      "Won a LUDICROUS Game",
                      "You won your first LUDICROUS difficulty game. Now that's just NUTS!",
                      11,
                      WonADifficultyGame,
                      CGameParameters.enDifficulty.Ludicrous),

             // 5
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enTrophyDecor.Ach5,
                      "Lost Five Games",
                      "You lost five games... wait... never mind.",
                      0,
                      LostNumberOfGame,
                      5),

             // 6
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enTrophyDecor.Ach5,
                      "Lost Ten Games",
                      "You lost ten games... Hey, maybe you should review the help screens.",
                      0,
                      LostNumberOfGame,
                      10),

             // 7
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enTrophyDecor.Ach42,
                      "Won 42 Games",
                      "You won 42 games. That is what life is all about.",
                      42,
                      WonNumberOfGame,
                      42),

             // 8
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 Games",
                      "You won 100 games. Did you know that most of the world's currencies are divided into 100 subunits? Call yourself RICH!",
                      10,
                      WonNumberOfGame,
                      100),


             // 9
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 Games",
                      "You won 500 games. 500 makes me think of the card game Five Hundred. Who plays cards anymore when there are computers to play with?",
                      50,
                      WonNumberOfGame,
                      500),

             // 10
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1,000 Games",
                      "You won 1,000 games. Congratulations! This is the highest award in this category.",
                      100,
                      WonNumberOfGame,
                      1000),

             // 11
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enBoardSize.Board3x3,
                      "Completed a 3x3 Game",
                      "You completed a 3x3 game. Win or lose you made it through.",
                      1,
                      CompletedFirst3x3Game),

             // 12
             new CAchievement(CAchievement.enBase.NumberOfWins,
                      CAchievement.enBoardSize.Board4x4,
                      "Completed a 4x4 Game",
                      "You completed a 4x4 game.",
                      15,
                      CompletedFirst4x4Game),

             // 13
             new CAchievement(CAchievement.enBase.NumberOfWins,
                     CAchievement.enBoardSize.Board5x5,
                     "Completed a 5x5 Game",
                     "You completed a 5x5 game.",
                     30,
                     CompletedFirst5x5Game),

             // 14
             new CAchievement(CAchievement.enBase.Board3x3,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 3x3 Games",
                      "You won 100 3x3 games.",
                      10,
                      WonNumberOfGame3x3,
                      100),

             // 15
             new CAchievement(CAchievement.enBase.Board4x4,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 4x4 Games",
                      "You won 100 4x4 games.",
                      15,
                      WonNumberOfGame4x4,
                      100),

             // 16
             new CAchievement(CAchievement.enBase.Board5x5,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 5x5 Games",
                      "You won 100 5x5 games.",
                      30,
                      WonNumberOfGame5x5,
                      100),

             // 17
             new CAchievement(CAchievement.enBase.Board3x3,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 3x3 Games",
                      "You won 500 3x3 games.",
                      50,
                      WonNumberOfGame3x3,
                      500),

             // 18
             new CAchievement(CAchievement.enBase.Board4x4,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 4x4 Games",
                      "You won 500 4x4 games.",
                      75,
                      WonNumberOfGame4x4,
                      500),

             // 19
             new CAchievement(CAchievement.enBase.Board5x5,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 5x5 Games",
                      "You won 500 5x5 games.",
                      150,
                      WonNumberOfGame5x5,
                      500),

             // 20
             new CAchievement(CAchievement.enBase.Board3x3,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 3x3 Games",
                      "You won 1000 3x3 games. Congratulations! This is the highest award in this category.",
                      100,
                      WonNumberOfGame3x3,
                      1000),

             // 21
             new CAchievement(CAchievement.enBase.Board4x4,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 4x4 Games",
                      "You won 1000 4x4 games. Congratulations! This is the highest award in this category.",
                      150,
                      WonNumberOfGame4x4,
                      1000),

             // 22
             new CAchievement(CAchievement.enBase.Board5x5,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 5x5 Games",
                      "You won 1000 5x5 games. Congratulations! This is the highest award in this category.",
                      300,
                      WonNumberOfGame5x5,
                      1000),


             // 23
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 EASY Games",
                      "You won 100 EASY games.",
                      (int)System.Math.Round(100f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      100),

             // 24
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach200,
                      "Won 200 EASY Games",
                      "You won 200 EASY games.",
                      (int)System.Math.Round(200f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      200),

             // 25
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach300,
                      "Won 300 EASY Games",
                      "You won 300 EASY games.",
                      (int)System.Math.Round(300f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      300),

             // 26
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach400,
                      "Won 400 EASY Games",
                      "You won 400 EASY games.",
                      (int)System.Math.Round(400f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      400),

             // 27
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 EASY Games",
                      "You won 500 EASY games.",
                      (int)System.Math.Round(500f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      500),
             // 28
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach600,
                      "Won 600 EASY Games",
                      "You won 600 EASY games.",
                      (int)System.Math.Round(600f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      600),

             // 29
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach700,
                      "Won 700 EASY Games",
                      "You won 700 EASY games.",
                      (int)System.Math.Round(700f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      700),

             // 30
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach800,
                      "Won 800 EASY Games",
                      "You won 800 EASY games.",
                      (int)System.Math.Round(800f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      800),

             // 31
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach900,
                      "Won 900 EASY Games",
                      "You won 900 EASY games.",
                      (int)System.Math.Round(900f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      900),

             // 32
             new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 EASY Games",
                      "You won 1000 EASY games. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 0.10f),     // 10%
                      WonNumberOfGameEasy,
                      1000),


            // 33
             new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 MEDIUM Games",
                      "You won 100 MEDIUM games.",
                      (int)System.Math.Round(100f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      100),

            // 34
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach200,
                      "Won 200 MEDIUM Games",
                      "You won 200 MEDIUM games.",
                      (int)System.Math.Round(200f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      200),

            // 35
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach300,
                      "Won 300 MEDIUM Games",
                      "You won 300 MEDIUM games.",
                      (int)System.Math.Round(300f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      300),

            // 36
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach400,
                      "Won 400 MEDIUM Games",
                      "You won 400 MEDIUM games.",
                      (int)System.Math.Round(400f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      400),

            // 37
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 MEDIUM Games",
                      "You won 500 MEDIUM games.",
                      (int)System.Math.Round(500f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      500),

            // 38
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach600,
                      "Won 600 MEDIUM Games",
                      "You won 600 MEDIUM games.",
                      (int)System.Math.Round(600f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      600),

            // 39
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach700,
                      "Won 700 MEDIUM Games",
                      "You won 700 MEDIUM games.",
                      (int)System.Math.Round(700f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      700),

            // 40
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach800,
                      "Won 800 MEDIUM Games",
                      "You won 800 MEDIUM games.",
                      (int)System.Math.Round(800f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      800),

            // 41
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach900,
                      "Won 900 MEDIUM Games",
                      "You won 900 MEDIUM games.",
                      (int)System.Math.Round(900f * 0.14f),     // 14%
                      WonNumberOfGameNormal,
                      900),

            // 42
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 MEDIUM Games",
                      "You won 1000 MEDIUM games. Congratulations! This is the highest award in this category.",
                      750,
                      WonNumberOfGameNormal,
                      1000),

            // 43
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 HARD Games",
                      "You won 100 HARD games.",
                      (int)System.Math.Round(100f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      100),

            // 44
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach200,
                      "Won 200 HARD Games",
                      "You won 200 HARD games.",
                      (int)System.Math.Round(200f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      200),

            // 45
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach300,
                      "Won 300 HARD Games",
                      "You won 300 HARD games.",
                      (int)System.Math.Round(300f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      300),

            // 46
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach400,
                      "Won 400 HARD Games",
                      "You won 400 HARD games.",
                      (int)System.Math.Round(400f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      400),

            // 47
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 HARD Games",
                      "You won 500 HARD games.",
                      (int)System.Math.Round(500f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      500),

            // 48
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach600,
                      "Won 600 HARD Games",
                      "You won 600 HARD games.",
                      (int)System.Math.Round(600f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      600),

            // 49
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach700,
                      "Won 700 HARD Games",
                      "You won 700 HARD games.",
                      (int)System.Math.Round(700f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      700),

            // 50
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach800,
                      "Won 800 HARD Games",
                      "You won 800 HARD games.",
                      (int)System.Math.Round(800f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      800),

            // 51
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach900,
                      "Won 900 HARD Games",
                      "You won 900 HARD games.",
                      (int)System.Math.Round(900f * 0.18f),     // 18%
                      WonNumberOfGameHard,
                      900),

             // 52
             new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 HARD Games",
                      "You won 1000 HARD games. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 1.5f),     // 150%
                      WonNumberOfGameHard,
                      1000),


            // 53
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 LUDICROUS Games",
                      "You won 100 LUDICROUS games.",
                      (int)System.Math.Round(100f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      100),

            // 54
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach200,
                      "Won 200 LUDICROUS Games",
                      "You won 200 LUDICROUS games.",
                      (int)System.Math.Round(200f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      200),

            // 55
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach300,
                      "Won 300 LUDICROUS Games",
                      "You won 300 LUDICROUS games.",
                      (int)System.Math.Round(300f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      300),

            // 56
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach400,
                      "Won 400 LUDICROUS Games",
                      "You won 400 LUDICROUS games.",
                      (int)System.Math.Round(400f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      400),

            // 57
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach500,
                      "Won 500 LUDICROUS Games",
                      "You won 500 LUDICROUS games.",
                      (int)System.Math.Round(500f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      500),

            // 58
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach600,
                      "Won 600 LUDICROUS Games",
                      "You won 600 LUDICROUS games.",
                      (int)System.Math.Round(600f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      600),

            // 59
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach700,
                      "Won 700 LUDICROUS Games",
                      "You won 700 LUDICROUS games.",
                      (int)System.Math.Round(700f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      700),

            // 60
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach800,
                      "Won 800 LUDICROUS Games",
                      "You won 800 LUDICROUS games.",
                      (int)System.Math.Round(800f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      800),

            // 61
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach900,
                      "Won 900 LUDICROUS Games",
                      "You won 900 LUDICROUS games.",
                      (int)System.Math.Round(900f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      900),

            // 62
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach1000,
                      "Won 1000 LUDICROUS Games",
                      "You won 1000 LUDICROUS games. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 0.22f),     // 22%
                      WonNumberOfGameLudicrous,
                      1000),

            // 63
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.None,
                      "Exceptional EASY Game",
                      "You won your first exceptional EASY game.",
                      1,
                      WonNumberOfPerfectGameEasy,
                      1),


            // 64
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach50,
                      "50 Exceptional EASY Games",
                      "You have achieved 50 exceptional EASY games.",
                      (int)System.Math.Round(50f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      50),

            // 65
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach75,
                      "75 Exceptional EASY Games",
                      "You have achieved 75 exceptional EASY games.",
                      (int)System.Math.Round(75f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      75),

            // 66
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach100,
                      "100 Exceptional EASY Games",
                      "You have achieved 100 exceptional EASY games.",
                      (int)System.Math.Round(100f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      100),

            // 67
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach150,
                      "150 Exceptional EASY Games",
                      "You have achieved 150 exceptional EASY games.",
                      (int)System.Math.Round(150 * 0.15),     // 15%
                      WonNumberOfPerfectGameEasy,
                      150),
            // 68
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach200,
                      "200 Exceptional EASY Games",
                      "You have achieved 200 exceptional EASY games.",
                      (int)System.Math.Round(200f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      200),

            // 69
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach300,
                      "300 Exceptional EASY Games",
                      "You have achieved 300 exceptional EASY games.",
                      (int)System.Math.Round(300f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      300),

            // 70
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach400,
                      "400 Exceptional EASY Games",
                      "You have achieved 400 exceptional EASY games.",
                      (int)System.Math.Round(400f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      400),

            // 71
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach500,
                      "500 Exceptional EASY Games",
                      "You have achieved 500 exceptional EASY games.",
                      (int)System.Math.Round(500f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      500),

            // 72
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach600,
                      "600 Exceptional EASY Games",
                      "You have achieved 600 exceptional EASY games.",
                      (int)System.Math.Round(600f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      600),

            // 73
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach700,
                      "700 Exceptional EASY Games",
                      "You have achieved 700 exceptional EASY games.",
                      (int)System.Math.Round(700f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      700),

            // 74
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach800,
                      "800 Exceptional EASY Games",
                      "You have achieved 800 exceptional EASY games.",
                      (int)System.Math.Round(800f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      800),

            // 75
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach900,
                      "900 Exceptional EASY Games",
                      "You have achieved 900 exceptional EASY games.",
                      (int)System.Math.Round(900f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      900),

            // 76
            new CAchievement(CAchievement.enBase.DifficultyEasy,
                      CAchievement.enTrophyDecor.Ach1000,
                      "1000 Exceptional EASY Games",
                      "You have achieved 1000 exceptional EASY games. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 0.15f),     // 15%
                      WonNumberOfPerfectGameEasy,
                      1000),


            // 77
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.None,
                      "Exceptional MEDIUM Game",
                      "You won your first exceptional MEDIUM game.",
                      1,
                      WonNumberOfPerfectGameNormal,
                      1),


            // 78
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach50,
                      "50 Exceptional MEDIUM Games",
                      "You have achieved 50 exceptional MEDIUM games.",
                      (int)System.Math.Round(50f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      50),

            // 79
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach75,
                      "75 Exceptional MEDIUM Games",
                      "You have achieved 75 exceptional MEDIUM games.",
                      (int)System.Math.Round(75f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      75),

            // 80
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach100,
                      "100 Exceptional MEDIUM Games",
                      "You have achieved 100 exceptional MEDIUM games.",
                      (int)System.Math.Round(100f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      100),

            // 81
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach150,
                      "150 Exceptional MEDIUM Games",
                      "You have achieved 150 exceptional MEDIUM games.",
                      (int)System.Math.Round(150 * 0.21),     // 21%
                      WonNumberOfPerfectGameNormal,
                      150),
            // 82
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach200,
                      "200 Exceptional MEDIUM Games",
                      "You have achieved 200 exceptional MEDIUM games.",
                      (int)System.Math.Round(200f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      200),

            // 83
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach300,
                      "300 Exceptional MEDIUM Games",
                      "You have achieved 300 exceptional MEDIUM games.",
                      (int)System.Math.Round(300f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      300),

            // 84
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach400,
                      "400 Exceptional MEDIUM Games",
                      "You have achieved 400 exceptional MEDIUM games.",
                      (int)System.Math.Round(400f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      400),

            // 85
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach500,
                      "500 Exceptional MEDIUM Games",
                      "You have achieved 500 exceptional MEDIUM games.",
                      (int)System.Math.Round(500f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      500),

            // 86
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach600,
                      "600 Exceptional MEDIUM Games",
                      "You have achieved 600 exceptional MEDIUM games.",
                      (int)System.Math.Round(600f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      600),

            // 87
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach700,
                      "700 Exceptional MEDIUM Games",
                      "You have achieved 700 exceptional MEDIUM games.",
                      (int)System.Math.Round(700f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      700),

            // 88
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach800,
                      "800 Exceptional MEDIUM Games",
                      "You have achieved 800 exceptional MEDIUM games.",
                      (int)System.Math.Round(800f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      800),

            // 89
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach900,
                      "900 Exceptional MEDIUM Games",
                      "You have achieved 900 exceptional MEDIUM games.",
                      (int)System.Math.Round(900f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      900),

            // 90
            new CAchievement(CAchievement.enBase.DifficultyMedium,
                      CAchievement.enTrophyDecor.Ach1000,
                      "1000 Exceptional MEDIUM Games",
                      "You have achieved 1000 exceptional MEDIUM games. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 0.21f),     // 21%
                      WonNumberOfPerfectGameNormal,
                      1000),


            // 91
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.None,
                      "Exceptional HARD Game",
                      "You won your first exceptional HARD game.",
                      1,
                      WonNumberOfPerfectGameHard,
                      1),


            // 92
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach50,
                      "50 Exceptional HARD Games",
                      "You have achieved 50 exceptional HARD games.",
                      (int)System.Math.Round(50f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      50),

            // 93
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach75,
                      "75 Exceptional HARD Games",
                      "You have achieved 75 exceptional HARD games.",
                      (int)System.Math.Round(75f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      75),

            // 94
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach100,
                      "100 Exceptional HARD Games",
                      "You have achieved 100 exceptional HARD games.",
                      (int)System.Math.Round(100f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      100),

            // 95
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach150,
                      "150 Exceptional HARD Games",
                      "You have achieved 150 exceptional HARD games.",
                      (int)System.Math.Round(150 * 0.27),     // 27%
                      WonNumberOfPerfectGameHard,
                      150),
            // 96
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach200,
                      "200 Exceptional HARD Games",
                      "You have achieved 200 exceptional HARD games.",
                      (int)System.Math.Round(200f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      200),

            // 97
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach300,
                      "300 Exceptional HARD Games",
                      "You have achieved 300 exceptional HARD games.",
                      (int)System.Math.Round(300f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      300),

            // 98
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach400,
                      "400 Exceptional HARD Games",
                      "You have achieved 400 exceptional HARD games.",
                      (int)System.Math.Round(400f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      400),

            // 100
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach500,
                      "500 Exceptional HARD Games",
                      "You have achieved 500 exceptional HARD games.",
                      (int)System.Math.Round(500f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      500),

            // 101
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach600,
                      "600 Exceptional HARD Games",
                      "You have achieved 600 exceptional HARD games.",
                      (int)System.Math.Round(600f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      600),

            // 102
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach700,
                      "700 Exceptional HARD Games",
                      "You have achieved 700 exceptional HARD games.",
                      (int)System.Math.Round(700f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      700),

            // 103
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach800,
                      "800 exceptional HARD Games",
                      "You have achieved 800 exceptional HARD games.",
                      (int)System.Math.Round(800f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      800),

            // 104
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach900,
                      "900 Exceptional HARD Games",
                      "You have achieved 900 exceptional HARD games.",
                      (int)System.Math.Round(900f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      900),

            // 105
            new CAchievement(CAchievement.enBase.DifficultyHard,
                      CAchievement.enTrophyDecor.Ach1000,
                      "1000 Exceptional HARD Games",
                      "You have achieved 1000 exceptional HARD games. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 0.27f),     // 27%
                      WonNumberOfPerfectGameHard,
                      1000),


            // 106
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.None,
                      "Exceptional LUDICROUS Game",
                      "You won your first exceptional LUDICROUS game. Now that's just crazy!",
                      1,
                      WonNumberOfPerfectGameLudicrous,
                      1),


            // 107
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach50,
                      "50 Exceptional LUDICROUS Games",
                      "You have achieved 50 exceptional LUDICROUS games.",
                      (int)System.Math.Round(50 * 0.33),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      50),

            // 108
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach75,
                      "75 Exceptional LUDICROUS Games",
                      "You have achieved 75 exceptional LUDICROUS games.",
                      (int)System.Math.Round(75f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      75),

            // 109
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach100,
                      "100 Exceptional LUDICROUS Games",
                      "You have achieved 100 exceptional LUDICROUS games.",
                      (int)System.Math.Round(100f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      100),

            // 110
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach150,
                      "150 Exceptional LUDICROUS Games",
                      "You have achieved 150 exceptional LUDICROUS games.",
                      (int)System.Math.Round(150f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      150),
            // 111
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach200,
                      "200 Exceptional LUDICROUS Games",
                      "You have achieved 200 exceptional LUDICROUS games.",
                      (int)System.Math.Round(200f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      200),

            // 112
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach300,
                      "300 Exceptional LUDICROUS Games",
                      "You have achieved 300 exceptional LUDICROUS games.",
                      (int)System.Math.Round(300f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      300),

            // 113
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach400,
                      "400 Exceptional LUDICROUS Games",
                      "You have achieved 400 exceptional LUDICROUS games.",
                      (int)System.Math.Round(400f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      400),

            // 115
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach500,
                      "500 Exceptional LUDICROUS Games",
                      "You have achieved 500 exceptional LUDICROUS games.",
                      (int)System.Math.Round(500f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      500),

            // 116
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach600,
                      "600 Exceptional LUDICROUS Games",
                      "You have achieved 600 exceptional LUDICROUS games.",
                      (int)System.Math.Round(600f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      600),

            // 117
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach700,
                      "700 Exceptional LUDICROUS Games",
                      "You have achieved 700 exceptional LUDICROUS games.",
                      (int)System.Math.Round(700f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      700),

            // 118
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach800,
                      "800 Exceptional LUDICROUS Games",
                      "You have achieved 800 exceptional LUDICROUS games.",
                      (int)System.Math.Round(800f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      800),

            // 119
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach900,
                      "900 Exceptional LUDICROUS Games",
                      "You have achieved 900 exceptional LUDICROUS games.",
                      (int)System.Math.Round(900f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      900),

            // 120
            new CAchievement(CAchievement.enBase.DifficultyLudicrous,
                      CAchievement.enTrophyDecor.Ach1000,
                      "1000 Exceptional LUDICROUS Games",
                      "You have achieved 1000 exceptional LUDICROUS games.. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(1000f * 0.33f),     // 33%
                      WonNumberOfPerfectGameLudicrous,
                      1000),

            // 121
            new CAchievement(CAchievement.enBase.In2ARow,
                      CAchievement.enTrophyDecor.Ach2,
                      "Won Two Games in a Row",
                      "You won two games in a row. WOW! Your first winning streak.",
                      3,
                      Won2InARow),

            // 122
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enTrophyDecor.Ach5,
                      "Won Five Games in a Row",
                      "You won five games in a row. Did ya know five in a row wins at Gomoku?",
                      (int)System.Math.Round(5 * 1.0f),
                      Won5InARow),

            // 123
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enTrophyDecor.Ach10,
                      "Won Ten Games in a Row",
                      "You won ten games in a row. Hey, that's one game for each finger.",
                      (int)System.Math.Round(10 * 1.0f),
                      Won10InARow),

            // 124
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enTrophyDecor.Ach25,
                      "Won 25 Games in a Row",
                      "You won 25 games in a row. If this value represented dog years that would be 175 in a row, but you're not a dog are you?",
                      (int)System.Math.Round(25 * 1.0f),
                      Won25InARow),

             // 125
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enTrophyDecor.Ach50,
                      "Won 50 Games in a Row",
                      "You won 50 games in a row. That's it! I am not counting the streaks anymore. NOT!",
                      (int)System.Math.Round(50 * 1.0f),
                      Won50InARow),


             // 126
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enTrophyDecor.Ach75,
                      "Won 75 Games in a Row",
                      "You won 75 games in a row. Did ya know that the atomic number of Rhenium is 75?",
                      (int)System.Math.Round(75 * 1.0f),
                      Won75InARow),

             // 127
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enTrophyDecor.Ach100,
                      "Won 100 Games in a Row",
                      "You won 100 games in a row. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(100 * 1.0f),
                      Won100InARow),

            // 128
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Easy,
                      "Won Five EASY Games in a Row",
                      "You won five EASY games in a row.",
                      (int)System.Math.Round(5 * 1f),
                      Won5EasyInARow),

            // 129
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Easy,
                      "Won Ten EASY Games in a Row",
                      "You won ten EASY games in a row.",
                      (int)System.Math.Round(10 * 1f),
                      Won10EasyInARow),

            // 130
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Easy,
                      "Won 25 EASY Games in a Row",
                      "You won 25 EASY games in a row.",
                      (int)System.Math.Round(25 * 1f),
                      Won25EasyInARow),

             // 131
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Easy,
                      "Won 50 EASY Games in a Row",
                      "You won 50 EASY games in a row.",
                      (int)System.Math.Round(50 * 1f),
                      Won50EasyInARow),


             // 132
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Easy,
                      "Won 75 EASY Games in a Row",
                      "You won 75 EASY games in a row.",
                      (int)System.Math.Round(75 * 1f),
                      Won75EasyInARow),

             // 133
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Easy,
                      "Won 100 EASY Games in a Row",
                      "You won 100 EASY games in a row. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(100 * 1f),
                      Won100EasyInARow),

            // 134
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Medium,
                      "Won Five MEDIUM Games in a Row",
                      "You won five MEDIUM games in a row.",
                      (int)System.Math.Round(5 * 1.4f),
                      Won5NormalInARow),

            // 135
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Medium,
                      "Won Ten MEDIUM Games in a Row",
                      "You won ten MEDIUM games in a row.",
                      (int)System.Math.Round(10 * 1.4f),
                      Won10NormalInARow),

            // 136
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Medium,
                      "Won 25 MEDIUM Games in a Row",
                      "You won 25 MEDIUM games in a row.",
                      (int)System.Math.Round(25 * 1.4f),
                      Won25NormalInARow),

             // 137
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Medium,
                      "Won 50 MEDIUM Games in a Row",
                      "You won 50 MEDIUM games in a row.",
                      (int)System.Math.Round(50 * 1.4f),
                      Won50NormalInARow),


             // 138
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Medium,
                      "Won 75 MEDIUM Games in a Row",
                      "You won 75 MEDIUM games in a row.",
                      (int)System.Math.Round(75 * 1.4f),
                      Won75NormalInARow),

             // 139
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Medium,
                      "Won 100 MEDIUM Games in a Row",
                      "You won 100 MEDIUM games in a row. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(100 * 1.4f),
                      Won100NormalInARow),

            // 140
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Hard,
                      "Won Five HARD Games in a Row",
                      "You won five HARD games in a row.",
                      (int)System.Math.Round(5 * 1.8f),
                      Won5HardInARow),

            // 141
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Hard,
                      "Won Ten HARD Games in a Row",
                      "You won ten HARD games in a row.",
                      (int)System.Math.Round(10 * 1.8f),
                      Won10HardInARow),

            // 142
            new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Hard,
                      "Won 25 HARD Games in a Row",
                      "You won 25 HARD games in a row.",
                      (int)System.Math.Round(25 * 1.8f),
                      Won25HardInARow),

             // 143
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Hard,
                      "Won 50 HARD Games in a Row",
                      "You won 50 HARD games in a row.",
                      (int)System.Math.Round(50 * 1.8f),
                      Won50HardInARow),


             // 144
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Hard,
                      "Won 75 HARD Games in a Row",
                      "You won 75 HARD games in a row.",
                      (int)System.Math.Round(75 * 1.8f),
                      Won75HardInARow),

             // 145
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Hard,
                      "Won 100 HARD Games in a Row",
                      "You won 100 HARD games in a row. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(100 * 1.8f),
                      Won100HardInARow),


            // 146
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Ludicrous,
                      "Won Five LUDICROUS Games in a Row",
                      "You won five LUDICROUS games in a row. Are you asking for punishment?",
                      (int)System.Math.Round(5 * 2.2f),
                      Won5LudicrousInARow),

            // 147
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Ludicrous,
                      "Won Ten LUDICROUS Games in a Row",
                      "You won ten LUDICROUS games in a row.",
                      (int)System.Math.Round(10 * 2.2f),
                      Won10LudicrousInARow),

            // 148
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Ludicrous,
                      "Won 25 LUDICROUS Games in a Row",
                      "You won 25 LUDICROUS games in a row.",
                      (int)System.Math.Round(25 * 2.2f),
                      Won25LudicrousInARow),

             // 149
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Ludicrous,
                      "Won 50 LUDICROUS Games in a Row",
                      "You won 50 LUDICROUS games in a row.",
                      (int)System.Math.Round(50 * 2.2f),
                      Won50LudicrousInARow),


             // 150
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Ludicrous,
                      "Won 75 LUDICROUS Games in a Row",
                      "You won 75 LUDICROUS games in a row.",
                      (int)System.Math.Round( 75 * 2.2f),
                      Won75LudicrousInARow),

             // 151
             new CAchievement(CAchievement.enBase.InARow,
                      CAchievement.enDifficulty.Ludicrous,
                      "Won 100 LUDICROUS Games in a Row",
                      "You won 100 LUDICROUS games in a row. Congratulations! This is the highest award in this category.",
                      (int)System.Math.Round(100 * 2.2f),
                      Won100LudicrousInARow),

            #region Speed Barriers
                
            // 152
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 5 Minute EASY 3x3 Speed Barrier",
                      "You solved an EASY 3x3 puzzle in 5 minutes or less.",
                      1,
                      WonTimeRecord,
                      300),
 

            // 153
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 2 Minute EASY 3x3 Speed Barrier",
                      "You solved an EASY 3x3 puzzle in 2 minutes or less.",
                      3,
                      WonTimeRecord,
                      120),

            // 154
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 1 Minute EASY 3x3 Speed Barrier",
                      "You solved an EASY 3x3 puzzle in 1 minute or less.",
                      5,
                      WonTimeRecord,
                      60),

            // 155
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 45 Second EASY 3x3 Speed Barrier",
                      "You solved an EASY 3x3 puzzle in 45 seconds or less.",
                      7,
                      WonTimeRecord,
                      45),


             // 156
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 30 Second EASY 3x3 Speed Barrier",
                      "You solved an EASY 3x3 puzzle in 30 seconds or less.",
                      10,
                      WonTimeRecord,
                      30),

             // 157
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 15 Second EASY 3x3 Speed Barrier",
                      "You solved an EASY 3x3 puzzle in 15 seconds or less.",
                      20,
                      WonTimeRecord,
                      15),

             // 158
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 10 Minute MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 10 minutes or less.",
                      1,
                      WonTimeRecord,
                      600),

             // 159
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 5 Minute MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 5 minutes or less.",
                      2,
                      WonTimeRecord,
                      300),

            // 160
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 2 Minute MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 2 minutes or less.",
                      4,
                      WonTimeRecord,
                      120),

            // 161
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 1 Minute MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 1 minute or less.",
                      7,
                      WonTimeRecord,
                      60),


             // 162
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 45 Second MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 45 seconds or less.",
                      10,
                      WonTimeRecord,
                      45),

             // 163
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 30 Second MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 30 seconds or less.",
                      14,
                      WonTimeRecord,
                      30),

             // 164
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 15 Second MEDIUM 3x3 Speed Barrier",
                      "You solved a MEDIUM 3x3 puzzle in 15 seconds or less.",
                      28,
                      WonTimeRecord,
                      15),


             // 165
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 10 Minute HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 10 minutes or less.",
                      1,
                      WonTimeRecord,
                      600),

             // 166
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 5 Minute HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 5 minutes or less.",
                      2,
                      WonTimeRecord,
                      300),

            // 167
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 2 Minute HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 2 minutes or less.",
                      5,
                      WonTimeRecord,
                      120),

            // 168
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 1 Minute HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 1 minute or less.",
                      9,
                      WonTimeRecord,
                      60),


             // 169
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 45 Second HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 45 seconds or less.",
                      12,
                      WonTimeRecord,
                      45),

             // 170
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 30 Second HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 30 seconds or less.",
                      18,
                      WonTimeRecord,
                      30),

             // 171
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 15 Second HARD 3x3 Speed Barrier",
                      "You solved a HARD 3x3 puzzle in 15 seconds or less.",
                      36,
                      WonTimeRecord,
                      15),

             // 172
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 10 Minute LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 10 minutes or less.",
                      1,
                      WonTimeRecord,
                      600),

            // 173
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 5 Minute LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 5 minutes or less.",
                      2,
                      WonTimeRecord,
                      300),

            // 174
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 2 Minute LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 2 minutes or less.",
                      6,
                      WonTimeRecord,
                      120),

            // 175
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 1 Minute LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 1 minute or less.",
                      11,
                      WonTimeRecord,
                      60),


             // 176
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 45 Second LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 45 seconds or less.",
                      15,
                      WonTimeRecord,
                      45),

             // 177
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 30 Second LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 30 seconds or less.",
                      22,
                      WonTimeRecord,
                      30),

             // 178
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board3x3,
                      "Broke 15 Second LUDICROUS 3x3 Speed Barrier",
                      "You solved a LUDICROUS 3x3 puzzle in 15 seconds or less.",
                      44,
                      WonTimeRecord,
                      15),




             // 179
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 hour EASY 4x4 Speed Barrier",
                      "You solved a EASY 4x4 puzzle in 1 hour or less.",
                      1,
                      WonTimeRecord,
                      3600),

             // 180
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Minute EASY 4x4 Speed Barrier",
                      "You solved a EASY 4x4 puzzle in 45 minutes or less.",
                      2,
                      WonTimeRecord,
                      2700),

            // 181
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Minute EASY 4x4 Speed Barrier",
                      "You solved a EASY 4x4 puzzle in 30 minutes or less.",
                      3,
                      WonTimeRecord,
                      1800),

            // 182
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Minute EASY 4x4 Speed Barrier",
                      "You solved a EASY 4x4 puzzle in 15 minutes or less.",
                      5,
                      WonTimeRecord,
                      900),


             // 183
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 10 Minute EASY 4x4 Speed Barrier",
                      "You solved a EASY 4x4 puzzle in 10 minutes or less.",
                      8,
                      WonTimeRecord,
                      600),

             // 184
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 5 Minute EASY 4x4 Speed Barrier",
                      "You solved an EASY 4x4 puzzle in 5 minutes or less.",
                      15,
                      WonTimeRecord,
                      300),

             // 185
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 Minute EASY 4x4 Speed Barrier",
                      "You solved an EASY 4x4 puzzle in 2 minutes or less.",
                      38,
                      WonTimeRecord,
                      120),

             // 186
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 Minute EASY 4x4 Speed Barrier",
                      "You solved an EASY 4x4 puzzle in 1 minute or less.",
                      75,
                      WonTimeRecord,
                      60),


             // 187
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Second EASY 4x4 Speed Barrier",
                      "You solved an EASY 4x4 puzzle in 45 seconds or less.  How is this possible? Are you human?",
                      100,
                      WonTimeRecord,
                      45),

             // 188
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Second EASY 4x4 Speed Barrier",
                      "You solved an EASY 4x4 puzzle in 30 seconds or less.  How is this possible? Are you human?",
                      150,
                      WonTimeRecord,
                      30),

             // 189
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Second EASY 4x4 Speed Barrier",
                      "You solved an EASY 4x4 puzzle in 15 seconds or less.  How is this possible? Are you human?",
                      300,
                      WonTimeRecord,
                      15),


             // 190
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 hour MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 2 hours or less.",
                      1,
                      WonTimeRecord,
                      7200),

             // 191
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 hour MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 1 hour or less.",
                      2,
                      WonTimeRecord,
                      3600),

            // 192
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 45 minutes or less.",
                      3,
                      WonTimeRecord,
                      2700),

            // 193
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 30 minutes or less.",
                      4,
                      WonTimeRecord,
                      1800),

            // 194
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 15 minutes or less.",
                      7,
                      WonTimeRecord,
                      900),

            // 195
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 10 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 10 minutes or less.",
                      10,
                      WonTimeRecord,
                      600),

             // 196
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 5 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 5 minutes or less.",
                      21,
                      WonTimeRecord,
                      300),

             // 197
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 2 minutes or less.",
                      52,
                      WonTimeRecord,
                      120),

             // 198
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 Minute MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 1 minute or less.  How is this possible? Are you human?",
                      105,
                      WonTimeRecord,
                      60),


             // 199
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Second MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 45 seconds or less.  How is this possible? Are you human?",
                      140,
                      WonTimeRecord,
                      45),

             // 200
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Second MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 30 seconds or less.  How is this possible? Are you human?",
                      210,
                      WonTimeRecord,
                      30),

             // 201
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Second MEDIUM 4x4 Speed Barrier",
                      "You solved a MEDIUM 4x4 puzzle in 15 seconds or less.  How is this possible? Are you human?",
                      420,
                      WonTimeRecord,
                      15),


             // 202
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 Hour HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 2 hours or less.",
                      1,
                      WonTimeRecord,
                      7200),

             // 203
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 Hour HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 1 hour or less.",
                      2,
                      WonTimeRecord,
                      3600),

            // 204
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Minute HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 45 minutes or less.",
                      3,
                      WonTimeRecord,
                      2700),

            // 205
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Minute HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 30 minutes or less.",
                      5,
                      WonTimeRecord,
                      1800),

           // 206
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Minute HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 15 minutes or less.",
                      9,
                      WonTimeRecord,
                      900),

             // 208
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 5 Minute HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 5 minutes or less.",
                      27,
                      WonTimeRecord,
                      300),

             // 209
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 Minute HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 2 minutes or less.",
                      67,
                      WonTimeRecord,
                      120),

             // 210
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 Minute HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 1 minute or less.  How is this possible? Are you human?",
                      135,
                      WonTimeRecord,
                      60),


             // 211
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Second HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 45 seconds or less.  How is this possible? Are you human?",
                      180,
                      WonTimeRecord,
                      45),

             // 212
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Second HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 30 seconds or less.  How is this possible? Are you human?",
                      270,
                      WonTimeRecord,
                      30),

             // 213
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Second HARD 4x4 Speed Barrier",
                      "You solved a HARD 4x4 puzzle in 15 seconds or less.  How is this possible? Are you human?",
                      540,
                      WonTimeRecord,
                      15),

            // 214
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 5 Hour LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 5 hours or less.",
                      1,
                      WonTimeRecord,
                      18000),

            // 215
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 Hour LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 2 hours or less.",
                      2,
                      WonTimeRecord,
                      7200),

            // 216
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 Hour LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 1 hour or less.",
                      3,
                      WonTimeRecord,
                      3600),

             // 217
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 MInute LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 45 minutes or less.",
                      4,
                      WonTimeRecord,
                      2700),

            // 218
           new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 MInute LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 30 minutes or less.",
                      6,
                      WonTimeRecord,
                      1800),

             // 219
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Minute LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 15 minutes or less.",
                      11,
                      WonTimeRecord,
                      900),

           // 220
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 5 Minute LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 5 minutes or less.",
                      33,
                      WonTimeRecord,
                      300),

            // 221
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 2 Minute LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 2 minutes or less.",
                      83,
                      WonTimeRecord,
                      120),

             // 222
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 1 Minute LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 1 minute or less.  How is this possible? Are you human?",
                      165,
                      WonTimeRecord,
                      60),


             // 223
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 45 Second LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 45 seconds or less.",
                      220,
                      WonTimeRecord,
                      45),

             // 224
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 30 Second LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 30 seconds or less.  How is this possible? Are you human?",
                      330,
                      WonTimeRecord,
                      30),

             // 225
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board4x4,
                      "Broke 15 Second LUDICROUS 4x4 Speed Barrier",
                      "You solved a LUDICROUS 4x4 puzzle in 15 seconds or less.  How is this possible? Are you human?",
                      660,
                      WonTimeRecord,
                      15),

            









             // 226
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Hour EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 2 hours or less.",
                      1,
                      WonTimeRecord,
                      7200),

             // 227
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Hour EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 1 hour or less.",
                      2,
                      WonTimeRecord,
                      3600),

            // 228
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 45 minutes or less.",
                      3,
                      WonTimeRecord,
                      2700),

            // 229
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 30 minutes or less.",
                      5,
                      WonTimeRecord,
                      1800),

            // 230
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 15 minutes or less.",
                      10,
                      WonTimeRecord,
                      900),

            // 231
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 10 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 10 minutes or less.",
                      15,
                      WonTimeRecord,
                      600),

             // 232
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 5 minutes or less.",
                      30,
                      WonTimeRecord,
                      300),

             // 233
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 2 minutes or less.",
                      75,
                      WonTimeRecord,
                      120),

             // 234
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Minute EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 1 minute or less. How is this possible? Are you human?",
                      150,
                      WonTimeRecord,
                      60),


             // 235
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 seconds EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 45 seconds or less. How is this possible? Are you human?",
                      200,
                      WonTimeRecord,
                      45),

             // 236
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 seconds EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 30 seconds or less. How is this possible? Are you human?",
                      300,
                      WonTimeRecord,
                      30),

             // 237
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Easy,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 seconds EASY 5x5 Speed Barrier",
                      "You solved a EASY 5x5 puzzle in 15 seconds or less. How is this possible? Are you human?",
                      600,
                      WonTimeRecord,
                      15),


             // 238
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Hour MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 5 hours or less.",
                      1,
                      WonTimeRecord,
                      18000),

             // 239
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Hour MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 2 hours or less.",
                      2,
                      WonTimeRecord,
                      7200),

            // 240
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Hour MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 1 hour or less.",
                      3,
                      WonTimeRecord,
                      3600),

            // 241
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 45 minutes or less.",
                      5,
                      WonTimeRecord,
                      2700),

            // 242
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 30 minutes or less.",
                      7,
                      WonTimeRecord,
                      1800),

            // 243
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 15 minutes or less.",
                      14,
                      WonTimeRecord,
                      900),

             // 244
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 10 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 10 minutes or less.",
                      21,
                      WonTimeRecord,
                      600),

            // 245
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 5 minutes or less.",
                      42,
                      WonTimeRecord,
                      300),

             // 246
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 2 minutes or less. How is this possible? Are you human?",
                      105,
                      WonTimeRecord,
                      120),

             // 247
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Minute MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 1 minutes or less. How is this possible? Are you human?",
                      210,
                      WonTimeRecord,
                      60),


             // 248
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 Seconds MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 45 seconds or less. How is this possible? Are you human?",
                      280,
                      WonTimeRecord,
                      45),

             // 249
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 Seconds MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 30 seconds or less. How is this possible? Are you human?",
                      420,
                      WonTimeRecord,
                      30),

             // 250
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Medium,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 Seconds MEDIUM 5x5 Speed Barrier",
                      "You solved a MEDIUM 5x5 puzzle in 15 seconds or less. How is this possible? Are you human?",
                      840,
                      WonTimeRecord,
                      15),


             // 251
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Hour HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 5 hours or less.",
                      1,
                      WonTimeRecord,
                      18000),

             // 252
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Hour HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 2 hours or less.",
                      2,
                      WonTimeRecord,
                      7200),

            // 253
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Hour HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 1 hour or less.",
                      4,
                      WonTimeRecord,
                      3600),

            // 253a
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 45 minutes or less.",
                      6,
                      WonTimeRecord,
                      2700),

            // 253b
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 30 minutes or less.",
                      9,
                      WonTimeRecord,
                      1800),

            // 253c
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 15 minutes or less.",
                      18,
                      WonTimeRecord,
                      900),

             // 253d
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 10 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 10 minutes or less.",
                      27,
                      WonTimeRecord,
                      600),

            // 253e
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 5 minutes or less.",
                      54,
                      WonTimeRecord,
                      300),

             // 253f
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 2 minutes or less. How is this possible? Are you human?",
                      135,
                      WonTimeRecord,
                      120),

             // 253g
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Minute HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 1 minute or less. How is this possible? Are you human?",
                      270,
                      WonTimeRecord,
                      60),


             // 253h
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 second HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 45 seconds or less. How is this possible? Are you human?",
                      360,
                      WonTimeRecord,
                      45),

             // 253i
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 second HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 30 seconds or less. How is this possible? Are you human?",
                      540,
                      WonTimeRecord,
                      30),

             // 253j
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Hard,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 second HARD 5x5 Speed Barrier",
                      "You solved a HARD 5x5 puzzle in 15 seconds or less. How is this possible? Are you human?",
                      1080,
                      WonTimeRecord,
                      15),

            // 254
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Hour LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 5 hours or less.",
                      1,
                      WonTimeRecord,
                      18000),

            // 255
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Hour LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 2 hours or less.",
                      3,
                      WonTimeRecord,
                      7200),

            // 256
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Hour LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 1 hour or less.",
                      6,
                      WonTimeRecord,
                      3600),

            // 257
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 MInute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 45 minutes or less.",
                      7,
                      WonTimeRecord,
                      2700),

            // 258
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 MInute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 30 minutes or less.",
                      11,
                      WonTimeRecord,
                      1800),

             // 259
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 Minute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 15 minutes or less.",
                      22,
                      WonTimeRecord,
                      900),

            // 260
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 10 Minute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 10 minutes or less.",
                      33,
                      WonTimeRecord,
                      600),

             // 261
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 5 Minute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 5 minutes or less.",
                      66,
                      WonTimeRecord,
                      300),

            // 262
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 2 Minute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 2 minutes or less. How is this possible? Are you human?",
                      165,
                      WonTimeRecord,
                      120),

             // 263
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 1 Minute LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 1 minute or less. How is this possible? Are you human?",
                      330,
                      WonTimeRecord,
                      60),


             // 264
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 45 seconds LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 45 seconds or less. How is this possible? Are you human?",
                      440,
                      WonTimeRecord,
                      45),

            // 265
            new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 30 seconds LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 30 seconds or less. How is this possible? Are you human?",
                      660,
                      WonTimeRecord,
                      30),

             // 266
             new CAchievement(CAchievement.enBase.TimeRecord,
                      CAchievement.enDifficulty.Ludicrous,
                      CAchievement.enBoardSize.Board5x5,
                      "Broke 15 seconds LUDICROUS 5x5 Speed Barrier",
                      "You solved a LUDICROUS 5x5 puzzle in 15 seconds or less. How is this possible? Are you human?",
                      1320,
                      WonTimeRecord,
                      15)

            #endregion
        };
    }

}
