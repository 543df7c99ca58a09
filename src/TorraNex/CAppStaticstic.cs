using TorraNex.Android_Platform;

using System;
using System.Collections.Generic;
using System.Linq;

namespace TorraNex
{
    // Facade class.
    // Single class to provide for application statistics.
    public class CAppStaticstic : IBundleClient, IAppStatistics
    {
        /// <summary>
        ///     Rate-this-game-statistic.
        /// </summary>
        private const String KEY_PREFIX = "ApSt.";

        /// <summary>
        ///     Rate-this-game-statistic.
        /// </summary>
        private const String KEY_TIMES_ASKED_TO_RATE = "ApSt.TAR.";

        /// <summary>
        ///     Rate-this-game-statistic.
        /// </summary>
        private const String KEY_DONT_ASK_AGAIN = "ApSt.DAA.";

        /// <summary>
        ///     Rate-this-game-statistic.
        /// </summary>
        private const String KEY_LAST_TIME_ASKED = "ApSt.LTA.";

        /// <summary>
        /// KeyPrefix is prepended on save and load. With the constructor's KEY_PREFIX the stored
        /// key is "ApSt.ApSt.GWIRC.", and changing either part orphans saved values.
        /// </summary>
        private const String KEY_GAMES_WON_IN_A_ROW_COUNT = "ApSt.GWIRC.";
        private const String KEY_GAMES_LOSS_IN_A_ROW_COUNT = "ApSt.GLIRC.";
        private const String KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT = "ApSt.PGWIRC.";

        /// <summary>
        /// Only set by the file-system constructor. Save() needs an instance built that way.
        /// </summary>
        private IFileSystemAgent _fsa;

        /// <summary>
        ///     Returns the number of times user has been asked to rate the game.
        /// </summary>
        public int TimesAskedToRateGame { get; set; }

        /// <summary>
        ///     Returns wheter or not to ask.
        /// </summary>
        public bool DontAskAgain { get; set; }

        /// <summary>
        ///     Returns the last time asked.
        /// </summary>
        public DateTime LastTimeAsked { get; set; }

        /// <summary>
        ///     Returns true if to ask the user to rate the game.
        /// </summary>
        public bool IsToAskToRateGame
        {
            // Checks run in order: the opt-out and the cap of 5 asks, then the 3-day cooldown,
            // then enough play. The first check that decides returns.
            get
            {
                //Has to be played a number of games, so user will know something about the game before being asked.
                //10 games played with at least 75% last games completed gives 2 hours of play.

                if (this.DontAskAgain || this.TimesAskedToRateGame >= 5) // Never more than 5 times.
                    return false;

                // Only ask once per 3 days.
                DateTime dt = DateTime.Now;
                dt = dt.Date;
                // The cooldown is measured from midnight today. If today is the 10th, dtTooRecent
                // is the 7th at 00:00. An ask on the 7th at 09:00 blocks asking, and an ask on the
                // 6th does not.
                DateTime dtTooRecent = dt.AddDays(-3);
                // NO_VALUE means never asked, so the cooldown is skipped.
                if (this.LastTimeAsked.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                    if (this.LastTimeAsked.CompareTo(dtTooRecent) > 0)
                        return false;

                // The overall recent factor is the lowest across played difficulties. Here every
                // played difficulty must reach 0.75, while the loop below accepts any single
                // difficulty that does.
                if (this.TotalGamesCompleted >= 10)
                    if (this.RecientGamesEfficancyFactor >= 0.75)
                        return true;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                    if (ads.TotalGamesCompleted >= 10)
                        if (ads.RecientGamesEfficancyFactor >= 0.75)
                            return true;

                // Fallback: 2 hours of completed play qualifies regardless of results.
                if (this.TotalTimePlayed.TotalHours >= 2)
                    return true;

                return false;
            }
        }

        /// <summary>
        ///     True if the first non easy game started has not yet finished.
        /// </summary>
        public bool IsFirstNonEasyGame
        {
            get
            {
                // Returns false as soon as any non-Easy difficulty has a completed game. With an
                // empty _dict the loop is skipped.
                foreach (CAppDifficultyStaticstic ads in this._dict.Values)
                    if (ads.Difficulty != CGameParameters.enDifficulty.Easy)
                        if (!ads.IsFirstGame)
                            return false;

                // In debug compilation this will always be false until game is complete.
                if (!CCommon.IsDevelopmentEnvironment)
                    return true;

                return false;
            }
        }


        /// <summary>
        ///     Dictionary of difficulty statistics.
        /// </summary>
        private Dictionary<CGameParameters.enDifficulty, CAppDifficultyStaticstic> _dict = new Dictionary<CGameParameters.enDifficulty, CAppDifficultyStaticstic>();

        /// <summary>
        ///     Constructor.
        /// </summary>
        public CAppStaticstic()
        {
            // This constructor leaves _dict empty and _fsa null, and loads nothing.
            this.LastTimeAsked = CAchievementsManager.NO_VALUE;
            this.WinsInARow = 0;
            this.LostsInARow = 0;
            this.PerfectWinsInARow = 0;
        }

        /// <summary>
        ///     Returns true if it is the first game of the requested difficulty completed.
        /// </summary>
        public bool IsFirstDifficultyGame(CGameParameters.enDifficulty Difficulty)
        {
            // The "first" game of the requested difficulty must be new to the player.
            foreach (CAppDifficultyStaticstic ads in this._dict.Values)
                if (ads.Difficulty == Difficulty)
                    if (!ads.IsFirstGame)
                        return false;

            // In debug compilation this will always be false until game is complete.
            if (!CCommon.IsDevelopmentEnvironment)
                return true;

            return false;
        }

        /// <summary>
        ///     Update statistics.
        /// </summary>
        public CAppDifficultyStaticstic UpdateStaticstics(CGameStaticstic GameStaticstic)
        {
            // Update the game completed count for the correct difficulty.
            CAppDifficultyStaticstic ads = this.GetAppDifficultyStaticstic(GameStaticstic.GameParameters.Difficulty);
            ads.UpdateStaticstics(GameStaticstic);

            // Cheat games leave the overall streak counters unchanged.
            if (!GameStaticstic.GameParameters.IsCheat)
            {
                if (GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
                {
                    // Increment by OK or reset to one.
                    if (this.LastPerfectWin.CompareTo(CAchievementsManager.NO_VALUE) == 0 || this.LastPerfectWin.CompareTo(this.LastCompletedGame) == 0)
                        ++this.PerfectWinsInARow;
                    else
                        this.PerfectWinsInARow = 1;
                }
                else
                {
                    this.PerfectWinsInARow = 0;
                }

                if (GameStaticstic.IsWin)
                {
                    this.LostsInARow = 0;

                    // Increment by OK or reset to one.
                    if (this.LastWin.CompareTo(CAchievementsManager.NO_VALUE) == 0 || this.LastWin.CompareTo(this.LastCompletedGame) == 0)
                        ++this.WinsInARow;
                    else
                        this.WinsInARow = 1;
                }
                else
                {
                    this.WinsInARow = 0;

                    // Increment by OK or reset to one.
                    if (this.LastLoss.CompareTo(CAchievementsManager.NO_VALUE) == 0 || this.LastLoss.CompareTo(this.LastCompletedGame) == 0)
                        ++this.LostsInARow;
                    else
                        this.LostsInARow = 1;
                }
            }

            // Its all main a part of the class.
            return ads;
        }

        /// <summary>
        ///     Returns difficulty statistics - each difficulty has its own statistics.
        /// </summary>
        public CAppDifficultyStaticstic GetAppDifficultyStaticstic(CGameParameters.enDifficulty Difficulty)
        {
            // Creates the entry on first use and stores it, so later calls return the same object.
            CAppDifficultyStaticstic ads;

            // Returns the relevant object or creates a new one.
            if (!_dict.TryGetValue(Difficulty, out ads))
            {
                ads = new CAppDifficultyStaticstic(Difficulty);

                _dict.Add(Difficulty, ads);
            }

            return ads;
        }

        /// <summary>
        ///     Returns grid size statistics by summing up the all difficulty statistics.
        /// </summary>
        public CAppGridStaticstic GetAppGridStaticstic(int iXSize, int iYSize)
        {
            CAppGridStaticstic ret = new CAppGridStaticstic(iXSize, iYSize);

            foreach (CAppDifficultyStaticstic ads in _dict.Values)
            {
                ret.Combine(ads.GetAppGridStatisctic(iXSize, iYSize));
            }

            return ret;
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        public CAppStaticstic(IFileSystemAgent FileSystemAgent)
        {
            _fsa = FileSystemAgent;

            // Loading here fills _dict with an entry for every difficulty.
            this.Load(KEY_PREFIX, _fsa);
        }

        public void Save()
        {
            // Values are written into the agent before _fsa.Save() persists them.
            this.Save(KEY_PREFIX, _fsa);
            _fsa.Save();
        }

        /// <summary>
        ///     Calculates an efficency factor.
        /// </summary>
        public static double CalcEfficencyFactor(long GamesCompleted, long PerfectGames)
        {
            // Guards against division by zero. For example, 3 of 4 gives 0.75. The result stays
            // within 0 to 1 only while PerfectGames is at most GamesCompleted.
            if (GamesCompleted == 0)
                return 0; // Avoid NaN, results in a number from 0 to 1.

            return (double)PerfectGames / (double)GamesCompleted;
        }

        /// <summary>
        ///     Returns the number of wins in a row.
        /// </summary>
        public int WinsInARow
        {
            get;
            set;
        }

        /// <summary>
        ///     Returns the number of losts in a row.
        /// </summary>
        public int LostsInARow
        {
            get;
            set;
        }


        /// <summary>
        ///     Returns the number of perfect wins in a row.
        /// </summary>
        public int PerfectWinsInARow
        {
            get;
            set;
        }


        /// <summary>
        ///     Returns the best perfect time of all difficulty.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTime
        {
            // Returns null when _dict is empty or no difficulty has an Elapsed below
            // TimeSpan.MaxValue, so callers must handle null. On equal times the first difficulty
            // found wins. The three windowed variants below follow the same rule.
            get
            {
                TimeSpan ts = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo dtRet = null;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.BestPerfectGameTime.Elapsed.CompareTo(ts) < 0)
                    {
                        dtRet = ads.BestPerfectGameTime;
                        ts = dtRet.Elapsed;
                    }
                }

                return dtRet;
            }
        }

        /// <summary>
        ///     Returns the best perfect time of all difficulty.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTimeLastHour
        {
            get
            {
                TimeSpan ts = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo dtRet = null;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.BestPerfectGameTimeLastHour.Elapsed.CompareTo(ts) < 0)
                    {
                        dtRet = ads.BestPerfectGameTimeLastHour;
                        ts = dtRet.Elapsed;
                    }
                }

                return dtRet;
            }
        }


        /// <summary>
        ///     Returns the best perfect time of all difficulty.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTimeLast24Hours
        {
            get
            {
                TimeSpan ts = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo dtRet = null;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.BestPerfectGameTimeLast24Hours.Elapsed.CompareTo(ts) < 0)
                    {
                        dtRet = ads.BestPerfectGameTimeLast24Hours;
                        ts = dtRet.Elapsed;
                    }
                }

                return dtRet;
            }
        }


        /// <summary>
        ///     Returns the best perfect time of all difficulty.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTimelast7Days
        {
            get
            {
                TimeSpan ts = TimeSpan.MaxValue;
                CLatestBestTimes.CInfo dtRet = null;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.BestPerfectGameTimelast7Days.Elapsed.CompareTo(ts) < 0)
                    {
                        dtRet = ads.BestPerfectGameTimelast7Days;
                        ts = dtRet.Elapsed;
                    }
                }

                return dtRet;
            }
        }


        /// <summary>
        ///     Returns the most recent loss of all difficulties.
        /// </summary>
        public DateTime LastLoss
        {
            get
            {
                // NO_VALUE entries are skipped. If nothing newer than MinValue is found, NO_VALUE
                // is returned instead.
                DateTime dt = DateTime.MinValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.LastLoss.CompareTo(dt) > 0)
                        if (ads.LastLoss.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                            dt = ads.LastLoss;
                }

                if (dt == DateTime.MinValue)
                    dt = CAchievementsManager.NO_VALUE;

                return dt;
            }
        }


        /// <summary>
        ///     Returns the most recent win of all difficulties.
        /// </summary>
        public DateTime LastWin
        {
            get
            {
                DateTime dt = DateTime.MinValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.LastWin.CompareTo(dt) > 0)
                        if (ads.LastWin.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                            dt = ads.LastWin;
                }

                if (dt == DateTime.MinValue)
                    dt = CAchievementsManager.NO_VALUE;

                return dt;
            }
        }


        /// <summary>
        ///     Returns the most recent perfect win of all difficulties.
        /// </summary>
        public DateTime LastPerfectWin
        {
            get
            {
                DateTime dt = DateTime.MinValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.LastPerfectWin.CompareTo(dt) > 0)
                        if (ads.LastPerfectWin.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                            dt = ads.LastPerfectWin;
                }

                if (dt == DateTime.MinValue)
                    dt = CAchievementsManager.NO_VALUE;

                return dt;
            }
        }

        /// <summary>
        ///     Returns true if last game was a win.
        /// </summary>
        public Boolean WasLastGameAWin
        {
            get
            {
                // Takes the result from the difficulty with the latest LastCompletedGame. Returns
                // false when no difficulty has a completed game.
                Boolean WasLastGameAWin = false;
                DateTime dt = DateTime.MinValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.LastCompletedGame.CompareTo(dt) > 0)
                    {
                        if (ads.LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            dt = ads.LastCompletedGame;
                            WasLastGameAWin = ads.WasLastGameAWin;
                        }
                    }
                }

                return WasLastGameAWin;
            }
        }

        /// <summary>
        ///     Returns true if last game was a perfect.
        /// </summary>
        public Boolean WasLastGamePerfect
        {
            get
            {
                Boolean WasLastGamePerfect = false;
                DateTime dt = DateTime.MinValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.LastCompletedGame.CompareTo(dt) > 0)
                    {
                        if (ads.LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            dt = ads.LastCompletedGame;
                            WasLastGamePerfect = ads.WasLastGamePerfect;
                        }
                    }
                }

                return WasLastGamePerfect;
            }
        }
        /// <summary>
        ///     True if the first game started has not yet finished.
        /// </summary>
        public bool IsFirstGame
        {
            get
            {
                // Returns true only when no difficulty has a completed game, and never in the
                // development environment.
                foreach (CAppDifficultyStaticstic ads in this._dict.Values)
                    if (!ads.IsFirstGame)
                        return false;

                // In debug compilation this will always be false until game is complete.
                if (!CCommon.IsDevelopmentEnvironment)
                    return true;

                return false;
            }
        }

        /// <summary>
        ///     Returns the time of the first game won.
        /// </summary>
        public DateTime FirstGameWin
        {
            get
            {
                // Starts at MaxValue so the earliest real date wins. NO_VALUE entries are skipped,
                // and a result still at MaxValue is mapped to NO_VALUE.
                DateTime dt = DateTime.MaxValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.FirstGameWin.CompareTo(dt) < 0)
                    {
                        if (ads.FirstGameWin.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            dt = ads.FirstGameWin;
                        }
                    }
                }

                if (dt.CompareTo(DateTime.MaxValue) == 0)
                    return CAchievementsManager.NO_VALUE;

                return dt;
            }
        }

        /// <summary>
        ///     Returns the efficancy factor for the entire game play.
        ///     A number between 0 (no efficency) to 1 (perfect efficency).
        /// </summary>
        public Double TotalGamesEfficancyFactor
        {
            get
            {
                return CalcEfficencyFactor(this.TotalGamesCompleted, this.TotalPerfectGames);
            }
        }

        /// <summary>
        ///     Returns the lowest recent efficancy factor of the played difficulties.
        ///     A number between 0 (no efficency) to 1 (perfect efficency).
        /// </summary>
        public Double RecientGamesEfficancyFactor
        {
            get
            {
                // Returns the lowest factor among difficulties with at least one completed game.
                // Unplayed ones are skipped so they do not pull the result to 0. For example, 0.9
                // and 0.6 give 0.6, and no played difficulty gives 0.
                Double ret = double.MaxValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                    if ((ads.TotalGamesCompleted > 0) && (ads.RecientGamesEfficancyFactor < ret))
                        ret = ads.RecientGamesEfficancyFactor;

                if (ret == double.MaxValue)
                    ret = 0;

                return ret;
            }
        }

        /// <summary>
        ///     Returns total games completed - perfect include, for all difficulties.
        /// </summary>
        public Int64 TotalGamesCompleted
        {
            get
            {
                Int64 c = 0;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                    c += ads.TotalGamesCompleted;

                return c;
            }
        }

        /// <summary>
        ///     Returns total games won - perfect games include, for all difficulties.
        /// </summary>
        public Int64 TotalGamesWon
        {
            get
            {
                Int64 c = 0;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                    c += ads.TotalGamesWon;

                return c;
            }
        }

        /// <summary>
        ///     Returns total games lost - perfect games are not lost, for all difficulties.
        /// </summary>
        public Int64 TotalGamesLost
        {
            get
            {
                return this.TotalGamesCompleted - this.TotalGamesWon;
            }
        }

        /// <summary>
        ///     Returns total games completed as perfect, for all difficulties.
        /// </summary>
        public Int64 TotalPerfectGames
        {
            get
            {
                Int64 c = 0;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                    c += ads.TotalPerfectGames;

                return c;
            }
        }

        /// <summary>
        ///     Returns the time of the first competed game, regardless of perfect or win.
        /// </summary>
        public DateTime FirstCompletedGame
        {
            get
            {
                DateTime dt = DateTime.MaxValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.FirstCompletedGame.CompareTo(dt) < 0)
                    {
                        if (ads.FirstCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            dt = ads.FirstCompletedGame;
                        }
                    }
                }

                if (dt.CompareTo(DateTime.MaxValue) == 0)
                    return CAchievementsManager.NO_VALUE;

                return dt;
            }
        }

        /// <summary>
        ///     Returns the last time of the game completed, regardless of perfect or win.
        /// </summary>
        public DateTime LastCompletedGame
        {
            get
            {
                DateTime dt = DateTime.MinValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.LastCompletedGame.CompareTo(dt) > 0)
                    {
                        if (ads.LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            dt = ads.LastCompletedGame;
                        }
                    }
                }

                if (dt.CompareTo(DateTime.MinValue) == 0)
                    return CAchievementsManager.NO_VALUE;

                return dt;
            }
        }


        /// <summary>
        ///     Returns the time of the first perfect game finished.
        ///     It is regardless of weather it is a win or not.
        /// </summary>
        public DateTime FirstCompletedPerfectGame
        {
            get
            {
                DateTime dt = DateTime.MaxValue;

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                {
                    if (ads.FirstCompletedPerfectGame.CompareTo(dt) < 0)
                    {
                        if (ads.FirstCompletedPerfectGame.CompareTo(CAchievementsManager.NO_VALUE) != 0)
                        {
                            dt = ads.FirstCompletedPerfectGame;
                        }
                    }
                }

                if (dt.CompareTo(DateTime.MaxValue) == 0)
                    return CAchievementsManager.NO_VALUE;

                return dt;
            }
        }

        /// <summary>
        ///     Returns the total time spent playing the games.
        ///     Only includes completed games.
        /// </summary>
        public TimeSpan TotalTimePlayed
        {
            get
            {
                // Sums only the difficulties present in _dict.
                TimeSpan ts = new TimeSpan(0);

                foreach (CAppDifficultyStaticstic ads in _dict.Values)
                    ts = ts.Add(ads.TotalTimePlayed);

                return ts;
            }
        }

        /// <summary>
        ///     Clears all data from statistics.
        /// </summary>
        public void Clear()
        {
            // Only entries already in _dict are cleared. The rate-the-game fields are kept.
            this.WinsInARow = 0;
            this.LostsInARow = 0;
            this.PerfectWinsInARow = 0;

            foreach (CAppDifficultyStaticstic ads in this._dict.Values)
                ads.Clear();
        }

        /// <summary>
        ///     Save to the bundle.
        /// </summary>
        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            Bundle.PutInt(KeyPrefix + KEY_TIMES_ASKED_TO_RATE, this.TimesAskedToRateGame);
            Bundle.PutBool(KeyPrefix + KEY_DONT_ASK_AGAIN, this.DontAskAgain);
            Bundle.PutDateTime(KeyPrefix + KEY_LAST_TIME_ASKED, this.LastTimeAsked);
            Bundle.PutInt(KeyPrefix + KEY_GAMES_WON_IN_A_ROW_COUNT, this.WinsInARow);
            Bundle.PutInt(KeyPrefix + KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT, this.PerfectWinsInARow);
            Bundle.PutInt(KeyPrefix + KEY_GAMES_LOSS_IN_A_ROW_COUNT, this.LostsInARow);

            // A key set is written for every difficulty. Missing ones are saved as fresh defaults
            // without being added to _dict.
            foreach (CGameParameters.enDifficulty Difficulty in Enum.GetValues(typeof(CGameParameters.enDifficulty)))
            {
                CAppDifficultyStaticstic ads;
                if (!this._dict.TryGetValue(Difficulty, out ads))
                    ads = new CAppDifficultyStaticstic(Difficulty);

                ads.Save(KeyPrefix, Bundle);
            }
        }

        /// <summary>
        ///     Load from the bundle.
        /// </summary>
        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            this.TimesAskedToRateGame = Bundle.GetInt(KeyPrefix + KEY_TIMES_ASKED_TO_RATE, 0);
            this.DontAskAgain = Bundle.GetBool(KeyPrefix + KEY_DONT_ASK_AGAIN, false);
            this.LastTimeAsked = Bundle.GetDateTime(KeyPrefix + KEY_LAST_TIME_ASKED, CAchievementsManager.NO_VALUE);
            this.WinsInARow = Bundle.GetInt(KeyPrefix + KEY_GAMES_WON_IN_A_ROW_COUNT, 0);
            this.PerfectWinsInARow = Bundle.GetInt(KeyPrefix + KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT, 0);
            this.LostsInARow = Bundle.GetInt(KeyPrefix + KEY_GAMES_LOSS_IN_A_ROW_COUNT, 0);

            // Rebuilt with one entry per enum value, so after Load every aggregate loop covers all
            // difficulties.
            this._dict.Clear();

            foreach (CGameParameters.enDifficulty Difficulty in Enum.GetValues(typeof(CGameParameters.enDifficulty)))
            {
                CAppDifficultyStaticstic ads = new CAppDifficultyStaticstic(Difficulty);
                ads.Load(KeyPrefix, Bundle);
                this._dict.Add(Difficulty, ads);
            }
        }
    }
}
