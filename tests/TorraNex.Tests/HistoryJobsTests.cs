/*
 * Drives the history, replay, achievements, images and game-number-pad screens with Device clicks,
 * then checks the views against the files the app writes: gs.bin for game statistics, as.bin for
 * app statistics. Each test begins with menu, which starts at the menu on a new home and saves the
 * game-number setting so that New Game opens the number pad. special then types nine digits and a
 * code to seed test data before the history screens are read. Dispose quits the device and deletes
 * the home that menu kept in _home.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;
using Android.Views;
using Android.Widget;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    // History, replay, achievements, image gallery and the game-number pad, reached from actMain as the user does.
    public class HistoryJobsTests : IDisposable
    {
        /// <summary>
        /// Set by menu and removed with all its files in Dispose.
        /// </summary>
        string _home;

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so this runs once
        /// per test.
        /// </summary>
        public void Dispose()
        {
            Device.Quit();
            Directory.Delete(_home, true);
        }

        // the menu, with the game-number setting on in cf.bin as CConfiguration saves it (its settings toggle is disabled)
        void menu()
        {
            _home = TestDevice.StartAtMenu();
            CFileSystem fs = new CFileSystem("cf.bin", true);
            CConfiguration cfg = new CConfiguration(fs);
            cfg.IsGameNumber = true;
            // cfg.Save puts the settings into the CFileSystem, and fs.Save then writes cf.bin; the
            // tests rely on this saved setting when New Game opens the pad.
            cfg.Save(fs);
            fs.Save();
        }

        /// <summary>
        /// Clicks the button named btn plus each character in turn, so "42" clicks btn4 and then
        /// btn2; fails the test as soon as one click is refused.
        /// </summary>
        static void type(string Digits)
        {
            foreach (char c in Digits)
                Assert.True(Device.Click("btn" + c));
        }

        /// <summary>
        /// Casts to TextView, so the id must name a text view or the cast throws.
        /// </summary>
        static string text(string IdName) => ((TextView)Device.Find(IdName)).Text;

        /// <summary>
        /// Collects every descendant of type T under the named view into an array that can be
        /// counted and indexed.
        /// </summary>
        static T[] all<T>(string IdName) where T : View => CHelper.GetAllChildren<T>(Device.Find(IdName)).ToArray();

        // New Game opens the number pad; a special code is typed after nine digits and closes the pad
        static void special(string Code)
        {
            Assert.True(Device.Click("btnNewGame"));
            // Nine ones fill the pad, so the characters after them are taken as a code rather than
            // as digits.
            type("111111111" + Code);
            // The pad has closed on its own, no game was started and the menu is still on top.
            Assert.Null(Device.Dialog);
            Assert.IsType<actMenu>(Device.Top);
        }

        /// <summary>
        /// Reads gs.bin anew on each call, so it shows what the app has saved up to that moment.
        /// </summary>
        static CHistoryManager history() => new CHistoryManager(new CFileSystem("gs.bin", true));

        /// <summary>
        /// Counts only fully opaque images (alpha 255); the tests compare this count with RankOf5
        /// and with NoOfStrikes.
        /// </summary>
        static int opaque(View Parent) => CHelper.GetAllChildren<ImageView>(Parent).Count(v => v.ImageAlpha == 255);

        [Fact]
        public void HistoryShowsTotalsAndOneRowPerFinishedGameOfTheCheckedDifficulty()
        {
            menu();
            Assert.True(Device.Click("btnGameHistory"));
            // Before any game exists, the history shows its empty message.
            Assert.StartsWith("Nothing at all to report", text("txtMessageText"));
            Device.Back();

            special("4242421");                                          // ten Easy test wins per board size
            Assert.True(Device.Click("btnGameHistory"));
            Assert.True(((ToggleButton)Device.Find("btnEasy")).Checked);
            // Thirty Easy wins come from ten wins on each of the three board sizes.
            Assert.Equal("30", text("tvAllTimesScore"));
            Assert.Equal("30", text("tvAllTimesGamesWon"));
            VGameStatistic[] rows = all<VGameStatistic>("vHistoryCategory");
            Assert.Equal(30, rows.Length);

            // a row: game number, rating, score, date, strikes, time
            TextView[] texts = CHelper.GetAllChildren<TextView>(rows[0]).ToArray();
            // Finds the saved statistic for the first row by its formatted game number; Single
            // fails if none or several match.
            CGameStaticstic gs = history().GameStatistics.Single(g => CGameNumber.FormatGameNumber(g.GameNumber, false) == texts[0].Text);
            Assert.Equal(gs.ScoreTotal.ToString(), rows[0].FindViewById<TextView>(Resource.Id.tv).Text);
            Assert.Equal(gs.GameEnded.ToShortDateString(), rows[0].FindViewById<TextView>(Resource.Id.tv2).Text);
            Assert.Equal(CCommon.FormatTimeSpanHHMMSS(gs.AccumitiveTimePlayed), texts.Last().Text);
            // The rating view has as many opaque images as the game's rank out of five.
            Assert.Equal(gs.RankOf5, opaque(CHelper.GetAllChildren<VRating>(rows[0]).Single()));
            ViewGroup strikes = (ViewGroup)((ViewGroup)texts.Last().Parent.GetChildAt(0)).GetChildAt(0);   // above the time
            // There is one strike image for each allowed strike, and the opaque ones are the
            // strikes used.
            Assert.Equal(gs.GameParameters.MaxNumberOfStrikes, strikes.ChildCount);
            Assert.Equal(gs.NoOfStrikes, opaque(strikes));

            Device.Find("btnMedium").PerformClick();                   // the tap, before the UI queue runs
            // Right after the tap, the list is hidden and the loading message shows; the list is
            // filled only when the queue runs.
            Assert.Equal("Loading...", text("txtMessageText"));
            Assert.Equal(ViewStates.Gone, Device.Find("vHistoryCategory").Visibility);
            Device.RunUntilIdle();
            // There are no Medium games, so the list comes back empty.
            Assert.StartsWith("Nothing at all to report", text("txtMessageText"));
            Assert.Empty(all<VGameStatistic>("vHistoryCategory"));

            // Device.Click lets the queue run, unlike PerformClick, so the Easy rows are back as
            // soon as it returns.
            Assert.True(Device.Click("btnEasy"));
            Assert.Equal(30, all<VGameStatistic>("vHistoryCategory").Length);
            Device.Back();
            Assert.IsType<actMenu>(Device.Top);
        }

        [Fact]
        public void ReplayStartsTheSamePuzzleAndAHigherScoreReplacesTheRow()
        {
            menu();
            special("4242421");
            Assert.True(Device.Click("btnGameHistory"));
            // Takes the highest-scoring saved game, so the replayed row must beat the best score.
            CGameStaticstic old = history().GameStatistics.OrderByDescending(g => g.ScoreTotal).First();
            VGameStatistic row = all<VGameStatistic>("vHistoryCategory").First(r => CHelper.GetAllChildren<TextView>(r)[0].Text == CGameNumber.FormatGameNumber(old.GameNumber, false));

            // The row's single image button starts the replay.
            Assert.True(Device.Click(CHelper.GetAllChildren<ImageButton>(row).Single()));
            Assert.IsType<actGame>(Device.Top);
            // The new game screen gets the old seed, which gives the same puzzle.
            Assert.Equal(old.GameParameters.GameSeed, CNavigation.ActivityToGameParameters(Device.Top).GameSeed);
            TestDevice.WaitForBoard();
            CEngine eng = TestDevice.Engine;
            Assert.True(eng.IsGameAReplay);
            // The rules panel quotes the previous time and score of this puzzle.
            Assert.Contains(all<TextView>("vRules"), t => t.Text == $"Last Played in {old.AccumitiveTimePlayed.ToShortText()} with {old.ScoreTotal} Points");

            // a perfect game: each open cell gets its image locked
            foreach (VCanidateButton cell in all<VCanidateButton>("cVPuzzle_llChildren").Where(c => !eng.IsStartingImage(c.Pos)))
            {
                // Cells that are already locked need no move.
                if (eng.IsLocked(cell.Pos))
                    continue;
                // Selects the cell, then long-clicks the prune image whose Tag equals the engine's
                // play image for that cell, which locks it; each 300 ms pause lets queued UI work
                // run.
                Assert.True(Device.Click(cell));
                Device.RunFor(300);
                Assert.True(Device.LongClick(all<ImageView>("cVPuzzle_vPrune").First(v => (int)v.Tag == eng.GetPlayImage(cell.Pos, true))));
                Device.RunFor(300);
            }
            // Waits for either of the end-of-game controls.
            TestDevice.WaitFor(() => TestDevice.Shown("btnContine") || TestDevice.Shown("llEndGameNav"));

            // Exactly one entry has the replayed seed and its score is higher, so the replay
            // replaced the old row; the total stays at 30.
            CGameStaticstic[] same = history().GameStatistics.Where(g => g.GameParameters.GameSeed == old.GameParameters.GameSeed).ToArray();
            Assert.Single(same);
            Assert.True(same[0].ScoreTotal > old.ScoreTotal);
            Assert.Equal(30, history().GameStatistics.Count);
        }

        [Fact]
        public void AchievementsTabShowsAppStatisticsAndEachEarnedTrophyWithTheTotal()
        {
            menu();
            special("4242421");
            Assert.True(Device.Click("btnGameHistory"));
            Assert.True(Device.Click("btnAchievements"));

            // The achievements tab hides the history list.
            Assert.Equal(ViewStates.Gone, Device.Find("vHistoryCategory").Visibility);
            Assert.Equal("30", text("tvGamesCompleted2"));
            Assert.Equal("30", text("tvGamesWon2"));
            Assert.Equal("0", text("tvGamesLost2"));
            // The expected achievements come from the app statistics in as.bin. They are sorted by
            // points, highest first, to match the order on screen.
            CAchievement[] earned = new CAchievementsManager(new CAppStaticstic(new CFileSystem("as.bin", true)), false).Achievements.OrderByDescending(a => a.Points).ToArray();
            // The first title is the total line, followed by one title for each earned
            // achievement.
            string[] titles = all<TextView>("vAchievements").Where(t => Device.IdName(t) == "tvTitle").Select(t => t.Text).ToArray();
            Assert.Equal(new[] { "Total Number of Achievements is " + earned.Length }.Concat(earned.Select(a => a.Title)), titles);
            // The first points text holds the sum of the points of all earned achievements.
            Assert.Equal(earned.Sum(a => a.Points).ToString(), all<TextView>("vAchievements").First(t => Device.IdName(t) == "tvPoints").Text);
        }

        [Fact]
        public void Code2221TurnsOnTheImagesTabThatListsEveryImageCategory()
        {
            menu();
            Assert.True(Device.Click("btnGameHistory"));
            // Without the code, the Images tab stays hidden.
            Assert.False(TestDevice.Shown("btnImages"));
            Device.Back();

            special("2221");
            Assert.True(Device.Click("btnGameHistory"));
            Assert.True(Device.Click("btnImages"));
            string[] names = all<TextView>("vImages").Where(t => Device.IdName(t) == "txtCategoryName").Select(t => t.Text).ToArray();
            // The category names appear in enum order, each repeated in a run.
            Assert.Equal(Enum.GetNames(typeof(CGameParameters.enImageCategory)), names.Distinct());
            // There is one category-name text for each image, so the count equals the number of
            // images in all categories added together.
            Assert.Equal(Enum.GetValues<CGameParameters.enImageCategory>().Sum(c => CImageCategories.GetCategory(c, true).Length), names.Length);
        }

        [Fact]
        public void NumberPadDigitsBackspaceAndGoStartTheGameThatNumberDescribes()
        {
            menu();
            Assert.True(Device.Click("btnNewGame"));
            type("231234567");
            // The pad groups the digits in threes with dashes.
            Assert.Equal("231-234-567", text("tvGameNumber"));
            // Backspace removes the final 7, and typing 8 puts 8 in its place.
            Assert.True(Device.Click("btnBackspace"));
            type("8");
            Assert.Equal("231-234-568", text("tvGameNumber"));

            Assert.True(Device.Click("btnSave"));
            Assert.IsType<actGame>(Device.Top);
            CGameParameters gp = CNavigation.ActivityToGameParameters(Device.Top);
            // For 231-234-568, the seed is the last seven digits, 1234568; the full number also
            // sets Ludicrous difficulty, Jugs images and a 4x4 board.
            Assert.Equal(1234568, gp.GameSeed);
            Assert.Equal((CGameParameters.enDifficulty.Ludicrous, CGameParameters.enImageCategory.Jugs, 4, 4), (gp.Difficulty, gp.ImageCategory, gp.XSize, gp.YSize));
        }

        [Fact]
        public void DiceRollsANumberAndGoWithNoNumberRollsOne()
        {
            menu();
            Assert.True(Device.Click("btnNewGame"));
            Assert.True(Device.Find("btnRandom").PerformClick());                  // read before the short roll can end
            Assert.Equal("Rolling Dice...", text("tvGameNumber"));
            // Go stays disabled until the roll ends, which is given up to 5 s.
            Assert.False(Device.Find("btnSave").Enabled);
            TestDevice.WaitFor(() => Device.Find("btnSave").Enabled, 5000);
            // A rolled number fills all nine places.
            Assert.Matches(@"^\d{3}-\d{3}-\d{3}$", text("tvGameNumber"));

            // Nine backspaces remove all nine digits.
            for (int i = 0; i < 9; i++)
                Assert.True(Device.Click("btnBackspace"));
            Assert.Equal("", text("tvGameNumber"));

            // back while Go's dice still roll closes the pad and starts no game
            Assert.True(Device.Find("btnSave").PerformClick());
            // With no number entered, Go rolls the dice too.
            Assert.Equal("Rolling Dice...", text("tvGameNumber"));
            Device.Back();
            // Waits half a second so that a roll still running would have had time to start a
            // game.
            Device.RunFor(500);
            Assert.Null(Device.Dialog);
            Assert.IsType<actMenu>(Device.Top);

            Assert.True(Device.Click("btnNewGame"));
            // Go on an empty pad rolls a number and then starts the game.
            Assert.True(Device.Click("btnSave"));
            TestDevice.WaitFor(() => Device.Top is actGame, 5000);
            // The game number has nine digits and no leading zero.
            Assert.InRange(CNavigation.ActivityToGameParameters(Device.Top).GameNumber, 100000000, 999999999);
        }

        [Fact]
        public void CodeAfterNineDigitsAddsTestWinsForEveryDifficulty()
        {
            menu();
            // This code differs from 4242421 only in its last digit and seeds every difficulty
            // instead of only Easy.
            special("4242420");

            // Seeding data starts no game.
            Assert.DoesNotContain(Device.Events, e => e == "started actGame");
            // ten wins for each difficulty and each board size (3x3, 4x4, 5x5)
            Assert.Equal(30, new CAppStaticstic(new CFileSystem("as.bin", true)).GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).TotalGamesWon);
            // 120 = 10 games × 3 board sizes × 4 difficulties.
            Assert.Equal(120, history().GameStatistics.Count);         // history keeps up to 50 per difficulty and size
        }

        [Fact]
        public void BackspaceOnAnEmptyNumberAndDigitsPastNineChangeNothing()
        {
            menu();
            Assert.True(Device.Click("btnNewGame"));
            // Backspace on an empty number leaves it empty.
            Assert.True(Device.Click("btnBackspace"));
            Assert.Equal("", text("tvGameNumber"));
            // For 0012345678905, the two leading zeros are dropped, 123456789 fills the nine
            // places, and the final 0 and 5 are ignored.
            type("0012345678905");
            Assert.Equal("123-456-789", text("tvGameNumber"));      // leading zeros swallowed, the tenth digit and more ignored

            // Back closes the pad without starting a game.
            Device.Back();
            Assert.Null(Device.Dialog);
            Assert.IsType<actMenu>(Device.Top);
        }
    }
}
