/*
 * Holds an image id at a board cell, and loads or saves it in a bundle as three ints. The keys are
 * built from a prefix the caller gives, so several images can share one bundle if each has its own
 * prefix.
 */
using TorraNex.Android_Platform;

namespace TorraNex
{
    /// <summary>
    /// An image (or trait) id placed at a position of the board.
    /// </summary>
    public class CImageInfo
    {
        private const string KEY_IMAGE_ID = "II.ID";
        private const string KEY_X = "II.X";
        private const string KEY_Y = "II.Y";

        public int ImageID { get; private set; }
        public CPos Pos { get; private set; }
        public int x { get { return Pos.x; } }
        public int y { get { return Pos.y; } }

        public CImageInfo(int ImageID, CPos Pos)
        {
            this.ImageID = ImageID;
            this.Pos = Pos;
        }

        public CImageInfo(string KeyPrefix, IBundleAgent Bundle)
        {
            // The stored value is a storage index, so it is converted back to an image id here;
            // Save does the reverse conversion.
            this.ImageID = CImageCategories.StorageIndexToImageId(Bundle.GetInt(KeyPrefix + KEY_IMAGE_ID));
            this.Pos = new CPos(Bundle.GetInt(KeyPrefix + KEY_X), Bundle.GetInt(KeyPrefix + KEY_Y));
        }

        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            Bundle.PutInt(KeyPrefix + KEY_IMAGE_ID, CImageCategories.ImageIdToStorageIndex(this.ImageID));
            Bundle.PutInt(KeyPrefix + KEY_X, this.x);
            Bundle.PutInt(KeyPrefix + KEY_Y, this.y);
        }

        public override string ToString()
        {
            return string.Format("{0} at {1},{2}", this.ImageID, this.x, this.y);
        }
    }
}
