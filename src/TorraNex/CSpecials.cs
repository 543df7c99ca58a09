//
// Debug stuff and trap doors.
//
using System;
using TorraNex.Android_Platform;

namespace TorraNex
{
    // Static class to activate specials.
    public class CSpecials
    {
        /// <summary>
        ///     Special actions.
        /// </summary>
        public enum enSpecial
        {
            /// <summary>
            /// Values fall into three groups by handler. The data-set and win-adding values,
            /// ForVideo and ClearAllHistory go to the history manager, the three resets are handled
            /// directly, and the rest reach the configuration step.
            /// </summary>
            GenerateRandomDataSet,
            GenerateNonRandomDataSet,
            AddTenRandomEasyWins,
            AddTenRandomMediumWins,
            AddTenRandomHardWins,
            AddTenRandomLudicrousWins,
            AddOneRandomEasyWin,
            AddOneRandomMediumWin,
            AddOneRandomHardWin,
            AddOneRandomLudicrousWin,
            ResetApp,
            ResetStatistics,
            ResetAchievements,
            EnableEasterEggImages,
            DisbleEasterEggImages,
            EnableShowImages,
            DisableShowImages,
            EnableShowRelevantRules,
            DisableShowRelevantRules,
            UnitTesting,
            EnableShowErrors,
            DisableShowErrors,
            ForVideo,
            ClearAllHistory
        }

        /// <summary>
        ///     Executes a trip door - figure it out.
        ///     Produce data sets, clear stats etc.
        /// </summary>
        public static void ActivateSpecial(enSpecial Special, TorraNex.Android_Platform.CSound Sound = null, bool bEnableSound = true)
        {
            // The & evaluates both operands. The sound plays only when a CSound is passed and
            // sound is enabled.
            if (Sound != null & bEnableSound)
                { Sound.Play(TorraNex.Android_Platform.CSound.enSound.ValidationPassed, false, true); }



            TorraNex.Android_Platform.CPlatform p = new TorraNex.Android_Platform.CPlatform();

            // Top level ;)
            switch (Special)
            {
                // Each data-generating special is handed unchanged to a CHistoryManager built on
                // the game statistics file. The method then returns without touching the
                // configuration.
                case enSpecial.GenerateRandomDataSet:
                case enSpecial.GenerateNonRandomDataSet:
                case enSpecial.AddTenRandomEasyWins:
                case enSpecial.AddTenRandomMediumWins:
                case enSpecial.AddTenRandomHardWins:
                case enSpecial.AddTenRandomLudicrousWins:
                case enSpecial.AddOneRandomEasyWin:
                case enSpecial.AddOneRandomMediumWin:
                case enSpecial.AddOneRandomHardWin:
                case enSpecial.AddOneRandomLudicrousWin:
                case enSpecial.ForVideo:
                case enSpecial.ClearAllHistory:
                    {
                        // CHistoryManager must generate perfect tests.
                        CHistoryManager chm = new CHistoryManager(new CFileSystem(CCommon.GAME_STATISTICS_FILE, true));
                        chm.GenerateTestData(Special);
                        return;
                    }

                // Each reset case returns at once, so none of them reaches the configuration step.
                case enSpecial.ResetApp:
                    p.ApplicationReset();
                    return;

                case enSpecial.ResetStatistics:
                    // Both the app and game statistics files are cleared while achievements are
                    // left alone; ResetAchievements clears only that file.
                    p.FileReset(CCommon.APP_STATISTICS_FILE); // App stats.
                    p.FileReset(CCommon.GAME_STATISTICS_FILE); // Game stats (All games played).
                    return;

                case enSpecial.ResetAchievements:
                    p.FileReset(CCommon.ACHIEVEMENTS_FILE); // Game achivements.
                    return;
            }

            // Configuration level.

            // New, reusable file system - single file name for all items.
            // Add new specials to CSpecialsModuleTest.
            CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE, true);

            // Configuration can be either, depending on special.
            CGameParameters gp = new CGameParameters(fs, false);
            // Both objects share one CFileSystem on the config file, so a special handled by
            // either lands in the same file.
            CConfiguration cfg = new CConfiguration(fs);
            Boolean fFound = false;

            // Both checks always run, so a special supported by both objects is applied and saved
            // by each. fFound only records that at least one object took it.
            if (gp.SupportSpecial(Special))
            {
                gp.ActivateSpeical(Special);
                // gp.Save writes into fs, and the fs.Save at the end writes the shared config
                // file.
                gp.Save(fs);
                fFound = true;
            }

            if (cfg.SupportSpecial(Special))
            {
                cfg.ActivateSpeical(Special);
                cfg.Save(fs);
                fFound = true;
            }

            // A special that neither object supports causes no file write.
            if (fFound)
                fs.Save();
        }
    }
}
