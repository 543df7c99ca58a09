/*
 * xUnit tests of CEngine on 3x3 boards built by newGame the way the game activity builds them: a
 * seed always yields the same board, the remaining rules have exactly one answer, and locking,
 * candidate removal, verification, undo and save/resume behave as the game needs. The board and
 * play helpers turn an engine into strings so that two states compare with one Assert.Equal, and
 * countSolutions checks uniqueness by backtracking over every placement. Each test gets a fresh
 * temporary HOME with a Documents folder, deleted on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TorraNex;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    public class EngineTests : IDisposable
    {
        readonly string _home = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));

        public EngineTests()
        {
            Environment.SetEnvironmentVariable("HOME", _home);
            Directory.CreateDirectory(Path.Combine(_home, "Documents"));
        }

        public void Dispose()
        {
            Directory.Delete(_home, true);
        }

        // as actGame: CEngineGenerate (Config, Generate, grid statistics), then configureGameView (undo.Begin)
        static CEngine newGame(int Seed, CGameParameters.enDifficulty Difficulty = CGameParameters.enDifficulty.Easy)
        {
            var gp = new CGameParameters(Seed, Difficulty, 3, 3, CGameParameters.enImageCategory.Standard, false, false, false);
            var eng = new CEngine();
            eng.Config = new CConfiguration(new CFileSystem("cf.bin", true));
            eng.Generate(new CGameStaticstic(gp));
            // The grid record is read from as.bin for this difficulty and size, so wins added
            // earlier by CSpecials show up in it, as ResumedGameKeeps expects.
            eng.HistoricGridStaticstic = new CAppStaticstic(new CFileSystem("as.bin", true)).GetAppDifficultyStaticstic(gp.Difficulty).GetAppGridStatisctic(gp.XSize, gp.YSize);
            // Begin records the starting state that RevertBackward and RevertToBeginning in the
            // undo test return to.
            eng.undo.Begin();
            return eng;
        }

        /// <summary>
        /// Row-major order, y outer and x inner, so on 3x3 the fourth cell is (0,1); all
        /// fingerprints and solution strings list cells in this order.
        /// </summary>
        static IEnumerable<CPos> cells(CEngine eng)
        {
            for (int y = 0; y < eng.YSize; y++)
                for (int x = 0; x < eng.XSize; x++)
                    yield return new CPos(x, y);
        }

        /// <summary>
        /// The cell whose answer image (GetPlayImage with true) is ImageID; First throws if no cell
        /// holds it.
        /// </summary>
        static CPos cellOf(CEngine eng, int ImageID)
        {
            return cells(eng).First(p => eng.GetPlayImage(p, true) == ImageID);
        }

        /// <summary>
        /// Fingerprint of the generated puzzle: answer images, starting image IDs and rule texts,
        /// so equal strings mean two engines were generated alike.
        /// </summary>
        static string board(CEngine eng)
        {
            return string.Join(" ", cells(eng).Select(p => eng.GetPlayImage(p, true)))
                + "|" + string.Join(",", eng.StartingImageIDs)
                + "|" + string.Join(";", eng.Rules.Select(r => r.ToString()));
        }

        /// <summary>
        /// Fingerprint of the player's progress: per cell an L if locked and its sorted candidates
        /// (a locked cell left with candidate 5 reads L5;), then the locked count and a P or - per
        /// rule for pruning.
        /// </summary>
        static string play(CEngine eng)
        {
            var sb = new StringBuilder();
            foreach (CPos p in cells(eng))
                sb.Append(eng.IsLocked(p) ? "L" : "-").Append(string.Join(",", eng.GetCanidates(p).OrderBy(i => i))).Append(';');
            sb.Append(eng.NoOfImagesLockedByPlayer).Append('|');
            foreach (CRule rule in eng.Rules)
                sb.Append(rule.IsPruned ? 'P' : '-');
            return sb.ToString();
        }

        // counts the boards (starting images fixed) on which no rule is broken
        static int countSolutions(CEngine eng, List<int> lstImages, Dictionary<int, CPos> dictPlaced, out string sSolution)
        {
            // Takes the first unplaced image in lstImages and tries it on each free cell in
            // row-major order, descending only where the rules still hold; with k starting images
            // fixed on 3x3 at most (9-k)! full boards are reached, each counting 1 and writing its
            // image IDs in cell order to sSolution.
            sSolution = null;
            int iImage = lstImages.FirstOrDefault(i => !dictPlaced.ContainsKey(i));
            if (dictPlaced.Count == lstImages.Count)
            {
                sSolution = string.Join(" ", cells(eng).Select(p => dictPlaced.First(e => e.Value.IsEqual(p)).Key));
                return 1;
            }
            int iCount = 0;
            foreach (CPos pos in cells(eng).Where(p => !dictPlaced.Values.Any(v => v.IsEqual(p))))
            {
                dictPlaced[iImage] = pos;
                // Each rule is rebuilt at the trial positions so the engine's own rules stay
                // untouched; a rule with either image unplaced cannot fail yet, so only rules
                // between two placed images prune the search.
                bool bIsValid = eng.Rules.All(r => !dictPlaced.ContainsKey(r.ImageA.ImageID) || !dictPlaced.ContainsKey(r.ImageB.ImageID)
                    || new CRule(new CImageInfo(r.ImageA.ImageID, dictPlaced[r.ImageA.ImageID]), new CImageInfo(r.ImageB.ImageID, dictPlaced[r.ImageB.ImageID]), r.RuleType).IsRuleValid());
                if (bIsValid)
                {
                    string s;
                    iCount += countSolutions(eng, lstImages, dictPlaced, out s);
                    // Keeps the latest board found below; with exactly one solution it is that
                    // board.
                    sSolution = s ?? sSolution;
                }
                // Taking the trial back leaves dictPlaced as the caller passed it, for its next
                // cell.
                dictPlaced.Remove(iImage);
            }
            return iCount;
        }

        [Fact]
        public void GameFromASeedIsAlwaysTheSameAndItsSolutionBreaksNoRule()
        {
            // The same seed twice must give identical fingerprints, and the next seed a different
            // one.
            CEngine eng = newGame(4242);

            Assert.Equal(board(eng), board(newGame(4242)));
            Assert.NotEqual(board(eng), board(newGame(4243)));
            Assert.NotEmpty(eng.Rules);
            // Every rule must name the cells where the answer really has its images and must hold
            // on that answer.
            foreach (CRule rule in eng.Rules)
            {
                Assert.Equal(rule.ImageA.ImageID, eng.GetPlayImage(rule.ImageA.Pos, true));
                Assert.Equal(rule.ImageB.ImageID, eng.GetPlayImage(rule.ImageB.Pos, true));
                Assert.True(rule.IsRuleValid(), rule.ToString());
            }
        }

        [Fact]
        public void RulesLeftAfterRemovingNonessentialOnesHaveOneSolution()
        {
            // Over four seeds the rules left must admit only the answer board; iRulesMoved proves
            // at least one seed really moved rules to RulesToBuy, so uniqueness is checked with
            // rules removed.
            int iRulesMoved = 0;
            foreach (int iSeed in new[] { 11, 2024, 31337, 777777 })
            {
                CEngine eng = newGame(iSeed);
                var lstImages = cells(eng).Select(p => eng.GetPlayImage(p, true)).ToList();
                // Starting images are fixed, so the search begins with them on their answer cells.
                var dictPlaced = eng.StartingImageIDs.ToDictionary(i => i, i => cellOf(eng, i));
                string sSolution;

                Assert.Equal(1, countSolutions(eng, lstImages, dictPlaced, out sSolution));
                Assert.Equal(string.Join(" ", lstImages), sSolution);
                iRulesMoved += eng.RulesToBuy.Count;
            }
            Assert.True(iRulesMoved > 0);
        }

        [Fact]
        public void LockingAndRemovingCandidatesFollowTheRules()
        {
            CEngine eng = newGame(4242);
            var lstFree = cells(eng).Where(p => !eng.IsStartingImage(p)).ToList();
            var lstLocked = new List<CPos>();
            eng.PositionLocked += (s, pos, id, primary) => lstLocked.Add(pos);

            CPos p1 = lstFree[0];
            int iImage1 = eng.GetPlayImage(p1, true);
            eng.LockPosition(p1, true);
            Assert.True(eng.IsLocked(p1));
            // Locking with true keeps only the answer image as candidate there and removes it from
            // every other free cell.
            Assert.Equal(new[] { iImage1 }, eng.GetCanidates(p1));
            Assert.All(lstFree.Skip(1), p => Assert.DoesNotContain(iImage1, eng.GetCanidates(p)));
            Assert.Contains(lstLocked, p => p.IsEqual(p1));

            CPos p2 = lstFree[1];
            int iImage2 = eng.GetPlayImage(p2, true);
            bool bCascaded = false;
            // Removes p2's wrong candidates one by one; p2 stays unlocked until the last removal,
            // which returns true and locks it on the one image left, making two player locks and
            // clearing iImage2 from the remaining cells.
            foreach (int iImageID in eng.GetCanidates(p2).Where(i => i != iImage2).ToList())
            {
                Assert.False(eng.IsLocked(p2));
                bCascaded = eng.RemoveCanidate(p2, iImageID, true);
            }
            Assert.True(bCascaded);
            Assert.True(eng.IsLocked(p2));
            Assert.Equal(2, eng.NoOfImagesLockedByPlayer);
            Assert.All(lstFree.Skip(2), p => Assert.DoesNotContain(iImage2, eng.GetCanidates(p)));
        }

        [Fact]
        public void VerifyingAWrongBoardAddsAStrikeAndFlagsTheBrokenRule()
        {
            CEngine eng = newGame(4242);
            // A rule whose ImageB is a starting image has a fixed other end, so placing ImageA on
            // a cell where the rebuilt rule fails is surely wrong.
            CRule rule = eng.Rules.First(r => eng.StartingImageIDs.Contains(r.ImageB.ImageID));
            CPos posWrong = cells(eng).First(p => !eng.IsStartingImage(p)
                && !new CRule(new CImageInfo(rule.ImageA.ImageID, p), rule.ImageB, rule.RuleType).IsRuleValid());
            int iErrors = -1;
            eng.ValidationCompleted += (s, n, over) => iErrors = n;

            // The third argument locks that chosen image rather than the answer; VerifyGame must
            // then report errors through ValidationCompleted, add one strike and flag the broken
            // rule.
            eng.LockPosition(posWrong, true, rule.ImageA.ImageID);
            eng.VerifyGame();

            Assert.True(iErrors > 0);
            Assert.Equal(1, eng.Strikes);
            Assert.True(rule.IsFlagged, rule.ToString());
        }

        [Fact]
        public void UndoRedoAndRevertToBeginningRestoreTheBoard()
        {
            CEngine eng = newGame(4242);
            var lstFree = cells(eng).Where(p => !eng.IsStartingImage(p)).ToList();
            var lstUnlocked = new List<CPos>();
            eng.PositionUnLocked += (s, pos) => lstUnlocked.Add(pos);
            string sStart = play(eng);

            // Two steps, each closed by TakeSnapshot: a wrong candidate removed, then a lock plus
            // a pruned rule.
            eng.RemoveCanidate(lstFree[1], eng.GetCanidates(lstFree[1]).First(i => i != eng.GetPlayImage(lstFree[1], true)), true);
            eng.undo.TakeSnapshot();
            string sStep1 = play(eng);
            eng.LockPosition(lstFree[0], true);
            eng.Rules[0].IsPruned = true;
            eng.undo.TakeSnapshot();
            string sStep2 = play(eng);

            // Stepping back from step 2 undoes the lock, which must raise PositionUnLocked for
            // that cell.
            eng.undo.RevertBackward();
            Assert.Equal(sStep1, play(eng));
            Assert.Contains(lstUnlocked, p => p.IsEqual(lstFree[0]));
            eng.undo.RevertBackward();
            Assert.Equal(sStart, play(eng));
            Assert.False(eng.undo.CanRevertBackward);
            eng.undo.RevertForward();
            eng.undo.RevertForward();
            Assert.Equal(sStep2, play(eng));
            Assert.False(eng.undo.CanRevertForward);

            // RevertToBeginning jumps straight to the Begin state yet keeps later snapshots
            // reachable, so CanRevertForward is true.
            eng.undo.RevertToBeginning();
            Assert.Equal(sStart, play(eng));
            Assert.True(eng.undo.CanRevertForward);
        }

        // CSaveStatistics.SaveGameState / actGame.CEngineGenerate.loadLastGame
        static CEngine resume(CEngine eng)
        {
            // Writes the game to lg.bin and reads it through a second CLastGame, so the resumed
            // engine's state comes from the file; SaveGame and ResumeGame are both expected to
            // return false, and the resumed engine takes the saved engine's Config.
            var lastGame = new CLastGame(new CFileSystem("lg.bin", true));
            lastGame.IsGameAbleToBeResumed = true;
            Assert.False(lastGame.SaveGame(eng));
            var resumed = new CEngine();
            var lastGameRead = new CLastGame(new CFileSystem("lg.bin", true));
            Assert.True(lastGameRead.IsGameAbleToBeResumed);
            Assert.False(lastGameRead.ResumeGame(resumed, eng.Config));
            // Begin runs on the resumed engine as after a load in the game; the test below still
            // steps back to the saved start, so the loaded undo history survives it.
            resumed.undo.Begin();
            return resumed;
        }

        [Fact]
        public void SavedGameResumesWithBoardCandidatesRulesAndUndoHistory()
        {
            CEngine eng = newGame(4242);
            CPos pos = cells(eng).First(p => !eng.IsStartingImage(p));
            string sStart = play(eng);
            eng.LockPosition(pos, true);
            eng.Rules[0].IsPruned = true;
            eng.undo.TakeSnapshot();

            // The resumed engine must match the saved board and progress, step back to sStart and
            // forward again to the saved state.
            CEngine resumed = resume(eng);

            Assert.Equal(board(eng), board(resumed));
            Assert.Equal(play(eng), play(resumed));
            resumed.undo.RevertBackward();
            Assert.Equal(sStart, play(resumed));
            resumed.undo.RevertForward();
            Assert.Equal(play(eng), play(resumed));
        }

        [Fact]
        public void ResumedGameKeepsItsGridRecordAndPlaysOnLikeTheSavedOne()
        {
            // Adds ten Easy wins per board size first, so the 3x3 grid record shows 10 completions
            // that must survive the resume.
            CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomEasyWins);    // code 4242421: ten Easy wins per board size
            CEngine eng = newGame(4242);
            CPos pos = cells(eng).First(p => !eng.IsStartingImage(p));
            int iImage = eng.GetPlayImage(pos, true);
            eng.LockPosition(pos, true);

            CEngine resumed = resume(eng);
            Assert.Equal(10, eng.HistoricGridStaticstic.TotalGamesCompleted);
            Assert.Equal(10, resumed.HistoricGridStaticstic.TotalGamesCompleted);

            // the same moves in the saved game and the resumed one: the locked image tapped back into another
            // square (which unlocks it), then a wrong picture pruned from a third square
            CPos[] lstOther = cells(eng).Where(p => !p.IsEqual(pos) && !eng.IsStartingImage(p)).ToArray();
            // iWrong is neither the locked image nor the third cell's answer, so removing it is a
            // plain wrong-candidate prune.
            int iWrong = eng.GetCanidates(lstOther[1]).First(i => i != iImage && i != eng.GetPlayImage(lstOther[1], true));
            foreach (CEngine e in new[] { eng, resumed })
            {
                // The same two moves on both engines in turn; equal fingerprints afterwards show
                // the resumed game reacts exactly as the saved one.
                Assert.True(e.AddCanidate(lstOther[0], iImage, true));
                Assert.True(e.RemoveCanidate(lstOther[1], iWrong, true));
            }
            Assert.Equal(play(eng), play(resumed));
        }

        [Fact]
        public void ExtraChecksInAGameCheckedByThePlayerCancelTheBonus()
        {
            // Medium games do not validate on their own, so checks happen only where the test
            // mimics the Check button.
            CEngine eng = newGame(4242, CGameParameters.enDifficulty.Medium);
            Assert.False(eng.GameParameters.IsAutoValidate);
            // One check on an unfinished board, then every free cell locked to its answer and a
            // second check: no strikes, yet the game ends as a non-perfect win with bonus 0 and a
            // total equal to the score without bonus.
            eng.GameStaticstic.NoOfTotalChecks++;                                   // the Check button, as actGame presses it
            eng.VerifyGame();
            foreach (CPos p in cells(eng).Where(p => !eng.IsStartingImage(p)))
                eng.LockPosition(p, true);
            eng.GameStaticstic.NoOfTotalChecks++;
            eng.VerifyGame();

            Assert.Equal(0, eng.Strikes);
            Assert.Equal(CGameStaticstic.enGameStatus.EndedNonPerfectWin, eng.GameStaticstic.GameStatus);
            Assert.Equal(0, eng.GameStaticstic.Bonus);
            Assert.Equal(eng.GameStaticstic.ScoreWithoutBonus, eng.GameStaticstic.ScoreTotal);
        }

        /// <summary>
        /// Each trait's enum value doubles as its trait image ID; every image in that trait's group
        /// must list it among its traits.
        /// </summary>
        [Fact]
        public void EachPictureOfATraitGroupKnowsThatTrait()
        {
            // as CEngine looks up the traits of a rule's pictures to swap them for a trait
            foreach (CImageCategories.enTrait trait in Enum.GetValues<CImageCategories.enTrait>())
                foreach (int iImageID in CImageCategories.GetImageIDsForTraitImageID((int)trait))
                    Assert.Contains((int)trait, CImageCategories.GetTraitImageIDsThatImageIDIsAMemberOf(iImageID));
        }
    }
}
