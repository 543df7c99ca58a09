namespace TorraNex
{
    /// <summary>
    /// A cell of the board: x is the column, y the row.
    /// "Next to" (the Likes / Dislikes rules) means sharing a side: off is the 4-neighbourhood, diagonals do not count.
    /// </summary>
    public class CPos
    {
        public static CPos[] off = new CPos[] { new CPos(0, -1), new CPos(-1, 0), new CPos(1, 0), new CPos(0, 1) };

        public int x { get; private set; }
        public int y { get; private set; }

        public CPos(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool IsEqual(int x, int y)
        {
            return (this.x == x && this.y == y);
        }

        public bool IsEqual(CPos pos)
        {
            return IsEqual(pos.x, pos.y);
        }

        public int CompareTo(CPos other)
        {
            if (this.y != other.y)
            {
                return this.y.CompareTo(other.y);
            }
            return this.x.CompareTo(other.x);
        }

        /// <summary>
        /// True if the cell at pos + off[offIndex] lies on a board of nCols by nRows.
        /// </summary>
        public static bool IsInBounds(CPos pos, int offIndex, int nCols, int nRows)
        {
            int x = pos.x + off[offIndex].x;
            int y = pos.y + off[offIndex].y;
            return (x >= 0 && x < nCols && y >= 0 && y < nRows);
        }
    }
}
