/*
 * Checks that a game number built from a seed, a difficulty, an image category and a board size
 * can be taken apart again by the single-argument constructor. Each part must come back unchanged.
 */
using TorraNex;
using Xunit;

namespace TorraNex.Tests
{
    public class GameNumberTests
    {
        [Fact]
        public void GameNumberReadsBackItsSeedLevelCategoryAndSize()
        {
            var made = new CGameNumber(1234567, CGameParameters.enDifficulty.Ludicrous, CGameParameters.enImageCategory.Jugs, 5, 5);
            var read = new CGameNumber(made.GameNumber);

            // Pins the exact packed value, so a change in how the parts are combined fails here
            // even if the round trip still works.
            Assert.Equal(331234567L, made.GameNumber);
            Assert.Equal(1234567, read.GameSeed);
            Assert.Equal(CGameParameters.enDifficulty.Ludicrous, read.Difficulty);
            Assert.Equal(CGameParameters.enImageCategory.Jugs, read.ImageCategory);
            Assert.Equal(5, read.XSize);
            Assert.Equal(5, read.YSize);
        }

        [Fact]
        public void EveryBoardSizeReadsBack()
        {
            // Covers all nine pairs of sides from 3 to 5, including non-square boards, so swapped
            // or mixed-up X and Y sizes show up as a tuple mismatch.
            foreach (int x in new[] { 3, 4, 5 })
                foreach (int y in new[] { 3, 4, 5 })
                {
                    var read = new CGameNumber(new CGameNumber(7, CGameParameters.enDifficulty.Medium, CGameParameters.enImageCategory.Standard, x, y).GameNumber);
                    Assert.Equal((x, y), (read.XSize, read.YSize));
                }
        }
    }
}
