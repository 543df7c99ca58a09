/*
 * Drives the game screen through the emulated device. Each test gets its own temporary home
 * folder, launches the app and passes the splash. Some tests then switch a setting in the menu's
 * settings before newGame starts a game and waits for the board. wrongCandidate opens a cell's
 * candidate panel and picks a thumbnail that is a wrong move, which the prune, undo and strike
 * tests tap or long-press. Device and TestDevice are reached through static members, so the
 * constructor resets the device onto the new home and Dispose quits it before removing that
 * folder.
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
    // The game screen as the user reaches it: actMain → splash Continue → menu New Game → actGame.
    public class GameScreenTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder for each test instance, so no test starts with settings or saved
        /// games written by another.
        /// </summary>
        readonly string _home = Path.Combine(Path.GetTempPath(), "screen-" + Guid.NewGuid().ToString("N"));

        public GameScreenTests()
        {
            // Reset points the device at the empty home before Launch, so the app reads and writes
            // its files there.
            Device.Reset(_home);
            Device.Launch(typeof(actGame).Assembly);
            Assert.True(Device.Click("btnCaption"));    // splash: Continue
        }

        public void Dispose()
        {
            Device.Quit();
            Directory.Delete(_home, true);
        }

        // menu New Game, then wait out the loading screen and the shuffle until the game bar shows
        static CEngine newGame()
        {
            Assert.True(Device.Click("btnNewGame"));
            TestDevice.WaitForBoard();
            // The engine is read only after the board shows, so callers get the engine of the game
            // that was just started.
            return TestDevice.Engine;
        }

        // opens the first open cell and returns a candidate of it that is not its solution
        static (CPos, ImageView) wrongCandidate(CEngine eng)
        {
            // Starting cells are skipped because they take no taps; the first other cell in layout
            // order is used.
            VCanidateButton cell = CHelper.GetAllChildren<VCanidateButton>(Device.Find("cVPuzzle_llChildren")).First(c => !eng.IsStartingImage(c.Pos));
            Assert.True(Device.Click(cell));
            Device.RunFor(300);                                                     // the panel zooms open
            // Thumbnail tags hold image IDs. The pick is neither the cell's solution, read with
            // GetPlayImage(pos, true), nor a starting image. This makes tapping it a plain prune
            // and long-pressing it a wrong lock.
            ImageView iv = CHelper.GetAllChildren<ImageView>(Device.Find("cVPuzzle_vPrune"))
                .First(v => (int)v.Tag != eng.GetPlayImage(cell.Pos, true) && !eng.StartingImageIDs.Contains((int)v.Tag));
            return (cell.Pos, iv);
        }

        [Fact]
        public void GeneratedGameShowsScoreStrikesAndTimeInTheBar()
        {
            newGame();

            Assert.Equal("Score 0", TestDevice.Bar<TextView>("tvScore").Text);
            Assert.Equal("Strikes 0/3  00:00", TestDevice.Bar<TextView>("tvStatus").Text);
            Assert.Equal(ViewStates.Gone, TestDevice.Bar<Button>("btnCheck").Visibility);     // Easy validates itself
            Assert.Equal(ViewStates.Gone, TestDevice.Bar<Button>("btnBack").Visibility);      // back button off by default
            Assert.False(TestDevice.Bar<Button>("btnUndo").Enabled);
            Assert.False(TestDevice.Bar<Button>("btnRedo").Enabled);
        }

        [Fact]
        public void UndoPutsAPruneBackAndRedoAppliesItAgain()
        {
            CEngine eng = newGame();
            (CPos pos, ImageView iv) = wrongCandidate(eng);
            int iImageID = (int)iv.Tag;

            Assert.True(Device.Click(iv));
            // A tap on the wrong candidate removes it from that cell's candidates in the engine
            // and records the only undo step so far.
            Assert.DoesNotContain(iImageID, eng.GetCanidates(pos));

            Assert.True(Device.Click(TestDevice.Bar<Button>("btnUndo")));
            Assert.Contains(iImageID, eng.GetCanidates(pos));
            // With its single step undone, Undo is disabled again.
            Assert.False(TestDevice.Bar<Button>("btnUndo").Enabled);

            Assert.True(Device.Click(TestDevice.Bar<Button>("btnRedo")));
            Assert.DoesNotContain(iImageID, eng.GetCanidates(pos));
            // Redo reapplies the step; nothing is left to redo, and Undo becomes available again.
            Assert.False(TestDevice.Bar<Button>("btnRedo").Enabled);
            Assert.True(TestDevice.Bar<Button>("btnUndo").Enabled);
        }

        [Fact]
        public void UndoWithRelevantCluesOnlyRefreshesTheCluesShown()
        {
            Assert.True(Device.Click("btnConfigureGame"));                          // Settings: Relevant Clues Only
            Assert.True(Device.Click("tbtnShowShortRules"));
            Device.Back();
            CEngine eng = newGame();
            // When relevant clues only are shown, some rules have no layout, so the undo below
            // runs while part of the clue list is hidden.
            Assert.Contains(eng.Rules, r => r.GetRuleLinearLayout() == null);     // some clues are not shown
            (CPos pos, ImageView iv) = wrongCandidate(eng);
            int iImageID = (int)iv.Tag;
            Assert.True(Device.Click(iv));

            Assert.True(Device.Click(TestDevice.Bar<Button>("btnUndo")));
            Assert.Contains(iImageID, eng.GetCanidates(pos));
            // Redo being enabled shows that the undo went through as an ordinary undo step.
            Assert.True(TestDevice.Bar<Button>("btnRedo").Enabled);
        }

        [Fact]
        public void ResetBoardDismissedByBackLeavesTheGameNotBusy()
        {
            Assert.True(Device.Click("btnConfigureGame"));                          // Settings: Medium shows Reset Board
            Assert.True(Device.Click("tbtnDifficultyMedium"));
            Device.Back();
            CEngine eng = newGame();
            Assert.True(Device.Click("btnRestartGame"));
            Assert.Equal("Reset Board?", Device.DialogTitle);
            Device.Back();                                                          // neither Yes nor No
            Assert.Null(Device.Dialog);
            Assert.Equal(0, eng.BusyCounter);                                       // else the check hint never shows
        }

        [Fact]
        public void WrongLockIsAStrikeShownInTheBar()
        {
            CEngine eng = newGame();
            (CPos pos, ImageView iv) = wrongCandidate(eng);

            // A long press on a non-solution image is a wrong lock. The cell stays unlocked and a
            // strike is counted instead.
            Assert.True(Device.LongClick(iv));

            Assert.False(eng.IsLocked(pos));
            Assert.StartsWith("Strikes 1/3", TestDevice.Bar<TextView>("tvStatus").Text);
            Assert.False(TestDevice.Bar<Button>("btnUndo").Enabled);                          // a strike is no undo step
        }

        [Fact]
        public void HelpOpensTheHelpPagesAndBackAsksToQuit()
        {
            Assert.True(Device.Click("btnConfigureGame"));                          // Settings: back button on
            Assert.True(Device.Click("tbtnBackButtonOnOff"));
            Device.Back();
            newGame();

            Assert.True(Device.Click(TestDevice.Bar<Button>("btnHelp")));
            Assert.Equal(ViewStates.Visible, Device.Find("llHelp").Visibility);
            // Help always opens on its first page.
            Assert.Equal(0, ((Android.Support.V4.View.ViewPager)Device.Find("viewPagerHelp")).CurrentItem);
            Device.Back();
            Assert.Equal(ViewStates.Invisible, Device.Find("llHelp").Visibility);
            Device.RunFor(2200);                                                    // closing help runs the clock
            // The pattern accepts 01 to 03 seconds after 2.2 seconds of device time, leaving room
            // for where the clock ticks fall.
            Assert.Matches("^Strikes 0/3  00:0[1-3]$", TestDevice.Bar<TextView>("tvStatus").Text);

            // btnBack is visible only because the setting was switched on above. Pressing it
            // brings up the same quit question as the device back key.
            Assert.True(Device.Click(TestDevice.Bar<Button>("btnBack")));
            Assert.Equal("Quit Game?", Device.DialogTitle);
        }
    }
}
