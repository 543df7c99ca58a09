/*
 * Records statistics for one board size: counts, first and last dates, total time, streaks, a
 * rolling list of recent results and best perfect-game times held in a CLatestBestTimes.
 * UpdateStaticstics records each finished game. Only non-cheat games change wins, perfect games
 * and streaks, while every game updates completion dates, totals, time played and the recent list.
 * Unset dates hold CAchievementsManager.NO_VALUE, set by Clear. Save and Load persist every value
 * under a prefix extended with the grid's "X.Y" key, and Combine merges another grid's values into
 * this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;

namespace TorraNex
{
    public class CAppGridStaticstic : IBundleClient, IAppStatistics
    {
        /// <summary>
        /// Cap on the recent-results list; once it holds 10 entries the oldest is dropped before a
        /// new one is added.
        /// </summary>
        private const int MAX_NUMBER_OF_LAST_GAMES_TO_TRACK = 10;

        /// <summary>
        /// All keys are appended to createPrefix's output, which already contains the caller's
        /// prefix and this grid's size.
        /// </summary>
        private const string KEY_PREFIX = "GSt.";
        private const string KEY_GAMES_COMPLETED = KEY_PREFIX + "GC.";
        private const string KEY_PERFECT_GAMES = KEY_PREFIX + "PG.";
        private const string KEY_GAMES_WON = KEY_PREFIX + "GW.";
        private const string KEY_FIRST_COMPLETED_GAME = KEY_PREFIX + "FCG.";
        private const string KEY_FIRST_WIN_GAME = KEY_PREFIX + "FWG.";
        private const string KEY_LAST_COMPLETED_GAME = KEY_PREFIX + "LCG.";
        private const string KEY_FIRST_COMPLETED_PERFECT_GAME = KEY_PREFIX + "FCPG.";
        private const string KEY_TOTAL_TIME_PLAYED = KEY_PREFIX + "TTP.";

        private const string KEY_GAMES_WON_IN_A_ROW_COUNT = KEY_PREFIX + "GWIRC.";
        private const string KEY_GAMES_LOSS_IN_A_ROW_COUNT = KEY_PREFIX + "GLIRC.";
        private const string KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT = KEY_PREFIX + "PGWIRC.";

        private const string KEY_LAST_GAME_LOST = KEY_PREFIX + "LGL.";
        private const string KEY_LAST_GAME_WON = KEY_PREFIX + "LGW.";
        private const string KEY_LAST_GAME_PERFECT_WIN = KEY_PREFIX + "LGPW.";

        private const string KEY_GAME_HISTORY_COUNT = KEY_PREFIX + "GHC.";
        /// <summary>
        /// Indexed key for one recent result. Load reads indexes 0 to count-1, so Save writes them
        /// in list order.
        /// </summary>
        private const string KEY_RECIENT_GAME_HISTORY_TEMPLATE = KEY_PREFIX + "GH.{0}.";

        private int _iXSize;
        private int _iYSize;

        /// <summary>
        /// The dictionary key the difficulty uses for this grid, and part of every persisted key,
        /// so the size fields must not change after the grid is stored.
        /// </summary>
        public string Key
        {
            get { return ToKey(_iXSize, _iYSize); }
        }

        /// <summary>
        /// Format "X.Y", e.g. 9 by 9 gives "9.9". The string constructor splits on '.' to reverse
        /// it.
        /// </summary>
        public static string ToKey(int iXSize, int iYSize)
        {
            return string.Format("{0}.{1}", iXSize, iYSize);
        }


        /// <summary>
        /// Win flags of the most recent completed games, oldest first, capped at
        /// MAX_NUMBER_OF_LAST_GAMES_TO_TRACK. Cheat games are included.
        /// </summary>
        private List<bool> _lstRecientCompletedGames = new List<bool>();
        /// <summary>
        /// Holds the all-time best perfect time and the windowed bests exposed by the
        /// BestPerfectGameTime properties.
        /// </summary>
        private CLatestBestTimes _lbt = new CLatestBestTimes();

        public CAppGridStaticstic(int XSize, int YSize)
        {
            _iXSize = XSize;
            _iYSize = YSize;
            initialize();
        }

        /// <summary>
        /// Inverse of ToKey: "9.9" gives a 9 by 9 grid. Int32.Parse throws FormatException on
        /// non-numeric parts, and a key without a dot fails on arr[1].
        /// </summary>
        public CAppGridStaticstic(string Key)
        {
            string[] arr = Key.Split('.');
            _iXSize = Int32.Parse(arr[0]);
            _iYSize = Int32.Parse(arr[1]);
            initialize();
        }

        /// <summary>
        /// Sets the size first, because Load builds its prefix from Key. It skips initialize, so
        /// every value comes from the bundle or Load's defaults.
        /// </summary>
        public CAppGridStaticstic(string KeyPrefix, IBundleAgent Bundle, int XSize, int YSize)
        {
            _iXSize = XSize;
            _iYSize = YSize;
            Load(KeyPrefix, Bundle);
        }

        /// <summary>
        /// Merges another grid: the "first" dates take the earlier value and the "last" dates the
        /// later, with NO_VALUE here always replaced. Counts and time are summed, and each streak
        /// takes the larger of the two. The recent-results list and the best times are left
        /// unchanged.
        /// </summary>
        public void Combine(CAppGridStaticstic grid)
        {
            if (FirstGameWin.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                FirstGameWin.CompareTo(grid.FirstGameWin) > 0)
            {
                FirstGameWin = grid.FirstGameWin;
            }

            if (FirstCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                FirstCompletedGame.CompareTo(grid.FirstCompletedGame) > 0)
            {
                FirstCompletedGame = grid.FirstCompletedGame;
            }

            if (FirstCompletedPerfectGame.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                FirstCompletedPerfectGame.CompareTo(grid.FirstCompletedPerfectGame) > 0)
            {
                FirstCompletedPerfectGame = grid.FirstCompletedPerfectGame;
            }

            if (LastCompletedGame.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                LastCompletedGame.CompareTo(grid.LastCompletedGame) < 0)
            {
                LastCompletedGame = grid.LastCompletedGame;
            }

            if (LastPerfectWin.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                LastPerfectWin.CompareTo(grid.LastPerfectWin) < 0)
            {
                LastPerfectWin = grid.LastPerfectWin;
            }

            if (LastWin.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                LastWin.CompareTo(grid.LastWin) < 0)
            {
                LastWin = grid.LastWin;
            }

            if (LastLoss.CompareTo(CAchievementsManager.NO_VALUE) == 0
                ||
                LastLoss.CompareTo(grid.LastLoss) < 0)
            {
                LastLoss = grid.LastLoss;
            }

            TotalTimePlayed = TotalTimePlayed.Add(grid.TotalTimePlayed);
            TotalGamesCompleted += grid.TotalGamesCompleted; ;
            TotalPerfectGames += grid.TotalPerfectGames; ;
            TotalGamesWon += grid.TotalGamesWon;
            if (WinsInARow < grid.WinsInARow)
            {
                WinsInARow = grid.WinsInARow;
            }

            if (LostsInARow < grid.LostsInARow)
            {
                LostsInARow = grid.LostsInARow;
            }

            if (PerfectWinsInARow < grid.PerfectWinsInARow)
            {
                PerfectWinsInARow = grid.PerfectWinsInARow;
            }
        }

        /// <summary>
        /// Puts every value into its empty state; each constructor that does not Load calls it.
        /// </summary>
        private void initialize()
        {
            Clear();
        }

        /// <summary>
        /// Dates are compared against LastCompletedGame before it is updated further down, so each
        /// streak checks whether the previous completed game had the same outcome. Example:
        /// previous win at T1 means LastWin equals LastCompletedGame, so the streak grows. If a
        /// loss or a cheat game ended after T1, the two differ and the streak restarts at 1.
        /// </summary>
        public void UpdateStaticstics(CGameStaticstic GameStaticstic)
        {
            if (!GameStaticstic.GameParameters.IsCheat)
            {
                if (GameStaticstic.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
                {
                    // Checked before the increment, so only the first perfect game sets this date.
                    if (TotalPerfectGames == 0)
                    {
                        FirstCompletedPerfectGame = GameStaticstic.GameEnded;
                    }
                    TotalPerfectGames += 1;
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

                    // After Clear the best time is TimeSpan.MaxValue, so the first perfect game
                    // always replaces it; later ones must be strictly faster.
                    if (GameStaticstic.AccumitiveTimePlayed.CompareTo(BestPerfectGameTime.Elapsed) < 0)
                    {
                        BestPerfectGameTime = new CLatestBestTimes.CInfo(GameStaticstic.GameEnded, GameStaticstic.AccumitiveTimePlayed);
                    }

                    // Every perfect game is offered as a candidate, so the windowed bests can
                    // change even when the all-time best does not.
                    _lbt.ApplyCanidate(new CLatestBestTimes.CInfo(GameStaticstic.GameEnded, GameStaticstic.AccumitiveTimePlayed));

                    // Set after the streak check above, which needs the previous value.
                    LastPerfectWin = GameStaticstic.GameEnded;
                }
                else
                {
                    PerfectWinsInARow = 0;
                }

                if (GameStaticstic.IsWin)
                {
                    // A non-cheat win also breaks the loss streak before the win streak is
                    // evaluated.
                    TotalGamesWon++;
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

                    // Set after the streak check, which compares the previous win date.
                    // FirstGameWin is taken only while it is still NO_VALUE.
                    LastWin = GameStaticstic.GameEnded;
                    if (FirstGameWin.CompareTo(CAchievementsManager.NO_VALUE) == 0)
                    {
                        FirstGameWin = GameStaticstic.GameEnded;
                    }
                }
                else
                {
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

            // Read before TotalGamesCompleted is incremented below, so it is true only for the
            // first completed game, cheat or not.
            if (IsFirstGame)
            {
                FirstCompletedGame = GameStaticstic.GameEnded;
            }

            // Outside the cheat check, so cheat losses also move LastLoss.
            if (GameStaticstic.IsLost)
            {
                LastLoss = GameStaticstic.GameEnded;
            }
            // Updated only after all the streak comparisons above have read the previous value.
            LastCompletedGame = GameStaticstic.GameEnded;

            TotalTimePlayed = TotalTimePlayed.Add(GameStaticstic.AccumitiveTimePlayed);
            TotalGamesCompleted += 1;
            // Keeps the list at 10 entries: with 10 stored, index 0, the oldest, is removed before
            // the new flag is appended.
            if (_lstRecientCompletedGames.Count >= MAX_NUMBER_OF_LAST_GAMES_TO_TRACK)
            {
                _lstRecientCompletedGames.RemoveAt(0);
            }
            _lstRecientCompletedGames.Add(GameStaticstic.IsWin);
        }

        public long TotalGamesCompleted { get; set; }
        public long TotalPerfectGames { get; set; }
        public long TotalGamesWon { get; set; }
        public DateTime FirstGameWin { get; set; }
        public DateTime FirstCompletedGame { get; set; }
        public DateTime LastCompletedGame { get; set; }
        public DateTime FirstCompletedPerfectGame { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }

        public DateTime LastLoss { get; set; }
        public DateTime LastWin { get; set; }
        public DateTime LastPerfectWin { get; set; }

        public int WinsInARow { get; set; }
        public int LostsInARow { get; set; }
        public int PerfectWinsInARow { get; set; }

        /// <summary>
        /// The setter replaces the all-time best held by _lbt; Clear uses it to store a MaxValue
        /// sentinel.
        /// </summary>
        public CLatestBestTimes.CInfo BestPerfectGameTime
        {
            get { return _lbt.Best; }
			set { _lbt.Best = value; }
        }

        public CLatestBestTimes.CInfo BestPerfectGameTimeLastHour
        {
            get { return _lbt.LastHour; }
        }

        public CLatestBestTimes.CInfo BestPerfectGameTimeLast24Hours
        {
            get { return _lbt.Last24Hours; }
        }

        public CLatestBestTimes.CInfo BestPerfectGameTimelast7Days
        {
            get { return _lbt.Last7Days; }
        }

        // helper properties
        public long TotalGamesLost
        {
            // Cheat games raise TotalGamesCompleted but never TotalGamesWon, so they are counted
            // here as lost.
            get { return TotalGamesCompleted - TotalGamesWon; }
        }

        /// <summary>
        /// Counts wins in the recent list and passes the list length and that count to
        /// CalcEfficencyFactor. Example: 7 wins in 10 entries gives CalcEfficencyFactor(10, 7).
        /// </summary>
        public double RecientGamesEfficancyFactor
        {
            get
            {
                int wins = 0;

                foreach (bool IsWin in _lstRecientCompletedGames)
                {
                    if (IsWin)
                    {
                        wins++;
                    }
                }

                return CAppStaticstic.CalcEfficencyFactor(_lstRecientCompletedGames.Count, wins);
            }
        }

        /// <summary>
        /// Passes perfect games, not wins, as the second argument.
        /// </summary>
        public double TotalGamesEfficancyFactor
        {
            get
            {
                return CAppStaticstic.CalcEfficencyFactor(TotalGamesCompleted, TotalPerfectGames);
            }
        }

        public bool IsFirstGame
        {
            // Based only on the completed count, so it is true until any game, cheat or not, is
            // recorded, and again after Clear.
            get { return TotalGamesCompleted == 0; }
        }

        public bool WasLastGameAWin
        {
            // Equal dates mean the latest completed game was also the latest win. With no games
            // both hold NO_VALUE, so this returns true.
            get { return LastCompletedGame.CompareTo(LastWin) == 0; }
        }

        public bool WasLastGamePerfect
        {
            // Same date equality against LastPerfectWin; also true with no games, since both are
            // NO_VALUE.
            get { return LastCompletedGame.CompareTo(LastPerfectWin) == 0; }
        }

        /// <summary>
        /// Leaves the recent-results list and the windowed bests in _lbt as they are. Only the
        /// all-time best is reset, to (DateTime.MinValue, TimeSpan.MaxValue), so any real time
        /// beats it.
        /// </summary>
        public void Clear()
        {
            TotalGamesCompleted = 0;
            TotalPerfectGames = 0;
            TotalGamesWon = 0;
            TotalTimePlayed = new TimeSpan(0);
            WinsInARow = 0;
            LostsInARow = 0;
            PerfectWinsInARow = 0;

            FirstGameWin = CAchievementsManager.NO_VALUE;
            FirstCompletedGame = CAchievementsManager.NO_VALUE;
            FirstCompletedPerfectGame = CAchievementsManager.NO_VALUE;
            BestPerfectGameTime = new CLatestBestTimes.CInfo(DateTime.MinValue, TimeSpan.MaxValue); ;
            LastCompletedGame = CAchievementsManager.NO_VALUE;

            LastPerfectWin = CAchievementsManager.NO_VALUE;
            LastWin = CAchievementsManager.NO_VALUE;
            LastLoss = CAchievementsManager.NO_VALUE;
        }

        /// <summary>
        /// Appends this grid's key, e.g. "P1." becomes "P1.9.9.", so grids of different sizes under
        /// one difficulty do not share keys.
        /// </summary>
        private string createPrefix(string KeyPrefix)
        {
            return string.Format("{0}{1}.", KeyPrefix, Key);
        }

        /// <summary>
        /// Played time is stored as ticks and restored with new TimeSpan(ticks). The recent list is
        /// written as a count followed by indexed flags, and _lbt saves under the same prefix.
        /// </summary>
        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            string prefix = createPrefix(KeyPrefix);

            Bundle.PutLong(prefix + KEY_GAMES_COMPLETED, TotalGamesCompleted);
            Bundle.PutLong(prefix + KEY_PERFECT_GAMES, TotalPerfectGames);
            Bundle.PutLong(prefix + KEY_GAMES_WON, TotalGamesWon);
            Bundle.PutDateTime(prefix + KEY_FIRST_COMPLETED_GAME, FirstCompletedGame);
            Bundle.PutDateTime(prefix + KEY_FIRST_WIN_GAME, FirstGameWin);
            Bundle.PutDateTime(prefix + KEY_LAST_COMPLETED_GAME, LastCompletedGame);
            Bundle.PutDateTime(prefix + KEY_FIRST_COMPLETED_PERFECT_GAME, FirstCompletedPerfectGame);
            Bundle.PutLong(prefix + KEY_TOTAL_TIME_PLAYED, TotalTimePlayed.Ticks);

            Bundle.PutInt(prefix + KEY_GAMES_WON_IN_A_ROW_COUNT, WinsInARow);
            Bundle.PutInt(prefix + KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT, PerfectWinsInARow);
            Bundle.PutInt(prefix + KEY_GAMES_LOSS_IN_A_ROW_COUNT, LostsInARow);

            Bundle.PutDateTime(prefix + KEY_LAST_GAME_LOST, LastLoss);
            Bundle.PutDateTime(prefix + KEY_LAST_GAME_WON, LastWin);
            Bundle.PutDateTime(prefix + KEY_LAST_GAME_PERFECT_WIN, LastPerfectWin);

            Bundle.PutInt(prefix + KEY_GAME_HISTORY_COUNT, _lstRecientCompletedGames.Count);
            for (int i = 0; i < _lstRecientCompletedGames.Count; i++)
            {
                string key = prefix + string.Format(KEY_RECIENT_GAME_HISTORY_TEMPLATE, i);
                Bundle.PutBool(key, _lstRecientCompletedGames[i]);
            }

            _lbt.Save(prefix, Bundle);
        }

        /// <summary>
        /// Mirror of Save. Missing counts default to 0 and missing dates to NO_VALUE, so a grid
        /// absent from the bundle loads as an empty one.
        /// </summary>
        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            string prefix = createPrefix(KeyPrefix);

            TotalGamesCompleted = Bundle.GetLong(prefix + KEY_GAMES_COMPLETED, 0);
            TotalPerfectGames = Bundle.GetLong(prefix + KEY_PERFECT_GAMES, 0);
            TotalGamesWon = Bundle.GetLong(prefix + KEY_GAMES_WON, 0);
            FirstCompletedGame = Bundle.GetDateTime(prefix + KEY_FIRST_COMPLETED_GAME, CAchievementsManager.NO_VALUE);
            FirstGameWin = Bundle.GetDateTime(prefix + KEY_FIRST_WIN_GAME, CAchievementsManager.NO_VALUE);
            LastCompletedGame = Bundle.GetDateTime(prefix + KEY_LAST_COMPLETED_GAME, CAchievementsManager.NO_VALUE);
            FirstCompletedPerfectGame = Bundle.GetDateTime(prefix + KEY_FIRST_COMPLETED_PERFECT_GAME, CAchievementsManager.NO_VALUE);
            TotalTimePlayed = new TimeSpan(Bundle.GetLong(prefix + KEY_TOTAL_TIME_PLAYED, 0));

            WinsInARow = Bundle.GetInt(prefix + KEY_GAMES_WON_IN_A_ROW_COUNT, 0);
            PerfectWinsInARow = Bundle.GetInt(prefix + KEY_PERFECT_GAMES_WON_IN_A_ROW_COUNT, 0);
            LostsInARow = Bundle.GetInt(prefix + KEY_GAMES_LOSS_IN_A_ROW_COUNT, 0);

            LastLoss = Bundle.GetDateTime(prefix + KEY_LAST_GAME_LOST, CAchievementsManager.NO_VALUE);
            LastWin = Bundle.GetDateTime(prefix + KEY_LAST_GAME_WON, CAchievementsManager.NO_VALUE);
            LastPerfectWin = Bundle.GetDateTime(prefix + KEY_LAST_GAME_PERFECT_WIN, CAchievementsManager.NO_VALUE);

            int count = Bundle.GetInt(prefix + KEY_GAME_HISTORY_COUNT, 0);
            // Cleared before refilling, so calling Load on a used grid replaces its history
            // instead of appending to it.
            _lstRecientCompletedGames.Clear();
            for (int i = 0; i < count; i++)
            {
                string key = prefix + string.Format(KEY_RECIENT_GAME_HISTORY_TEMPLATE, i);
                _lstRecientCompletedGames.Add(Bundle.GetBool(key));
            }

            _lbt.Load(prefix, Bundle);
        }
    }
}
