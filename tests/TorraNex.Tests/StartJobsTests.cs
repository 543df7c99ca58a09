/*
 * Starts the app on a new home through TestDevice and clicks through the splash, menu, settings
 * and how-to-play screens. Each test checks the dialogs shown, the device's event log and the text
 * of the setting files in the home's Documents folder. file reads those files as text, so
 * assertions look for lines such as CCF.IsMusic|False. musicOn reads the splash screen's private
 * _sound field by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    // The jobs around the game: start, splash, menu exit, settings and how to play, clicked through from actMain.
    public class StartJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the per-test instance, so the device quits after each test.
        /// </summary>
        public void Dispose()
        {
            Device.Quit();
        }

        /// <summary>
        /// Returns null when the file is missing, which the reset checks use to see that a file was
        /// removed.
        /// </summary>
        static string file(string Home, string Name)
        {
            string s = Path.Combine(Home, "Documents", Name);
            return File.Exists(s) ? File.ReadAllText(s) : null;
        }

        static bool isChecked(string IdName)
        {
            return ((ToggleButton)Device.Find(IdName)).Checked;
        }

        // the splash screen's theme music runs while it holds a CSound
        static bool musicOn()
        {
            // Works only while the splash screen is the top activity; a null field means no music.
            return typeof(actSplash).GetField("_sound", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Device.Top) != null;
        }

        /// <summary>
        /// Clicks each view in order and uses its id as the failure message, so a refused click is
        /// named.
        /// </summary>
        static void clicks(params string[] IdNames)
        {
            foreach (string s in IdNames)
                Assert.True(Device.Click(s), s);
        }

        [Fact]
        public void StartShowsUpdatedNotesOnlyAfterAVersionChange()
        {
            // A first start has no stored version, so no dialog appears.
            string home = TestDevice.Start();
            Assert.Null(Device.Dialog);
            Assert.IsType<actSplash>(Device.Top);

            // Stores an older version in vr.bin, in the key|value line form shown in the assertion
            // below.
            File.WriteAllText(Path.Combine(home, "Documents", "vr.bin"), "Version.Name|0.9\n");
            TestDevice.Start(home);
            Assert.Equal("Updated", Device.DialogTitle);
            Assert.Contains("from version 0.9 to version 1.0", Device.DialogMessage);
            Assert.True(Device.PressDialog("positive"));
            Assert.IsType<actSplash>(Device.Top);
            // After the dialog is confirmed, vr.bin holds the current version.
            Assert.Contains("Version.Name|1.0", file(home, "vr.bin"));
        }

        [Fact]
        public void SplashMusicToggleSavesAndStoreOpensListingAndBackEnds()
        {
            string home = TestDevice.Start();
            Assert.True(TestDevice.Shown("btnContinue"));
            // Music plays on the splash screen by default.
            Assert.True(musicOn());

            // Each toggle is written to cf.bin at once and starts or stops the music.
            clicks("btnMusic");
            Assert.Contains("CCF.IsMusic|False", file(home, "cf.bin"));
            Assert.False(musicOn());
            clicks("btnMusic");
            Assert.Contains("CCF.IsMusic|True", file(home, "cf.bin"));
            Assert.True(musicOn());

            clicks("btnStore");
            Assert.Contains("opened URI market://search?q=pub:CydaDex Computing, LLC", Device.Events);
            // Back on the splash screen ends the app without a dialog, unlike Back on the menu.
            Device.Back();
            Assert.True(Device.Ended);
            Assert.DoesNotContain(Device.Events, e => e.StartsWith("dialog"));
        }

        [Fact]
        public void MusicTurnedOnWhileSoundIsOffStaysOff()
        {
            string home = TestDevice.StartAtMenu();
            // Turns sound off in settings; leaving the screen saves the change.
            clicks("btnConfigureGame", "tbtnSoundOptions");
            Device.Back();
            Assert.Contains("CCF.IsSound|False", file(home, "cf.bin"));

            TestDevice.Start(home);
            // Two toggles turn music off and then on; with sound off, music is saved as on but
            // does not play.
            clicks("btnMusic", "btnMusic");
            Assert.True(isChecked("btnMusic"));
            Assert.Contains("CCF.IsMusic|True", file(home, "cf.bin"));
            Assert.False(musicOn());
        }

        [Fact]
        public void ExitAndBackOnTheMenuAskPurchaseMeThenEnd()
        {
            TestDevice.StartAtMenu();
            clicks("btnExit");
            Assert.Equal("Purchase Me?", Device.DialogTitle);
            // Positive opens the app's store page and ends the app.
            Assert.True(Device.PressDialog("positive"));
            Assert.Contains("opened URI market://details?id=com.cydadexcomputing.detective", Device.Events);
            Assert.True(Device.Ended);

            TestDevice.StartAtMenu();
            Device.Back();
            Assert.Equal("Purchase Me?", Device.DialogTitle);
            // Negative ends the app without opening any link.
            Assert.True(Device.PressDialog("negative"));
            Assert.True(Device.Ended);
            Assert.DoesNotContain(Device.Events, e => e.StartsWith("opened URI"));
        }

        [Fact]
        public void SettingsToggleAsCodedAndAreSavedOnLeaving()
        {
            string home = TestDevice.StartAtMenu();
            clicks("btnConfigureGame");
            Assert.IsType<actConfigureGame>(Device.Top);
            // The defaults are 3x3, Easy and Standard images.
            Assert.True(isChecked("tbtn3x3") && isChecked("tbtnDifficultyEasy") && isChecked("tbtnImageStandard"));
            // These buttons refuse clicks, so Click returns false.
            Assert.All(new[] { "tbtn4x4", "tbtn5x5", "tbtnDifficultyHard", "tbtnDifficultyLudicrous", "tbtnImageSmiles" },
                s => Assert.False(Device.Click(s), s));
            Assert.False(TestDevice.Shown("ibBackButton"));

            // Clicking a checked difficulty again leaves it checked, and choosing Medium unchecks
            // Easy.
            clicks("tbtnDifficultyMedium", "tbtnDifficultyMedium");
            Assert.True(isChecked("tbtnDifficultyMedium"));
            Assert.False(isChecked("tbtnDifficultyEasy"));

            // With sound off, the volume toggle is unchecked and refuses clicks.
            clicks("tbtnSoundOptions");
            Assert.False(isChecked("tbtnSoundVolume"));
            Assert.False(Device.Click("tbtnSoundVolume"));

            clicks("tbtnBackButtonOnOff");
            Assert.True(TestDevice.Shown("ibBackButton"));
            // The on-screen back button leaves settings and saves them.
            clicks("ibBackButton");
            Assert.IsType<actMenu>(Device.Top);
            string cf = file(home, "cf.bin");
            Assert.Contains("CCF.IsSound|False", cf);
            Assert.Contains("CCF.IsBackButton|True", cf);

            // On the second visit sound is still off; turning the back button off hides it, and
            // the hardware Back still saves the change.
            clicks("btnConfigureGame", "tbtnBackButtonOnOff");
            Assert.False(isChecked("tbtnSoundOptions"));
            Assert.False(TestDevice.Shown("ibBackButton"));
            Device.Back();
            Assert.IsType<actMenu>(Device.Top);
            Assert.Contains("CCF.IsBackButton|False", file(home, "cf.bin"));
        }

        [Fact]
        public void UnlockSequencesRevealRowsAndDebugButtonsResetOrGenerateData()
        {
            string home = TestDevice.StartAtMenu();
            clicks("btnConfigureGame");
            string[] code = { "tbtn3x3", "tbtnDifficultyEasy", "tbtnImageStandard", "tbtnSoundOptions" };
            // Clicking each of the four buttons twice, three rounds in a row, reveals the error
            // row.
            for (int i = 0; i < 3; i++)
                clicks(code.SelectMany(s => new[] { s, s }).ToArray());
            Assert.True(TestDevice.Shown("layoutShowAlwaysErrors"));
            Assert.False(TestDevice.Shown("layoutShowImageViewers"));
            // Then clicking each once, three rounds in a row, reveals the image-viewer row.
            for (int i = 0; i < 3; i++)
                clicks(code);
            Assert.True(TestDevice.Shown("layoutShowImageViewers"));

            clicks("btnGenerateData");
            Assert.Contains("HistMan.C|200", file(home, "gs.bin"));     // 50 games of each difficulty
            Assert.NotNull(file(home, "as.bin"));
            // Writes an achievements file so the reset has one to remove.
            File.WriteAllText(Path.Combine(home, "Documents", "ac.bin"), "CAM.w2iar|True\n");
            // The achievements reset deletes ac.bin but leaves gs.bin in place.
            clicks("btnAchievementsReset");
            Assert.Null(file(home, "ac.bin"));
            Assert.NotNull(file(home, "gs.bin"));
            clicks("btnStatsReset");
            // ?? gives null only when both files are gone.
            Assert.Null(file(home, "gs.bin") ?? file(home, "as.bin"));
            clicks("btnApplicationReset");
            // The application reset deletes both vr.bin and cf.bin.
            Assert.Null(file(home, "vr.bin") ?? file(home, "cf.bin"));
        }

        [Fact]
        public void HowToPlayPagesSwipeWithTheIndicatorAndBackReturnsToMenu()
        {
            TestDevice.StartAtMenu();
            clicks("btnHowToPlay");
            ViewPager vp = (ViewPager)Device.Find("howtoplay_viewpager");
            VPageIndicator pi = (VPageIndicator)Device.Find("pi");
            // There are 13 pages and one dot for each, counted from 0.
            Assert.Equal(13, pi.NumberOfDots);
            Assert.False(TestDevice.Shown("btnBack"));

            // Twelve forward swipes move the dot from 1 up to 12, and one swipe back then lands on
            // 11.
            for (int i = 1; i < 13; i++)
            {
                Assert.True(Device.Swipe(vp, true));
                Assert.Equal(i, pi.ActiveDot);
                Assert.True(vp.ChildCount > 0);
            }
            Device.Swipe(vp, false);
            Assert.Equal(11, pi.ActiveDot);

            Device.Back();
            Assert.IsType<actMenu>(Device.Top);
        }
    }
}
