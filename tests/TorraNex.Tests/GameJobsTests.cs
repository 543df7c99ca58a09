using System;
using System.Collections.Generic;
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
    // Playing a game as its user does: menu New Game → actGame, then taps on the board, clues and game bar.
    // CGameParameters' TEST CODE setters make every game Easy 3x3 (auto-validating, no Check / Reset Board).
    public class GameJobsTests : IDisposable
    {
        string _home;

        public void Dispose()
        {
            Device.Quit();
            if (_home != null) Directory.Delete(_home, true);
        }

        static CEngine eng => (CEngine)typeof(actGame).GetField("_eng", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Device.Activities.OfType<actGame>().Last());

        static bool shown(string sIdName) => Device.Find(sIdName) is View v && v.Visibility == ViewStates.Visible;

        // menu New Game: waits out the loading screen and the shuffle until the game bar shows
        static void newGame(bool bCloseTutorial = true)
        {
            Assert.True(Device.Click("btnNewGame"));
            TestDevice.WaitFor(() => Device.Top is actGame && shown("vGameBar"), 60000);
            for (int i = 0; i < 5 && bCloseTutorial && Device.Find("btnTutorialOK") is View ok; i++)
                Device.Click(ok);
        }

        static T bar<T>(string sName) where T : View => CHelper.GetAllChildren<T>(Device.Find("vGameBar")).Single(v => v.Tag?.ToString() == sName);
        static string status => bar<TextView>("tvStatus").Text;
        static VCanidateButton[] cells => CHelper.GetAllChildren<VCanidateButton>(Device.Find("cVPuzzle_llChildren")).ToArray();
        static VCanidateButton cell(CPos pos) => cells.Single(c => c.Pos.IsEqual(pos));
        static bool pruneOpen => shown("cVPuzzle_rlPrune");

        // taps the cell and returns the candidate thumbnails of the opened panel
        static ImageView[] open(VCanidateButton c)
        {
            TestDevice.WaitFor(() => !pruneOpen, 2000);
            Assert.True(Device.Click(c));
            Device.RunFor(300);
            Assert.True(pruneOpen);
            return CHelper.GetAllChildren<ImageView>(Device.Find("cVPuzzle_vPrune")).Where(v => v.Tag != null).ToArray();
        }

        static ImageView thumb(VCanidateButton c, int iImageID) => open(c).Single(v => (int)v.Tag == iImageID);

        static CPos firstOpen(CEngine e) => cells.Select(c => c.Pos).First(p => !e.IsStartingImage(p) && !e.IsLocked(p));

        [Fact]
        public void NewGameShufflesShowsBoardCluesAndBarThenTheFirstTutorialRunsToItsEndAndTheClockRuns()
        {
            _home = TestDevice.StartAtMenu();
            Assert.True(Device.Click("btnNewGame"));
            TestDevice.WaitFor(() => Device.Find("tvAniamtionLargeText") is TextView tv && tv.Text == "Shuffling..." && shown("llAnimationText"), 20000);
            TestDevice.WaitFor(() => shown("vGameBar"), 60000);

            Assert.Equal(9, cells.Length);
            Assert.True(eng.Rules.Count > 0);
            Assert.True(shown("vRules"));
            Assert.False(shown("llAnimationText"));

            // the first game's tutorial holds the clock until its OK has been pressed through its steps
            Assert.True(shown("btnTutorialOK"));
            Device.RunFor(1500);
            Assert.EndsWith("00:00", status);
            int iSteps = 0;
            while (Device.Find("btnTutorialOK") != null && iSteps < 5 && Device.Click("btnTutorialOK")) iSteps++;
            Assert.Null(Device.Find("btnTutorialOK"));
            Assert.Equal(2, iSteps);
            Device.RunFor(2200);
            Assert.DoesNotContain("00:00", status);

            // help stops the clock, back closes it and the clock runs again
            Assert.True(Device.Click(bar<Button>("btnHelp")));
            string sStatus = status;
            Device.RunFor(2200);
            Assert.Equal(sStatus, status);
            Device.Back();
            Assert.False(shown("llHelp"));
            Device.RunFor(2200);
            Assert.NotEqual(sStatus, status);
        }
    }
}
