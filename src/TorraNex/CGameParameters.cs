using System;

using Android.OS;
using Android.Content;

namespace TorraNex {
    /// <summary>
    /// Parameters that describe the game. It is modified by the soft switches in the games.
    /// </summary>
    public class CGameParameters: IBundleClient, IFileSystemClient, ISpecialClient {
        /// <summary>
        /// Difficulty levels for the game.
        /// </summary>
        public enum enDifficulty { Easy, Medium, Hard , Ludicrous};

        /// <summary>
        /// Different groups of pictures used in the game.
        /// </summary>
        public enum enImageCategory { Standard, Jugs, Smiles, Blocks }

        /// <summary>
        /// Prefix string to all keys.
        /// </summary>
        private const string KEY_PREFIX = "CGP.";
        private const string KEY_GAME_SEED = KEY_PREFIX + "Seed";
        private const string KEY_DIFFICULTY = KEY_PREFIX + "Difficulty";
        private const string KEY_XSIZE = KEY_PREFIX + "XSize";
        private const string KEY_YSIZE = KEY_PREFIX + "YSize";
        private const string KEY_IMAGE_CATEGORY = KEY_PREFIX + "ImageCategory";
        private const string KEY_SHOW_ONLY_RELEVANT_RULES = KEY_PREFIX + "ShowOnlyRelevantRules";
        /// <summary>
        /// The stored key text differs from the constant's name, and saved bundles and files are
        /// read back by this text, so changing it makes previously saved easter-egg settings load
        /// as the default false.
        /// </summary>
        private const string KEY_INCLUDE_EASTER_EGG_IMAGES = KEY_PREFIX + "ShowImpliedRules";
        private const string KEY_ALWAYS_SHOW_ERRORS = KEY_PREFIX + "AlwaysShowErrors";
        private const string KEY_SHOW_ERRORS_ENABLED = KEY_PREFIX + "ShowErrorsENABLED";

        public const int MAX_GAME_SEED = 9999999;
        private int _iGameSeed;

        /// <summary>
        /// Random Seed for the game.
        /// </summary>
        public int GameSeed {
            get {
                return _iGameSeed;
            }
            // The seed is set only by the constructors, by Load and by ResetSeed.
            private set {
                _iGameSeed = value;
            }
        }

        private enDifficulty _difficulty;
        /// <summary>
        /// Difficult for the game. THis includes the difficulty restrictions. The difficulty levels influence the rules generated for the game by the random number generator.
        /// </summary>
        public enDifficulty Difficulty
        {
            get
            {
                return _difficulty;
            }
            set
            {
                _difficulty = value;
            }
        }

        private int _iXSize = 3;
        /// <summary>
        /// The number of properties, XSize=4 for example e.g. 4 colours of picture frame , so there are 4 different frame colours of pictures. The standard game is 4X4
        /// </summary>
        public int XSize
        {
            get
            {
                return _iXSize;
            }
            set
            {
                _iXSize = value;
            }            
        }

        private int _iYSize = 3;
        /// <summary>
        /// The number of layers, YSize=4 for example e.g. 4 room of different styles of picture frame , so there are 4 different layers to a picture. The standard game is 4X4
        /// </summary>
        public int YSize
        {
            get
            {
                return _iYSize;
            }
            set
            {
                _iYSize = value;
            }
        }

        private enImageCategory _imageCategory;
        public enImageCategory ImageCategory
        {
            get
            {
                return _imageCategory;
            }
            set
            {
                _imageCategory = value;
            }
        }
        /// <summary>
        /// Whether to include the Easter Egg images. Images that are in one of the grid squares but do not match the logical puzzle.
        /// </summary>
        public bool IsIncludeEasterEggImages { get; private set; }

        /// <summary>
        /// If selected only the relevant rules out of the puzzle are shown
        /// </summary>
        public bool IsShowOnlyRelevantRules { get; private set; }

        /// <summary>
        /// Whether to always show all the errors. If disabled (default) errors are only shown when all the rules have been evaluated and at least one of them produces an error.
        /// </summary>
        public bool IsAlwaysShowErrors { get; set; }

        /// <summary>
        /// Whether to show any errors at all. 
        /// </summary>
        public bool IsShowErrorsEnabled { get; set; }

        /// <summary>
        /// Returns a game number for this set of parameters. Parameter-sets that are identical produce an indentical game number. This is used to share puzzles betwenn players.
        /// </summary>
        public long GameNumber
        {
            get
            {
                // A new CGameNumber is built from the current values on each read, so the number
                // follows any change to the parameters.
                return new CGameNumber(this).GameNumber;
            }
        }

        public bool IsCheat
        {
            get
            {
                // Only the relevant-rules switch counts as a cheat; the easter-egg and error
                // switches do not.
                return IsShowOnlyRelevantRules;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="KeyPrefix"></param>
        /// <param name="Bundle"></param>
        public CGameParameters(string KeyPrefix, IBundleAgent Bundle)
            : base() {
            Load(KeyPrefix, Bundle);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="FileSystem"></param>
        public CGameParameters(IFileSystemAgent FileSystem, bool IsResetSeed = false) {
            // The seed is reset after Load, otherwise Load would overwrite the new seed with the
            // stored one.
            Load(FileSystem);
            if (IsResetSeed) {
                ResetSeed();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="FileSystem">File system to load parameters from</param>
        /// <param name="GameNumber">The game number which sets all of the paramters, using this will ignore any other settings that were loaded</param>
        public CGameParameters(IFileSystemAgent FileSystem, long GameNumber) {
            // Load runs first so the flags (easter eggs, relevant rules, error display) come from
            // the file. The game number then overwrites only seed, difficulty, image category and
            // sizes.
            Load(FileSystem);

            // The game number fixes the puzzle, so the same number yields the same seed,
            // difficulty, category and size on any device.
            CGameNumber gameNumber = new CGameNumber(GameNumber);
            Difficulty = gameNumber.Difficulty;
            GameSeed = gameNumber.GameSeed;
            ImageCategory = gameNumber.ImageCategory;
            XSize = gameNumber.XSize;
            YSize = gameNumber.YSize;
        }

        /// <summary>
        /// If the seed has previously been set, create a new random seed - this will always change the puzzle
        /// </summary>
        public void ResetSeed() {
            // The new seed comes from CGameNumber and replaces any seed that was loaded.
            GameSeed = CGameNumber.GetRandomGameSeed(new Random());
        }

        public void Save(string KeyPrefix, IBundleAgent Bundle) {
            Bundle.PutInt(KeyPrefix + KEY_GAME_SEED, GameSeed);
            // Enums are saved as their int value, so reordering or inserting enum members changes
            // what existing saved data loads as.
            Bundle.PutInt(KeyPrefix + KEY_DIFFICULTY, (int)Difficulty);
            Bundle.PutInt(KeyPrefix + KEY_XSIZE, XSize);
            Bundle.PutInt(KeyPrefix + KEY_YSIZE, YSize);
            Bundle.PutInt(KeyPrefix + KEY_IMAGE_CATEGORY, (int)ImageCategory);
            Bundle.PutBool(KeyPrefix + KEY_SHOW_ONLY_RELEVANT_RULES, IsShowOnlyRelevantRules);
            Bundle.PutBool(KeyPrefix + KEY_INCLUDE_EASTER_EGG_IMAGES, IsIncludeEasterEggImages);
            Bundle.PutBool(KeyPrefix + KEY_ALWAYS_SHOW_ERRORS, IsAlwaysShowErrors);
            Bundle.PutBool(KeyPrefix + KEY_SHOW_ERRORS_ENABLED, IsShowErrorsEnabled);
        }

        public void Load(string KeyPrefix, IBundleAgent Bundle) {
            // With no saved seed, the seed is 0.
            GameSeed = Bundle.GetInt(KeyPrefix + KEY_GAME_SEED, 0);
            // No range check is made here. A stored number outside enDifficulty makes the
            // difficulty-based getters below throw "Unhandled difficulty".
            Difficulty = (enDifficulty)Bundle.GetInt(KeyPrefix + KEY_DIFFICULTY, (int)enDifficulty.Easy);
            // With no saved sizes, the default is 3x3, the same as the field initialisers.
            XSize = Bundle.GetInt(KeyPrefix + KEY_XSIZE, 3);
            YSize = Bundle.GetInt(KeyPrefix + KEY_YSIZE, 3);

            IsShowOnlyRelevantRules = Bundle.GetBool(KeyPrefix + KEY_SHOW_ONLY_RELEVANT_RULES, false);

            IsIncludeEasterEggImages = Bundle.GetBool(KeyPrefix + KEY_INCLUDE_EASTER_EGG_IMAGES, false);

            IsAlwaysShowErrors = Bundle.GetBool(KeyPrefix + KEY_ALWAYS_SHOW_ERRORS, false);

            IsShowErrorsEnabled = Bundle.GetBool(KeyPrefix + KEY_SHOW_ERRORS_ENABLED, false);

            // Standard is used when no category was saved.
            int iImageCategory = Bundle.GetInt(KeyPrefix + KEY_IMAGE_CATEGORY, (int)enImageCategory.Standard);
            try {
                ImageCategory = (enImageCategory)iImageCategory;
            } catch ( Exception ) {
                ImageCategory = enImageCategory.Standard;
            }
        }

        public void Save(IFileSystemAgent FileSystem) {
            // An empty prefix gives keys such as "CGP.Seed". A bundle prefix such as "A." gives
            // "A.CGP.Seed".
            Save("", FileSystem);
        }

        public void Load(IFileSystemAgent FileSystem) {
            Load("", FileSystem);
        }

        public void Save(string KeyPrefix, IFileSystemAgent FileSystem) {
            // The cast picks the IBundleAgent overload. Without it, this call would bind back to
            // this same method and recurse. The agent must also implement IBundleAgent, or the
            // cast throws InvalidCastException.
            Save(KeyPrefix, (IBundleAgent)FileSystem);
        }

        public void Load(string KeyPrefix, IFileSystemAgent FileSystem) {
            // The cast picks the IBundleAgent overload, as in Save; without it this call would
            // recurse into itself.
            Load(KeyPrefix, (IBundleAgent)FileSystem);
        }

        /// <summary>
        /// This list must match the cases handled in ActivateSpeical. A special reported here but
        /// not handled there would be accepted and then do nothing.
        /// </summary>
        public bool SupportSpecial(CSpecials.enSpecial Special) {
            switch (Special) {
                case CSpecials.enSpecial.EnableEasterEggImages:
                case CSpecials.enSpecial.DisbleEasterEggImages:
                case CSpecials.enSpecial.EnableShowRelevantRules:
                case CSpecials.enSpecial.DisableShowRelevantRules:
                case CSpecials.enSpecial.EnableShowErrors:
                case CSpecials.enSpecial.DisableShowErrors:
                    return true;
            }
            return false;
        }

        public void ActivateSpeical(CSpecials.enSpecial Special) {
            switch (Special) {
                case CSpecials.enSpecial.EnableEasterEggImages:
                    IsIncludeEasterEggImages = true;
                    break;
                case CSpecials.enSpecial.DisbleEasterEggImages:
                    IsIncludeEasterEggImages = false;
                    break;
                case CSpecials.enSpecial.EnableShowRelevantRules:
                    IsShowOnlyRelevantRules = true;
                    break;
                case CSpecials.enSpecial.DisableShowRelevantRules:
                    IsShowOnlyRelevantRules = false;
                    break;
                // The show-errors specials set IsAlwaysShowErrors, not IsShowErrorsEnabled.
                case CSpecials.enSpecial.EnableShowErrors:
                    IsAlwaysShowErrors = true;
                    break;
                case CSpecials.enSpecial.DisableShowErrors:
                    IsAlwaysShowErrors = false;
                    break;
            }
        }

        public static string DifficultyToString(enDifficulty Difficulty ) {
            switch ( Difficulty ) {
                case enDifficulty.Easy:
                    return "Easy";
                case enDifficulty.Medium:
                    // Medium is shown to the player as "Normal".
                    return "Normal";
                case enDifficulty.Hard:
                    return "Hard";
                case enDifficulty.Ludicrous:
                    return "Ludicrous";
            }
            // Thrown for any value outside the enum, for example an unknown number loaded from a
            // bundle.
            throw new Exception("Unhandled Difficulty");
        }

        public string DifficultyName
        {
            get
            {
                return DifficultyToString(Difficulty);
            }
        }

        /// <summary>
        /// The rule tables are static fields that alias one another and are initialised in
        /// declaration order, so a table must stay below the one it copies or it would be copied
        /// while still null. The array returned here is the shared instance, so changing its
        /// contents changes every size and difficulty that aliases it.
        /// </summary>
        public CRule.enRuleType[] RulesAllowed
        {
            get
            {
                return getRulesAllowed(Difficulty, XSize, YSize );
            }
        }

        /// <summary>
        /// How many images are shown at the start of the game
        /// </summary>
        public int NoOfStartingImages
        {
            get
            {
                return getNoOfStartingImages(Difficulty);
            }
        }

        public int NumberOfCells
        {
            get
            {
                // Example: a 4x4 game has 16 cells.
                return XSize * YSize;
            }
        }

        /// <summary>
        /// Return the difficult factor . Range is  >= 1.0 where the higher the number the more difficult the game play is
        /// </summary>
        public double DifficultyFactor
        {
            get
            {
                switch ( Difficulty )
                {
                    case enDifficulty.Easy:
                        return 1.0;
                    case enDifficulty.Medium:
                        return 1.4;
                    case enDifficulty.Hard:
                        return 1.8;
                    case enDifficulty.Ludicrous:
                        // In Ludicrous the factor also depends on the image set. Smiles has no
                        // case of its own and takes the default 2.2, the same as Standard.
                        switch ( ImageCategory)
                        {
                            case enImageCategory.Standard:
                                return 2.2;
                            case enImageCategory.Jugs:
                                return 2.6;
                            case enImageCategory.Blocks:
                                return 3.2;
                            default:
                                return 2.2;
                        }
                }
                // Reached only for a difficulty outside the enum.
                throw new Exception("Unhandled DifficultyFactor");
            }
        }

        /// <summary>
        /// Compute a number of game cells factor a factor that makes large number of cells more difficult to solve
        /// </summary>
        public double NumberOfCellsFactor
        {
            get
            {
                // Example: 3x3 gives (3 - 3) * 15 = 0, raised to the floor of 1.0. 4x4 gives (4 -
                // 3) * 15 = 15. 5x5 gives 30. 3x4 gives (3.46 - 3) * 15, about 6.96. The result is
                // never below 1.0.
                return Math.Max( (Math.Sqrt(NumberOfCells) - 3) * 15, 1.0 );
            }
        }

        /// <summary>
        /// How many strikes the player can get away with before game over.
        /// </summary>
        public int MaxNumberOfStrikes
        {
            get
            {
                switch (Difficulty)
                {
                    case enDifficulty.Easy:
                        // Every level currently allows the same 3 strikes.
                        return 3;
                    case enDifficulty.Medium:
                        return 3;
                    case enDifficulty.Hard:
                        return 3;
                    case enDifficulty.Ludicrous:
                        return 3;
                }
                throw new Exception("Unhandled difficulty");
            }
        }

        /// <summary>
        /// Maximum number of rule checkes the player can make before game over
        /// </summary>
        public int MaxNumberOfChecks
        {
            get
            {
                switch ( Difficulty )
                {
                    case enDifficulty.Easy:
                        // 0 stands for unlimited checks, so callers must not treat it as a limit
                        // of zero.
                        return 0; // unlimited
                    case enDifficulty.Medium:
                        return 5;
                    case enDifficulty.Hard:
                        return 5;
                    case enDifficulty.Ludicrous:
                        return 5;
                }
                throw new Exception("Unhandled difficulty");
            }
        }

        /// <summary>
        /// True if the order of the images will be shuffled. By their nature the Left/Right/Above/Below rules confuse the player because the images are not in a non-descending order.
        /// </summary>
        public bool IsShuffledImages
        {
            get
            {
                switch ( Difficulty )
                {
                    case enDifficulty.Easy:
                        // Only Easy keeps the images in order; every other level shuffles them.
                        return false;
                    case enDifficulty.Medium:
                    case enDifficulty.Hard:
                    case enDifficulty.Ludicrous:
                        return true;
                }
                throw new Exception("Unhandled difficulty");
            }
        }

        /// <summary>
        /// If true the clue boxes lock effectively removing the rule from the game until it causes an error
        /// </summary>
        public bool IsAutoLock
        {
            get
            {
                switch( Difficulty )
                {
                    case enDifficulty.Easy:
                    case enDifficulty.Medium:
                    case enDifficulty.Hard:
                    case enDifficulty.Ludicrous:
                        // Every level currently locks clue boxes. The switch still throws for a
                        // difficulty outside the enum.
                        return true;
                }
                throw new Exception("Unhandled difficulty");
            }
        }

        public bool IsAutoValidate
        {
            get
            {
                switch( Difficulty )
                {
                    case enDifficulty.Easy:
                        // Only Easy validates automatically.
                        return true;
                    case enDifficulty.Medium:
                    case enDifficulty.Hard:
                    case enDifficulty.Ludicrous:
                        return false;
                }
                throw new Exception("Unhandled difficulty");
            }
        }

        /// <summary>
        /// If true the errors will be illuminated when they occur
        /// </summary>
        public bool IsShowValidationErrors
        {
            get {
                // This overrides every difficulty, Ludicrous included.
                if ( IsAlwaysShowErrors ) {
                    return true;
                }

                switch ( Difficulty ) {
                    case enDifficulty.Easy:
                        return true;
                    case enDifficulty.Medium:
                    case enDifficulty.Hard:
                        // Medium and Hard show errors only when IsShowErrorsEnabled is set.
                        // Ludicrous ignores that flag.
                        return IsShowErrorsEnabled;
                    case enDifficulty.Ludicrous:
                        return false;
                }
                throw new Exception("Unhandled difficulty");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="GameSeed"></param>
        /// <param name="Difficulty"></param>
        /// <param name="XSize"></param>
        /// <param name="YSize"></param>
        /// <param name="ImageCategory"></param>
        /// <param name="IsShowShortRules"></param>
        /// <param name="IsIncludeEasterEggImages"></param>
        /// <param name="IsAlwaysShowErrors"></param>
        public CGameParameters(int GameSeed, enDifficulty Difficulty, int XSize, int YSize, enImageCategory ImageCategory, bool IsShowShortRules, bool IsIncludeEasterEggImages, bool IsAlwaysShowErrors ) {
            this.GameSeed = GameSeed;
            this.Difficulty = Difficulty;
            this.XSize = XSize;
            this.YSize = YSize;
            this.ImageCategory = ImageCategory;
            this.IsShowOnlyRelevantRules = IsShowShortRules;
            this.IsIncludeEasterEggImages = IsIncludeEasterEggImages;
            this.IsAlwaysShowErrors = IsAlwaysShowErrors;
        }

        /// <summary>
        /// Retrieve a rule list for a givem difficulty level
        /// </summary>
        /// <param name="Difficulty">Which difficulty level? To implement more rules in more complex games</param>
        /// <param name="XSize">Width of the game</param>
        /// <param name="YSize">Height of the game</param>
        /// <returns>List of rules used in the game</returns>
        private static CRule.enRuleType[] getRulesAllowed(enDifficulty Difficulty, int XSize, int YSize) {
            // The smaller side picks the table, so a 3x5 game uses the 3 tables. A side of 5 or
            // more, and also a side below 3, falls to the default and uses the 5 tables.
            int size = (XSize < YSize) ? XSize : YSize;
            switch (size) {
                case 3:
                    switch (Difficulty) {
                        case enDifficulty.Easy:
                            return rulesBy3Easy;
                        case enDifficulty.Medium:
                            return _rulesBy3Normal;
                        case enDifficulty.Hard:
                            return _rulesBy3Hard;
                        case enDifficulty.Ludicrous:
                            return _rulesBy3Ludicrous;
                    }
                    break;
                case 4:
                    switch (Difficulty) {
                        case enDifficulty.Easy:
                            return _rulesBy4Easy;
                        case enDifficulty.Medium:
                            return _rulesBy4Normal;
                        case enDifficulty.Hard:
                            return _rulesBy4Hard;
                        case enDifficulty.Ludicrous:
                            return _rulesBy4Ludicrous;
                    }
                    break;
                default:
                    switch (Difficulty) {
                        case enDifficulty.Easy:
                            return _rulesBy5Easy;
                        case enDifficulty.Medium:
                            return _rulesBy5Normal;
                        case enDifficulty.Hard:
                            return _rulesBy5Hard;
                        case enDifficulty.Ludicrous:
                            return _rulesBy5Ludicrous;
                    }
                    break;
            }
            // Reached only for a difficulty outside the enum, because every listed case returns.
            throw new Exception(string.Format("Game rule set not defined for {0} accross {1}", size, Difficulty.ToString()));
        }


        private static int getNoOfStartingImages(enDifficulty Difficulty) {
            switch ( Difficulty )
            {
                case enDifficulty.Easy:
                    // Every level currently starts with one image shown.
                    return 1;
                case enDifficulty.Medium:
                    return 1;
                case enDifficulty.Hard:
                    return 1;
                case enDifficulty.Ludicrous:
                    return 1;
            }
            throw new Exception("Unhandled difficulty of " + Difficulty.ToString() );
        }

        public static CGameNumber ParseGameNumber( long GameNumber ) {
            return new CGameNumber(GameNumber);
        }


        /// <summary>
        /// Rules enabled for the game, easy mode, 3x3 game
        /// </summary>
        private static CRule.enRuleType[] rulesBy3Easy = new CRule.enRuleType[] {
            CRule.enRuleType.A_Likes_B,
            CRule.enRuleType.A_Dislikes_B,
            CRule.enRuleType.SameRow,
            CRule.enRuleType.SameColumn };

        /// <summary>
        /// Rules enabled for the game, normal mode,  3x3 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy3Normal = new CRule.enRuleType[] {
            CRule.enRuleType.A_Likes_B ,
            CRule.enRuleType.A_Dislikes_B,
            CRule.enRuleType.SameRow,
            CRule.enRuleType.SameColumn,
            CRule.enRuleType.NotSameRow ,
            CRule.enRuleType.NotSameColumn,
            CRule.enRuleType.A_LeftOf_B,
            CRule.enRuleType.A_AboveOf_B,
            CRule.enRuleType.A_RightOf_B,
            CRule.enRuleType.A_BelowOf_B };

        /// <summary>
        /// Rules enabled for the game, hard mode,  3x3 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy3Hard = _rulesBy3Normal;

        /// <summary>
        /// Rules enabled for the game, easy mode, 4x4 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy4Easy = rulesBy3Easy;

        /// <summary>
        /// Rules enabled for the game, normal mode,  4x4 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy4Normal = _rulesBy3Hard /* same as hard */;

        /// <summary>
        /// Rules enabled for the game, hard mode,  4x4 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy4Hard = _rulesBy4Normal /* same as normal */;

        /// <summary>
        /// Rules enabled for the game, easy mode, 5x5 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy5Easy = _rulesBy4Normal /* same as normal */;

        /// <summary>
        /// Rules enabled for the game, normal mode,  5x5 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy5Normal = _rulesBy4Normal /* same as normal */;

        /// <summary>
        /// Rules enabled for the game, hard mode,  5x5 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy5Hard = _rulesBy4Hard /* same as hard */;

        /// <summary>
        /// Rules enabled for the game, ludicrous mode,  3x3 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy3Ludicrous = _rulesBy3Hard;

        /// <summary>
        /// Rules enabled for the game, ludicrous mode,  4x4 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy4Ludicrous = _rulesBy4Hard;

        /// <summary>
        /// Rules enabled for the game, ludicrous mode,  5x5 game
        /// </summary>
        private static CRule.enRuleType[] _rulesBy5Ludicrous = _rulesBy5Hard;

    }
}
