/*
 * Generates and runs a grid logic puzzle in which every cell holds one image and the player works
 * out placements from generated rules that relate pairs of images. Generate seeds a random source,
 * retries createGame until a board with a solvable, pruned rule set comes out, then builds
 * per-image candidate counts and registers undo monitors; Load rebuilds the same state from the
 * bundle keys that Save writes. During play AddCanidate, RemoveCanidate, LockPosition and
 * unlockPosition edit the shared arrays Puzzle, PlayPuzzle, Locked and the per-cell candidate
 * lists, call into each other recursively for auto-lock cascades, and raise events for listeners.
 * The nested monitor classes snapshot parts of this state for CUndoRedo and write it back on undo
 * or redo, after which undo_EndOfProcess re-raises lock events for the touched cells.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using TorraNex.Android_Platform;

#endregion

namespace TorraNex
{
    /// <summary>
    /// Most members assume GameStaticstic and the board arrays exist, so an instance is only usable
    /// after Generate or Load has run; XSize and YSize read through GameStaticstic and throw a
    /// NullReferenceException before that.
    /// </summary>
    public class CEngine : IDisposable, IBundleClient, IFileSystemClient
    {
        #region UNDO-REDO CONSTANTS

        #region UNDO-REDO MONITOR ITEM KEYS (These are used for save and load operations)

        /// <summary>
        /// Each constant becomes the Name of one monitor item registered in configureUndo, so one
        /// key exists per monitored piece of state.
        /// </summary>
        public const string MON_PUZZLE = "Puzzle";
        public const string MON_PLAY_PUZZLE = "PlayPuzzle";
        public const string MON_LOCK = "Lock";
        public const string MON_CANIDATE_IMAGE_IDS = "CanidateImageIDs";
        public const string MON_SELECTION = "LastSelection";
        public const string MON_MISC = "Misc";
        public const string MON_PRUNINGS = "Prunings";
        public const string MON_RULES = "Rules";

        #endregion

        /// <summary>
        /// Created in initialize; monitor items are added to it only by configureUndo, which needs
        /// the board arrays to exist first.
        /// </summary>
        public CUndoRedo undo;

        #endregion

        #region Construction

        /// <summary>
        /// Leaves the board, rules and statistics unset; Generate must be called before the engine
        /// is used.
        /// </summary>
        public CEngine()
        {
            this.initialize();
        }

        /// <summary>
        /// initialize has to run before Load because Load ends with undo.Load and configureUndo,
        /// which both dereference undo.
        /// </summary>
        public CEngine(string KeyPrefix, IBundleAgent Bundle)
        {
            this.initialize();
            this.Load(KeyPrefix, Bundle);
        }

        #endregion
        #region Member Variables

        /// <summary>
        /// Backing field for BusyCounter; only the property setter raises BusyCounterChanged.
        /// </summary>
        private int _busyCounter;
        /// <summary>
        /// Read and written only through the bundle; Load builds it with the board size, so
        /// GameStaticstic must already be loaded when it is created.
        /// </summary>
        public CAppGridStaticstic HistoricGridStaticstic;

        //Used for Actual Game Opperations
        public CGameStaticstic GameHistory;
        /// <summary>
        /// Maps each image ID to the number of cells whose candidate list still contains it.
        /// generateNoOfRemainingPrunnings builds it from scratch, AddCanidate and RemoveCanidate
        /// keep it in step, and autoLockImages treats a count of 1 as "this image has exactly one
        /// possible cell left".
        /// </summary>
        private Dictionary<int, int> _dictNoOfRemainingPrunnings;
        /// <summary>
        /// Latch set by LockPosition the first time every non-starting cell is locked, so
        /// MarkGameAsEnded runs only once for that state; unlockPosition clears it.
        /// </summary>
        private bool _bAllImagesLocked;

        #endregion
        #region Bundle Keys

        /// <summary>
        /// Written under KEY_BUNDLE_VERSION by Save; Load reads it back with a default of 0.
        /// </summary>
        public const int BundleVersion = 1;

        //Globals
        private const string EMPTY_VALUE = "[Empty]";
        /// <summary>
        /// Every key below is appended to the caller's KeyPrefix, so one bundle can hold several
        /// engines. Because the combined string is then used as a string.Format pattern, KeyPrefix
        /// must not contain braces.
        /// </summary>
        private const string KEY_PREFIX = "CR.";
        /// <summary>
        /// Holds the BundleVersion value.
        /// </summary>
        private const string KEY_BUNDLE_VERSION = KEY_PREFIX + "BN.";

        //Forced  prefixes
        private const string KEY_GAME_STATISTICS = KEY_PREFIX + "ST.";
        /// <summary>
        /// Prefix handed to Config.Save and the CConfiguration constructor.
        /// </summary>
        private const string KEY_CONFIG = KEY_PREFIX + "CF.";
        /// <summary>
        /// Prefix handed to HistoricGridStaticstic for its own keys.
        /// </summary>
        private const string KEY_HISTORIC_GRID_STATS = KEY_PREFIX + "HG.";
        /// <summary>
        /// Stores whether GameHistory was null, so Load knows whether to read KEY_GAME_HISTORY at
        /// all.
        /// </summary>
        private const string KEY_IS_GAME_HISTORY_NULL = KEY_PREFIX + "GHN.";
        /// <summary>
        /// Prefix for GameHistory's own keys, written only when GameHistory is not null.
        /// </summary>
        private const string KEY_GAME_HISTORY = KEY_PREFIX + "GH.";

        //Bundle Keys for Puzzles
        private const string KEY_PUZZLE_TEMPLATE = KEY_PREFIX + "PZ.{0}.{1}";
        /// <summary>
        /// Per-cell key for the player's grid; {0} is x and {1} is y, so with KeyPrefix "G." cell
        /// (1,2) uses "G.CR.PPZ.1.2".
        /// </summary>
        private const string KEY_PLAY_PUZZLE_TEMPLATE = KEY_PREFIX + "PPZ.{0}.{1}";
        /// <summary>
        /// Per-cell key for the lock flag, formatted with x then y like the two puzzle templates.
        /// </summary>
        private const string KEY_LOCK_TEMPLATE = KEY_PREFIX + "LK.{0}.{1}";

        //Bundle Keys for Rules
        private const string KEY_RULE_TEMPLATE = KEY_PREFIX + "RL.{0}.";
        /// <summary>
        /// Prefix for the i-th rule in RulesToBuy; each CRule appends its own keys after it.
        /// </summary>
        private const string KEY_RULE_BUY_TEMPLATE = KEY_PREFIX + "RB.{0}.";
        /// <summary>
        /// Count of saved Rules, read first on load so the loop knows how many RL.{i}. prefixes to
        /// read.
        /// </summary>
        private const string KEY_NO_OF_RULES = KEY_PREFIX + "NoRules";
        /// <summary>
        /// Count of saved RulesToBuy entries.
        /// </summary>
        private const string KEY_NO_OF_RULES_TO_BUY = KEY_PREFIX + "NoRulesToBuy";

        //Bundle Keys for Game Parameters
        private const string KEY_NO_OF_IMAGE_IDS_ALLOWED = KEY_PREFIX + "NoOfIDsAllowed";
        /// <summary>
        /// Key for the i-th entry of ImageIDsAllowed, stored in storage-index form.
        /// </summary>
        private const string KEY_IDS_ALLOWED_TEMPLATE = KEY_PREFIX + "IDA.{0}.";
        /// <summary>
        /// Count of StartingImageIDs.
        /// </summary>
        private const string KEY_NO_OF_STARTING_IMAGE_IDS = KEY_PREFIX + "NoStarting";
        /// <summary>
        /// Key for the i-th starting image ID, stored in storage-index form.
        /// </summary>
        private const string KEY_ID_STARTING_TEMPLATE = KEY_PREFIX + "IDS.{0}.";

        //Bundle Keys for Canidates
        private List<int>[,] _lstCanidateImageIDs;
        /// <summary>
        /// Number of candidates stored for cell (x, y).
        /// </summary>
        private const string KEY_NO_OF_CANIDATE_IDS_TEMPLATE = KEY_PREFIX + "CANN.{0}.{1}";
        /// <summary>
        /// Key for candidate i of cell (x, y); the index {2} runs from 0 to the count stored under
        /// KEY_NO_OF_CANIDATE_IDS_TEMPLATE.
        /// </summary>
        private const string KEY_CANIDATE_IDS_TEMPLATE = KEY_PREFIX + "CAN.{0}.{1}.{2}";

        //Bundle Key for Selected Image
        private const string KEY_LAST_SELECTION_POSITION = KEY_PREFIX + "LST.";

        #endregion
        #region Members locals for generation

        /// <summary>
        /// Marks an empty cell in Puzzle during generation and an unplaced cell in PlayPuzzle; as a
        /// default argument it also means "use the solution image". No real image ID may equal -1.
        /// </summary>
        private const int EMPTY = -1;
        /// <summary>
        /// Retry limit inside genSolvableRuleSequenceForImage; when it is used up the method
        /// returns null, createGame reports failure and Generate starts the whole board again.
        /// </summary>
        private const int MAX_ATTEMPTS = 100;
        /// <summary>
        /// Created in Generate, from a fixed seed for the help-doc and splash boards or from
        /// GameStaticstic.GameSeed otherwise; every random choice in generation draws from it.
        /// </summary>
        private CRandom _rnd;
        /// <summary>
        /// Shuffled copy of ImageIDsAllowed; tryGetNextIDRemaining hands out its entries from the
        /// end toward index 0.
        /// </summary>
        private List<int> _ids;
        /// <summary>
        /// Number of _ids entries not yet handed out; it drops below zero once they are exhausted.
        /// </summary>
        private int _idsRemaining;
        /// <summary>
        /// Rebuilt in createGame and recalculated after each image's rules are added.
        /// </summary>
        private CRuleStatistics _RuleStatistics;
        /// <summary>
        /// True only when help-doc images are enabled and the board is 3x3; it fixes the image list
        /// and seed and adds the extra acceptance check at the end of createGame.
        /// </summary>
        private bool _bIsUsingPredefinedImagesAndRulesForHelpDocs;
        /// <summary>
        /// True only when splash images are enabled and the board is 4x4; it fixes the image list
        /// and seed.
        /// </summary>
        private bool _bIsUsingPredefinedImagesForSplash;

        #endregion

        #region Undo Redo Configuration Methods

        /// <summary>
        /// Registers one monitor per piece of undoable state, passing references to the current
        /// arrays and dictionary. It must run after those are allocated and filled, and
        /// CMonitorCanidateImageIDs reads Puzzle at construction, so Puzzle must hold its final,
        /// distinct image IDs.
        /// </summary>
        void configureUndo()
        {
            undo.AddMonitorItem(new CMonitorPuzzle(MON_PUZZLE, this.Puzzle));
            undo.AddMonitorItem(new CMonitorPuzzle(MON_PLAY_PUZZLE, this.PlayPuzzle));
            undo.AddMonitorItem(new CMonitorBoolMatrix(MON_LOCK, this.Locked));
            undo.AddMonitorItem(new CMonitorCanidateImageIDs(MON_CANIDATE_IMAGE_IDS, _lstCanidateImageIDs, this.Puzzle, this.DeltasTouched));
            undo.AddMonitorItem(new CMonitorMisc(MON_MISC, this));
            undo.AddMonitorItem(new CMonitorRules(MON_RULES, this));
            undo.AddMonitorItem(new CMonitorDictImageIdCount(MON_PRUNINGS, _dictNoOfRemainingPrunnings));
            undo.AddMonitorItem(new CMonitorSelection(MON_SELECTION, this));
        }

        /// <summary>
        /// Converts the per-cell candidate lists into a 3-D 0/1 matrix indexed [x, y, image index]
        /// so CUndoRedo can store and replay them as integer states, and marks which cells a replay
        /// changed in the engine's DeltasTouched array.
        /// </summary>
        public class CMonitorCanidateImageIDs : IMonitorItem
        {
            #region member variables

            /// <summary>
            /// Same array object as the engine's candidate grid; matrixToMonitor writes new lists
            /// into its cells, which the engine then sees.
            /// </summary>
            List<int>[,] _lstCanidateImageIDs;
            int _xSize;
            int _ySize;

            /// <summary>
            /// One index per board cell, so it equals xSize * ySize.
            /// </summary>
            int _iNoOfImages;
            /// <summary>
            /// Image ID to matrix depth index, fixed at construction from the solution board.
            /// </summary>
            Dictionary<int, int> _imageToIndex = new Dictionary<int, int>();
            Dictionary<int, int> _indexToImage = new Dictionary<int, int>();
            /// <summary>
            /// Only allocated by monitorToMatrix, which Save calls; ApplyDeltas writes into it, so
            /// a Save must precede the first ApplyDeltas.
            /// </summary>
            int[,,] _matrix;
            const int FOUND = 1;
            const int MISSING = 0;
            /// <summary>
            /// The engine's DeltasTouched array; undo_EndOfProcess reads these flags after each
            /// undo or redo.
            /// </summary>
            bool[,] _deltasTouched;

            #endregion

            #region Construction

            /// <summary>
            /// Gives each solution image an index in x-outer, y-inner order. For a 2x2 board with
            /// Puzzle[0,0]=10, [0,1]=11, [1,0]=12, [1,1]=13 the indices are 10→0, 11→1, 12→2, 13→3.
            /// A repeated image ID makes Dictionary.Add throw.
            /// </summary>
            public CMonitorCanidateImageIDs(string Name, List<int>[,] CanidateImageIDs
                                                , int[,] Puzzle, bool[,] DeltasTouched)
            {
                this.Name = Name;
                _lstCanidateImageIDs = CanidateImageIDs;
                _xSize = _lstCanidateImageIDs.GetLength(0);
                _ySize = _lstCanidateImageIDs.GetLength(1);
                _deltasTouched = DeltasTouched;

                _iNoOfImages = 0;
                for (int x = 0; x < _xSize; x++)
                {
                    for (int y = 0; y < _ySize; y++)
                    {
                        int ImageID = Puzzle[x, y];
                        _imageToIndex.Add(ImageID, _iNoOfImages);
                        _indexToImage.Add(_iNoOfImages, ImageID);
                        _iNoOfImages++;
                    }
                }
            }
            #endregion

            #region IMonitorItem Members

            public string Name { get; private set; }

            /// <summary>
            /// Clears all touched flags, writes every change delta into the matrix and flags its
            /// cell, then rebuilds every candidate list from the matrix. Any delta type other than
            /// Change is logged and thrown as an exception.
            /// </summary>
            public void ApplyDeltas(List<IDelta> Deltas)
            {
                // Clearing first means the flags afterwards show only the cells this batch
                // changed.
                clearDeltasTouched();
                foreach (CDelta D in Deltas)
                {
                    switch (D.DeltaType)
                    {
                        case enDeltaType.Change:
                            {
                                // D.Z is a matrix depth index, not an image ID; _indexToImage
                                // turns it back into an ID in matrixToMonitor.
                                _matrix[D.X, D.Y, D.Z] = D.DeltaValue;
                                _deltasTouched[D.X, D.Y] = true;
                            }
                            break;

                        default:
                            {
                                string sMsg = "Unhandled DeltaType of {0}";
                                sMsg = string.Format(sMsg, D.DeltaType.ToString());
                                CCommon.LogError(sMsg);
                                throw new Exception(sMsg);
                            }
                    }
                }
                // Every cell gets a new List object here, so any list a caller obtained earlier
                // from GetCanidates no longer belongs to the engine after an undo or redo.
                matrixToMonitor();
            }

            public int Handle { get; set; }
            

            /// <summary>
            /// Rebuilds the matrix from the live lists and emits one state per (x, y, index), zeros
            /// included; a 3x3 board gives 9 cells × 9 images = 81 states.
            /// </summary>
            public List<IState> Save()
            {
                monitorToMatrix();
                List<IState> lstState = new List<IState>();
                for (int x = 0; x < _xSize; x++) {
                    for (int y = 0; y < _ySize; y++) {
                        for (int i = 0; i < _iNoOfImages; i++) {
                            {
                                lstState.Add(new CState(x, y, i, _matrix[x, y, i]));
                                }
                        }
                    }
                }
                return lstState;
            }
            #endregion
            #region matrix building methods

            /// <summary>
            /// Allocates a fresh matrix and sets 1 for each image present in a cell's candidate
            /// list. A candidate ID that is not on the solution board has no index, and the
            /// dictionary lookup throws.
            /// </summary>
            private void monitorToMatrix()
            {
                _matrix = new int[_xSize, _ySize, _iNoOfImages];

                for (int x = 0; x < _xSize; x++)
                {
                    for (int y = 0; y < _ySize; y++)
                    {
                        //clear the plane
                        for (int i = 0; i < _iNoOfImages; i++)
                        {
                            _matrix[x, y, i] = MISSING;
                        }
                        //Set a high for all the canidates
                        foreach (int ImageID in _lstCanidateImageIDs[x, y])
                        {
                            int z = _imageToIndex[ImageID];
                            _matrix[x, y, z] = FOUND;
                        }
                    }
                }

            }
            /// <summary>
            /// Lists come out in matrix-index order, which follows board position rather than ID
            /// value, so after an undo a list need not be sorted even though AddCanidate and
            /// configureCanidateLists keep lists sorted.
            /// </summary>
            private void matrixToMonitor()
            {
                for (int x = 0; x < _xSize; x++)
                {
                    for (int y = 0; y < _ySize; y++)
                    {
                        //Set a high for all the canidates
                        List<int> lstCanidates = new List<int>();
                        for (int z = 0; z < _iNoOfImages; z++)
                        {
                            if (_matrix[x, y, z] == FOUND)
                            {
                                {
                                    int ImageID = _indexToImage[z];
                                    lstCanidates.Add(ImageID);
                                }
                            }
                        }
                        _lstCanidateImageIDs[x, y] = lstCanidates;
                    }
                }
            }
            /// <summary>
            /// Resets every flag in the shared DeltasTouched array.
            /// </summary>
            private void clearDeltasTouched()
            {
                for (int x = 0; x < _xSize; x++) {
                    for (int y = 0; y < _ySize; y++) {
                        _deltasTouched[x, y] = false;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Stores LastSelection as two states, ID 1 for x and ID 2 for y, with -9 standing for a
        /// null selection.
        /// </summary>
        public class CMonitorSelection : IMonitorItem
        {
            CEngine _eng;
            public CMonitorSelection(string Name, CEngine eng)
            {
                _eng = eng;
                this.Name = Name;
            }
            #region IMonitorItem Members

            public int Handle { get; set; }

            public string Name { get; private set; }

            public void ApplyDeltas(List<IDelta> Deltas)
            {
                // Starts from the current selection, so a batch that changes only one coordinate
                // keeps the other.
                int x = -9;
                int y = -9;

                CPos pos = _eng.LastSelection;
                if (pos != null)
                {
                    x = pos.x;
                    y = pos.y;
                }

                foreach (CDelta D in Deltas)
                {
                    switch (D.DeltaType)
                    {
                        case enDeltaType.Change:
                            {
                                if (D.DeltaID == 1)
                                {
                                    x = D.DeltaValue;
                                }

                                if (D.DeltaID == 2)
                                {
                                    y = D.DeltaValue;
                                }
                            }
                            break;

                        default:
                            {
                                string sMsg = "Unhandled DeltaType of {0}";
                                sMsg = string.Format(sMsg, D.DeltaType.ToString());
                                CCommon.LogError(sMsg);
                                throw new Exception(sMsg);
                            }
                    }
                }

                // If either coordinate is still -9, for example when only x was set on a null
                // selection, the selection becomes null.
                if (x == -9 || y == -9)
                {
                    _eng.LastSelection = null;
                    return;
                }

                _eng.LastSelection = new CPos(x, y);
            }

            /// <summary>
            /// A null selection is saved as (-9, -9), which ApplyDeltas turns back into null.
            /// </summary>
            public List<IState> Save()
            {
                CPos pos = _eng.LastSelection;
                if (pos == null)
                {
                    pos = new CPos(-9, -9);
                }
                List<IState> lstStates = new List<IState>();
                lstStates.Add(new CState(1, pos.x));
                lstStates.Add(new CState(2, pos.y));
                return lstStates;
            }

            #endregion
        }

        /// <summary>
        /// Tracks only NoOfImagesLockedByPlayer, under state ID 1. Unlike the other monitors, its
        /// ApplyDeltas passes over other IDs and other delta types without throwing.
        /// </summary>
        public class CMonitorMisc : IMonitorItem
        {
            CEngine _eng;
            public CMonitorMisc(string Name, CEngine eng)
            {
                _eng = eng;
                this.Name = Name;
            }
            #region IMonitorItem Members

            public int Handle { get; set; }

            public string Name { get; private set; }

            public void ApplyDeltas(List<IDelta> Deltas)
            {
                foreach (CDelta D in Deltas)
                {
                    switch (D.DeltaType)
                    {
                        case enDeltaType.Change:
                            {
                                switch (D.DeltaID)
                                {
                                    case 1:
                                        // A nested class may use the private setter, which writes
                                        // through to GameStaticstic.
                                        _eng.NoOfImagesLockedByPlayer = D.DeltaValue;
                                        break;
                                }
                            }
                            break;
                    }
                }
            }

            public List<IState> Save()
            {
                List<IState> lstStates = new List<IState>();
                lstStates.Add(new CState(1, _eng.NoOfImagesLockedByPlayer));
                return lstStates;
            }

            #endregion
        }

        /// <summary>
        /// Stores one state per rule, 1 when IsPruned and 0 when not, keyed by the rule's position
        /// in Rules. Rules therefore must keep the same order between Save and ApplyDeltas;
        /// createGame shuffles them before configureUndo runs.
        /// </summary>
        public class CMonitorRules : IMonitorItem
        {
            #region member variables

            CEngine _eng;
            #endregion

            #region Construction

            public CMonitorRules(string Name, CEngine eng)
            {
                this.Name = Name;
                _eng = eng;
            }
            #endregion

            #region IMonitorItem Members

            public int Handle { get; set; }

            public string Name { get; private set; }

            public void ApplyDeltas(List<IDelta> Deltas)
            {
                foreach (CDelta D in Deltas)
                {
                    switch (D.DeltaType)
                    {
                        // DeltaID is the rule's index in Rules, and a value of 1 restores IsPruned
                        // to true.
                        case enDeltaType.Change:
                            { _eng.Rules[D.DeltaID].IsPruned = D.DeltaValue == 1; }
                            break;

                        default:
                            {
                                string sMsg = "Unhandled DeltaType of {0}";
                                sMsg = string.Format(sMsg, D.DeltaType.ToString());
                                CCommon.LogError(sMsg);
                                throw new Exception(sMsg);
                            }
                    }
                }
            }

            /// <summary>
            /// The index increases with the foreach order, which matches List indexing, so state i
            /// refers to Rules[i].
            /// </summary>
            public List<IState> Save()
            {
                List<IState> lstStates = new List<IState>();
                int iIndex = 0;
                foreach (CRule rule in _eng.Rules)
                {
                    lstStates.Add(new CState(iIndex, (rule.IsPruned ? 1 : 0)));
                    iIndex++;
                }
                return lstStates;
            }

            #endregion
        }
        #endregion
        #region Undo events

        /// <summary>
        /// Shared signature for CanidateAdded and CanidateRemoved. Internal cascades pass false for
        /// bIsPrimaryProcess, so listeners can tell a direct call from a knock-on change.
        /// </summary>
        public delegate void EngineEventHandler(object sender, CPos pos, int iImageID, bool bIsPrimaryProcess);
        public event EngineEventHandler CanidateAdded;
        /// <summary>
        /// Raised by AddCanidate only when the image was not already a candidate.
        /// </summary>
        protected void On_CanidateAdded(CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            if (CanidateAdded != null)
            {
                CanidateAdded(this, pos, iImageID, bIsPrimaryProcess);
            }
        }

        /// <summary>
        /// Raised by RemoveCanidate after the candidate is removed and its remaining-count
        /// decremented, but before any auto-lock cascade.
        /// </summary>
        public event EngineEventHandler CanidateRemoved;
        protected void On_CanidateRemoved(CPos pos, int iImageID, bool bIsPrimaryProces)
        {
            if (CanidateRemoved != null)
            {
                CanidateRemoved(this, pos, iImageID, bIsPrimaryProces);
            }
        }

        public delegate void PositionLockedHandler(object sender, CPos pos, int iImageID, bool bIsPrimaryProcess);
        /// <summary>
        /// Raised by LockPosition when the cell ends up holding an image, and by undo_EndOfProcess
        /// for locked cells an undo touched.
        /// </summary>
        public event PositionLockedHandler PositionLocked;
        protected void On_PositionLocked(CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            if (PositionLocked != null)
            {
                PositionLocked(this, pos, iImageID, bIsPrimaryProcess);
            }
        }

        /// <summary>
        /// Raised by RemoveCanidate when the removal changed NoOfImagesLockedByPlayer through
        /// auto-lock cascades.
        /// </summary>
        public event PositionLockedHandler CastcadedLocksHasOccured;
        protected void On_CastcadedLocksHasOccured(CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            if (CastcadedLocksHasOccured != null)
            {
                CastcadedLocksHasOccured(this, pos, iImageID, bIsPrimaryProcess);
            }
        }

        public delegate void PositionUnLockedHandler(object sender, CPos pos);
        /// <summary>
        /// Raised by unlockPosition, and by undo_EndOfProcess for touched cells that are neither
        /// locked nor starting cells.
        /// </summary>
        public event PositionUnLockedHandler PositionUnLocked;
        protected void On_PositionUnLocked(CPos pos)
        {
            if (PositionUnLocked != null)
            {
                PositionUnLocked(this, pos);
            }
        }

        public delegate void EndOfPuzzleUpdatesHandler(object sender);
        /// <summary>
        /// Raised after a lock, an unlock, a strike, or an undo or redo that touched any cell; it
        /// can fire many times inside one cascade.
        /// </summary>
        public event EndOfPuzzleUpdatesHandler EndOfPuzzleUpdates;
        protected void On_EndOfPuzzleUpdates()
        {
            if (EndOfPuzzleUpdates != null)
            {
                EndOfPuzzleUpdates(this);
            }
        }

        public delegate void EngineStrikeHandler(object sender, int iStrikeCount);
        /// <summary>
        /// Receives the strike count after it has been incremented.
        /// </summary>
        public event EngineStrikeHandler StrikeOccured;

        void On_StrikeOccured(int iStrikeCount)
        {
            if (StrikeOccured != null)
            {
                StrikeOccured(this, iStrikeCount);
            }
        }

        public delegate void EngineValidationBeginHandler(object sender);
        /// <summary>
        /// Raised by VerifyGame after BusyCounter is raised and IsValidating set.
        /// </summary>
        public event EngineValidationBeginHandler ValidationBegin;
        protected void On_ValidationBegin()
        {
            if (ValidationBegin != null)
            {
                ValidationBegin(this);
            }
        }

        /// <summary>
        /// IsGameOver is true when the game statistics no longer report playing, which includes a
        /// game ended by a strike or by full locking during this validation.
        /// </summary>
        public delegate void EngineValidationCompletedHandler(object sender
                                                            , int NumberOfErrors, bool IsGameOver);
        public event EngineValidationCompletedHandler ValidationCompleted;
        protected void On_ValidationCompleted(int NumberOfErrors, bool IsGameOver)
        {
            if (ValidationCompleted != null)
            {
                ValidationCompleted(this, NumberOfErrors, IsGameOver);
            }
        }
        #endregion

        /// <summary>
        /// True only for the duration of VerifyGame.
        /// </summary>
        public bool IsValidating
        {
            get;
            private set;
        }

        public delegate void EngineResetCandiatesHandler(object sender, CPos pos, bool IsPrimaryProcess);
        /// <summary>
        /// Raised by resetCanidates once for each image it tries to re-add at each position,
        /// whether or not AddCanidate added anything.
        /// </summary>
        public event EngineResetCandiatesHandler ResetCanidates;
        protected void On_ResetCanidates(CPos pos, bool IsPrimaryProcess)
        {
            if (ResetCanidates != null)
            {
                ResetCanidates(this, pos, IsPrimaryProcess);
            }
        }

        #region Engine property changed events
        /// <summary>
        /// Used only by BusyCounterChanged, which receives the new counter value.
        /// </summary>
        public delegate void EngineValueChangedHandler(object sender, int Value);

        public event EngineValueChangedHandler BusyCounterChanged;
        protected void On_BusyCounterChanged(int Value)
        {
            if (BusyCounterChanged != null)
            {
                BusyCounterChanged(this, Value);
            }
        }

        #endregion
        #region Public Properties


        /// <summary>
        /// The Counter allows multiple process to enabled, and track the system state
        /// </summary>
        /// <value>The state of the busy.</value>
        public int BusyCounter
        {
            // Lets nested operations each raise and lower the count; VerifyGame increments on
            // entry and decrements before raising ValidationCompleted.
            get
            {
                return _busyCounter;
            }
            // Raises BusyCounterChanged on every assignment, even when the value does not change.
            set
            {
                _busyCounter = value;
                On_BusyCounterChanged(_busyCounter);
            }
        }

        /// <summary>
        /// Width of the board, taken from the game parameters; every [x, y] array here is allocated
        /// with this as its first dimension.
        /// </summary>
        public int XSize
        {
            get
            {
                return GameParameters.XSize;
            }
        }
        public int YSize
        {
            get
            {
                return GameParameters.YSize;
            }
        }

        #region Pass through properties of the Game Parameter Object

        /// <summary>
        /// Throws a NullReferenceException until Generate or Load has set GameStaticstic.
        /// </summary>
        public CGameParameters GameParameters
        {
            get
            {
                return GameStaticstic.GameParameters;
            }
        }

        public bool IsAutoLock
        {
            get
            {
                return GameParameters.IsAutoLock;
            }
        }
        public bool IsAutoValidate
        {
            get
            {
                return GameParameters.IsAutoValidate;
            }
        }

        /// <summary>
        /// False when no replay history was loaded.
        /// </summary>
        public bool IsGameAReplay
        {
            get
            {
                if (GameHistory == null)
                {
                    return false;
                }

                return (GameHistory.IsGameAReplay);
            }
        }
        #endregion

        #region Data Object properties

        #region Game Staticstics

        /// <summary>
        /// holds the history of the game
        /// </summary>
        /// <value>The game staticstic.</value>
        public CGameStaticstic GameStaticstic
        {
            // Set by Generate, which also resets it, or rebuilt by Load; most properties pass
            // through to it.
            get;
            private set;
        }

        /// <summary>
        /// Gets the game status.
        /// </summary>
        /// <value>The game status.</value>
        public CGameStaticstic.enGameStatus GameStatus
        {
            get
            {
                return GameStaticstic.GameStatus;
            }
        }
        #endregion

        /// <summary>
        /// Created by Load and written by Save and SaveCommonConfiguration; Generate does not set
        /// it.
        /// </summary>
        public CConfiguration Config
        {
            get;
            set;
        }

        #region Game Board
        /// <summary>
        /// Gets the puzzle.
        /// </summary>
        /// <value>The puzzle.</value>
        int[,] Puzzle
        {
            // Solution grid indexed [x, y]. After generation every cell holds a distinct image ID
            // from ImageIDsAllowed; during generation EMPTY marks unplaced cells.
            get;
            set;
        }
        /// <summary>
        /// Player's grid: starting cells hold their solution image, locked cells hold the image the
        /// player locked, and all other cells hold EMPTY.
        /// </summary>
        int[,] PlayPuzzle
        {
            get;
            set;
        }
        /// <summary>
        /// True for cells the player or an auto-lock cascade has locked; starting cells are never
        /// set here by this code.
        /// </summary>
        public bool[,] Locked
        {
            get;
            private set;
        }
        /// <summary>
        /// Written by CMonitorCanidateImageIDs during undo or redo and read by undo_EndOfProcess;
        /// allocated by Generate and Load.
        /// </summary>
        public bool[,] DeltasTouched
        {
            get;
            set;
        }

        #endregion

        #region Rules
        /// <summary>
        /// Generated clue rules; their order is part of the undo state for CMonitorRules.
        /// </summary>
        public List<CRule> Rules
        {
            get;
            private set;
        }
        /// <summary>
        /// Cleared before CSolveEngine runs in pruneRulesLevelTwo and saved and loaded alongside
        /// Rules.
        /// </summary>
        public List<CRule> RulesToBuy
        {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Exactly the images createGame places on the board, one per cell.
        /// </summary>
        public int[] ImageIDsAllowed
        {
            get;
            private set;
        }

        /// <summary>
        /// Images placed as givens; each cell whose solution image is in this list counts as a
        /// starting cell.
        /// </summary>
        public List<int> StartingImageIDs
        {
            get;
            private set;
        }
        #endregion

        #region Game State properties
        /// <summary>
        /// Writes through to GameStaticstic.NoOfStrikes; AddStrike compares it with
        /// MaxNumberOfStrikes.
        /// </summary>
        public int Strikes
        {
            get
            {
                return GameStaticstic.NoOfStrikes;
            }
            private set
            {
                GameStaticstic.NoOfStrikes = value;
            }
        }
        /// <summary>
        /// Pass-through to GameStaticstic.NoOfTotalChecks.
        /// </summary>
        public int Checks
        {
            get
            {
                return GameStaticstic.NoOfTotalChecks;
            }
            private set
            {
                GameStaticstic.NoOfTotalChecks = value;
            }
        }
        /// <summary>
        /// Counts every lock made through LockPosition, including those from auto-lock cascades,
        /// and falls with each unlockPosition; RemoveCanidate compares it before and after to
        /// detect cascades.
        /// </summary>
        public int NoOfImagesLockedByPlayer
        {
            get
            {
                return GameStaticstic.NoOfImagesLockedByPlayer;
            }
            private set
            {
                GameStaticstic.NoOfImagesLockedByPlayer = value;
            }
        }
        /// <summary>
        /// May be null; Save writes it as "x.y" or EMPTY_VALUE, and CMonitorSelection stores it as
        /// two integers.
        /// </summary>
        public CPos LastSelection
        {
            get;
            set;
        }
        #endregion
        #endregion

        /// <summary>
        /// Creates a new CUndoRedo and routes the end of both undo and redo replays to
        /// undo_EndOfProcess.
        /// </summary>
        private void initialize()
        {
            Unhook();

            undo = new CUndoRedo();
            undo.EndOfUndoProcess += new CUndoRedo.UndoRedoEvent(undo_EndOfProcess);
            undo.EndOfRedoProcess += new CUndoRedo.UndoRedoEvent(undo_EndOfProcess);
        }

        /// <summary>
        /// Detaches the undo handlers only; the board and rules stay intact.
        /// </summary>
        public void Dispose()
        {
            Unhook();
        }

        /// <summary>
        /// Removing with a newly built delegate works because delegate equality compares target and
        /// method, so it detaches the handlers added in initialize.
        /// </summary>
        public void Unhook()
        {
            if (undo != null)
            {
                undo.EndOfUndoProcess -= new CUndoRedo.UndoRedoEvent(undo_EndOfProcess);
                undo.EndOfRedoProcess -= new CUndoRedo.UndoRedoEvent(undo_EndOfProcess);
            }
        }

        #region Public Methods
        /// <summary>
        /// Gets all rules that have the same orientation
        /// </summary>
        /// <param name="Orientation">The orientation.</param>
        /// <returns></returns>
        public CRule[] GetOrientatedRules(CRule.enRuleOrientation Orientation, int ImageIDFilter)
        {
            List<CRule> lstRules = new List<CRule>();

            foreach (CRule rule in Rules)
            {
                if (rule.RuleOrientation == Orientation)
                {
                    if (rule.ImageA.ImageID == ImageIDFilter || rule.ImageB.ImageID == ImageIDFilter)
                    {
                        lstRules.Add(rule);
                    }
                }
            }

            return lstRules.ToArray();
        }

        /// <summary>
        /// With IsShowOnlyRelevantRules, keeps rules of the orientation for which ContainsTrait is
        /// true and ContainsBothTraits is false against the IDs of locked or starting cells;
        /// otherwise returns every rule of the orientation.
        /// </summary>
        public CRule[] GetOrientatedRules(CRule.enRuleOrientation Orientation, bool IsShowOnlyRelevantRules = false)
        {
            List<CRule> lstRules = new List<CRule>();
            // The empty array is only a placeholder; it is never consulted when filtering is off.
            int[] arrImageIDs = new int[0];
            if (IsShowOnlyRelevantRules)
            {
                arrImageIDs = getImageIDsLockedOrStarting().ToArray();
            }
            foreach (CRule rule in Rules)
            {
                if (rule.RuleOrientation == Orientation)
                {
                    if (IsShowOnlyRelevantRules)
                    {
                        if (rule.ContainsBothTraits(arrImageIDs) == false && rule.ContainsTrait(arrImageIDs))
                        {
                            lstRules.Add(rule);
                        }
                    }
                    else
                    {
                        lstRules.Add(rule);
                    }
                }
            }

            return lstRules.ToArray();
        }

        public int GetPlayImage(CPos pos, bool bIsActual = false)
        {
            return GetPlayImage(pos.x, pos.y, bIsActual);
        }

        /// <summary>
        /// Returns the solution when bIsActual is set or when both auto-lock and auto-validate are
        /// on; otherwise returns the player's grid, which holds EMPTY for unplaced cells.
        /// </summary>
        public int GetPlayImage(int x, int y, bool bIsActual = false)
        {
            if (bIsActual)
            {
                return Puzzle[x, y];
            }
            if (IsAutoLock && IsAutoValidate)
            {
                return Puzzle[x, y];
            }
            return PlayPuzzle[x, y];
        }

        /// <summary>
        /// Returns the engine's live list, not a copy; AddCanidate and RemoveCanidate change it in
        /// place through this reference.
        /// </summary>
        public List<int> GetCanidates(CPos pos)
        {
            return _lstCanidateImageIDs[pos.x, pos.y];
        }

        /// <summary>
        /// Decides by the cell's solution image, not by the cell itself, which works because each
        /// image appears in exactly one cell.
        /// </summary>
        public bool IsStartingImage(CPos pos)
        {
            int iImageID = Puzzle[pos.x, pos.y];
            return StartingImageIDs.Contains(iImageID);
        }

        /// <summary>
        /// Lock flag of one cell; a different overload takes an image ID.
        /// </summary>
        public bool IsLocked(CPos pos)
        {
            return Locked[pos.x, pos.y];
        }

        #endregion

        #region non public methods
        /// <summary>
        /// Collects the solution IDs of locked and starting cells, so a cell locked with the wrong
        /// image still contributes its true image.
        /// </summary>
        private List<int> getImageIDsLockedOrStarting()
        {
            List<int> lstImageIDs = new List<int>();
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    var pos = new CPos(x, y);
                    if (IsLocked(pos) || IsStartingImage(pos))
                    {
                        lstImageIDs.Add(Puzzle[x, y]);
                    }
                }
            }
            return lstImageIDs;
        }

        /// <summary>
        /// Solution IDs of every non-starting cell, scanned row by row, which are the images the
        /// player must place.
        /// </summary>
        private List<int> getStartingCanidateImageIDs()
        {
            List<int> lstImageIDs = new List<int>();
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    var pos = new CPos(x, y);
                    if (IsStartingImage(pos) == false)
                    {
                        lstImageIDs.Add(Puzzle[x, y]);
                    }
                }
            }
            return lstImageIDs;
        }
        /// <summary>
        /// Starts from the non-starting images and drops each one the player has locked somewhere.
        /// Example: non-starting images {5, 6, 7} with 6 locked in some cell gives {5, 7}, the
        /// images still free to place.
        /// </summary>
        private List<int> getPlayingCanidateImageIDs()
        {
            List<int> lstImageIDs = getStartingCanidateImageIDs();
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    var pos = new CPos(x, y);
                    if (IsStartingImage(pos) == false && IsLocked(pos))
                    {
                        int PlayImageID = PlayPuzzle[x, y];
                        if (lstImageIDs.Contains(PlayImageID))
                        {
                            lstImageIDs.Remove(PlayImageID);
                        }
                    }
                }
            }
            return lstImageIDs;
        }

        /// <summary>
        /// The key must already exist or the dictionary lookup throws; the count is not clamped,
        /// and Remove followed by Add simply replaces the value.
        /// </summary>
        void decrementNoOfRemainingPrunnings(int iImageID)
        {
            int iFreq = _dictNoOfRemainingPrunnings[iImageID];
            iFreq--;
            _dictNoOfRemainingPrunnings.Remove(iImageID);
            _dictNoOfRemainingPrunnings.Add(iImageID, iFreq);
        }

        /// <summary>
        /// An image with no entry starts at 1.
        /// </summary>
        void incrementNoOfRemainingPrunnings(int iImageID)
        {
            int iFreq = 0;
            if (_dictNoOfRemainingPrunnings.TryGetValue(iImageID, out iFreq))
            {
                iFreq++;
                _dictNoOfRemainingPrunnings.Remove(iImageID);
            }
            else
            {
                iFreq = 1;
            }
            _dictNoOfRemainingPrunnings.Add(iImageID, iFreq);
        }
        /// <summary>
        /// Adds a canidate to the position.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <param name="iImageID">The image ID.</param>
        /// <returns></returns>
        public bool AddCanidate(CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            List<int> lstCanidates = GetCanidates(pos);

            if (lstCanidates.Contains(iImageID) == false)
            {
                lstCanidates.Add(iImageID);
                lstCanidates.Sort();
                incrementNoOfRemainingPrunnings(iImageID);
                unlockPosition(pos);

                On_CanidateAdded(pos, iImageID, bIsPrimaryProcess);
                unlockImage(iImageID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives each listed cell back every image not yet locked by the player, used when locking
        /// an image would take away a cell's only candidate.
        /// </summary>
        private void resetCanidates(List<CPos> lstPos, bool bIsPrimaryProcess)
        {
            List<int> lstIDsInUse = getPlayingCanidateImageIDs();
            foreach (var pos in lstPos)
            {
                foreach (var ImageID in lstIDsInUse)
                {
                    AddCanidate(pos, ImageID, bIsPrimaryProcess);
                    On_ResetCanidates(pos, bIsPrimaryProcess);
                }
            }
        }

        /// <summary>
        /// Unlocks the player image.
        /// I am unlocking the position that the player used as the correct image
        /// </summary>
        /// <param name="iImageID">The image ID.</param>
        private bool unlockImage(int iImageID)
        {
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    var pos = new CPos(x, y);
                    if (IsLocked(pos))
                    {
                        //Look at the player image
                        if (PlayPuzzle[pos.x, pos.y] == iImageID)
                        {
                            unlockPosition(pos);
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Tries the remove canidate.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <param name="iImageID">The image ID.</param>
        /// <returns></returns>
        public bool RemoveCanidate(CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            // Snapshot taken before any change, so the comparison at the end sees the whole
            // cascade.
            int iCurrentNumberOfPlayerLocked = NoOfImagesLockedByPlayer;
            List<int> lstCanidates = GetCanidates(pos);
            if (lstCanidates.Contains(iImageID))
            {
                decrementNoOfRemainingPrunnings(iImageID);
                lstCanidates.Remove(iImageID);

                On_CanidateRemoved(pos, iImageID, bIsPrimaryProcess);

                if (GameParameters.IsAutoLock)
                {
                    if (lstCanidates.Count == 1)
                    {
                        int iLastCanidate = lstCanidates[0];
                        for (int x = 0; x < XSize; x++)
                        {
                            for (int y = 0; y < YSize; y++)
                            {
                                if (pos.IsEqual(x, y) == false)
                                {
                                    // Recursive call; each nested call only removes a candidate
                                    // that is present, so the total number of candidates shrinks
                                    // and the recursion ends.
                                    RemoveCanidate(new CPos(x, y), iLastCanidate, bIsPrimaryProcess: false);
                                }
                            }
                        }
                    }
                    autoLockImages();
                }

                // Compares counts only, so a cascade that locks one cell and unlocks another
                // leaves the count unchanged and returns false.
                if (iCurrentNumberOfPlayerLocked != NoOfImagesLockedByPlayer)
                {
                    On_CastcadedLocksHasOccured(pos, iImageID, bIsPrimaryProcess);
                    return true;
                }

                return false;

            }
            return false;
        }

        /// <summary>
        /// Does nothing for an unlocked cell. Otherwise it clears the player's image to EMPTY,
        /// clears the lock and the all-locked latch, lowers the lock count and raises both events.
        /// </summary>
        void unlockPosition(CPos pos)
        {
            if (IsLocked(pos) == false)
            {
                return;
            }

            PlayPuzzle[pos.x, pos.y] = EMPTY;
            Locked[pos.x, pos.y] = false;
            _bAllImagesLocked = false;
            NoOfImagesLockedByPlayer--;

            On_PositionUnLocked(pos);
            On_EndOfPuzzleUpdates();
        }

        /// <summary>
        /// Locks a cell with iImageID, or with its solution image when left as EMPTY, then removes
        /// that image elsewhere and lets auto-lock cascade. Returns at once for an already locked
        /// cell, which also stops the cascades from re-entering a cell they are still locking.
        /// </summary>
        public void LockPosition(CPos pos, bool bIsPrimaryProccess, int iImageID = EMPTY)
        {
            if (Locked[pos.x, pos.y] == true)
            {
                return;
            }
            if (iImageID == EMPTY)
            {
                iImageID = Puzzle[pos.x, pos.y];
            }

            // Other cells whose only candidate is this image would be left with none once it is
            // removed elsewhere, so they first get every free image back, and later events from
            // this call are reported as non-primary.
            List<CPos> lstLoneCanidates = findLoneImageCanidate(iImageID, pos);
            if (lstLoneCanidates.Count() > 0)
            {
                resetCanidates(lstLoneCanidates, bIsPrimaryProccess);
                bIsPrimaryProccess = false;
            }

            // Lock state is recorded before pruning so that re-entrant calls from the cascade see
            // this cell as locked.
            PlayPuzzle[pos.x, pos.y] = iImageID;
            Locked[pos.x, pos.y] = true;
            NoOfImagesLockedByPlayer++;

            // Removing the other candidates leaves one in this cell; with auto-lock on, that
            // single-candidate case in RemoveCanidate removes the image from every other cell.
            pruneLockedLocation(pos, iImageID);

            if (IsAutoLock)
            {
                autoLockImages();
            }
            else
            {
                // Without auto-lock, the image is removed from every other cell's candidates
                // explicitly.
                removeFromAllCanidateLocations(iImageID, pos);
            }
            // A cascade that unlocked this cell leaves EMPTY in PlayPuzzle, so the image is
            // offered back as a candidate instead of raising PositionLocked. With auto-lock and
            // auto-validate both on, GetPlayImage reads the solution, so this branch is not taken.
            if (GetPlayImage(pos) == EMPTY)
            {
                AddCanidate(pos, iImageID, bIsPrimaryProccess);
            }
            else
            {
                On_PositionLocked(pos, iImageID, bIsPrimaryProccess);
            }

            On_EndOfPuzzleUpdates();
            // With auto-lock and auto-validate both on, filling the board ends the game without a
            // VerifyGame call.
            if (AreAllImagesLocked())
            {
                if (_bAllImagesLocked == false)
                {
                    _bAllImagesLocked = true;
                    if (IsAutoLock && IsAutoValidate)
                    {
                        GameStaticstic.MarkGameAsEnded();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the other cells whose candidate list is exactly [iImageID], skipping
        /// posToExclude.
        /// </summary>
        List<CPos> findLoneImageCanidate(int iImageID, CPos posToExclude)
        {
            List<CPos> lstLoneCanidatesFound = new List<CPos>();
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    if (posToExclude.x == x && posToExclude.y == y)
                    {
                        continue;
                    }

                    CPos pos = new CPos(x, y);
                    List<int> lstCanidates = GetCanidates(pos);
                    if (lstCanidates.Count == 1)
                    {
                        if (lstCanidates[0] == iImageID)
                        {
                            lstLoneCanidatesFound.Add(pos);
                        }
                    }
                }
            }
            return lstLoneCanidatesFound;
        }

        /// <summary>
        /// Counts filled non-starting cells whose player image differs from the solution, refreshes
        /// rule flags, and adds a single strike when there is any error. With no errors, a running
        /// game whose cells are all locked is marked ended.
        /// </summary>
        public void VerifyGame()
        {
            BusyCounter++;
            IsValidating = true;

            On_ValidationBegin();
            int iErrorCount = 0;
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    var pos = new CPos(x, y);
                    if (IsStartingImage(pos) == false)
                    {
                        if (PlayPuzzle[x, y] != EMPTY)
                        {
                            if (Puzzle[x, y] != PlayPuzzle[x, y])
                            {
                                // Two wrong cells still give only one strike, because AddStrike is
                                // called once below.
                                iErrorCount++;
                            }
                        }
                    }
                }
            }

            // Runs on every validation, so each rule's IsFlagged reflects the current board even
            // when there are no errors.
            FlagRulesWithPlayerErrors();

            if (iErrorCount > 0)
            {
                AddStrike();
            }
            else
            {
                if (GameStatus == CGameStaticstic.enGameStatus.Running)
                {
                    if (this.AreAllImagesLocked())
                    {
                        GameStaticstic.MarkGameAsEnded();
                    }
                }
            }

            IsValidating = false;
            BusyCounter--;
            // IsValidating and BusyCounter are reset before the completion event so listeners see
            // the engine idle.
            On_ValidationCompleted(iErrorCount, (GameStaticstic.IsGameStatusPlaying == false));
        }

        /// <summary>
        /// Removes the image from every cell except posException as a non-primary change; each
        /// removal can trigger its own cascade.
        /// </summary>
        private void removeFromAllCanidateLocations(int iImageID, CPos posException)
        {
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    if (x != posException.x || y != posException.y)
                    {
                        CPos pos = new CPos(x, y);
                        RemoveCanidate(pos, iImageID, false);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a generated rule with the trait-based rule that may replace it in
        /// swapRuleImagesWithCategories.
        /// </summary>
        private class CRuleCategory
        {
            public CRule OriginalRule;
            public CRule CategoryRule;
            public CRuleCategory(CRule OriginalRule, CRule TraitRule)
            {
                this.OriginalRule = OriginalRule;
                this.CategoryRule = TraitRule;
            }
        }

        /// <summary>
        /// Mark teh rules that are being broken as a result of game players selection. 
        /// </summary>
        public List<CRule> FlagRulesWithPlayerErrors()
        {
            List<CRule> lstFlaggedRules = new List<CRule>();
            Dictionary<int, CImageInfo> dictImageInfos = new Dictionary<int, CImageInfo>();
            //Create an image info list that represents the state of the player's board.
            //Note- Starting Images are always True, and cant be flagged as an error.
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    CPos pos = new CPos(x, y);

                    // Starting cells contribute their solution image, so they can never be the
                    // cause of a flag.
                    if (IsStartingImage(pos))
                    {
                        CImageInfo ii = new CImageInfo(Puzzle[x, y], pos);
                        dictImageInfos.AddIfNotExist(ii.ImageID, ii);
                        continue;
                    }
                    else if (PlayPuzzle[x, y] == EMPTY)
                    {
                        continue;
                    }
                    //Get the user image, NOT the real image
                    CImageInfo iiUser = new CImageInfo(PlayPuzzle[x, y], pos);
                    dictImageInfos.AddIfNotExist(iiUser.ImageID, iiUser);
                }
            }


            //Process If still broken. Simply means that rule should be flagged with RED.
            
            foreach (CRule rule in Rules)
            {
                List<int> lstImageIdAtoCheck;
                // A trait ID stands for several images, so every member is a candidate for side A;
                // a plain ID tests just itself.
                if (CImageCategories.IsTraitID(rule.ImageA.ImageID))
                {
                    lstImageIdAtoCheck = CImageCategories.GetImageIDsForTraitImageID(rule.ImageA.ImageID).ToList();
                }
                else
                {
                    lstImageIdAtoCheck = new List<int>();
                    lstImageIdAtoCheck.Add(rule.ImageA.ImageID);
                }
                List<int> lstImageIdBtoCheck;
                if (CImageCategories.IsTraitID(rule.ImageB.ImageID))
                {
                    lstImageIdBtoCheck = CImageCategories.GetImageIDsForTraitImageID(rule.ImageB.ImageID).ToList();
                }
                else
                {
                    lstImageIdBtoCheck = new List<int>();
                    lstImageIdBtoCheck.Add(rule.ImageB.ImageID);
                }

                Boolean bIsRuleValid = true;
                Boolean bATraitValidatedAgainstBoard = false;
                Boolean bBTraitValidatedAgainstBoard = false;
                // Example: A is a trait with members 3 and 4 where only 4 is placed, and B is
                // image 9, which is placed; only rule(4, 9) is tested, and if it fails the rule is
                // flagged.
                foreach (var ImageIDA in lstImageIdAtoCheck)
                {
                    if (dictImageInfos.ContainsKey(ImageIDA))
                    {
                        bATraitValidatedAgainstBoard = true;
                        CImageInfo imageInfoA = dictImageInfos[ImageIDA];
                        foreach (var ImageIDB in lstImageIdBtoCheck)
                        {
                            if (dictImageInfos.ContainsKey(ImageIDB))
                            {
                                bBTraitValidatedAgainstBoard = true;
                                CImageInfo imageInfoB = dictImageInfos[ImageIDB];
                                CRule ruleToTest = new CRule(imageInfoA, imageInfoB, rule.RuleType);
                                bIsRuleValid = ruleToTest.IsRuleValid();
                                if (bIsRuleValid == false)
                                {
                                    // Once a pair fails, both loops stop so the false result is
                                    // not overwritten by a later passing pair.
                                    break;
                                }
                            }
                        }
                        if (bIsRuleValid == false)
                            {
                            break;
                        }
                    }
                }
                rule.IsFlagged = (bIsRuleValid == false) && (bATraitValidatedAgainstBoard && bBTraitValidatedAgainstBoard);
                if (rule.IsFlagged)
                {
                    lstFlaggedRules.Add(rule);
                }
            }
            return lstFlaggedRules;
        }

        /// <summary>
        /// True only for a filled cell whose image differs from the solution; starting cells hold
        /// their solution in PlayPuzzle and so are never errors.
        /// </summary>
        public bool IsPlayerError(CPos Pos)
        {
            return (PlayPuzzle[Pos.x, Pos.y] != EMPTY
                    && PlayPuzzle[Pos.x, Pos.y] != Puzzle[Pos.x, Pos.y]);
        }
        /// <summary>
        /// Removes every candidate except iImageID from the cell, or except the solution image when
        /// left as EMPTY.
        /// </summary>
        private void pruneLockedLocation(CPos pos, int iImageID = EMPTY)
        {
            List<int> lstCanidates = GetCanidates(pos);
            List<int> lstPrune = new List<int>();


            if (iImageID == EMPTY)
            {
                iImageID = Puzzle[pos.x, pos.y];
            }
            foreach (int i in lstCanidates)
            {
                if (i != iImageID)
                {
                    lstPrune.Add(i);
                }
            }
            // Removals are collected first because RemoveCanidate edits this same list, and
            // changing a List while a foreach walks it throws.
            foreach (int i in lstPrune)
            {
                RemoveCanidate(pos, i, false);
            }
        }
        /// <summary>
        /// One pass over unlocked non-starting cells: a cell with a single candidate is locked with
        /// it; otherwise the cell is locked with the first candidate whose remaining-count is 1,
        /// meaning no other cell can take that image. Each LockPosition call re-enters this method
        /// through its cascade, which covers cells already passed.
        /// </summary>
        private void autoLockImages()
        {
            if (GameParameters.IsAutoLock == false)
            {
                return;
            }
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    var pos = new CPos(x, y);
                    if (IsLocked(pos) == false && IsStartingImage(pos) == false)
                    {
                        List<int> lstCanidates = GetCanidates(pos);

                        if (lstCanidates.Count == 1)
                        {
                            LockPosition(pos, false, lstCanidates[0]);
                        }
                        else
                        {
                            foreach (int iImageID in lstCanidates)
                            {
                                // Example: if image 7 remains only in the list of cell (1, 2), its
                                // count is 1 and that cell is locked with 7.
                                if (_dictNoOfRemainingPrunnings[iImageID] == 1)
                                {
                                    LockPosition(pos, false, iImageID);
                                    // The break must stay: LockPosition prunes this very list, so
                                    // continuing the enumeration would throw.
                                    break;
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the cell whose solution is iImageID and reports that cell's lock, not whether the
        /// player placed that image; returns false if the ID is not on the board.
        /// </summary>
        public bool IsLocked(int iImageID)
        {
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    if (Puzzle[x, y] == iImageID)
                    {
                        return Locked[x, y];
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when every non-starting cell is locked, whether with correct images or not.
        /// </summary>
        public bool AreAllImagesLocked()
        {
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    var pos = new CPos(x, y);
                    if (IsLocked(pos) == false && IsStartingImage(pos) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises the strike and update events before the limit check, so listeners see the strike
        /// before the game is marked ended.
        /// </summary>
        public void AddStrike()
        {
            Strikes++;
            On_StrikeOccured(Strikes);
            On_EndOfPuzzleUpdates();
            if (Strikes >= GameParameters.MaxNumberOfStrikes)
            {
                GameStaticstic.MarkGameAsEnded();
            }
        }

        /// <summary>
        /// Sets strikes straight to the maximum without raising StrikeOccured.
        /// </summary>
        public void ForceLoss()
        {
            GameStaticstic.NoOfStrikes = GameParameters.MaxNumberOfStrikes;
            GameStaticstic.MarkGameAsEnded();
        }

        /// <summary>
        /// Writes only Config to the shared configuration file named by CCommon.CONFIG_FILE.
        /// </summary>
        public void SaveCommonConfiguration()
        {
            var FS = new CFileSystem(CCommon.CONFIG_FILE, true);
            Config.Save(FS);
            FS.Save();
        }

        #endregion

        #region UndoRedo doipers

        /// <summary>
        /// After an undo or redo replay, re-raises lock or unlock events for each cell the
        /// candidate monitor flagged, then raises one EndOfPuzzleUpdates if any were flagged.
        /// LastSelection is copied first and restored afterwards, so any change a handler makes to
        /// it during these events is overwritten by the value the replay restored.
        /// </summary>
        void undo_EndOfProcess(object sender)
        {
            var position = LastSelection;
            if (position != null)
            {
                position = new CPos(position.x, position.y);
            }

            Boolean bIsDirty = false;
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    var pos = new CPos(x, y);
                    if (DeltasTouched[x, y])
                    {
                        bIsDirty = true;
                        if (IsLocked(pos))
                        {
                            On_PositionLocked(pos, PlayPuzzle[pos.x, pos.y], bIsPrimaryProcess: false);
                        }
                        else if (IsStartingImage(pos) == false)
                        {
                            On_PositionUnLocked(pos);
                        }
                    }
                }
            }

            LastSelection = position;

            if (bIsDirty)
            {
                On_EndOfPuzzleUpdates();
            }
        }
        #endregion

        #region Game Generation

        #region Game Board

        /// <summary>
        /// Resets every solution cell to EMPTY and gives each cell a new empty candidate list;
        /// PlayPuzzle and Locked are not touched here.
        /// </summary>
        void clearPuzzleBoard()
        {
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    Puzzle[x, y] = EMPTY;
                    _lstCanidateImageIDs[x, y] = new List<int>();
                }
            }
            LastSelection = null;
        }
        /// <summary>
        /// Starting cells get their image in PlayPuzzle and no candidates; every other cell gets
        /// PlayPuzzle EMPTY and every non-starting allowed image as a candidate. On a 3x3 board
        /// with 2 starting images, each of the other 7 cells gets 7 candidates.
        /// </summary>
        void configureCanidateLists()
        {
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    int iImageID = Puzzle[x, y];
                    if (StartingImageIDs.Contains(iImageID))
                    {
                        PlayPuzzle[x, y] = iImageID;
                    }
                    else
                    {
                        PlayPuzzle[x, y] = EMPTY;
                        foreach (int i in ImageIDsAllowed)
                        {
                            if (StartingImageIDs.Contains(i) == false)
                            {
                                _lstCanidateImageIDs[x, y].Add(i);
                            }
                        }
                    }
                }
            }
            // I want the lists to be shown sorted.
            List<int>[,] lstImageID = _lstCanidateImageIDs;

            int iUpperBound1 = lstImageID.GetUpperBound(0);
            int iUpperBound2 = lstImageID.GetUpperBound(1);

            for (int x = lstImageID.GetLowerBound(0); x <= iUpperBound1; x++)
            {
                for (int y = lstImageID.GetLowerBound(1); y <= iUpperBound2; y++)
                {
                    lstImageID[x, y].Sort();
                }
            }
        }

        /// <summary>
        /// Returns true on failure, meaning the ID supply ran out, matching createGame's
        /// convention; each starting image goes to a random empty cell and is added to
        /// lstImagesSolved.
        /// </summary>
        bool plotStartingImages(List<CImageInfo> lstImagesSolved)
        {
            StartingImageIDs = new List<int>();
            for (int i = 0; i < GameParameters.NoOfStartingImages; i++)
            {
                int iImageID;
                if (tryGetNextIDRemaining(out iImageID) == false)
                {
                    return true;
                }

                CPos pos = plotImageAtAnEmptyLocation(iImageID);
                StartingImageIDs.Add(iImageID);
                lstImagesSolved.Add(new CImageInfo(iImageID, pos));
            }
            return false;
        }

        /// <summary>
        /// Requires at least one EMPTY cell, since the search only ends on one.
        /// </summary>
        CPos plotImageAtAnEmptyLocation(int ImageID)
        {
            CPos pos = findARandomEmptyLocation();
            setImageToPuzzleBoard(pos, ImageID);
            return pos;
        }
        /// <summary>
        /// Resamples until it hits a non-empty cell, so the board must contain at least one placed
        /// image.
        /// </summary>
        CPos findARandomNonEmptyLocation()
        {
            int iImageID = EMPTY;
            CPos pos = null;
            do
            {
                pos = findARandomLocation();
                iImageID = getImageIDAtLocation(pos);
            } while (iImageID == EMPTY);
            return pos;
        }
        /// <summary>
        /// Rejection sampling: random cells are drawn until one holds EMPTY, so at least one empty
        /// cell must exist.
        /// </summary>
        CPos findARandomEmptyLocation()
        {
            int iImageID = EMPTY;
            CPos pos = null;
            do
            {
                pos = findARandomLocation();
                iImageID = getImageIDAtLocation(pos);
            } while (iImageID != EMPTY);
            return pos;
        }
        /// <summary>
        /// Both coordinates come from _rnd, so cell choice depends on the seed.
        /// </summary>
        CPos findARandomLocation()
        {
            CPos pos = new CPos((int)_rnd.Next(0, XSize),
                                (int)_rnd.Next(0, YSize));
            return pos;
        }
        int getImageIDAtLocation(CPos pos)
        {
            return Puzzle[pos.x, pos.y];
        }
        int getPlayerImageIDAtLocation(CPos pos)
        {
            return PlayPuzzle[pos.x, pos.y];
        }
        void setImageToPuzzleBoard(CImageInfo ii)
        {
            setImageToPuzzleBoard(ii.Pos, ii.ImageID);
        }
        void setImageToPuzzleBoard(CPos pos, int ImageID)
        {
            Puzzle[pos.x, pos.y] = ImageID;
        }

        /// <summary>
        /// Counts, for each image, how many cells list it as a candidate. Example: an image listed
        /// in 4 cells maps to 4. Starting images appear in no list and so get no entry.
        /// </summary>
        void generateNoOfRemainingPrunnings()
        {
            _dictNoOfRemainingPrunnings = new Dictionary<int, int>();

            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    foreach (int ImageID in _lstCanidateImageIDs[x, y])
                    {
                        incrementNoOfRemainingPrunnings(ImageID);
                    }
                }
            }
        }

        #endregion
        #region Rule Generation

        /// <summary>
        /// Builds one complete board and rule set; returns true on failure so Generate tries again
        /// with the random source advanced. Starting images are placed first, then each remaining
        /// image gets a random empty cell and a rule sequence that pins it to one cell, after which
        /// rules are pruned, optionally generalized to categories, shuffled, and candidate lists
        /// built.
        /// </summary>
        bool createGame()
        {
            clearPuzzleBoard();
            _ids = _rnd.Randomize(ImageIDsAllowed);
            _idsRemaining = _ids.Count;
            _RuleStatistics = new CRuleStatistics();
            Rules = new List<CRule>();
            RulesToBuy = new List<CRule>();
            //Plot the starting images
            List<CImageInfo> lstImagesPlotted = new List<CImageInfo>();
            Boolean bHasFailed;
            bHasFailed = plotStartingImages(lstImagesPlotted);
            if (bHasFailed)
            {
                return true;
            }

            // With no starting images, one image is still placed without rules so the next image
            // has a partner to be related to.
            if (GameParameters.NoOfStartingImages == 0)
            {
                int iImageID;
                bHasFailed = tryGetNextIDRemaining(out iImageID) == false;
                if (bHasFailed)
                {
                    return true;
                }

                CPos pos = plotImageAtAnEmptyLocation(iImageID);
                lstImagesPlotted.Add(new CImageInfo(iImageID, pos));
            }

            //Writing out the Ases an Bes, simply makes it easier to visualize the rules.
            while (_idsRemaining > 0)
            {

                int iImageID;
                bHasFailed = tryGetNextIDRemaining(out iImageID) == false;
                if (bHasFailed)
                {
                    throw new Exception("Unexpected Logic error");
                }

                // tryGetNextIDRemaining has already decremented, so this is true while handling
                // the final ID, which makes every cell possible in that image's template.
                Boolean bIsLastRemainingImage = _idsRemaining == 0;
                CPos pos = findARandomEmptyLocation();
                CImageInfo iiA = new CImageInfo(iImageID, pos);

                // Partners are all images placed so far, in random order.
                List<CImageInfo> lstCanidates = _rnd.Randomize(lstImagesPlotted.ToArray());
                List<CRule> lstSolution = this.genSolvableRuleSequenceForImage(iiA, lstCanidates, bIsLastRemainingImage);
                bHasFailed = (lstSolution == null);
                if (bHasFailed)
                {
                    return true;
                }

                // The image is written to the board only after its rules are found, so its cell
                // counts as empty in the template during the search.
                this.setImageToPuzzleBoard(iiA);

                lstImagesPlotted.Add(iiA);
                foreach (CRule rule in lstSolution)
                {
                    Rules.Add(rule);
                }
                this._RuleStatistics.Calculate(this);
            }

            // Redundant rules go first, then CSolveEngine's pass, and category swapping works on
            // what is left.
            pruneRulesLevelOne();
            pruneRulesLevelTwo();
            swapRuleImagesWithCategories();
            
            // Shuffled after all pruning, so CMonitorRules indexes rules in this final order.
            Rules = _rnd.Randomize(Rules.ToArray());

            configureCanidateLists();

            // For the help-doc board, the result is accepted only if the first starting image is
            // one fixed ID and exactly two fixed rule patterns are present; any other outcome
            // counts as failure and generation repeats.
            if (_bIsUsingPredefinedImagesAndRulesForHelpDocs)
            {
                if (StartingImageIDs[0] != 2130837736)
                {
                    //This is required. Otherwise tutorial will not work.
                    return true;
                }
                Int16 iNoOfRulesFoundForStartingApple = 0;
                foreach (CRule rule in Rules)
                {
                    if (rule.Contains(2130837753) && rule.Contains(2130837736)
                        && rule.RuleType == CRule.enRuleType.A_Dislikes_B)
                    {
                        iNoOfRulesFoundForStartingApple++;
                    }
                    else if (rule.Contains(2130837898)
                            && rule.Contains(2130837625)
                            && rule.RuleType == CRule.enRuleType.A_Likes_B)
                    {
                        iNoOfRulesFoundForStartingApple++;
                    }
                }
                // Returns true, meaning failure, unless both expected rules were found.
                return (iNoOfRulesFoundForStartingApple != 2);
            }

            return false;
        }

        /// <summary>
        /// Solvable means exactly one cell is still marked possible. Example: a 3x3 template with a
        /// single true cell returns true; two true cells return false.
        /// </summary>
        bool isTemplateSolvable(bool[,] bTemplate)
        {
            int iXsize = bTemplate.GetLength(0);
            int iYsize = bTemplate.GetLength(1);
            int iTrues = 0;
            for (int y = 0; y < iYsize; y++)
            {
                for (int x = 0; x < iXsize; x++)
                {
                    if (bTemplate[x, y])
                    {
                        iTrues++;
                    }
                }
            }
            return (iTrues == 1);
        }
        /// <summary>
        /// Each attempt shuffles the allowed rule types, starts a fresh template, and walks the
        /// partners, adding every valid rule with positive quality and applying it to the template
        /// until only one cell remains, at which point the rules so far are returned. After
        /// MAX_ATTEMPTS attempts without that, returns null.
        /// </summary>
        List<CRule> genSolvableRuleSequenceForImage(CImageInfo imageA
                                                        , List<CImageInfo> lstCanidates
                                                        , bool bIsLastRemainingImage)
        {
            for (int attempts = 0; attempts < MAX_ATTEMPTS; attempts++)
            {

                var lstRules = _rnd.Randomize(GameParameters.RulesAllowed);
                // I use this to validate solution
                List<CRule> lstSolutionFound = new List<CRule>();
                bool[,] bTemplate = createTemplateFromPuzzle(bIsLastRemainingImage);
                foreach (CImageInfo imageB in lstCanidates)
                {
                    foreach (var rule in findValidRules(bTemplate, imageA, imageB, lstRules))
                    {
                        // Rules with zero quality are skipped and never applied to the template.
                        int iQuality = rule.CalcRuleQuality(bTemplate);
                        if (iQuality > 0)
                        {
                            lstSolutionFound.Add(rule);
                            // The template is narrowed in place, so later rules are judged against
                            // what earlier ones left.
                            rule.SetRuleToTemplate(bTemplate);
                            if (isTemplateSolvable(bTemplate))
                            {
                                return lstSolutionFound;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates one rule per allowed type between the two actual positions and keeps those that
        /// IsRuleValid accepts, in the shuffled type order.
        /// </summary>
        List<CRule> findValidRules(bool[,] bTemplate,
                        CImageInfo ImageA,
                        CImageInfo ImageB,
                        List<CRule.enRuleType> lstRulesAllowed)
        {
            List<CRule> lstFoundRules = new List<CRule>();

            foreach (CRule.enRuleType RuleType in lstRulesAllowed)
            {
                CRule rule = new CRule(ImageA, ImageB, RuleType);
                if (rule.IsRuleValid())
                {
                    rule.CalcRuleQuality(bTemplate);
                    lstFoundRules.Add(rule);
                }
            }

            return lstFoundRules;
        }

        /// <summary>
        /// Marks empty cells as possible; for the last image every cell is marked, since no empty
        /// cell is left apart from its own.
        /// </summary>
        bool[,] createTemplateFromPuzzle(bool bIsLastRemainingImage)
        {
            bool[,] bTemplate = new bool[XSize, YSize];
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    bTemplate[x, y] = (Puzzle[x, y] == EMPTY) | bIsLastRemainingImage;
                }
            }
            return bTemplate;
        }

        /// <summary>
        /// Marks every non-starting cell as possible.
        /// </summary>
        internal bool[,] createTemplate()
        {
            bool[,] bTemplate = new bool[XSize, YSize];
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    int iImageID = Puzzle[x, y];

                    if (StartingImageIDs.Contains(iImageID))
                    {
                        bTemplate[x, y] = false;
                    }
                    else
                    {
                        bTemplate[x, y] = true;
                    }
                }
            }
            return bTemplate;
        }

        #region ImageID methods

        /// <summary>
        /// Every placed image with its position, in x-outer order.
        /// </summary>
        List<CImageInfo> getListOfCanidates()
        {
            List<CImageInfo> lstCanidates = new List<CImageInfo>();
            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    if (Puzzle[x, y] != EMPTY)
                    {
                        CImageInfo canidate = new CImageInfo(Puzzle[x, y]
                                                           , new CPos(x, y));
                        lstCanidates.Add(canidate);
                    }
                }
            }
            return lstCanidates;
        }
        /// <summary>
        /// Hands out _ids from the end. Example: with 9 IDs the first call returns _ids[8] and
        /// leaves _idsRemaining at 8; after the ninth call it keeps returning false with id EMPTY.
        /// </summary>
        bool tryGetNextIDRemaining(out int id)
        {
            _idsRemaining--;
            if (_idsRemaining < 0)
            {
                id = EMPTY;
                return false;
            }

            id = _ids[_idsRemaining];
            return true;
        }

        /// <summary>
        /// Returns positions in _ids from _idsRemaining to the end, the entries already handed out,
        /// rather than the IDs themselves.
        /// </summary>
        List<int> getListOfIDsSolvable()
        {
            List<int> ids = new List<int>();
            for (int i = _idsRemaining; i < _ids.Count(); i++)
            {
                ids.Add(i);
            }
            return ids;
        }
        #endregion

        #region ruleset clean up
        /// <summary>
        /// Removes negation rules implied by stronger ones, then rules that add nothing after
        /// larger-footprint rules on the same pair.
        /// </summary>
        void pruneRulesLevelOne()
        {
            foreach (CRule rule in getPrune_SimpleRedundancy())
            {
                Rules.Remove(rule);
            }
            foreach (CRule rule in getPruneFor_EclipsedRules())
            {
                Rules.Remove(rule);
            }
        }

        /// <summary>
        /// Combines the four implication checks into one list with duplicates skipped.
        /// Materializing it matters: the queries are lazy over Rules, and pruneRulesLevelOne
        /// removes from Rules while enumerating the result.
        /// </summary>
        IEnumerable<CRule> getPrune_SimpleRedundancy()
        {
            List<CRule> rules = new List<CRule>();
            foreach (CRule rule in getPruneFor_SameColumn_NotSameRow())
            {
                if (rules.Contains(rule) == false)
                {
                    rules.Add(rule);
                }
            }
            foreach (CRule rule in getPruneFor_SameRow_NotSameColumn())
            {
                if (rules.Contains(rule) == false)
                {
                    rules.Add(rule);
                }
            }
            foreach (CRule rule in getPruneFor_LeftOrRightOf_NotSameColumn())
            {
                if (rules.Contains(rule) == false)
                {
                    rules.Add(rule);
                }
            }
            foreach (CRule rule in getPruneFor_AboveOrBelowOf_NotSameRow())
            {
                if (rules.Contains(rule) == false)
                {
                    rules.Add(rule);
                }
            }
            return rules;
        }
        /// <summary>
        /// A NotSameRow rule is removable when a SameColumn rule relates the same two images, since
        /// two distinct cells in one column are always in different rows.
        /// </summary>
        IEnumerable<CRule> getPruneFor_SameColumn_NotSameRow()
        {
            var qSameColumn = from rule in Rules
                              where rule.RuleType == CRule.enRuleType.SameColumn
                              select rule;

            var qNotSameRowColumn =
                from notRule in Rules.Where(rule => rule.RuleType == CRule.enRuleType.NotSameRow)
                from rule in qSameColumn
                select new { notRule, rule };

            var qRulesToBeDeleted =
                from a in qNotSameRowColumn.Where(a => a.notRule.Contains(a.rule.ImageA.ImageID))
                                            .Where(a => a.notRule.Contains(a.rule.ImageB.ImageID))
                select a.notRule;

            return qRulesToBeDeleted.Distinct();
        }
        /// <summary>
        /// SameRow for the same two images already implies NotSameColumn.
        /// </summary>
        IEnumerable<CRule> getPruneFor_SameRow_NotSameColumn()
        {
            var qSameRow = from rule in Rules
                           where rule.RuleType == CRule.enRuleType.SameRow
                           select rule;

            var qNotSameRowColumn = from notRule in Rules.Where(rule => rule.RuleType == CRule.enRuleType.NotSameColumn)
                                    from rule in qSameRow
                                    select new { notRule, rule };

            var qRulesToBeDeleted = from a in qNotSameRowColumn.Where(a => a.notRule.Contains(a.rule.ImageA.ImageID))
                                                                .Where(a => a.notRule.Contains(a.rule.ImageB.ImageID))
                                    select a.notRule;

            return qRulesToBeDeleted.Distinct();
        }

        /// <summary>
        /// Left-of or right-of for the same two images already places them in different columns.
        /// </summary>
        IEnumerable<CRule> getPruneFor_LeftOrRightOf_NotSameColumn()
        {
            var qLeftOrRightOf = (from rule in Rules
                                  where rule.RuleType == CRule.enRuleType.A_LeftOf_B
                                    || rule.RuleType == CRule.enRuleType.A_RightOf_B
                                  select rule);

            var qNotSameColumn = from notRule in Rules.Where(rule => rule.RuleType == CRule.enRuleType.NotSameColumn)
                                 from ofRule in qLeftOrRightOf
                                 select new { notRule, ofRule };

            var qRulesToBeDeleted = (from a in qNotSameColumn.Where(a => a.notRule.Contains(a.ofRule.ImageA.ImageID))
                                                             .Where(a => a.notRule.Contains(a.ofRule.ImageB.ImageID))
                                     select a.notRule);

            return qRulesToBeDeleted.Distinct();
        }


        /// <summary>
        /// Above or below for the same two images already places them in different rows.
        /// </summary>
        IEnumerable<CRule> getPruneFor_AboveOrBelowOf_NotSameRow()
        {
            var qAboveOrBelowOf = (from rule in Rules
                                   where rule.RuleType == CRule.enRuleType.A_AboveOf_B
                                        || rule.RuleType == CRule.enRuleType.A_BelowOf_B
                                   select rule);

            var qNotSameRow = from notRule in Rules.Where(rule => rule.RuleType == CRule.enRuleType.NotSameRow)
                              from ofRule in qAboveOrBelowOf
                              select new { notRule, ofRule };

            var qRulesToBeDeleted = from a in qNotSameRow.Where(a => a.notRule.Contains(a.ofRule.ImageA.ImageID))
                                                         .Where(a => a.notRule.Contains(a.ofRule.ImageB.ImageID))
                                    select a.notRule;

            return qRulesToBeDeleted.Distinct();
        }
        /// <summary>
        /// For each ordered pair of distinct images, applies the not-yet-processed rules that
        /// mention both, largest footprint first, to a fresh template of non-starting cells; a rule
        /// for which SetRuleToTemplate returns 0 is marked for removal.
        /// </summary>
        IEnumerable<CRule> getPruneFor_EclipsedRules()
        {
            List<int> lstImageIDs = getPuzzleImageIDs();
            List<CRule> lstRulesToBeDeleted = new List<CRule>();
            List<CRule> lstProcessed = new List<CRule>();

            foreach (int iAImageID in lstImageIDs)
            {
                foreach (int iBImageID in lstImageIDs)
                {
                    if (iAImageID == iBImageID)
                    {
                        continue;
                    }

                    var lstOrderedRules = (from CRule rule in Rules
                                           where rule.Contains(iAImageID) && rule.Contains(iBImageID)
                                           && lstProcessed.Contains(rule) == false
                                           orderby rule.CalcFootPrint(this) descending
                                           select rule).ToList();
                    bool[,] bTemplate = createTemplate();

                    // Create a template of the entire board.
                    foreach (var rule in lstOrderedRules)
                    {
                        if (rule.SetRuleToTemplate(bTemplate) == 0)
                        {
                            if (lstRulesToBeDeleted.Contains(rule) == false)
                            {
                                lstRulesToBeDeleted.Add(rule);
                            }
                        }
                        // Each rule is evaluated once even though both (A, B) and (B, A) are
                        // visited.
                        lstProcessed.Add(rule);
                    }
                }

            }
            return lstRulesToBeDeleted;
        }
        /// <summary>
        /// Solution image IDs in row order.
        /// </summary>
        List<int> getPuzzleImageIDs()
        {
            List<int> lstImageIDs = new List<int>();
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    CPos pos = new CPos(x, y);
                    lstImageIDs.Add(getImageIDAtLocation(pos));
                }
            }
            return lstImageIDs;
        }

        /// <summary>
        /// Solution images with positions, in row order.
        /// </summary>
        List<CImageInfo> getPuzzleImages()
        {
            List<CImageInfo> lstImageInfos = new List<CImageInfo>();
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    CPos pos = new CPos(x, y);
                    lstImageInfos.Add(new CImageInfo(getImageIDAtLocation(pos), pos));
                }
            }
            return lstImageInfos;
        }
        /// <summary>
        /// Verifies that each rule is really needed by removing each rule one by one, and processing the results.
        /// </summary>
        void pruneRulesLevelTwo()
        {
            RulesToBuy.Clear();
            new CSolveEngine(this).RemoveNonesentialRules();
        }



        /// <summary>
        /// Only for difficulties above Medium. For each rule, tries to replace its A or B image, or
        /// both, with a trait ID that the image belongs to, accepted only when the rule holds for
        /// every board image in that trait. Two-sided replacements are preferred and one is chosen
        /// at random, otherwise a one-sided one; it is then applied only if the trait covers more
        /// than one allowed image.
        /// </summary>
        void swapRuleImagesWithCategories()
        {
            switch (GameParameters.Difficulty)
            {
                case CGameParameters.enDifficulty.Easy:
                case CGameParameters.enDifficulty.Medium:
                    {
                        return;
                    }
                default:
                    {
                        break;
                    }
            }
            List<CImageInfo> lstCanidates = getListOfCanidates();
            List<CRuleCategory> lstRulesApplied = new List<CRuleCategory>();
            #region Build Category Traits for use.



            // For each rule, lists the trait IDs containing its A image and its B image.
            var lstRuleTraits = from rule in Rules
                                select new
                                {
                                    rule = rule,
                                    ATraitImageIDs = CImageCategories.GetTraitImageIDsThatImageIDIsAMemberOf(rule.ImageA.ImageID),
                                    BTraitImageIDs = CImageCategories.GetTraitImageIDsThatImageIDIsAMemberOf(rule.ImageB.ImageID)
                                };
            #endregion

            foreach (var Trait in lstRuleTraits)
            {
                CRule rule = Trait.rule;

                // Goal here is to ensure that ONLY one variant is added. I still want the randomness in my algorithm. A v A is not interesting, but the last second logic that I used for this, required me to iterate through both so that I got a chance at them both.
                // I also can play around with with the quality of the game by making sure that different image categories are used all of the time.
                List<CRuleCategory> lstValidTraits = new List<CRuleCategory>();
                List<CRuleCategory> lstValidRules = new List<CRuleCategory>();

                // First pass: A-side traits that hold, each combined with every B-side trait that
                // holds; one-sided A replacements go into lstValidTraits.
                foreach (var iTraitImageIDA in Trait.ATraitImageIDs)
                {
                    List<CRuleCategory> lstTraitRulesA;
                    if (isCategoryAValid(iTraitImageIDA, rule, lstCanidates, out lstTraitRulesA))
                    {
                        foreach (var TraitRuleA in lstTraitRulesA)
                        {
                            lstValidTraits.Add(TraitRuleA);
                            foreach (var iTraitImageIDB in Trait.BTraitImageIDs)
                            {
                                List<CRuleCategory> lstTraitRulesB;
                                if (isCategoryBValid(iTraitImageIDB, rule, lstCanidates, out lstTraitRulesB))
                                {
                                    foreach (var TraitRuleB in lstTraitRulesB)
                                    {
                                        CRuleCategory newRule = new CRuleCategory(rule, new CRule(TraitRuleA.CategoryRule.ImageA
                                                                                                , TraitRuleB.CategoryRule.ImageB
                                                                                                , rule.RuleType));
                                        // The combined rule is kept only if every on-board pair of
                                        // A and B members satisfies it.
                                        if (isRuleCategoryValid(newRule, lstCanidates))
                                        {
                                            lstValidRules.Add(newRule);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Second pass starts from the B-side traits, so one-sided B replacements are added
                // too, and combined rules are built again from the B side.
                foreach (var iTraitImageIDB in Trait.BTraitImageIDs)
                {
                    List<CRuleCategory> lstTraitRulesB;
                    if (isCategoryBValid(iTraitImageIDB, rule, lstCanidates, out lstTraitRulesB))
                    {
                        foreach (var TraitRuleB in lstTraitRulesB)
                        {
                            lstValidTraits.Add(TraitRuleB);
                            foreach (var iTraitImageIDA in Trait.ATraitImageIDs)
                            {
                                List<CRuleCategory> lstTraitRulesA;
                                if (isCategoryAValid(iTraitImageIDA, rule, lstCanidates, out lstTraitRulesA))
                                {
                                    foreach (var TraitRuleA in lstTraitRulesA)
                                    {
                                        CRuleCategory newRule = new CRuleCategory(rule, new CRule(TraitRuleB.CategoryRule.ImageB
                                                                                                , TraitRuleA.CategoryRule.ImageA
                                                                                                , rule.RuleType));
                                        if (isRuleCategoryValid(newRule, lstCanidates))
                                        {
                                            lstValidRules.Add(newRule);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A two-sided replacement is chosen whenever one exists; a rule with no valid
                // trait keeps its original form.
                if (lstValidRules.Count() > 0)
                {
                    lstRulesApplied.Add(_rnd.RandomChoice(lstValidRules.ToArray()));
                }
                else if (lstValidTraits.Count() > 0)
                {
                    lstRulesApplied.Add(_rnd.RandomChoice(lstValidTraits.ToArray()));
                }
            }

            // Example: a trait covering 3 allowed images on side A and a plain image on side B
            // gives a hit count of 3, so the original rule is removed and the trait rule added
            // unless IsRuleADuplicate finds an equal rule.
            foreach (var rule in lstRulesApplied)
            {
                int iRuleHitCount = calculateCategoryRuleHitCount(rule);
                if (iRuleHitCount > 1)
                {
                    // The original is removed even when the replacement is a duplicate and is not
                    // added.
                    Rules.Remove(rule.OriginalRule);
                    if (rule.CategoryRule.IsRuleADuplicate(Rules) == false)
                    {
                        Rules.Add(rule.CategoryRule);
                    }
                }
            }
        }

        /// <summary>
        /// Larger of the two sides' counts of allowed images in their trait; a plain image side
        /// counts 0.
        /// </summary>
        int calculateCategoryRuleHitCount(CRuleCategory rule)
        {
            int iCatHitCountA = countNumberOfImagesInUseForTrait(rule.CategoryRule.ImageA.ImageID);
            int iCatHitCountB = countNumberOfImagesInUseForTrait(rule.CategoryRule.ImageB.ImageID);
            return Math.Max(iCatHitCountA, iCatHitCountB);
        }

        /// <summary>
        /// Number of allowed images belonging to the trait; returns 0 for a non-trait ID.
        /// </summary>
        int countNumberOfImagesInUseForTrait(int iTraitImageID)
        {
            if (CImageCategories.IsTraitID(iTraitImageID) == false)
            {
                return 0;
            }
            int iNoOfImages = 0;
            int[] arrImages = CImageCategories.GetImageIDsForTraitImageID(iTraitImageID);
            foreach (int ImageID in this.ImageIDsAllowed)
            {
                if (arrImages.Contains(ImageID))
                {
                    iNoOfImages++;
                }
            }
            return iNoOfImages;
        }

        /// <summary>
        /// Each board image in the trait is tried as A against the rule's B; it fails as soon as
        /// one member breaks the rule or is the B image itself. On success validRules holds one
        /// trait rule per member, each at that member's position. If no member is on the board it
        /// returns false.
        /// </summary>
        bool isCategoryAValid(
            int iTraitImageID
            , CRule rule
            , List<CImageInfo> lstCanidates
            , out List<CRuleCategory> validRules
            )
        {
            bool success = false;
            validRules = new List<CRuleCategory>();
            int[] lstImageIDs = CImageCategories.GetImageIDsForTraitImageID(iTraitImageID);
            for (int i = 0; i < lstImageIDs.Length; i++)
            {
                int iImageID = lstImageIDs[i];
                var imageInfos = from can in lstCanidates
                                 where can.ImageID == iImageID
                                 select can;
                if (imageInfos.Count() > 0)
                {
                    var imageInfoA = imageInfos.First();
                    CRule testRule = new CRule(imageInfoA, rule.ImageB, rule.RuleType);
                    success = testRule.IsRuleValid();
                    if (success && imageInfoA.ImageID != rule.ImageB.ImageID)
                    {
                        CImageInfo imageInfoTraitA = new CImageInfo(iTraitImageID, testRule.ImageA.Pos);
                        validRules.Add(new CRuleCategory(rule, new CRule(imageInfoTraitA, rule.ImageB, rule.RuleType)));
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Mirror of isCategoryAValid with each trait member tried as B against the rule's original
        /// A image.
        /// </summary>
        bool isCategoryBValid(
            int iTraitImageID
            , CRule rule
            , List<CImageInfo> lstCanidates
            , out List<CRuleCategory> validRules
            )
        {
            bool success = false;
            validRules = new List<CRuleCategory>();
            int[] lstImageIDs = CImageCategories.GetImageIDsForTraitImageID(iTraitImageID);
            for (int i = 0; i < lstImageIDs.Length; i++)
            {
                int iImageID = lstImageIDs[i];
                var imageInfos = from can in lstCanidates
                                 where can.ImageID == iImageID
                                 select can;
                if (imageInfos.Count() > 0)
                {
                    var imageInfoB = imageInfos.First();
                    CRule testRule = new CRule(rule.ImageA, imageInfoB, rule.RuleType);
                    success = testRule.IsRuleValid();
                    if (success && imageInfoB.ImageID != rule.ImageA.ImageID)
                    {
                        CImageInfo imageInfoTraitB = new CImageInfo(iTraitImageID, testRule.ImageB.Pos);
                        validRules.Add(new CRuleCategory(rule, new CRule(rule.ImageA, imageInfoTraitB, rule.RuleType)));
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Checks every on-board member of the A trait against every on-board member of the B trait
        /// and fails on the first broken pair; returns true when no such pair exists.
        /// </summary>
        bool isRuleCategoryValid(
            CRuleCategory ruleCat
            , List<CImageInfo> lstCanidates
            )
        {
            int[] arrAImages = CImageCategories.GetImageIDsForTraitImageID(ruleCat.CategoryRule.ImageA.ImageID);
            int[] arrBImages = CImageCategories.GetImageIDsForTraitImageID(ruleCat.CategoryRule.ImageB.ImageID);

            foreach (int iAImageID in arrAImages)
            {
                var lstQAImages = from img in lstCanidates
                                  where img.ImageID == iAImageID
                                  select img;
                if (lstQAImages.Count() > 0)
                {
                    var AImage = lstQAImages.First();
                    foreach (int iBImageID in arrBImages)
                    {
                        var lstQBImages = from img in lstCanidates
                                          where img.ImageID == iBImageID
                                          select img;
                        if (lstQBImages.Count() > 0)
                        {
                            var BImage = lstQBImages.First();
                            CRule TestRule = new CRule(AImage, BImage, ruleCat.CategoryRule.RuleType);
                            if (TestRule.IsRuleValid() == false)
                            {

                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        #endregion

        #region Serialization
        /// <summary>
        /// Writes the version, statistics, configuration, history with its null flag, selection,
        /// then per-cell puzzle, play, lock and candidate entries, then both rule lists, allowed
        /// and starting IDs, and finally the undo history. Image IDs go through
        /// ImageIdToStorageIndex; Load's StorageIndexToImageId must undo that exactly, EMPTY
        /// included.
        /// </summary>
        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            Bundle.PutInt(KeyPrefix + KEY_BUNDLE_VERSION, BundleVersion);
            #region save internals
            GameStaticstic.Save(KeyPrefix + KEY_GAME_STATISTICS, Bundle);
            Config.Save(KeyPrefix + KEY_CONFIG, Bundle);
            HistoricGridStaticstic.Save(KeyPrefix + KEY_HISTORIC_GRID_STATS, Bundle);
            Boolean bIsGameHistoryNull = (GameHistory == null);
            Bundle.PutBool(KeyPrefix + KEY_IS_GAME_HISTORY_NULL, bIsGameHistoryNull);
            if (bIsGameHistoryNull == false)
            {
                GameHistory.Save(KeyPrefix + KEY_GAME_HISTORY, Bundle);
            }

            string sSelection;
            if (LastSelection == null)
            {
                sSelection = EMPTY_VALUE;
            }
            else
            {
                // Example: a selection at (3, 1) is stored as "3.1", which Load splits on '.'.
                sSelection = string.Format("{0}.{1}", LastSelection.x, LastSelection.y);
            }
            Bundle.PutString(KeyPrefix + KEY_LAST_SELECTION_POSITION, sSelection);
            #endregion


            #region save puzzle arrays
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    string sKeyPuzzle = string.Format(KeyPrefix + KEY_PUZZLE_TEMPLATE, x, y);
                    string sKeyPlayPuzzle = string.Format(KeyPrefix + KEY_PLAY_PUZZLE_TEMPLATE, x, y);
                    string sKeyLocked = string.Format(KeyPrefix + KEY_LOCK_TEMPLATE, x, y);
                    Bundle.PutInt(sKeyPuzzle, CImageCategories.ImageIdToStorageIndex(Puzzle[x, y]));
                    Bundle.PutInt(sKeyPlayPuzzle, CImageCategories.ImageIdToStorageIndex(PlayPuzzle[x, y]));
                    Bundle.PutBool(sKeyLocked, Locked[x, y]);

                    // The count is written before the entries so Load knows how many CAN keys to
                    // read for this cell.
                    int iNoOfCanidates = _lstCanidateImageIDs[x, y].Count;
                    string sKeyNoOfCanidates = string.Format(KeyPrefix + KEY_NO_OF_CANIDATE_IDS_TEMPLATE, x, y);
                    Bundle.PutInt(sKeyNoOfCanidates, iNoOfCanidates);
                    for (int i = 0; i < iNoOfCanidates; i++)
                    {
                        string sKeyCanidates = string.Format(KeyPrefix + KEY_CANIDATE_IDS_TEMPLATE, x, y, i);
                        Bundle.PutInt(sKeyCanidates, CImageCategories.ImageIdToStorageIndex(_lstCanidateImageIDs[x, y][i]));
                    }

                }
            }
            #endregion

            #region save rules
            // Rules are saved in list order, which CMonitorRules state indices rely on.
            int iNoOfRules = Rules.Count();
            Bundle.PutInt(KeyPrefix + KEY_NO_OF_RULES, iNoOfRules);
            for (int i = 0; i < iNoOfRules; i++)
            {
                string sOpKeyPrefix = string.Format(KeyPrefix + KEY_RULE_TEMPLATE, i);
                Rules[i].Save(sOpKeyPrefix, Bundle);
            }

            int iNoOfRulesToBuy = RulesToBuy.Count();
            Bundle.PutInt(KeyPrefix + KEY_NO_OF_RULES_TO_BUY, iNoOfRulesToBuy);
            for (int i = 0; i < iNoOfRulesToBuy; i++)
            {
                string sOpKeyPrefix = string.Format(KeyPrefix + KEY_RULE_BUY_TEMPLATE, i);
                RulesToBuy[i].Save(sOpKeyPrefix, Bundle);
            }
            #endregion

            #region save id's allowed
            int iNoOfIDsAllowed = ImageIDsAllowed.Length;
            Bundle.PutInt(KeyPrefix + KEY_NO_OF_IMAGE_IDS_ALLOWED, iNoOfIDsAllowed);
            for (int i = 0; i < iNoOfIDsAllowed; i++)
            {
                string sKeyImage = string.Format(KeyPrefix + KEY_IDS_ALLOWED_TEMPLATE, i);
                Bundle.PutInt(sKeyImage, CImageCategories.ImageIdToStorageIndex(ImageIDsAllowed[i]));
            }

            int iNoOfStartingIDs = StartingImageIDs.Count;
            Bundle.PutInt(KeyPrefix + KEY_NO_OF_STARTING_IMAGE_IDS, iNoOfStartingIDs);
            for (int i = 0; i < iNoOfStartingIDs; i++)
            {
                string sKeyImage = string.Format(KeyPrefix + KEY_ID_STARTING_TEMPLATE, i);
                Bundle.PutInt(sKeyImage, CImageCategories.ImageIdToStorageIndex(StartingImageIDs[i]));
            }
            #endregion



            // Undo history goes last, after the state it describes.
            undo.Save(KeyPrefix, Bundle);
        }

        /// <summary>
        /// GameStaticstic must load first because XSize and YSize read through it, and
        /// HistoricGridStaticstic and every array use them. Remaining-prune counts are not stored
        /// but recomputed from the loaded candidate lists. undo.Load and configureUndo run last,
        /// once Puzzle and the candidate lists exist.
        /// </summary>
        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            // A bundle without the version key yields 0.
            int iBundleVersion = Bundle.GetInt(KeyPrefix + KEY_BUNDLE_VERSION, 0);
            #region load internals

            GameStaticstic = new CGameStaticstic(KeyPrefix + KEY_GAME_STATISTICS, Bundle);
            Config = new CConfiguration(KeyPrefix + KEY_CONFIG, Bundle);
            HistoricGridStaticstic = new CAppGridStaticstic(KeyPrefix + KEY_HISTORIC_GRID_STATS, Bundle, XSize, YSize);
            // A missing flag defaults to true, so an absent history loads as null.
            if (Bundle.GetBool(KeyPrefix + KEY_IS_GAME_HISTORY_NULL, true))
            {
                GameHistory = null;
            }
            else
            {
                GameHistory = new CGameStaticstic(KeyPrefix + KEY_GAME_HISTORY, Bundle);
            }

            string sSelection = Bundle.GetString(KeyPrefix + KEY_LAST_SELECTION_POSITION, EMPTY_VALUE);
            if (sSelection.CompareTo(EMPTY_VALUE) == 0)
            {
                LastSelection = null;
            }
            else
            {
                string[] arr = sSelection.Split('.');

                // int.Parse throws a FormatException if the stored selection is not in "x.y" form.
                int x = int.Parse(arr[0]);
                int y = int.Parse(arr[1]);

                LastSelection = new CPos(x, y);
            }
            #endregion
            #region load puzzle arrays
            Puzzle = new int[XSize, YSize];
            // All flags start false; only the candidate monitor sets them.
            DeltasTouched = new bool[XSize, YSize];

            PlayPuzzle = new int[XSize, YSize];
            Locked = new bool[XSize, YSize];
            _lstCanidateImageIDs = new List<int>[XSize, YSize];
            for (int y = 0; y < YSize; y++)
            {
                for (int x = 0; x < XSize; x++)
                {
                    string sKeyPuzzle = string.Format(KeyPrefix + KEY_PUZZLE_TEMPLATE, x, y);
                    string sKeyPlayPuzzle = string.Format(KeyPrefix + KEY_PLAY_PUZZLE_TEMPLATE, x, y);
                    string sKeyLocked = string.Format(KeyPrefix + KEY_LOCK_TEMPLATE, x, y);
                    Puzzle[x, y] = CImageCategories.StorageIndexToImageId(Bundle.GetInt(sKeyPuzzle));
                    PlayPuzzle[x, y] = CImageCategories.StorageIndexToImageId(Bundle.GetInt(sKeyPlayPuzzle));
                    Locked[x, y] = Bundle.GetBool(sKeyLocked);

                    string sKeyNoOfCanidates = string.Format(KeyPrefix + KEY_NO_OF_CANIDATE_IDS_TEMPLATE, x, y);
                    int iNoOfCanidates = Bundle.GetInt(sKeyNoOfCanidates);
                    _lstCanidateImageIDs[x, y] = new List<int>();
                    for (int i = 0; i < iNoOfCanidates; i++)
                    {
                        string sKeyCanidate = string.Format(KeyPrefix + KEY_CANIDATE_IDS_TEMPLATE, x, y, i);
                        _lstCanidateImageIDs[x, y].Add(CImageCategories.StorageIndexToImageId(Bundle.GetInt(sKeyCanidate)));
                    }
                }
            }
            // Recomputed here because only candidate lists are stored, and autoLockImages needs
            // the counts.
            generateNoOfRemainingPrunnings();
            #endregion

            int iNoOfRules = Bundle.GetInt(KeyPrefix + KEY_NO_OF_RULES);
            Rules = new List<CRule>();
            for (int i = 0; i < iNoOfRules; i++)
            {
                string sOpKeyPrefix = string.Format(KeyPrefix + KEY_RULE_TEMPLATE, i);
                Rules.Add(new CRule(sOpKeyPrefix, Bundle));
            }

            int iNoOfRulesToBuy = Bundle.GetInt(KeyPrefix + KEY_NO_OF_RULES_TO_BUY);
            RulesToBuy = new List<CRule>();
            for (int i = 0; i < iNoOfRulesToBuy; i++)
            {
                string opKeyPrefix = string.Format(KeyPrefix + KEY_RULE_BUY_TEMPLATE, i);
                CRule rule = new CRule(opKeyPrefix, Bundle);
                RulesToBuy.Add(rule);
            }

            #region get id's
            int iNoOfIDsAllowed = Bundle.GetInt(KeyPrefix + KEY_NO_OF_IMAGE_IDS_ALLOWED);
            List<int> lstImageIDs = new List<int>();
            for (int i = 0; i < iNoOfIDsAllowed; i++)
            {
                string sKeyImage = string.Format(KeyPrefix + KEY_IDS_ALLOWED_TEMPLATE, i);
                lstImageIDs.Add(CImageCategories.StorageIndexToImageId(Bundle.GetInt(sKeyImage)));
            }
            ImageIDsAllowed = lstImageIDs.ToArray();

            int NoOfStartingIDs = Bundle.GetInt(KeyPrefix + KEY_NO_OF_STARTING_IMAGE_IDS);
            StartingImageIDs = new List<int>();
            for (int i = 0; i < NoOfStartingIDs; i++)
            {
                string sKeyImage = string.Format(KeyPrefix + KEY_ID_STARTING_TEMPLATE, i);
                StartingImageIDs.Add(CImageCategories.StorageIndexToImageId(Bundle.GetInt(sKeyImage)));
            }
            #endregion

            undo.Load(KeyPrefix, Bundle);
            configureUndo();
        }

        public void Save(string KeyPrefix, IFileSystemAgent FileSystem)
        {
            // The agent is cast to IBundleAgent, which throws an InvalidCastException if it does
            // not implement that interface.
            Save(KeyPrefix, (IBundleAgent)FileSystem);
        }

        public void Load(string KeyPrefix, IFileSystemAgent FileSystem)
        {
            // Same cast as Save; the bundle Load also registers the undo monitors.
            Load(KeyPrefix, (IBundleAgent)FileSystem);
            configureUndo();
        }
        #endregion

        /// <summary>
        /// This is the main method that generates an entire puzzle
        /// </summary>
        /// <param name="GameStaticstic">The game statistics holding the game parameters and seed.</param>
        public void Generate(CGameStaticstic GameStaticstic)
        {
            this.GameStaticstic = GameStaticstic;
            // Reset runs before any state is read from the statistics for the new game.
            this.GameStaticstic.Reset();

            _bIsUsingPredefinedImagesAndRulesForHelpDocs = CCommon.IsPredefinedImagesForHelpDocs && this.XSize == this.YSize && this.XSize == 3;
            _bIsUsingPredefinedImagesForSplash = CCommon.IsPredefinedImagesForSplash && this.XSize == this.YSize && this.XSize == 4;

            if (_bIsUsingPredefinedImagesAndRulesForHelpDocs)
            {
                _rnd = new CRandom(3008233);
                ImageIDsAllowed = new int[]{ 2130837736,
                                            2130837753,
                                            2130837866,
                                            2130837633,
                                            2130837631,
                                            2130837772,
                                            2130837898,
                                            2130837760,
                                            2130837625 };
            }
            else if (_bIsUsingPredefinedImagesForSplash)
            {
                _rnd = new CRandom(3008233);
                ImageIDsAllowed = new int[] { 2130837736,
                                            2130837631,
                                            2130837734,
                                            2130838026,
                                            2130837779,
                                            2130837739,
                                            2130837895,
                                            2130837891,
                                            2130837906,
                                            2130837864,
                                            2130837633,
                                            2130837764,
                                            2130838076,
                                            2130837759,
                                            2130837866,
                                            2130837625};
            }
            else
            {
                _rnd = new CRandom(GameStaticstic.GameSeed);
                // The same _rnd that picks the images is later used by createGame, so image choice
                // and board layout draw from one sequence.
                ImageIDsAllowed = CImageCategories.GetRandomImageIDs(_rnd, this.XSize, this.YSize, this.GameParameters.ImageCategory, this.GameParameters.IsIncludeEasterEggImages);
            }

            Puzzle = new int[XSize, YSize];
            PlayPuzzle = new int[XSize, YSize];
            Locked = new Boolean[XSize, YSize];
            DeltasTouched = new bool[XSize, YSize];
            // Only the candidate array is allocated here; clearPuzzleBoard fills each cell with an
            // empty list.
            _lstCanidateImageIDs = new List<int>[XSize, YSize];

            Boolean bHasFailed = false;

            // Each failed attempt leaves _rnd advanced, so the next attempt builds a different
            // board.
            do
            {
                bHasFailed = createGame();
            } while (bHasFailed);

            // Counts are built after the final successful createGame, whose configureCanidateLists
            // has just filled the candidate lists.
            this.generateNoOfRemainingPrunnings();
            configureUndo();

            return;
        }
        #endregion

    }

}
