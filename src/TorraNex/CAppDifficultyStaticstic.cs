/*
 * Aggregates game statistics for one difficulty level across board sizes, keeping one
 * CAppGridStaticstic per size in a dictionary keyed by "X.Y". UpdateStaticstics sends each
 * finished game to the grid for its size, which records it first. The difficulty then updates its
 * own win, loss and perfect-win streaks from aggregates that already include that game. The
 * read-only properties fold over all grids: sums for counts and time, earliest or latest for dates
 * with NO_VALUE skipped, and smallest elapsed for best times. Save and Load write the streaks, the
 * grid count and each grid's key under a prefix holding the difficulty's integer value, and hand
 * each grid the same prefix for its own fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TorraNex
{
    public class CAppDifficultyStaticstic : IBundleClient, IAppStatistics
    {
        /// <summary>
        /// Every key below is appended to the per-difficulty prefix from createPrefix, so the same
        /// constants can be reused for each difficulty without collisions.
        /// </summary>
        private const string KEY_PREFIX = "DSt.";
        private const string KEY_CHILD_COUNT = KEY_PREFIX + "CC.";
        /// <summary>
        /// Indexed key whose value is a grid's "X.Y" key; Load reads indexes 0 to count-1, so Save
        /// must write them densely in that range.
        /// </summary>
        private const string KEY_CHILD_KEY_TEMPLATE = KEY_PREFIX + "C.{0}.";

        private const string KEY_GAMES_WON_IN_A_ROW_COUNT = KEY_PREFIX + "GWIRC.";
        private const string KEY_GAMES_LOSS_IN_A_ROW_COUNT = KEY_PREFIX + "GLIRC.";
        private const string KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT = KEY_PREFIX + "PGWIRC.";

        /// <summary>
        /// One grid per board size, keyed by CAppGridStaticstic.ToKey; entries are added on demand
        /// and removed only when Load clears the dictionary.
        /// </summary>
        private Dictionary<string, CAppGridStaticstic> _dict = new Dictionary<string, CAppGridStaticstic>();

        public CGameParameters.enDifficulty Difficulty;

        /// <summary>
        /// Starts with no grids and all streak counters at zero, so every aggregate below returns
        /// its empty-case value until a game is recorded or Load runs.
        /// </summary>
        public CAppDifficultyStaticstic(CGameParameters.enDifficulty Difficulty)
        {
            this.Difficulty = Difficulty;
            WinsInARow = 0;
            LostsInARow = 0;
            PerfectWinsInARow = 0;
        }

        /// <summary>
        /// Appends the difficulty's integer value and a dot, e.g. KeyPrefix "P" with an enum value
        /// of 1 gives "P1.", so two difficulties saved into one bundle use different keys.
        /// </summary>
        private string createPrefix(string KeyPrefix)
        {
            return string.Format("{0}{1}.", KeyPrefix, (int)Difficulty);
        }

        /// <summary>
        /// Returns the existing grid for the size or creates, stores and returns an empty one. A
        /// grid created here stays in the dictionary and takes part in every aggregate and in Save,
        /// even before any game is recorded on it.
        /// </summary>
        public CAppGridStaticstic GetAppGridStatisctic(int XSize, int YSize)
        {
            string Key = CAppGridStaticstic.ToKey(XSize, YSize);

            CAppGridStaticstic grid;

            if (!_dict.TryGetValue(Key, out grid))
            {
                grid = new CAppGridStaticstic(Key);
                _dict.Add(Key, grid);
            }

            return grid;
        }

        public int WinsInARow { get; set; }
        public int LostsInARow { get; set; }
        public int PerfectWinsInARow { get; set; }

        /// <summary>
        /// Picks the grid entry with the smallest Elapsed. The comparison is strict against a start
        /// of TimeSpan.MaxValue, so the result is null when there are no grids or when no grid
        /// holds a time below MaxValue, as after Clear. Ties keep the first grid found.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTime
        {
            get
            {
                TimeSpan Elapsed = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo bestInfo = null;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.BestPerfectGameTime.Elapsed.CompareTo(Elapsed) < 0)
                    {
                        bestInfo = val.BestPerfectGameTime;
                        Elapsed = bestInfo.Elapsed;
                    }
                }

                return bestInfo;
            }
        }

        /// <summary>
        /// Same minimum search as BestPerfectGameTime, over each grid's last-hour best; null when
        /// nothing is strictly below TimeSpan.MaxValue.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTimeLastHour
        {
            get
            {
                TimeSpan Elapsed = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo bestInfo = null;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.BestPerfectGameTimeLastHour.Elapsed.CompareTo(Elapsed) < 0)
                    {
                        bestInfo = val.BestPerfectGameTimeLastHour;
                        Elapsed = bestInfo.Elapsed;
                    }
                }

                return bestInfo;
            }
        }

        /// <summary>
        /// Same minimum search over each grid's last-24-hours best; null when no grid has a smaller
        /// time.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTimeLast24Hours
        {
            get
            {
                TimeSpan Elapsed = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo bestInfo = null;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.BestPerfectGameTimeLast24Hours.Elapsed.CompareTo(Elapsed) < 0)
                    {
                        bestInfo = val.BestPerfectGameTimeLast24Hours;
                        Elapsed = bestInfo.Elapsed;
                    }
                }

                return bestInfo;
            }
        }

        /// <summary>
        /// Same minimum search over each grid's last-7-days best; null when no grid has a smaller
        /// time.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTimelast7Days
        {
            get
            {
                TimeSpan Elapsed = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo bestInfo = null;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.BestPerfectGameTimelast7Days.Elapsed.CompareTo(Elapsed) < 0)
                    {
                        bestInfo = val.BestPerfectGameTimelast7Days;
                        Elapsed = bestInfo.Elapsed;
                    }
                }

                return bestInfo;
            }
        }

        /// <summary>
        /// Latest loss date over all grids. Grids holding NO_VALUE are skipped, and if nothing
        /// beats DateTime.MinValue the result is NO_VALUE rather than MinValue, matching how each
        /// grid marks an unset date.
        /// </summary>
        public DateTime LastLoss
        {
            get
            {
                DateTime LastLoss = DateTime.MinValue;

                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.LastLoss.CompareTo(LastLoss) > 0)
                    {
                        if (val.LastLoss.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            LastLoss = val.LastLoss;
                        }
                    }
                }

                if (LastLoss.CompareTo(DateTime.MinValue) == 0)
                {
                    LastLoss = CAchievementsManager.NO_VALUE;
                }

                return LastLoss;
            }
        }

        /// <summary>
        /// Latest win date over all grids, using the same NO_VALUE skipping and fallback as
        /// LastLoss.
        /// </summary>
        public DateTime LastWin
        {
            get
            {
                DateTime LastWin = DateTime.MinValue;

                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.LastWin.CompareTo(LastWin) > 0)
                    {
                        if (val.LastWin.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            LastWin = val.LastWin;
                        }
                    }
                }

                if (LastWin.CompareTo(DateTime.MinValue) == 0)
                {
                    LastWin = CAchievementsManager.NO_VALUE;
                }

                return LastWin;
            }
        }

        /// <summary>
        /// Latest perfect-win date over all grids, using the same NO_VALUE skipping and fallback as
        /// LastLoss.
        /// </summary>
        public DateTime LastPerfectWin
        {
            get
            {
                DateTime LastPerfectWin = DateTime.MinValue;

                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.LastPerfectWin.CompareTo(LastPerfectWin) > 0)
                    {
                        if (val.LastPerfectWin.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            LastPerfectWin = val.LastPerfectWin;
                        }
                    }
                }

                if (LastPerfectWin.CompareTo(DateTime.MinValue) == 0)
                {
                    LastPerfectWin = CAchievementsManager.NO_VALUE;
                }

                return LastPerfectWin;
            }
        }

        /// <summary>
        /// Takes the flag from the grid whose LastCompletedGame is latest, so it reflects the most
        /// recent game across all sizes. It returns false when no grid has a completed-game date,
        /// and on equal dates the first grid found wins.
        /// </summary>
        public bool WasLastGameAWin
        {
            get
            {
                bool WasLastGameAWin = false;

                DateTime MaxLast = DateTime.MinValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.LastCompletedGame.CompareTo(MaxLast) > 0)
                    {
                        if (val.LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            MaxLast = val.LastCompletedGame;
                            WasLastGameAWin = val.WasLastGameAWin;
                        }
                    }
                }

                return WasLastGameAWin;
            }
        }

        /// <summary>
        /// Same selection as WasLastGameAWin, returning the perfect flag of the grid with the
        /// latest completed game.
        /// </summary>
        public bool WasLastGamePerfect
        {
            get
            {
                bool WasLastGamePerfect = false;

                DateTime MaxLast = DateTime.MinValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.LastCompletedGame.CompareTo(MaxLast) > 0)
                    {
                        if (val.LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            MaxLast = val.LastCompletedGame;
                            WasLastGamePerfect = val.WasLastGamePerfect;
                        }
                    }
                }

                return WasLastGamePerfect;
            }
        }

        /// <summary>
        /// True only if every grid has zero completed games; an empty dictionary also yields true.
        /// </summary>
        public bool IsFirstGame
        {
            get
            {
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (!val.IsFirstGame)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Minimum recent-games factor over grids that have at least one completed game. Example:
        /// grids at 0.5 and 0.8 give 0.5. Grids with no games are ignored, and 0 is returned when
        /// none qualify.
        /// </summary>
        public double RecientGamesEfficancyFactor
        {
            get
            {
                double ret = Double.MaxValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.TotalGamesCompleted > 0)
                    {
                        if (val.RecientGamesEfficancyFactor < ret)
                        {
                            ret = val.RecientGamesEfficancyFactor;
                        }
                    }
                }

                if (ret == Double.MaxValue)
                {
                    ret = 0;
                }

                return ret;
            }
        }

        /// <summary>
        /// Computed from the summed totals, not from the per-grid factors, so large grids weigh
        /// more than small ones.
        /// </summary>
        public double TotalGamesEfficancyFactor
        {
            get
            {
                return CAppStaticstic.CalcEfficencyFactor(TotalGamesCompleted, TotalPerfectGames);
            }
        }

        public long TotalGamesCompleted
        {
            get
            {
                long ret = 0;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    ret += val.TotalGamesCompleted;
                }

                return ret;
            }
        }

        /// <summary>
        /// Derived rather than stored. Grids count cheat games as completed but never as won, so
        /// those games end up here. Example: 5 completed with 3 non-cheat wins gives 2.
        /// </summary>
        public long TotalGamesLost
        {
            get { return TotalGamesCompleted - TotalGamesWon; }
        }

        public long TotalPerfectGames
        {
            get
            {
                long ret = 0;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    ret += val.TotalPerfectGames;
                }

                return ret;
            }
        }

        public long TotalGamesWon
        {
            get
            {
                long ret = 0;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    ret += val.TotalGamesWon;
                }

                return ret;
            }
        }

        /// <summary>
        /// Earliest first-completed date over all grids. It starts at DateTime.MaxValue, skips
        /// NO_VALUE, and returns NO_VALUE when no grid has a date.
        /// </summary>
        public DateTime FirstCompletedGame
        {
            get
            {
                DateTime earliest = DateTime.MaxValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.FirstCompletedGame.CompareTo(earliest) < 0)
                    {
                        if (val.FirstCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            earliest = val.FirstCompletedGame;
                        }
                    }
                }

                if (earliest.CompareTo(DateTime.MaxValue) == 0)
                {
                    earliest = CAchievementsManager.NO_VALUE;
                }

                return earliest;
            }
        }

        /// <summary>
        /// Earliest first-win date over all grids, using the same MaxValue start and NO_VALUE
        /// fallback.
        /// </summary>
        public DateTime FirstGameWin
        {
            get
            {
                DateTime earliest = DateTime.MaxValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.FirstGameWin.CompareTo(earliest) < 0)
                    {
                        if (val.FirstGameWin.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            earliest = val.FirstGameWin;
                        }
                    }
                }

                if (earliest.CompareTo(DateTime.MaxValue) == 0)
                {
                    earliest = CAchievementsManager.NO_VALUE;
                }

                return earliest;
            }
        }

        /// <summary>
        /// Latest completed-game date over all grids. UpdateStaticstics compares the streak dates
        /// against this value.
        /// </summary>
        public DateTime LastCompletedGame
        {
            get
            {
                DateTime latest = DateTime.MinValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.LastCompletedGame.CompareTo(latest) > 0)
                    {
                        if (val.LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            latest = val.LastCompletedGame;
                        }
                    }
                }

                if (latest.CompareTo(DateTime.MinValue) == 0)
                {
                    latest = CAchievementsManager.NO_VALUE;
                }

                return latest;
            }
        }

        /// <summary>
        /// Earliest first perfect game over all grids, using the same MaxValue start and NO_VALUE
        /// fallback.
        /// </summary>
        public DateTime FirstCompletedPerfectGame
        {
            get
            {
                DateTime earliest = DateTime.MaxValue;
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    if (val.FirstCompletedPerfectGame.CompareTo(earliest) < 0)
                    {
                        if (val.FirstCompletedPerfectGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            earliest = val.FirstCompletedPerfectGame;
                        }
                    }
                }

                if (earliest.CompareTo(DateTime.MaxValue) == 0)
                {
                    earliest = CAchievementsManager.NO_VALUE;
                }

                return earliest;
            }
        }

        /// <summary>
        /// Sum of every grid's played time, including time from cheat games, which grids also add.
        /// </summary>
        public TimeSpan TotalTimePlayed
        {
            get
            {
                TimeSpan total = new TimeSpan(0);
                foreach (CAppGridStaticstic val in _dict.Values)
                {
                    total = total.Add(val.TotalTimePlayed);
                }

                return total;
            }
        }

        /// <summary>
        /// Resets the streaks and every grid's values but keeps the grids in the dictionary, so
        /// they are still saved and still counted as present.
        /// </summary>
        public void Clear()
        {
            WinsInARow = 0;
            LostsInARow = 0;
            PerfectWinsInARow = 0;
            foreach (CAppGridStaticstic val in _dict.Values)
            {
                val.Clear();
            }
        }

        /// <summary>
        /// Writes the streaks, the number of grids and each grid's key, then lets each grid save
        /// its fields under the same difficulty prefix. With prefix "P1." and a 9x9 grid, the child
        /// entry is "P1.DSt.C.0." = "9.9" and the grid's fields begin with "P1.9.9.".
        /// </summary>
        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            string prefix = createPrefix(KeyPrefix);

            Bundle.PutInt(prefix + KEY_GAMES_WON_IN_A_ROW_COUNT, WinsInARow);
            Bundle.PutInt(prefix + KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT, PerfectWinsInARow);
            Bundle.PutInt(prefix + KEY_GAMES_LOSS_IN_A_ROW_COUNT, LostsInARow);

            // Snapshot of the values so the indexes written here match the count written just
            // below.
            CAppGridStaticstic[] arr = _dict.Values.ToArray();
            Bundle.PutInt(prefix + KEY_CHILD_COUNT, arr.Length);
            for (int i = 0; i < arr.Length; i++)
            {
                string childKey = string.Format(prefix + KEY_CHILD_KEY_TEMPLATE, i);
                Bundle.PutString(childKey, arr[i].Key);
                arr[i].Save(prefix, Bundle);
            }
        }

        /// <summary>
        /// Mirror of Save. Streaks default to 0, and the dictionary is rebuilt from scratch so
        /// grids absent from the bundle do not survive a reload.
        /// </summary>
        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            string prefix = createPrefix(KeyPrefix);

            WinsInARow = Bundle.GetInt(prefix + KEY_GAMES_WON_IN_A_ROW_COUNT, 0);
            PerfectWinsInARow = Bundle.GetInt(prefix + KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT, 0);
            LostsInARow = Bundle.GetInt(prefix + KEY_GAMES_LOSS_IN_A_ROW_COUNT, 0);

            _dict.Clear();
            int count = Bundle.GetInt(prefix + KEY_CHILD_COUNT, 0);
            for (int i = 0; i < count; i++)
            {
                string childKey = string.Format(prefix + KEY_CHILD_KEY_TEMPLATE, i);
                // The stored "X.Y" string is parsed by the grid constructor, which must happen
                // before grid.Load because the grid's own prefix is built from that key.
                string key = Bundle.GetString(childKey);
                CAppGridStaticstic grid = new CAppGridStaticstic(key);
                grid.Load(prefix, Bundle);
                _dict.Add(grid.Key, grid);
            }
        }

        /// <summary>
        /// Order matters here. The grid records the game first, so LastPerfectWin, LastWin,
        /// LastLoss and LastCompletedGame read below already include it. For example, a non-cheat
        /// win whose end time is the latest across grids makes LastWin equal LastCompletedGame, so
        /// WinsInARow goes up by one.
        /// </summary>
        public void UpdateStaticstics(CGameStaticstic GameStaticstic)
        {
            CAppGridStaticstic grid = GetAppGridStatisctic(GameStaticstic.GameParameters.XSize, GameStaticstic.GameParameters.YSize);
            grid.UpdateStaticstics(GameStaticstic);

            // Cheat games leave the difficulty-level streaks untouched, although the grid still
            // counts them as completed.
            if (!GameStaticstic.GameParameters.IsCheat)
            {
                if (GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
                {
                    if (LastPerfectWin.CompareTo(CAchievementsManager.NO_VALUE) == 0
                        ||
                        LastPerfectWin.CompareTo(LastCompletedGame) == 0)
                    {
                        ++PerfectWinsInARow;
                    }
                    else
                    {
                        PerfectWinsInARow = 1;
                    }
                }
                else
                {
                    // Any non-perfect game, won or lost, ends the perfect streak.
                    PerfectWinsInARow = 0;
                }

                if (GameStaticstic.IsWin)
                {
                    // A win ends the loss streak before the win streak is advanced or restarted at
                    // 1.
                    LostsInARow = 0;
                    if (LastWin.CompareTo(CAchievementsManager.NO_VALUE) == 0
                        ||
                        LastWin.CompareTo(LastCompletedGame) == 0)
                    {
                        ++WinsInARow;
                    }
                    else
                    {
                        WinsInARow = 1;
                    }
                }
                else
                {
                    // Any non-win ends the win streak; the loss streak is advanced or restarted at
                    // 1 by the same date comparison.
                    WinsInARow = 0;
                    if (LastLoss.CompareTo(CAchievementsManager.NO_VALUE) == 0
                        ||
                        LastLoss.CompareTo(LastCompletedGame) == 0)
                    {
                        ++LostsInARow;
                    }
                    else
                    {
                        LostsInARow = 1;
                    }
                }
            }
        }
    }
}
