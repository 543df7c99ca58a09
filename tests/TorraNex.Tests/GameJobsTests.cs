using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android;
using Android.Views;
using Android.Widget;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    // Playing a game as its user does: menu New Game → actGame, then taps on the board, clues and game bar.
    // A new HOME's settings give an Easy 3x3 game (auto-validating, no Check / Reset Board).
    public class GameJobsTests : IDisposable
    {
        string _home;

        public void Dispose()
        {
            Device.Quit();
            // _home stays null if the test failed before StartAtMenu returned. Quit runs first so
            // the device is stopped before its home folder is deleted.
            if (_home != null) Directory.Delete(_home, true);
        }

        /// <summary>
        /// This is read anew on each use because a replay, a resume or a new game brings another
        /// engine. That is why tests assign e = eng again after those steps.
        /// </summary>
        static CEngine eng => TestDevice.Engine;

        // menu New Game: waits out the loading screen and the shuffle until the game bar shows
        static void newGame()
        {
            Assert.True(Device.Click("btnNewGame"));
            waitForBoard();
        }

        // the board is there when the game bar shows; a tutorial on top is closed
        static void waitForBoard()
        {
            TestDevice.WaitForBoard();
            // At most five OK taps, so a tutorial that keeps coming back fails later checks
            // instead of looping forever.
            for (int i = 0; i < 5 && Device.Find("btnTutorialOK") is View ok; i++)
                Device.Click(ok);
        }

        static string status => TestDevice.Bar<TextView>("tvStatus").Text;
        /// <summary>
        /// The cells are found again on each use, since the board's views are rebuilt when a game
        /// starts or resumes.
        /// </summary>
        static VCanidateButton[] cells => CHelper.GetAllChildren<VCanidateButton>(Device.Find("cVPuzzle_llChildren")).ToArray();
        /// <summary>
        /// Single: each position has exactly one cell, and an unknown position throws.
        /// </summary>
        static VCanidateButton cell(CPos pos) => cells.Single(c => c.Pos.IsEqual(pos));
        static bool pruneOpen => TestDevice.Shown("cVPuzzle_rlPrune");

        // taps the cell and returns the candidate thumbnails of the opened panel
        static ImageView[] open(VCanidateButton c)
        {
            // The previous panel may still be open or closing, and a tap then would not open the
            // new cell.
            TestDevice.WaitFor(() => !pruneOpen, 2000);
            Assert.True(Device.Click(c));
            Device.RunFor(300);
            Assert.True(pruneOpen);
            // Only candidate thumbnails carry a Tag (their image ID). Other image views in the
            // panel are left out.
            return CHelper.GetAllChildren<ImageView>(Device.Find("cVPuzzle_vPrune")).Where(v => v.Tag != null).ToArray();
        }

        /// <summary>
        /// Single throws if the image is no longer a candidate of the cell.
        /// </summary>
        static ImageView thumb(VCanidateButton c, int iImageID) => open(c).Single(v => (int)v.Tag == iImageID);

        /// <summary>
        /// First throws when no cell is left open, so call this only while the game still needs a
        /// lock.
        /// </summary>
        static CPos firstOpen(CEngine e) => cells.Select(c => c.Pos).First(p => !e.IsStartingImage(p) && !e.IsLocked(p));

        [Fact]
        public void NewGameShufflesShowsBoardCluesAndBarThenTheFirstTutorialRunsToItsEndAndTheClockRuns()
        {
            _home = TestDevice.StartAtMenu();
            Assert.True(Device.Click("btnNewGame"));
            // The shuffle text must appear on its own before the game bar, hence the two separate
            // waits.
            TestDevice.WaitFor(() => Device.Find("tvAniamtionLargeText") is TextView tv && tv.Text == "Shuffling..." && TestDevice.Shown("llAnimationText"), 20000);
            TestDevice.WaitFor(() => TestDevice.Shown("vGameBar"), 60000);

            Assert.Equal(9, cells.Length);
            Assert.True(eng.Rules.Count > 0);
            Assert.True(TestDevice.Shown("vRules"));
            Assert.False(TestDevice.Shown("llAnimationText"));

            // the first game's tutorial holds the clock until its OK has been pressed through its steps
            Assert.True(TestDevice.Shown("btnTutorialOK"));
            Device.RunFor(1500);
            // The bar reads as in "Strikes 0/3  00:00", so the clock sits at the end.
            Assert.EndsWith("00:00", status);

            // its first cycle prunes a picture, the second presses and holds one: that one's text is the hold-to-lock text
            Func<string> text = () => new[] { "llTutorialAnimationsBottomTextHoldToLock", "llTutorialAnimationsBottomTextScrolling" }.FirstOrDefault(TestDevice.Shown);
            // The tutorial loops. Wait for the first cycle's text, its end, then the second
            // cycle's text.
            TestDevice.WaitFor(() => text() != null, 10000);
            TestDevice.WaitFor(() => text() == null, 10000);
            TestDevice.WaitFor(() => text() != null, 10000);
            Assert.Equal("llTutorialAnimationsBottomTextHoldToLock", text());
            int iSteps = 0;
            while (Device.Find("btnTutorialOK") != null && iSteps < 5 && Device.Click("btnTutorialOK")) iSteps++;
            Assert.Null(Device.Find("btnTutorialOK"));
            Assert.Equal(2, iSteps);
            // Just over two seconds, so the clock must have moved off 00:00.
            Device.RunFor(2200);
            Assert.DoesNotContain("00:00", status);

            // help stops the clock, back closes it and the clock runs again
            Assert.True(Device.Click(TestDevice.Bar<Button>("btnHelp")));
            // Taken while help is open; it must not change while help stays open.
            string sStatus = status;
            Device.RunFor(2200);
            Assert.Equal(sStatus, status);
            Device.Back();
            Assert.False(TestDevice.Shown("llHelp"));
            Device.RunFor(2200);
            Assert.NotEqual(sStatus, status);
        }

        [Fact]
        public void TapsPruneRestoreAndLockCellsStrikeInEasyAndMarkAndMagnifyClues()
        {
            _home = TestDevice.StartAtMenu();
            newGame();
            CEngine e = eng;

            // a starting cell takes no taps
            Assert.True(Device.Click(cells.First(c => e.IsStartingImage(c.Pos))));
            Assert.False(pruneOpen);

            // tap opens the candidates; tapping a wrong one removes it, tapping it faded restores it
            CPos a = firstOpen(e);
            int iSolution = e.GetPlayImage(a, true);
            // The solution is excluded, and so is any image that IsLocked(int) reports.
            int iWrong = e.GetCanidates(a).First(i => i != iSolution && !e.IsLocked(i));
            Assert.True(Device.Click(thumb(cell(a), iWrong)));
            Assert.DoesNotContain(iWrong, e.GetCanidates(a));
            Assert.True(Device.Click(thumb(cell(a), iWrong)));
            Assert.Contains(iWrong, e.GetCanidates(a));

            // Easy: removing the right image is a strike and removes nothing
            Assert.True(Device.Click(thumb(cell(a), iSolution)));
            Assert.Contains(iSolution, e.GetCanidates(a));
            // The strike count is shown over the maximum of three.
            Assert.StartsWith("Strikes 1/3", status);
            // After a strike the panel is closed by hand before the next open().
            Assert.True(Device.Click("cVPuzzle_btnClosePrune"));

            // a long press on the right image locks it; the locked cell then takes no taps
            Assert.True(Device.LongClick(thumb(cell(a), iSolution)));
            Assert.True(e.IsLocked(a));
            Assert.Equal(iSolution, e.GetPlayImage(a));
            TestDevice.WaitFor(() => !pruneOpen, 2000);
            Device.Click(cell(a));
            Assert.False(pruneOpen);

            // a cell left with one candidate locks by itself
            CPos b = firstOpen(e);
            // Each pass removes one wrong candidate. The loop ends only through the automatic
            // lock; without it, First would throw once only the solution is left.
            while (!e.IsLocked(b))
            {
                int iRemove = e.GetCanidates(b).First(i => i != e.GetPlayImage(b, true));
                Assert.True(Device.Click(thumb(cell(b), iRemove)));
            }
            Assert.Equal(e.GetPlayImage(b, true), e.GetPlayImage(b));

            // a clue tap marks it used, a second unmarks it; the mark is an undo step
            CRule rule = e.Rules[0];
            Assert.True(Device.Click(rule.GetRuleLinearLayout()));
            Assert.True(rule.IsPruned);
            Assert.True(Device.Click(rule.GetRuleLinearLayout()));
            Assert.False(rule.IsPruned);
            // Undo reverses the last mark change, so the clue is marked again.
            Assert.True(Device.Click(TestDevice.Bar<Button>("btnUndo")));
            Assert.True(rule.IsPruned);

            // magnify cycles the clue size and keeps it in cf.bin
            int iStart = e.Config.RuleMagnify;
            Assert.True(Device.Click("btnMagnify"));
            Assert.NotEqual(iStart, e.Config.RuleMagnify);
            // cf.bin stores the setting as text, as "RuleMagnify|" followed by the value.
            Assert.Contains("RuleMagnify|" + e.Config.RuleMagnify, File.ReadAllText(Path.Combine(_home, "Documents", "cf.bin")));
            // Up to six more taps must bring back the starting size. A cycle of more than seven
            // sizes fails here.
            for (int i = 0; i < 6 && e.Config.RuleMagnify != iStart; i++) Device.Click("btnMagnify");
            Assert.Equal(iStart, e.Config.RuleMagnify);

            Assert.False(TestDevice.Shown("btnRestartGame"));                                   // Reset Board is not offered in Easy
        }

        // the achievements earned are shown after a few seconds; Continue brings the end-of-game buttons
        static void continueToNavigation()
        {
            TestDevice.WaitFor(() => TestDevice.Shown("btnContine"), 20000);
            Assert.True(Device.Click("btnContine"));
            Assert.True(TestDevice.Shown("llEndGameNav"));
        }

        // long-presses the right image in every open cell (as the clues tell it)
        static void solve(CEngine e)
        {
            // Cells are scanned again after each lock, because a lock can leave other cells locked
            // too.
            for (CPos p = firstOpen(e); p != null; p = cells.Select(c => c.Pos).FirstOrDefault(c => !e.IsStartingImage(c) && !e.IsLocked(c)))
                Assert.True(Device.LongClick(thumb(cell(p), e.GetPlayImage(p, true))));
        }

        /// <summary>
        /// The last actGame is the newest game screen.
        /// </summary>
        static CGameParameters parameters => CNavigation.ActivityToGameParameters(Device.Activities.OfType<actGame>().Last());

        [Fact]
        public void LockingTheLastCellWinsShowsScoreRatingAndAchievementsSavesAndPlaysANewGame()
        {
            _home = TestDevice.StartAtMenu();
            newGame();
            CEngine e = eng;
            // Kept so Play New Game can be shown to pick another puzzle.
            int iSeed = parameters.GameSeed;

            solve(e);

            // Easy validates by itself; a check pressed while that runs is ignored (Easy hides the button)
            Assert.Equal(CGameStaticstic.enGameStatus.EndedExceptionalScore, e.GameStatus);
            // PerformClick fires even though Easy hides the button, which a user tap could not do.
            TestDevice.Bar<Button>("btnCheck").PerformClick();
            Assert.Equal(0, e.GameStaticstic.NoOfTotalChecks);

            TestDevice.WaitFor(() => TestDevice.Shown("tvStatus2"), 10000);
            Assert.Equal("Total Score: " + e.GameStaticstic.ScoreTotal, ((TextView)Device.Find("tvStatus2")).Text);
            Assert.True(e.GameStaticstic.ScoreTotal > 0);
            Assert.True(TestDevice.Shown("vError1"));
            continueToNavigation();
            string sDocs = Path.Combine(_home, "Documents");
            // The history in gs.bin records the finished game.
            Assert.Contains("HistMan.C|1", File.ReadAllText(Path.Combine(sDocs, "gs.bin")));
            Assert.True(File.Exists(Path.Combine(sDocs, "as.bin")));
            // A finished game is not offered for resume.
            Assert.Contains("IsResume|False", File.ReadAllText(Path.Combine(sDocs, "lg.bin")));

            // Play New Game: another puzzle; a second win in a row is a sticky achievement kept in ac.bin; Quit: the menu
            Assert.True(Device.Click("btnPlayNewGame"));
            Assert.IsType<actGame>(Device.Top);
            Assert.NotEqual(iSeed, parameters.GameSeed);
            waitForBoard();
            solve(eng);
            continueToNavigation();
            // The key w2iar is stored as True only after the second win in a row.
            Assert.Contains("w2iar|True", File.ReadAllText(Path.Combine(sDocs, "ac.bin")));
            Assert.True(Device.Click("btnQuit"));
            Assert.IsType<actMenu>(Device.Top);
        }

        [Fact]
        public void ThreeStrikesEndTheGameWithTheStrikeOutScreenAndReplayPlaysItAgain()
        {
            _home = TestDevice.StartAtMenu();
            newGame();
            CEngine e = eng;
            int iSeed = parameters.GameSeed;
            CPos a = firstOpen(e);
            int iWrong = e.GetCanidates(a).First(i => i != e.GetPlayImage(a, true));

            for (int i = 0; i < 3; i++)
            {
                // Each strike shows a notice; the next long press waits until it has gone.
                TestDevice.WaitFor(() => !TestDevice.Shown("llNoticeParent"), 5000);
                Assert.True(Device.LongClick(thumb(cell(a), iWrong)));
                // The third strike ends the game, so its panel is not closed.
                if (i < 2) Assert.True(Device.Click("cVPuzzle_btnClosePrune"));
            }

            Assert.Equal(CGameStaticstic.enGameStatus.EndedStrikeOut, e.GameStatus);
            Assert.True(TestDevice.Shown("imgEndOfGameStrikeOut"));
            Assert.True(TestDevice.Shown("vStrikes"));
            Assert.False(TestDevice.Shown("tvStatus2"));
            continueToNavigation();

            Assert.True(Device.Click("btnReplayGame"));
            Assert.IsType<actGame>(Device.Top);
            // A replay plays the same seed.
            Assert.Equal(iSeed, parameters.GameSeed);

            // the device stops right after the replay's third strike, while its statistics are being saved: the stop waits
            // for the save, then ends
            waitForBoard();
            e = eng;
            for (int i = 0; i < 3; i++)
            {
                TestDevice.WaitFor(() => !TestDevice.Shown("llNoticeParent"), 5000);
                ImageView thumbWrong = thumb(cell(a), iWrong);
                if (i < 2) { Assert.True(Device.LongClick(thumbWrong)); Assert.True(Device.Click("cVPuzzle_btnClosePrune")); }
                else Assert.True(thumbWrong.PerformLongClick());
            }
            Assert.Equal(CGameStaticstic.enGameStatus.EndedStrikeOut, e.GameStatus);
            // Quit runs on its own thread with a ten-second Join, so a hang fails the test instead
            // of blocking it.
            Thread stop = new Thread(Device.Quit);
            stop.Start();
            bool bStopped = stop.Join(10000);
            // Read before the queue runs again: two losses (the first game and its replay) show
            // the save finished before Quit returned.
            long lLost = new CAppStaticstic(new CFileSystem("as.bin", true)).GetAppDifficultyStaticstic(CGameParameters.enDifficulty.Easy).TotalGamesLost;
            Device.RunUntilIdle();
            Assert.True(bStopped);
            Assert.True(Device.Ended);
            Assert.Equal(2, lLost);
        }

        /// <summary>
        /// A board signature: each cell's candidates joined by commas, "L" when locked, and cells
        /// joined by ";", as in "2;1,4,7;5L".
        /// </summary>
        static string board(CEngine e) => string.Join(";", cells.Select(c => string.Join(",", e.GetCanidates(c.Pos)) + (e.IsLocked(c.Pos) ? "L" : "")));

        [Fact]
        public void QuitKeepsTheGameAndNewGameOffersToResumeIt()
        {
            _home = TestDevice.StartAtMenu();
            newGame();
            CEngine e = eng;
            int iSeed = e.GameParameters.GameSeed;
            CPos a = firstOpen(e);
            // A plain tap removes one wrong candidate as an undo step. The long press on the next
            // wrong one is a strike.
            Assert.True(Device.Click(thumb(cell(a), e.GetCanidates(a).First(i => i != e.GetPlayImage(a, true)))));
            Assert.True(Device.LongClick(thumb(cell(a), e.GetCanidates(a).First(i => i != e.GetPlayImage(a, true)))));   // strike
            Assert.True(Device.Click("cVPuzzle_btnClosePrune"));
            Assert.True(Device.LongClick(thumb(cell(a), e.GetPlayImage(a, true))));
            // Taken after the lock, so resume must bring back the lock as well.
            string sBoard = board(e);

            // back asks; No plays on, Yes leaves to the menu and keeps the game in lg.bin
            Device.Back();
            Assert.Equal("Quit Game?", Device.DialogTitle);
            // "negative" is No.
            Assert.True(Device.PressDialog("negative"));
            Assert.IsType<actGame>(Device.Top);
            Device.Back();
            Assert.True(Device.PressDialog("positive"));
            Assert.IsType<actMenu>(Device.Top);
            Assert.Contains("IsResume|True", File.ReadAllText(Path.Combine(_home, "Documents", "lg.bin")));

            // Resume Game? Yes: the same board, strikes and undo history
            Assert.True(Device.Click("btnNewGame"));
            Assert.Equal("Resume Game?", Device.DialogTitle);
            Assert.True(Device.PressDialog("positive"));
            waitForBoard();
            e = eng;
            Assert.Equal(iSeed, e.GameParameters.GameSeed);
            Assert.Equal(sBoard, board(e));
            Assert.StartsWith("Strikes 1/3", status);
            // The undo history survives the resume: one undo takes back the lock.
            Assert.True(Device.Click(TestDevice.Bar<Button>("btnUndo")));
            Assert.False(e.IsLocked(a));

            // Resume Game? No: a new game
            Device.Back();
            // Yes to Quit Game? again, back to the menu.
            Assert.True(Device.PressDialog("positive"));
            Assert.True(Device.Click("btnNewGame"));
            Assert.True(Device.PressDialog("negative"));
            Assert.IsType<actGame>(Device.Top);
            // A new game is awaited through its statistics rather than the board.
            TestDevice.WaitFor(() => eng.GameStaticstic != null, 10000);
            Assert.NotEqual(iSeed, eng.GameParameters.GameSeed);
            Assert.Equal(0, eng.Strikes);
        }
    }
}
