/*
 * xUnit tests that finish Easy 3x3 games through CEngine, save them with CSaveStatistics, then
 * read history, app statistics and achievements back through new CFileSystem objects to check
 * wins, streaks, awards and which games the history keeps. Each test instance points HOME at its
 * own new temporary folder with a Documents subfolder, then restores HOME and deletes the folder
 * in Dispose; assertions such as exactly one saved game or exactly 90 wins rely on that fresh
 * start. HOME is process-wide, so the assembly runs tests one at a time. Games are finished only
 * through play, and CSpecials adds batches of wins without playing.
 */
using System;
using System.IO;
using System.Linq;
using TorraNex;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    public class AchievementTests : IDisposable
    {
        readonly string _home = Path.Combine(Path.GetTempPath(), "ach-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// HOME as it was before the test, put back in Dispose; when it was unset this is null, and
        /// SetEnvironmentVariable with null deletes the variable again.
        /// </summary>
        readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");

        public AchievementTests()
        {
            Environment.SetEnvironmentVariable("HOME", _home);
            Directory.CreateDirectory(Path.Combine(_home, "Documents"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            Directory.Delete(_home, true);
        }

        // An Easy 3x3 game played to its end through the engine, then saved as actGame's CSaveStatistics does.
        static CAwardResults play(int iSeed, int iStrikes)
        {
            var eng = new CEngine();
            eng.Generate(new CGameStaticstic(new CGameParameters(iSeed, CGameParameters.enDifficulty.Easy, 3, 3, CGameParameters.enImageCategory.Standard, false, false, false)));
            // Strikes come before any move: with 3 the game is already over and the locking loop
            // is skipped (the later tests treat this as the struck-out loss), while 1 strike still
            // lets the board be won, only with a lower score.
            for (int i = 0; i < iStrikes; i++)
            {
                eng.AddStrike();
            }
            if (eng.GameStaticstic.IsGameStatusPlaying)
            {
                for (int x = 0; x < 3; x++)
                {
                    for (int y = 0; y < 3; y++)
                    {
                        if (!eng.IsStartingImage(new CPos(x, y)))
                        {
                            // LockPosition with true on every cell that is not a starting image
                            // fills the board, and VerifyGame then ends the game, which the
                            // assertion below requires before saving.
                            eng.LockPosition(new CPos(x, y), true);
                        }
                    }
                }
                eng.VerifyGame();
            }
            Assert.False(eng.GameStaticstic.IsGameStatusPlaying);
            // After this call the game is in the history the helpers read, and the returned
            // results hold only what this save newly earned.
            return new CSaveStatistics(null, eng).Process(eng);
        }

        /// <summary>
        /// Builds the achievement list afresh from as.bin, the file the app statistics also use, so
        /// each call sees what the last save wrote.
        /// </summary>
        static string[] titles() => new CAchievementsManager(new CAppStaticstic(new CFileSystem("as.bin", true))).Achievements.Select(a => a.Title).ToArray();

        /// <summary>
        /// Per-game history from gs.bin, read anew on each call.
        /// </summary>
        static CGameStaticstic[] history() => new CHistoryManager(new CFileSystem("gs.bin", true)).GameStatistics.ToArray();

        [Fact]
        public void FirstWonEasy3x3GameIsSavedCountedAndAwarded()
        {
            CAwardResults results = play(4711, 0);

            Assert.Equal(4711, Assert.Single(history()).GameSeed);
            Assert.Equal(1, new CAppStaticstic(new CFileSystem("as.bin", true)).TotalGamesWon);
            string[] lstNew = results.lstNewlyEarnedAchievements.Select(a => a.Title).ToArray();
            Assert.Contains("Won an EASY Game", lstNew);
            // Launching the Game is among all achievements but not among the new ones, so this
            // first win's save does not award it.
            Assert.DoesNotContain("Launching the Game", lstNew);
            // NewPointsEarned must equal the points of the newly earned achievements only.
            Assert.Equal(results.lstNewlyEarnedAchievements.Sum(a => a.Points), results.NewPointsEarned);
            string[] lstAll = titles();
            foreach (string sTitle in new[] { "Launching the Game", "Won an EASY Game", "Completed a 3x3 Game", "Exceptional EASY Game", "Broke 5 Minute EASY 3x3 Speed Barrier" })
            {
                Assert.Contains(sTitle, lstAll);
            }
            // Streak, loss, other-difficulty and other-size awards must be absent after a single
            // Easy 3x3 win.
            foreach (string sTitle in new[] { "Won Ten Games in a Row", "Won Ten EASY Games in a Row", "Lost Ten Games", "Broke 5 Minute MEDIUM 3x3 Speed Barrier", "Broke 5 Minute EASY 4x4 Speed Barrier" })
            {
                Assert.DoesNotContain(sTitle, lstAll);
            }
        }

        [Fact]
        public void ReplayReplacesHistoryOnlyWithAHigherScore()
        {
            // The same seed with one strike, none, then one again: history keeps one entry for the
            // seed, replaced only by a higher score, so the last, lower score leaves iHigh in
            // place.
            play(4711, 1);
            int iLow = Assert.Single(history()).ScoreTotal;

            play(4711, 0);
            int iHigh = Assert.Single(history()).ScoreTotal;
            Assert.True(iHigh > iLow);

            play(4711, 1);
            Assert.Equal(iHigh, Assert.Single(history()).ScoreTotal);
        }

        [Fact]
        public void StreakAchievementStaysAfterALoss()
        {
            // The second consecutive win earns the two-in-a-row award; the struck-out third game
            // resets WinsInARow to 0 while the award stays listed.
            play(1, 0);
            Assert.Contains("Won Two Games in a Row", play(2, 0).lstNewlyEarnedAchievements.Select(a => a.Title));

            play(3, 3);

            Assert.Equal(0, new CAppStaticstic(new CFileSystem("as.bin", true)).WinsInARow);
            Assert.Contains("Won Two Games in a Row", titles());
        }

        [Fact]
        public void HundredWinsTrophyWaitsForTheHundredthWin()
        {
            // Three activations yielding 90 wins means 30 per activation; the fourth brings 120,
            // passing 100, and only then does the trophy appear.
            for (int i = 0; i < 3; i++)
                CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomEasyWins);   // code 4242421: ten Easy wins per board size
            Assert.Equal(90, new CAppStaticstic(new CFileSystem("as.bin", true)).TotalGamesWon);
            Assert.DoesNotContain("Won 100 Games", titles());

            CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomEasyWins);
            Assert.Contains("Won 100 Games", titles());
        }

        [Fact]
        public void FullHistoryKeepsItsBestGamesOverAWorseNewOne()
        {
            // Five activations give 50 Easy 3x3 history entries; the struck-out game scoring 0
            // must then leave exactly those 50 seeds, displacing none.
            for (int i = 0; i < 5; i++)
                CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomEasyWins);   // 50 Easy 3x3 wins, each scoring
            int[] lstSeeds = history().Where(g => g.GameParameters.XSize == 3).Select(g => g.GameSeed).OrderBy(i => i).ToArray();
            Assert.Equal(50, lstSeeds.Length);

            play(4711, 3);                                                              // struck out: scores 0

            Assert.Equal(lstSeeds, history().Where(g => g.GameParameters.XSize == 3).Select(g => g.GameSeed).OrderBy(i => i));
        }
    }
}
