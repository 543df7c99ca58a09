/*
 * Encodes a game's board size, difficulty, image category and seed into one nine-digit number, and
 * decodes it back. The first digit is an enBoardSizes value, the second an enDiffCat value, and
 * the last seven are the zero-padded seed. A number is built by joining these as strings and read
 * back by slicing the zero-padded string. Seeds for new games come from a small counter kept in a
 * file by the nested CFreeGameIndexManager, which loads lazily and writes on change.
 * FormatGameNumber turns a number into a dashed display string.
 */
using System;
using TorraNex.Android_Platform;
using Android.Util;

namespace TorraNex
{
    public class CGameNumber
    {
        /// <summary>
        /// These values are stored as the first digit of game numbers, so renumbering them would
        /// misread existing numbers. Since they run from 1 to 9, a built number never starts with
        /// zero.
        /// </summary>
        private enum enBoardSizes
        {
            Size3x3 = 1,
            Size4x4 = 2,
            Size5x5 = 3,
            Size3x4 = 4,
            Size3x5 = 5,
            Size4x3 = 6,
            Size4x5 = 7,
            Size5x3 = 8,
            Size5x4 = 9,
        }
        /// <summary>
        /// These values, 0 to 5, fill the second digit. Ludicrous is split by image category, while
        /// the other difficulties always decode with Standard images.
        /// </summary>
        private enum enDiffCat
        {
            EasyStandard,
            NormalStandard,
            HardStandard,
            LudicrousJugs,
            LudicrousSmiles,
            LudicrousBlocks
        }

        public const int GAME_NUMBER_LENGTH = 9;
        /// <summary>
        /// Seven digits is the width GAME_SEED_PARSE_FORMAT pads to. A larger seed would push the
        /// number past nine digits and shift the slices parse reads.
        /// </summary>
        public const int MAX_GAME_SEED = 9999999;
        private const string GAME_SEED_PARSE_FORMAT = "{0:0000000}";
        private const string GAME_NUMBER_PARSE_FORMAT = "{0:000000000}";
        private const string GAME_NUMBER_DISPLAY_FORMAT = "{0:000-000-000}";
        /// <summary>
        /// The cycle length for the persisted free-game index. The setter keeps the stored value in
        /// 0 to 9.
        /// </summary>
        public const int NUMBER_OF_DIFFERENT_FREE_GAMES_ALLOWED = 10;
        private const string KEY_GAME_FREE_INDEX = "GFI";
        /// <summary>
        /// Created on the first read of GameFreeIndex and shared by every caller.
        /// </summary>
        private static CFreeGameIndexManager _feeMan;

        public int GameSeed { get; private set; }
        public CGameParameters.enDifficulty Difficulty { get; private set; }
        public int XSize { get; private set; }
        public int YSize { get; private set; }
        public CGameParameters.enImageCategory ImageCategory { get; private set; }
        public long GameNumber { get; private set; }

        public CGameNumber(long GameNumber)
        {
            this.parse(GameNumber);
        }
        /// <summary>
        /// The encoding constructors set only GameNumber; GameSeed, sizes, difficulty and category
        /// keep their default values.
        /// </summary>
        public CGameNumber(int GameSeed, CGameParameters.enDifficulty Difficulty, CGameParameters.enImageCategory ImageCategory, int XSize, int YSize)
        {
            this.GameNumber = parse(GameSeed, Difficulty, ImageCategory, XSize, YSize);
        }
        public CGameNumber(CGameParameters GameParameters)
        {
            this.GameNumber = parse(GameParameters.GameSeed, GameParameters.Difficulty, GameParameters.ImageCategory, GameParameters.XSize, GameParameters.YSize);
        }

        /// <summary>
        /// Joins the digits as board size, category and seed. For example, 4x4, Hard and seed 42
        /// give "2" + "2" + "0000042", which is 220000042.
        /// </summary>
        static private long parse(int GameSeed, CGameParameters.enDifficulty Difficulty, CGameParameters.enImageCategory ImageCategory, int XSize, int YSize)
        {
            enBoardSizes BoardSize = sizeToBoardSize(XSize, YSize);
            enDiffCat DiffCat = difficultyAndImageCategoryToDiffCat(Difficulty, ImageCategory);
            return long.Parse(((int)BoardSize).ToString("0") + ((int)DiffCat).ToString("0") + string.Format(GAME_SEED_PARSE_FORMAT, GameSeed));
        }
        /// <summary>
        /// Any pair not listed, such as 6x6, falls back to 3x3.
        /// </summary>
        static private enBoardSizes sizeToBoardSize(int iXSize, int iYSize)
        {
            if ((iXSize == 3) && (iYSize == 3)) return enBoardSizes.Size3x3;
            if ((iXSize == 4) && (iYSize == 4)) return enBoardSizes.Size4x4;
            if ((iXSize == 5) && (iYSize == 5)) return enBoardSizes.Size5x5;
            if ((iXSize == 3) && (iYSize == 4)) return enBoardSizes.Size3x4;
            if ((iXSize == 3) && (iYSize == 5)) return enBoardSizes.Size3x5;
            if ((iXSize == 4) && (iYSize == 3)) return enBoardSizes.Size4x3;
            if ((iXSize == 4) && (iYSize == 5)) return enBoardSizes.Size4x5;
            if ((iXSize == 5) && (iYSize == 3)) return enBoardSizes.Size5x3;
            if ((iXSize == 5) && (iYSize == 4)) return enBoardSizes.Size5x4;
            return enBoardSizes.Size3x3;
        }
        static private enDiffCat difficultyAndImageCategoryToDiffCat(CGameParameters.enDifficulty Difficulty, CGameParameters.enImageCategory ImageCategory)
        {
            enDiffCat DiffCat;

            switch (Difficulty)
            {
                case CGameParameters.enDifficulty.Easy:
                    DiffCat = enDiffCat.EasyStandard; break;
                case CGameParameters.enDifficulty.Medium:
                    DiffCat = enDiffCat.NormalStandard; break;
                case CGameParameters.enDifficulty.Hard:
                    DiffCat = enDiffCat.HardStandard; break;
                // For Ludicrous the category depends on the images. Standard shares the Smiles
                // code, so it decodes back as Smiles.
                case CGameParameters.enDifficulty.Ludicrous:
                    switch (ImageCategory)
                    {
                        case CGameParameters.enImageCategory.Jugs:
                            DiffCat = enDiffCat.LudicrousJugs; break;
                        case CGameParameters.enImageCategory.Standard:
                        case CGameParameters.enImageCategory.Smiles:
                            DiffCat = enDiffCat.LudicrousSmiles; break;
                        case CGameParameters.enImageCategory.Blocks:
                            DiffCat = enDiffCat.LudicrousBlocks; break;
                        default:
                            throw new Exception("Unhandled ImageCategory of " + ImageCategory.ToString());
                    }
                    break;
                default:
                    throw new Exception("Unhandled Difficulty of " + Difficulty.ToString());
            }
            return DiffCat;
        }

        private void parse(long lGameNumber)
        {
            this.GameNumber = lGameNumber;

            // Padding to nine digits restores leading zeros so the fixed slices line up. 220000042
            // reads as board 2 (4x4), category 2 (Hard, Standard) and seed 42.
            string s = string.Format(GAME_NUMBER_PARSE_FORMAT, lGameNumber);
            // A digit with no defined member, such as 0 for board size or 6 to 9 for the category,
            // still converts. The default branches of the switches below then give 3x3, or Medium
            // with Standard images.
            enBoardSizes BoardSizeCategory = intToBoardSize(int.Parse(s.Substring(0, 1)));
            enDiffCat DiffSubCat = intToDiffCat(int.Parse(s.Substring(1, 1)));
            this.GameSeed = int.Parse(s.Substring(2, 7));
            switch (BoardSizeCategory)
            {
                case enBoardSizes.Size3x3:
                    XSize = 3; YSize = 3;
                    break;
                case enBoardSizes.Size3x4:
                    XSize = 3; YSize = 4;
                    break;
                case enBoardSizes.Size4x4:
                    XSize = 4; YSize = 4;
                    break;
                case enBoardSizes.Size5x5:
                    XSize = 5; YSize = 5;
                    break;
                case enBoardSizes.Size3x5:
                    XSize = 3; YSize = 5;
                    break;
                case enBoardSizes.Size4x3:
                    XSize = 4; YSize = 3;
                    break;
                case enBoardSizes.Size4x5:
                    XSize = 4; YSize = 5;
                    break;
                case enBoardSizes.Size5x3:
                    XSize = 5; YSize = 3;
                    break;
                case enBoardSizes.Size5x4:
                    XSize = 5; YSize = 4;
                    break;
                default:
                    XSize = 3; YSize = 3;
                    break;
            }
            switch (DiffSubCat)
            {
                case enDiffCat.EasyStandard:
                    Difficulty = CGameParameters.enDifficulty.Easy;
                    ImageCategory = CGameParameters.enImageCategory.Standard;
                    break;
                case enDiffCat.NormalStandard:
                    Difficulty = CGameParameters.enDifficulty.Medium;
                    ImageCategory = CGameParameters.enImageCategory.Standard;
                    break;
                case enDiffCat.HardStandard:
                    Difficulty = CGameParameters.enDifficulty.Hard;
                    ImageCategory = CGameParameters.enImageCategory.Standard;
                    break;
                case enDiffCat.LudicrousJugs:
                    Difficulty = CGameParameters.enDifficulty.Ludicrous;
                    ImageCategory = CGameParameters.enImageCategory.Jugs;
                    break;
                case enDiffCat.LudicrousSmiles:
                    Difficulty = CGameParameters.enDifficulty.Ludicrous;
                    ImageCategory = CGameParameters.enImageCategory.Smiles;
                    break;
                case enDiffCat.LudicrousBlocks:
                    Difficulty = CGameParameters.enDifficulty.Ludicrous;
                    ImageCategory = CGameParameters.enImageCategory.Blocks;
                    break;
                default:
                    Difficulty = CGameParameters.enDifficulty.Medium;
                    ImageCategory = CGameParameters.enImageCategory.Standard;
                    break;
            }
        }

        static private enBoardSizes intToBoardSize(int iValue)
        {
            enBoardSizes eRetVal = enBoardSizes.Size3x3;
            try
            {
                eRetVal = (enBoardSizes)iValue;
            }
            catch (Exception)
            {
            }
            return eRetVal;
        }
        static private enDiffCat intToDiffCat(int iValue)
        {
            enDiffCat eRetVal = enDiffCat.NormalStandard;
            try
            {
                eRetVal = (enDiffCat)iValue;
            }
            catch (Exception)
            {
            }
            return eRetVal;
        }

        /// <summary>
        /// The getter creates the manager and reads the stored index on first use. The setter wraps
        /// the value into 0 to 9 and saves it, so assigning 10 stores 0.
        /// </summary>
        public static int GameFreeIndex
        {
            get {
                if(null == _feeMan)
                {
                    _feeMan = new CFreeGameIndexManager();
                }
                return _feeMan.GameFreeIndex;
            }
            set {
                _feeMan.GameFreeIndex = value % NUMBER_OF_DIFFERENT_FREE_GAMES_ALLOWED;
            }
        }

        /// <summary>
        /// Advances the stored index and returns the new value, so successive seeds cycle 1, 2, up
        /// to 9, then 0. Both the read and the write of the increment go through the file-backed
        /// manager.
        /// </summary>
        public static int GetRandomGameSeed(Random rnd)
        {
            GameFreeIndex++;
            return GameFreeIndex;
        }
        /// <summary>
        /// Encodes the given parameters with the next seed from the cycle.
        /// </summary>
        public static long GetRandomGameNumber(Random rnd, CGameParameters GameParameters)
        {
            return parse(GetRandomGameSeed(rnd), GameParameters.Difficulty, GameParameters.ImageCategory, GameParameters.XSize, GameParameters.YSize);
        }
        /// <summary>
        /// Normally shows all nine digits grouped as 000-000-000, so 220000042 becomes
        /// "220-000-042". With MaskLeadingZeros set and a number below 100000000, the zeros are
        /// dropped and the digits are grouped in threes from the left. So 12345 gives "123-45", and
        /// 0 gives an empty string.
        /// </summary>
        public static string FormatGameNumber(long GameNumber, bool MaskLeadingZeros = false)
        {
            string s = string.Format(GAME_NUMBER_DISPLAY_FORMAT, GameNumber);
            if (MaskLeadingZeros && (s.Substring(0, 1) == "0"))
            {
                s = string.Empty;
                if (0 != GameNumber)
                {
                    string narrowed = GameNumber.ToString();
                    int iColCount = 3;
                    for (int i = 0; i < narrowed.Length; i++)
                    {
                        // A dash goes before the fourth, seventh and every later third digit,
                        // counted from the left.
                        if (0 == iColCount)
                        {
                            s += "-";
                            iColCount = 3;
                        }
                        iColCount--;
                        s += narrowed.Substring(i, 1);
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Keeps the free-game index in memory and mirrors it to LICNESE_FILE. The loaded flag
        /// means the file is read at most once.
        /// </summary>
        private class CFreeGameIndexManager : IFileSystemClient
        {
            private bool _bIsLoaded;
            private int _iGameFreeIndex;

            public int GameFreeIndex
            {
                get
                {
                    // The first read pulls the value from the file.
                    if (!_bIsLoaded)
                    {
                        _bIsLoaded = true;
                        IFileSystemAgent fs = new CFileSystem(CCommon.LICNESE_FILE, true);
                        this.Load("", fs);
                    }
                    return _iGameFreeIndex;
                }
                set
                {
                    // Writes only when the value changes or nothing has been loaded yet. A set
                    // before any read marks the index as loaded without reading the file, so it
                    // overwrites the stored value.
                    if (!_bIsLoaded
                    || (_iGameFreeIndex != value))
                    {
                        _bIsLoaded = true;
                        _iGameFreeIndex = value;
                        IFileSystemAgent fs = new CFileSystem(CCommon.LICNESE_FILE, true);
                        this.Save("", fs);
                    }
                }
            }

            public void Save(string KeyPrefix, IFileSystemAgent FileSystem)
            {
                FileSystem.PutInt(KEY_GAME_FREE_INDEX, this._iGameFreeIndex);
            }

            public void Load(string KeyPrefix, IFileSystemAgent FileSystem)
            {
                // Reads through the bundle interface, so the file system agent must also be an
                // IBundleAgent. A missing key gives 0.
                _iGameFreeIndex = ((IBundleAgent)FileSystem).GetInt(KEY_GAME_FREE_INDEX, 0);
            }
        }

    }
}
