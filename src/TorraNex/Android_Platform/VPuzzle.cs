/*
 * A LinearLayout-based view that builds a grid of VCanidateButton cells with one horizontal row
 * per engine Y and one button per engine X, and opens a zoomed "prune" panel over the grid when a
 * cell is clicked. The one-argument Configure runs in Game mode: it subscribes to engine, undo and
 * button events, and engine changes refresh candidate images and close the panel. The
 * multi-argument Configure runs in Animation mode: it fills cells with fixed image ids and
 * attaches no handlers. OnMeasure derives the button size from the available width and the engine
 * grid, pushes it into every cell and sizes the prune view. The opening and closing animations use
 * that button size and the close-button size set in Resize, and _aniPrune doubles as a lock while
 * an animation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Views;
using Android.App;
using Android.Views.Animations;

namespace TorraNex.Android_Platform
{
    /// <summary>
    /// Represents a sudoery puzzle. 
    /// Excepts either a CEngine (game engine) or CRandom / ResourceId to determain which buttons to choose based off the Engine.ImageIDsAllow list.
    /// </summary>
    public class VPuzzle
        : LinearLayout
    {

        /// <summary>
        /// Pixel width per column that OnMeasure uses when no max width was set and the parent
        /// allows at least this much; for example, 9 columns give 1350 px.
        /// </summary>
        private const int DEFAULT_BUTTON_SIZE = 150;
        /// <summary>
        /// Shared by the prune view's scale/translate set and the dark shield fade, both opening
        /// and closing, so the two finish together.
        /// </summary>
        private const long PRUNE_ANIMATION_DURATION = 200;  // 200 MS


        // ***************************** CONTROLS / VIEWS ONLY **************************

        // FrameLayout (_flMajor ) 
        //      - This is the major layout control for all children
        //      - Children 1: Scroll viewer (needed in case not enough space)
        //              - Child of Scroll viewr - is one layout control (_llChildren) the contains all the Rows of VCanidateButton
        //      - Children 2: Used when pruning. Floating buttons from the top to prune the puzzle
        //              - Prune Container (_rlPrune)
        //              - Close / Exit Prune button (_btnClosePrune) 

        private FrameLayout _flMajor;
        private ScrollView _svMajor;
        private LinearLayout _llChildren;
        private RelativeLayout _rlPrune;
        private ImageButton _btnClosePrune;
        /// <summary>
        /// Enlarged candidate view inside the prune panel; it is bound to the engine in PruneZoom
        /// mode in Configure and reset to the clicked position each time the panel opens.
        /// </summary>
        private VCanidateButton _vPrune;
        /// <summary>
        /// Caller-supplied view added as the last child of the frame, so it draws above the grid
        /// and the prune panel.
        /// </summary>
        private View _viewOverlay;
        private View _vDarkShield;  // used when pruning - makes background dark

        // ***************************** / CONTROLS / VIEWS ONLY **************************

        // ***************************** PROPERTIES **************************


        /// <summary>A list of all the VCanidateButton in this control</summary>
        private List<VCanidateButton> _lstCanidateButtons = new List<VCanidateButton>();



        private CEngine _eng;
        /// <summary>
        /// Limits in pixels; the attribute constructor defaults them to int.MaxValue, which
        /// OnMeasure treats as "no limit", while the other constructors leave them at 0 until
        /// Resize assigns them.
        /// </summary>
        private int _iMaxHeight;
        private int _iMaxWidth;
        /// <summary>
        /// Set only in Resize, as twice the back-button height; half of it is the prune view's
        /// offset in both animations, and the whole of it is taken off the prune view's height.
        /// </summary>
        private int _iPruningCloseButtonSize;
        /// <summary>
        /// Written at the end of OnMeasure; the prune animations multiply them by a cell position
        /// to find that cell's pixel offset.
        /// </summary>
        private int _iButtonWidth, _iButtonHeight;
        /// <summary>
        /// Kept so the previously highlighted cell can be deselected before another is selected.
        /// </summary>
        private VCanidateButton _cbLastSlected = null;
        /// <summary>
        /// Set when the game ends as a non-perfect win; from then on cell clicks are ignored, and
        /// nothing here clears it.
        /// </summary>
        private bool _bIsDisabled = false;
        /// <summary>
        /// When true, opening the prune panel stops the game clock and closing it restarts it;
        /// pruneFinished and the prune view's RemovedTutorial event clear it.
        /// </summary>
        public bool IsShowTutorial = false;


        /// <summary>
        /// Decides whether engine and button events get subscribed; the unhook methods check it so
        /// they detach only what Game mode attached.
        /// </summary>
        private enMode _mode = enMode.Unknown;
        public int ButtonWidth { get { return _iButtonWidth; } }
        public int ButtonHeight { get { return _iButtonHeight; } }
        public int PruningCloseButtonSize { get { return _iPruningCloseButtonSize; } }
        public VCanidateButton vPrune { get { return _vPrune; } }






        // used during prune animations
        private CPos _lastPos = null;
        /// <summary>
        /// Grid cell hidden while its zoomed copy is shown; the closing animation's end handler
        /// makes it visible again.
        /// </summary>
        private VCanidateButton _btnBeingPruned = null;
        /// <summary>
        /// Non-null while an open or close animation runs; beginPruningAnimation returns early
        /// then, and both end handlers dispose it and set it to null.
        /// </summary>
        private Animation _aniPrune = null;
        private Animation _aniDarkShield = null;


        // ***************************** PROPERTIES **************************

        // ***************************** INITILIZE **************************


        public VPuzzle(Context context)
            : base(context)
        {
            Initialize();
        }
        public VPuzzle(Context context, IAttributeSet attrs)
         : base(context, attrs)
        {
            // Reads the max sizes from XML, falling back to int.MaxValue so an unset attribute
            // means unbounded in OnMeasure.
            using (var styled = context.ObtainStyledAttributes(attrs, Resource.Styleable.VPuzzle, 0, 0))
            {
                _iMaxHeight = styled.GetInt(Resource.Styleable.VPuzzle_MaxHeight, int.MaxValue);
                _iMaxWidth = styled.GetInt(Resource.Styleable.VPuzzle_MaxWidth, int.MaxValue);
            }

            Initialize();
        }
        public VPuzzle(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }
        private void Initialize()
        {

            // Inflates the frame layout and looks up every child by id before wiring handlers; the
            // frame becomes this view's only child.
            _flMajor = CHelper.CreateLayoutViaInflater<FrameLayout>(base.Context, Resource.Layout.control_VPuzzle);
            _svMajor = _flMajor.FindViewById<ScrollView>(Resource.Id.cVPuzzle_Scroller);
            _llChildren = _flMajor.FindViewById<LinearLayout>(Resource.Id.cVPuzzle_llChildren);
            _vPrune = _flMajor.FindViewById<VCanidateButton>(Resource.Id.cVPuzzle_vPrune);
            _vPrune.Cancel += _vPrune_Cancel;
            _vPrune.RemovedTutorial += _vPrune_RemovedTutorial;
            _rlPrune = _flMajor.FindViewById<RelativeLayout>(Resource.Id.cVPuzzle_rlPrune);
            // Registering a Click handler makes the container consume taps, so they don't reach
            // the grid buttons underneath.
            _rlPrune.Click += _rlPrune_Click;
            _btnClosePrune = _flMajor.FindViewById<ImageButton>(Resource.Id.cVPuzzle_btnClosePrune);
            _btnClosePrune.Click += _btnPruneClose_Click;

            _vDarkShield = _flMajor.FindViewById<View>(Resource.Id.cVPuzzle_vDarkShield); // used when pruning
            this.AddView(_flMajor);
            // IsShowTutorial is still false here, so the null engine isn't touched; with no open
            // position and no animation this just hides the container and shield.
            showPrune(false);

        }

        /// <summary>
        /// Calling it again adds another view to the frame; the field keeps only the latest one.
        /// </summary>
        public void ApplyViewOverlay(View View)
        {
            _viewOverlay = View;
            _flMajor.AddView(_viewOverlay);
        }

        /// <summary>
        /// Stores the limits and the close-button size, then requests a layout so OnMeasure
        /// recomputes button and prune sizes from them.
        /// </summary>
        public void Resize(SDisplayInfo di, int MaxWidth, int MaxHeight)
        {
            _iMaxWidth = MaxWidth;
            _iMaxHeight = MaxHeight;
            _iPruningCloseButtonSize = CHelper.CalculateBackButtonHeight(base.Context) * 2;

            RequestLayout();
        }

        /// <summary>
        /// Animation-mode grid without event subscriptions. If iResourceID is set, it fills every
        /// cell, and with bShowActual, starting cells show their play image instead. Otherwise the
        /// shuffled id list from rnd is consumed one per cell in row-major order, so it needs at
        /// least XSize*YSize entries (81 for 9x9). iResourceID wins when both are given, because
        /// the loop checks it first.
        /// </summary>
        public void Configure(CEngine Engine, CRandom rnd = null, int iResourceID = -1, bool bShowActual = false)
        {
            // could be passed either rnd or iResourceID or CEngine!!!!!!!!
            if (rnd == null && iResourceID == -1)
            {
                // Thrown before clear, so an existing grid is left as it was.
                throw new Exception("Invalid parameters");
            }

            // Runs while _mode still holds the previous mode, so a previous game's subscriptions
            // are detached; clear also nulls _eng, which is why the engine is assigned afterwards.
            clear();
            _mode = enMode.Animation;
            _eng = Engine;

            List<int> lstImageIds;
            int iCount = 0;

            if (rnd != null)
            {
                lstImageIds = rnd.Randomize(_eng.ImageIDsAllowed); // randomize the numbers to choose to make it random ech time the game starts
            }
            else
            {
                // Reached only when iResourceID is set, because rnd == null with iResourceID == -1
                // threw above, so this empty list is never indexed.
                lstImageIds = new List<int>();
            }

            // add control to scroll viewer

            for (int y = 0; y < _eng.YSize; y++)
            {

                LinearLayout llRow = CHelper.CreateLayout(base.Context, Orientation.Horizontal);
                for (int x = 0; x < _eng.XSize; x++)
                {

                    View child;
                    if (iResourceID != -1)
                    {

                        // if so adding a sudoku where the digit is the iResourceID
                        CPos pos = new CPos(x, y);

                        // determian if on the starting image
                        if (bShowActual && _eng.IsStartingImage(pos))
                        {
                            // Passing a real image id makes createImageButton configure a static
                            // button instead of one bound to live engine data.
                            child = createImageButton(x, y, _eng.GetPlayImage(pos, true));

                        }
                        else
                        {
                            child = createImageButton(x, y, iResourceID);
                        }
                    }
                    else
                    {
                        child = createImageButton(x, y, lstImageIds[iCount]);
                        iCount++;
                    }
                    llRow.AddView(child);

                }

                _llChildren.AddView(llRow);

            }

            RequestLayout();


        }


        /// <summary>
        /// Game-mode grid. The mode must be Game before hookEngine and before the button loop,
        /// since hookEngine returns otherwise and createImageButton attaches Clicked only in Game
        /// mode.
        /// </summary>
        public void Configure(CEngine Engine)
        {

            clear();
            _eng = Engine;
            _mode = enMode.Game;
            hookEngine();

            // Bound once here at (0,0); cb_Clicked resets it to the clicked position before the
            // panel opens.
            _vPrune.Configure(_eng, new CPos(0, 0), VCanidateButton.enMode.PruneZoom);

            for (int y = 0; y < _eng.YSize; y++)
            {

                LinearLayout llRow = CHelper.CreateLayout(base.Context, Orientation.Horizontal);
                for (int x = 0; x < _eng.XSize; x++)
                {
                    // The default image id of -1 builds a button that reads live engine data.
                    View child = createImageButton(x, y);
                    llRow.AddView(child);

                }

                _llChildren.AddView(llRow);

            }

            RequestLayout();


        }

        private void clear()
        {
            // Both unhook steps test _mode, so they must run before the caller changes it.
            unHookEngine();
            unHookButtons();

            _cbLastSlected = null;
            // Removes the row layouts; the button list was emptied by unHookButtons above.
            _llChildren.RemoveAllViews();
        }

        private void unHookButtons()
        {
            // Animation-mode buttons never had cb_Clicked attached, so only the list is cleared
            // for them.
            if (_mode == enMode.Game)
            {
                foreach (VCanidateButton cb in _lstCanidateButtons)
                {
                    cb.Clicked -= cb_Clicked;
                }
            }

            _lstCanidateButtons.Clear();
        }

        private void unHookEngine()
        {
            // Outside Game mode nothing was subscribed, so the reference is simply dropped.
            if (_eng == null || _mode != enMode.Game)
            {
                _eng = null;
                return;
            }

            // first unhook Engine if exists
            _eng.GameStaticstic.GameStatusChanged -= _eng_GameStatusChanged;
            _eng.CanidateRemoved -= _eng_CanidateRemoved;
            _eng.CanidateAdded -= _eng_CanidateAdded;
            _eng.PositionLocked -= _eng_PositionLocked;
            _eng.PositionUnLocked -= _eng_PositionUnLocked;
            // Redo and undo completion share one handler, and both trigger a full Refresh.
            _eng.undo.EndOfRedoProcess -= UnDoOrReDo_EndOfProcess;
            _eng.undo.EndOfUndoProcess -= UnDoOrReDo_EndOfProcess;
            _eng = null;
        }

        private void hookEngine()
        {
            if (_mode != enMode.Game)
            {
                return;
            }

            _eng.GameStaticstic.GameStatusChanged += _eng_GameStatusChanged;
            _eng.CanidateRemoved += _eng_CanidateRemoved;
            _eng.CanidateAdded += _eng_CanidateAdded;
            _eng.PositionLocked += _eng_PositionLocked;
            _eng.PositionUnLocked += _eng_PositionUnLocked;
            _eng.undo.EndOfRedoProcess += UnDoOrReDo_EndOfProcess;
            _eng.undo.EndOfUndoProcess += UnDoOrReDo_EndOfProcess;
        }
        /// <summary>
        /// Re-applies the engine's last selection to the buttons, where findButton throws if no
        /// cell matches it. It then refreshes each allowed image id on each button, then fully
        /// refreshes each button; 9 ids over 81 cells make 729 image refresh calls.
        /// </summary>
        public void Refresh()
        {

            if (_eng.LastSelection != null)
            {
                VCanidateButton cb = findButton(_eng.LastSelection);
                setLastSelection(cb);
            }
            else
            {
                setLastSelection(null);
            }

            foreach (int iID in _eng.ImageIDsAllowed)
            {
                foreach (VCanidateButton btn in _lstCanidateButtons)
                {
                    btn.RefreshCanidateImages(iID);
                }

            }

            foreach (VCanidateButton btn in _lstCanidateButtons)
            {
                btn.Refresh();
            }

        }
        /// <summary>
        /// Cheaper path for single candidate changes: only the given image id is refreshed on every
        /// button.
        /// </summary>
        private void refresh(int iImageIDToRefresh)
        {

            foreach (VCanidateButton btn in _lstCanidateButtons)
            {
                btn.RefreshCanidateImages(iImageIDToRefresh);
            }
        }


        /// <summary>Shows/Hide the pruning control</summary>
        /// <param name="bShow">TRUE = Show, FALSE = Hide</param>
        /// <param name="pos">Only used when bShow is TRUE. The position to show the prune</param>
        private void showPrune(bool bShow, CPos pos = null)
        {
            // IsShowTutorial = a flag that is set when in tutorial mode - to stop the game clock
            if (IsShowTutorial)
            {
                // Touches the engine, so _eng must be set whenever the tutorial flag is on;
                // StartGameClock casts the context, so this view must be hosted in an Activity.
                if (bShow)
                {
                    _eng.GameStaticstic.StopGameClock();
                }
                else
                {
                    _eng.GameStaticstic.StartGameClock((Activity)base.Context);
                }
            }

            if (bShow)
            {
                // Remembered so the later close knows which cell to shrink back onto.
                _lastPos = pos;
                beginPruningAnimation(pos);
            }
            else
            {
                if (_lastPos != null)
                {
                    pos = _lastPos;
                    _lastPos = null;
                    // Resets the zoomed view at the old cell before it animates back there;
                    // _lastPos is already cleared, so a second close takes the branch below.
                    _vPrune.Reset(pos);
                    beginPruningClosingAnimation(pos);

                }
                else
                {
                    // The direct hide only runs with no animation in progress; otherwise the
                    // closing animation's end handler hides the panel.
                    if (_aniPrune == null)
                    {
                        // this action is run when the prune panel is closed
                        _rlPrune.Visibility = ViewStates.Invisible;
                        _vDarkShield.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        private void beginPruningAnimation(CPos pos)
        {

            if (_aniPrune != null || _rlPrune.Visibility == ViewStates.Visible)
            {
                // if in the middle of an animation - abort any more., 
                // OR
                // if already displaying - don't animate another of top of existing
                return;
            }


            // First throws if no button has this position, so callers pass positions inside the
            // grid.
            _btnBeingPruned = _lstCanidateButtons.Where(b => b.Pos.x == pos.x && b.Pos.y == pos.y).First();


            // Hidden for the duration of the zoom and shown again by _aniPrune_AnimationEnd.
            _btnClosePrune.Visibility = ViewStates.Invisible;
            _rlPrune.Visibility = ViewStates.Visible;
            _vDarkShield.Visibility = ViewStates.Visible;

            // Hides the clicked cell so the zoomed view appears to lift out of it.
            _btnBeingPruned.Visibility = ViewStates.Invisible;

            // BEGIN ANIMATION
            // https://guides.codepath.com/android/view-animations
            // https://developer.android.com/guide/topics/graphics/view-animation

            // set initial place
            float xFrom = _iPruningCloseButtonSize / 2;
            float yFrom = _iPruningCloseButtonSize / 2;

            // scale out - calcuate size
            float scaleFromX = (float)_iButtonWidth / (float)_vPrune.LayoutParameters.Width;
            // Starts the zoomed view at cell size; for example, a 100 px cell and an 800 px prune
            // view scale from 0.125 up to 1.
            float scaleFromY = (float)_iButtonHeight / (float)_vPrune.LayoutParameters.Height;
            float scaleToX = 1f;
            float scaleToY = 1f;

            // calculate the target
            float xTo = pos.x * _iButtonWidth;
            // Top-left of the clicked cell in grid pixels; for example, (3,2) with 100x100 buttons
            // gives (300,200).
            float yTo = pos.y * _iButtonHeight;

            // translate end position
            float xToStart = _iPruningCloseButtonSize / 2;
            float yToStart = _iPruningCloseButtonSize / 2;
            float toXDelta = xTo - xFrom;
            // The translation starts at the cell offset less the panel's half-close-button inset
            // and ends at 0. With a close size of 100, cell (3,2) moves from (250,150) to the
            // laid-out place.
            float toYDelta = yTo - yFrom;
            float xToEnd = xToStart - xFrom; // i.e. 50 - 50 = 0
            float yToEnd = yToStart - yFrom; // i.e. 50 - 50 = 0

            // With false, each child animation keeps its own interpolator, while the duration set
            // below applies to the whole set.
            AnimationSet animSet = new AnimationSet(false);
            // A ScaleAnimation with no pivot scales around the view's top-left, which is why only
            // the translation is needed to line it up with the cell.
            animSet.AddAnimation(new ScaleAnimation(scaleFromX, scaleToX, scaleFromY, scaleToY));
            animSet.AddAnimation(new TranslateAnimation(toXDelta, xToEnd, toYDelta, yToEnd));
            _aniPrune = animSet;

            _aniPrune.Duration = PRUNE_ANIMATION_DURATION;
            // This end handler releases the _aniPrune lock and reveals the close button.
            _aniPrune.AnimationEnd += _aniPrune_AnimationEnd;


            _aniDarkShield = new AlphaAnimation(0, 1);
            _aniDarkShield.Duration = PRUNE_ANIMATION_DURATION;


            // show overlay
            _vDarkShield.StartAnimation(_aniDarkShield);
            _vPrune.StartAnimation(_aniPrune);
        }

        private void _aniPrune_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            _btnClosePrune.Visibility = ViewStates.Visible;
            // Disposed and nulled so the next open or close is no longer blocked by the early
            // return.
            _aniPrune.Dispose();
            _aniPrune = null;
        }


        /// <summary>
        /// Mirror of the opening animation: it scales from 1 down to the cell ratio and translates
        /// from 0 out to the cell offset, so the view shrinks back onto the cell while the shield
        /// fades out.
        /// </summary>
        private void beginPruningClosingAnimation(CPos pos)
        {
            _btnClosePrune.Visibility = ViewStates.Invisible;

            // set initial place
            float xFrom = _iPruningCloseButtonSize / 2;
            float yFrom = _iPruningCloseButtonSize / 2;

            // scale out - calcuate size
            float scaleFromX = 1f;
            float scaleFromY = 1f;
            float scaleToX = (float)_iButtonWidth / (float)_vPrune.LayoutParameters.Width;
            float scaleToY = (float)_iButtonHeight / (float)_vPrune.LayoutParameters.Height;

            // calculate the target
            float xTo = pos.x * _iButtonWidth;
            float yTo = pos.y * _iButtonHeight;

            // translate end position
            float xToStart = _iPruningCloseButtonSize / 2;
            float yToStart = _iPruningCloseButtonSize / 2;
            float toXDelta = xTo - xFrom;
            float toYDelta = yTo - yFrom;
            float xToEnd = xToStart - xFrom; // i.e. 50 - 50 = 0
            float yToEnd = yToStart - yFrom; // i.e. 50 - 50 = 0

            AnimationSet animSet = new AnimationSet(false);
            animSet.AddAnimation(new ScaleAnimation(scaleFromX, scaleToX, scaleFromY, scaleToY));
            animSet.AddAnimation(new TranslateAnimation(xToEnd, xTo - xFrom, yToEnd, yTo - yFrom));
            _aniPrune = animSet;

            _aniPrune.Duration = PRUNE_ANIMATION_DURATION;
            // A separate end handler, because closing must also hide the panel and restore the
            // hidden grid cell.
            _aniPrune.AnimationEnd += _aniPrune_ClosingAnimationEnd;
            _aniDarkShield = new AlphaAnimation(1, 0);
            _aniDarkShield.Duration = PRUNE_ANIMATION_DURATION;

            // show overlay
            _vDarkShield.StartAnimation(_aniDarkShield);
            _vPrune.StartAnimation(_aniPrune);
        }

        private void _aniPrune_ClosingAnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            _rlPrune.Visibility = ViewStates.Invisible;
            _vDarkShield.Visibility = ViewStates.Gone;
            // Restores the cell hidden by beginPruningAnimation.
            _btnBeingPruned.Visibility = ViewStates.Visible;

            _aniPrune.Dispose();
            _aniPrune = null;
        }



        /// <summary>
        /// An id of -1 builds a button bound to the engine in Puzzle mode; any other id gives a
        /// static image. Every path reads _eng, so the engine must be assigned first. A cell
        /// matching the engine's last selection is re-highlighted, so a rebuilt grid keeps its
        /// selection.
        /// </summary>
        private View createImageButton(int x, int y, int iImageID = -1)
        {

            // if iImageID == -1 means Sudoku and want to use live data....


            VCanidateButton btn = new VCanidateButton(base.Context);
            CPos pos = new CPos(x, y);
            if (iImageID == -1)
            {
                btn.Configure(_eng, pos, VCanidateButton.enMode.Puzzle);
            }
            else
            {
                btn.Configure(pos, iImageID);
            }

            if (_mode == enMode.Game)
            {
                btn.Clicked += cb_Clicked;
            }

            _lstCanidateButtons.Add(btn);

            if (_eng.LastSelection != null && pos.CompareTo(_eng.LastSelection) == 0)
            {
                setLastSelection(btn);
            }

            return btn;

        }

        


        /// <summary>
        /// Linear search by position comparison; it throws when no cell matches.
        /// </summary>
        private VCanidateButton findButton(CPos pos)
        {
            foreach (VCanidateButton b in _lstCanidateButtons)
            {
                if (b.Pos.CompareTo(pos) == 0)
                {
                    return b;
                }
            }

            throw new Exception("Unable to locate button");
        }
        /// <summary>
        /// After a non-perfect-win end, clicks do nothing; otherwise the click selects the cell,
        /// resets the prune view there with the tutorial flag, and opens the panel.
        /// </summary>
        private void cb_Clicked(object sender, CPos pos)
        {
            if (_bIsDisabled)
            {
                return;
            }

            VCanidateButton btn = (VCanidateButton)sender;
            setLastSelection(btn);

            _vPrune.Reset(pos, this.IsShowTutorial);
            showPrune(true, pos);


        }


        /// <summary>
        /// Deselects the previous cell, then writes the selection into the engine. With null, the
        /// engine selection is cleared, but the old, now deselected button stays in the field and
        /// is deselected again on the next call.
        /// </summary>
        private void setLastSelection(VCanidateButton btn)
        {

            if (_cbLastSlected != null)
            {
                // unselect the last control Selected
                _cbLastSlected.Selection(false);
            }

            if (btn == null)
            {
                _eng.LastSelection = null;
                return;
            }

            _eng.LastSelection = btn.Pos;
            _cbLastSlected = btn;
            _cbLastSlected.Selection(true);
        }


        #region Event Handlers

        /// <summary>
        /// Undo or redo can touch many positions and ids, so the whole grid and selection are
        /// refreshed.
        /// </summary>
        private void UnDoOrReDo_EndOfProcess(object sender)
        {
            Refresh();
        }

        /// <summary>
        /// Refreshes only the changed image id across the grid, then closes the panel.
        /// </summary>
        private void _eng_CanidateRemoved(object sender, CPos pos, int iImageID, bool bIsPrimaryProces)
        {
            refresh(iImageID);
            showPrune(false);
        }

        private void _eng_CanidateAdded(object sender, CPos pos, int iImageID, bool bIsPrimaryProces)
        {
            refresh(iImageID);
            showPrune(false);
        }


        /// <summary>
        /// Locking a position selects its cell and closes the panel; findButton throws for a
        /// position outside the grid.
        /// </summary>
        private void _eng_PositionLocked(object sender, CPos pos, int iImageID, bool bIsPrimaryProces)
        {

            VCanidateButton btn = findButton(pos);
            setLastSelection(btn);

            showPrune(false);

        }

        private void _eng_PositionUnLocked(object sender, CPos pos)
        {

            showPrune(false);

            VCanidateButton btn = findButton(pos);
            setLastSelection(btn);
        }

        /// <summary>
        /// The close button and the prune view's Cancel share one close path.
        /// </summary>
        private void _btnPruneClose_Click(object sender, EventArgs e)
        {
            pruneFinished();

            
        }

        private void _vPrune_Cancel(object sender)
        {
            pruneFinished();
        }

        private void _vPrune_RemovedTutorial(object Sender)
        {
            IsShowTutorial = false;
        }

        /// <summary>
        /// The flag is cleared after showPrune, so the tutorial clock restart inside showPrune
        /// still runs for this close.
        /// </summary>
        private void pruneFinished()
        {
            showPrune(false);
            IsShowTutorial = false;
        }

        private void _rlPrune_Click(object sender, EventArgs e)
        {
            // inteded :  path through - pop surface will eat touches and stop them reaching the buttons behind it
        }

        #endregion

        /// <summary>
        /// Only a non-perfect-win ending disables input and closes the panel; other statuses are
        /// ignored.
        /// </summary>
        private void _eng_GameStatusChanged(object sender, CGameStaticstic.enGameStatus Status)
        {
            if (Status == CGameStaticstic.enGameStatus.EndedNonPerfectWin)
            {
                _bIsDisabled = true;
                showPrune(false);
            }

        }


        /// <summary>
        /// Without an engine, default measuring is used. Width is first clamped to _iMaxWidth.
        /// AtMost uses the whole width if it is under the default per-column size, or else the
        /// default or the max width; Exactly takes the spec; any other mode uses the default or the
        /// max width. AtMost and unbounded widths are then rounded down to a multiple of XSize. For
        /// example, AtMost 1000 with 9 columns gives 1000, buttons of 111 px and a width of 999.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_eng == null)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            MeasureSpecMode specWidthMode;
            MeasureSpecMode specHeightMode;
            int mWidth;
            int mHeight;
            int iButtonHeight;
            int iButtonWidth;
            int iButtonHeightPotential;

            int specWidthSize = MeasureSpec.GetSize(widthMeasureSpec);
            int specHeightSize = MeasureSpec.GetSize(heightMeasureSpec);

            specWidthMode = MeasureSpec.GetMode(widthMeasureSpec);
            specHeightMode = MeasureSpec.GetMode(heightMeasureSpec);


            if (specWidthSize > _iMaxWidth)
            {
                specWidthSize = _iMaxWidth;
            }


            // ************* Calcualte WIDTH*************
            switch (specWidthMode)
            {

                case MeasureSpecMode.AtMost:
                    /* Maximum width of parent
                                     * -----------------
                    | cp  :   cp	|
                    |   :     :   |
                    |   :     :   |
                    | cp  :   cp	|  
                    |   :     :   |
                    |   :     :   |
                    | cp  :   cp	|
                    ------------------
                    | clue :  clue |
                    ------------------
                    |  AD  :   AD |
                    ------------------
                    | GWP1 : GWP2 |
                    ------------------
                    */
                    if (specWidthSize < DEFAULT_BUTTON_SIZE * _eng.XSize)
                    {
                        // might as well used entire width provided
                        mWidth = specWidthSize;
                    }
                    else
                    {
                        if (_iMaxWidth == int.MaxValue)
                        {

                            mWidth = DEFAULT_BUTTON_SIZE * _eng.XSize;
                        }
                        else
                        {
                            mWidth = _iMaxWidth;
                        }
                    }

                    // calcualte height
                    iButtonWidth = mWidth / _eng.XSize;
                    mWidth = iButtonWidth * _eng.XSize;
                    break;


                case MeasureSpecMode.Exactly:
                    // Parent wants a possibly smaller window
                    mWidth = specWidthSize;

                    // calcualte height
                    iButtonWidth = mWidth / _eng.XSize;

                    break;


                default:
                    if (_iMaxWidth == int.MaxValue)
                    {

                        mWidth = DEFAULT_BUTTON_SIZE * _eng.XSize;
                    }
                    else
                    {
                        mWidth = _iMaxWidth;
                    }

                    // calcualte height
                    iButtonWidth = mWidth / _eng.XSize;
                    mWidth = iButtonWidth * _eng.XSize;
                    break;
            }



            // ************* Calcualte HEIGHT *************
            iButtonHeight = iButtonWidth * _eng.YSize / _eng.XSize;
            // The full grid height when buttons are square; in AtMost mode the width is capped at
            // it, so 999 on 9x9 is left unchanged.
            iButtonHeightPotential = iButtonWidth * _eng.YSize;

            if (specWidthMode == MeasureSpecMode.AtMost)
            {
                // this check is required to ensure that the button layout is rectangular even with possible decimal differences due to rounding
                if (iButtonHeightPotential < mWidth)
                {
                    mWidth = iButtonHeightPotential;
                }
            }

            switch (specHeightMode)
            {

                case MeasureSpecMode.AtMost:

                    // Takes the full grid height unless the parent offers less, in which case the
                    // scroller shows the overflow.
                    if (specHeightSize < iButtonHeight * _eng.YSize)
                    {
                        // is not going to fit....
                        mHeight = specHeightSize;
                    }
                    else
                    {
                        mHeight = iButtonHeight * _eng.YSize;
                    }
                    break;
                case MeasureSpecMode.Exactly:
                    mHeight = specHeightSize;
                    break;

                default:
                    mHeight = iButtonHeight * _eng.YSize;
                    break;

            }


            // restrict the height
            if (mHeight > _iMaxHeight)
            {
                mHeight = _iMaxHeight;
            }

            _iButtonHeight = iButtonHeight;
            _iButtonWidth = iButtonWidth;


            // adjust the size of the children
            foreach (VCanidateButton child in CHelper.GetAllChildren<VCanidateButton>(_llChildren))
            {
                View view = child;
                view.LayoutParameters.Width = _iButtonWidth;
                view.LayoutParameters.Height = _iButtonHeight;
            }

            // *************** PRUNE CONTROL ***********************

            // the image viws themselvs are not overlapped
            double rateHeightWidth = (double)iButtonHeight / (double)iButtonWidth;

            // calculate the hieght based off max height
            var mPruneHeight = mHeight;
            mPruneHeight -= _iPruningCloseButtonSize;
            _vPrune.LayoutParameters.Width = (int)(mPruneHeight / rateHeightWidth); ;
            _vPrune.LayoutParameters.Height = mPruneHeight;

            // button to close the prune panel
            if(_btnClosePrune != null)
            {
                // The close button takes three quarters of its slot.
                float f = _iPruningCloseButtonSize * 0.75f;
                CHelper.SetLayoutParm(_btnClosePrune, (int)f, (int)f, false);
            }

            
            // *************** /PRUNE CONTROL ***********************

            // object inside ScrollViewer cannot have MeshureSpec.Unbounded : http://developer.android.com/reference/android/widget/ScrollView.html
            int w = MeasureSpec.MakeMeasureSpec(mWidth, MeasureSpecMode.Exactly); 
            int h = MeasureSpec.MakeMeasureSpec(mHeight, MeasureSpecMode.Exactly);
            _flMajor.Measure(w, h);
            SetMeasuredDimension(mWidth, mHeight);
        }


        /// <summary>
        /// Detaches the prune controls, button clicks and engine subscriptions so the engine and
        /// views no longer hold this control. Failures are logged rather than thrown, and a garbage
        /// collection is requested either way.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {

            try
            {


                // PREVENT MEMORY LEAKS - unhook events manually!!!!!!
                if (_vPrune != null)
                {
                    _vPrune.Cancel -= _vPrune_Cancel;
                    _vPrune.RemovedTutorial -= _vPrune_RemovedTutorial;
                }

                if(_btnClosePrune != null)
                {
                    _btnClosePrune.Click -= _btnPruneClose_Click;
                }

                if(_rlPrune != null)
                {
                    _rlPrune.Click -= _rlPrune_Click;
                }
                

                unHookButtons();
                unHookEngine();





                base.OnDetachedFromWindow();
            }
            catch (Exception ex)
            {
                CCommon.LogError("VPuzzle.OnDetachedFromWindow", ex, false);
            }

           


            // Runs even when the try block threw.
            CGarbageCollection.RequestGarbageCollection("VPuzzle.OnDetachedFromWindow()");
        }

        /// <summary>
        /// Controls whether the VPuzzle is being used as; Puzzle and Game to determan delage outsourcing
        /// </summary>
        private enum enMode
        {
            /// <summary>
            /// Before either Configure has run.
            /// </summary>
            Unknown,
            /// <summary>
            /// Set by the one-argument Configure; engine and click handlers are attached.
            /// </summary>
            Game,
            /// <summary>
            /// Set by the multi-argument Configure; cells are static and nothing is subscribed.
            /// </summary>
            Animation
        }


    }


}
