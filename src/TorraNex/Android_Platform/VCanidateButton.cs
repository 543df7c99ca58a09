/*
 * Shows one puzzle cell as an Android view: either a single large image or a grid of small
 * candidate images, with pruned candidates drawn faint. Configure binds the view to an engine, a
 * position and a mode, subscribes to the engine's lock and unlock events, and calls create. create
 * clears the old children, builds new ones, then calls Refresh to pick the frame background. In
 * PruneZoom mode, tapping a small image adds or removes that candidate and a long tap locks it; in
 * Puzzle mode, tapping the whole cell raises Clicked. OnMeasure splits the given space into XSize
 * by YSize slots for small images, and detaching clears children and engine subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;

namespace TorraNex.Android_Platform
{
    public class VCanidateButton : LinearLayout
    {
        #region Definitions

        /// <summary>
        /// Padding given to every ImageView this view creates; FRAME_PADDING is used when the frame
        /// background is set in Refresh.
        /// </summary>
        internal const int IMAGEVIEW_PADDING = 3;
        internal const int FRAME_PADDING = 0;
        /// <summary>
        /// Alpha values on the 0 to 255 scale; 38 draws a pruned candidate at about 15 percent
        /// opacity (38 / 255 ≈ 0.149).
        /// </summary>
        internal const int ALPHA_AVAILABLE = 255;
        internal const int ALPHA_PRUNED = 38;
        /// <summary>
        /// Initial image size only; OnMeasure overwrites each image's layout width and height.
        /// </summary>
        const int DEFAULT_IMAGE_SIZE = 10;
        /// <summary>
        /// Fallback measured size used when the parent passes an Unspecified measure spec.
        /// </summary>
        const int DEFAULT_WIDTH = 100;
        const int DEFAULT_HEIGHT = 100;

        /// <summary>
        /// Unassigned keeps the base measuring; PruneZoom makes small images tappable; Puzzle makes
        /// the whole cell clickable and tracks locking; Animation shows one given image and needs
        /// no engine.
        /// </summary>
        public enum enMode { Unassigned, PruneZoom, Puzzle, Animation }
        public delegate void ClickedEvent(object sender, CPos pos);
        public delegate void CancelEvent(object sender);
        /// <summary>
        /// Raised only through VCanidateButton_Click, which is hooked only in Puzzle mode, and
        /// carries this cell's position.
        /// </summary>
        public event ClickedEvent Clicked;
        protected void On_Clicked(CPos pos)
        {
            if (Clicked != null)
            {
                Clicked(this, pos);
            }
        }
        /// <summary>
        /// Raised when the user taps the last remaining candidate, which cannot be removed.
        /// </summary>
        public event CancelEvent Cancel;
        protected void On_Cancel() { if (Cancel != null) Cancel(this); }
        #endregion
        /// <summary>
        /// Maps each image id in the small grid to its view so RefreshCanidateImages can update one
        /// image; Add throws if the allowed id list holds the same id twice.
        /// </summary>
        private Dictionary<int, ImageView> _dictChildIdToView = new Dictionary<int, ImageView>();
        /// <summary>
        /// Views whose Click and LongClick handlers must be removed in unhookChildren before the
        /// views are disposed.
        /// </summary>
        private List<ImageView> _lstChildrenWithEvents = new List<ImageView>();

        /// <summary>
        /// Null after unhookEvents, and so throughout Animation mode.
        /// </summary>
        private CEngine _eng;
        private CPos _pos;
        /// <summary>
        /// Outer frame that holds _llMaster plus any overlays such as the tutorial; Refresh sets
        /// its background.
        /// </summary>
        private FrameLayout _flMaster;
        private LinearLayout _llMaster;
        private enMode _mode;
        /// <summary>
        /// Read from the engine only in Puzzle mode, then kept current by the lock and unlock
        /// handlers; other Configure paths leave it unchanged.
        /// </summary>
        private bool _bIsLocked;
        public CPos Pos { get { return _pos; } }
        /// <summary>
        /// True when the cell shows one image. Animation is tested first so _eng, which is null in
        /// that mode, is not touched.
        /// </summary>
        public bool IsBigImage
        {
            get
            {
                if (_mode == enMode.Animation) return true;
                return _bIsLocked || (_eng.IsStartingImage(_pos));
            }
        }
        /// <summary>
        /// Chooses the selected background in Refresh; cleared by Reset.
        /// </summary>
        private bool _bIsSelected;
        /// <summary>
        /// Set by Reset; when the cell shows a candidate grid, create overlays the tutorial and
        /// stops the game clock.
        /// </summary>
        private bool _bShowTutorial;
        private LinearLayout _llTutorial;

        #region Construction
        public VCanidateButton(Context Context)
            : base(Context)
        {
            Initialize();
        }
        public VCanidateButton(Context Context, IAttributeSet AttributeSet)
            : base(Context, AttributeSet)
        {
            // The styled attributes are obtained and recycled at once; none of them is read.
            using (TypedArray attributes = Context.ObtainStyledAttributes(AttributeSet, Resource.Styleable.VRules, 0, 0))
            {
                attributes.Recycle();
            }
            Initialize();
        }
        public VCanidateButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        /// <summary>
        /// Builds the fixed frame-over-vertical-layout tree once; every later build adds into
        /// _llMaster, and overlays go onto _flMaster.
        /// </summary>
        void Initialize()
        {
            _flMaster = CHelper.CreateFrameLayout(this.Context);
            _llMaster = CHelper.CreateLayout(this.Context, Orientation.Vertical, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.MatchParent);
            _flMaster.AddView(_llMaster);
            this.AddView(_flMaster);
        }
        #endregion

        #region Configuretion

        /// <summary>
        /// Animation setup: unhookEvents drops the engine, yet Refresh still works because
        /// _bIsLocked is false, so its engine check short-circuits.
        /// </summary>
        public void Configure(CPos Pos, int ImageID)
        {
            clear();
            unhookEvents();

            _pos = Pos;
            _mode = enMode.Animation;
            _bIsLocked = false;

            ImageView iv = CHelper.CreateImageView(this.Context, DEFAULT_IMAGE_SIZE, ImageID, IMAGEVIEW_PADDING);
            _llMaster.AddView(iv);

            Refresh();

            // Forces a new measure pass so OnMeasure sizes the new single image to the full cell.
            this.RequestLayout();
        }

        /// <summary>
        /// unhookEvents must run before _mode and _eng are replaced, because it uses the old mode
        /// to find the Puzzle click handler and the old engine to unsubscribe; skipping it would
        /// attach handlers twice on reconfiguration.
        /// </summary>
        public void Configure(CEngine Engine, CPos Pos, enMode Mode)
        {
            unhookEvents();

            _eng = Engine;
            _pos = Pos;
            _mode = Mode;

            switch (_mode)
            {
                case enMode.Unassigned:
                    break;
                case enMode.PruneZoom:
                    // This background goes on the inner layout, so it stays separate from the
                    // frame background that Refresh sets.
                    _llMaster.SetBackgroundResource(Resource.Drawable.SelectedBackground);
                    break;
                case enMode.Puzzle:
                    Click += new EventHandler(VCanidateButton_Click);
                    _bIsLocked = _eng.IsLocked(_pos);
                    break;
                default:
                    break;
            }

            // Subscribed in every mode; the handlers act only in Puzzle mode.
            _eng.PositionLocked += new CEngine.PositionLockedHandler(_eng_PositionLocked);
            _eng.PositionUnLocked += new CEngine.PositionUnLockedHandler(_eng_PositionUnLocked);
            create();
        }
        /// <summary>
        /// Checked in priority order: red if the cell is locked, validation errors are shown and
        /// the engine reports a player error; else the selected background unless predefined images
        /// are being produced; else the default background.
        /// </summary>
        public void Refresh()
        {
            int ID;
            if (_bIsLocked && _eng.GameParameters.IsShowValidationErrors && _eng.IsPlayerError(_pos))
            {
                ID = Resource.Drawable.RedPosition;
            }
            else if (_bIsSelected && !(CCommon.IsPredefinedImagesForSplash || CCommon.IsPredefinedImagesForHelpDocs))
            {
                ID = Resource.Drawable.SelectedBackground;
            }
            else
            {
                ID = Resource.Drawable.LightGoldenPosition;
            }

            CHelper.SetBackgroundResource(_flMaster, ID, FRAME_PADDING);
        }
        public void Selection(bool IsSelected)
        {
            _bIsSelected = IsSelected;
            Refresh();
        }

        /// <summary>
        /// Rebuilds the children from the current state: a locked or starting cell gets one large
        /// image, and any other cell gets the candidate grid. Only the grid can show the tutorial,
        /// and the clock stopped here is restarted in removeTutorial.
        /// </summary>
        void create()
        {
            clear();

            if (_bIsLocked)
            {
                createOneLargeLockedImage();
            }
            else if (_eng.IsStartingImage(_pos))
            {
                createOneLargeStartingImage();
            }
            else
            {
                createManySmallerCanidateImages();
                if (_bShowTutorial)
                {
                    configureTutorial();
                    _eng.GameStaticstic.StopGameClock();
                }
            }

            Refresh();
        }
        /// <summary>
        /// Removes the handlers added in createManySmallerCanidateImages, then disposes every grid
        /// ImageView. A single large image is not in the dictionary and is dropped only by
        /// RemoveAllViews in clear.
        /// </summary>
        void unhookChildren()
        {
            foreach (ImageView iv in _lstChildrenWithEvents)
            {
                View v = iv;
                v.Click -= new EventHandler(iv_Click);
                v.LongClick -= new EventHandler<View.LongClickEventArgs>(iv_LongClick);
                CHelper.ClearBackgroundResource(v);
            }
            _lstChildrenWithEvents.Clear();

            foreach (ImageView iv in _dictChildIdToView.Values)
            {
                iv.Dispose();
            }
            _dictChildIdToView.Clear();
        }
        /// <summary>
        /// The Puzzle click handler is removed only if the current mode is Puzzle, which matches
        /// where Configure attached it.
        /// </summary>
        void unhookEvents()
        {
            switch (_mode)
            {
                case (enMode.Puzzle):
                    Click -= new EventHandler(VCanidateButton_Click);
                    break;
            }
            if (_eng != null)
            {
                _eng.PositionLocked -= new CEngine.PositionLockedHandler(_eng_PositionLocked);
                _eng.PositionUnLocked -= new CEngine.PositionUnLockedHandler(_eng_PositionUnLocked);
                _eng = null;
            }
        }
        /// <summary>
        /// Clearing also removes any tutorial, which restarts the game clock and raises
        /// RemovedTutorial.
        /// </summary>
        void clear()
        {
            CHelper.ClearBackgroundResource(_flMaster);
            unhookChildren();
            removeTutorial();

            _llMaster.RemoveAllViews();
        }
        /// <summary>
        /// Keeps the engine and mode from Configure and rebuilds for a new position, optionally
        /// with the tutorial.
        /// </summary>
        public void Reset(CPos pos, bool ShowTutorial = false)
        {
            _pos = pos;
            _bIsSelected = false;
            _bShowTutorial = ShowTutorial;
            create();
        }

        void createOneLargeStartingImage()
        {
            createOneLargeLockedImage();
        }
        void createOneLargeLockedImage()
        {
            int iImageID = _eng.GetPlayImage(_pos, false);

            ImageView iv = CHelper.CreateImageView(this.Context, DEFAULT_IMAGE_SIZE, iImageID, IMAGEVIEW_PADDING);

            _llMaster.AddView(iv);
        }
        /// <summary>
        /// Fills rows of XSize images. For example, with XSize 3 and 9 ids, the counts 1 to 3 fill
        /// row one; the 4th image pushes count to 4 &gt; 3, so row one is added, count resets to 1
        /// and row two starts. The last row is added after the loop.
        /// </summary>
        void createManySmallerCanidateImages()
        {
            LinearLayout RowLayoutView = CHelper.CreateLayout(this.Context, Orientation.Horizontal, CHelper.enLayoutParm.WrapContent, CHelper.enLayoutParm.WrapContent);
            RowLayoutView.SetPadding(0, 0, 0, 0);

            // Candidate ids decide which images are drawn at full alpha and which are drawn faint.
            List<int> lstCanidates = _eng.GetCanidates(_pos);
            int[] iImageIDs = getArrangedListOfImagesAllowedForPosition();

            int count = 0;

            foreach (int iImageID in iImageIDs)
            {
                count++;

                if (count > _eng.XSize)
                {
                    count = 1;

                    _llMaster.AddView(RowLayoutView);

                    RowLayoutView = CHelper.CreateLayout(this.Context, Orientation.Horizontal, CHelper.enLayoutParm.WrapContent, CHelper.enLayoutParm.WrapContent);
                }

                ImageView iv = CHelper.CreateImageView(this.Context, DEFAULT_IMAGE_SIZE, iImageID, IMAGEVIEW_PADDING);

                _dictChildIdToView.Add(iImageID, iv);

                RowLayoutView.AddView(iv);

                if (lstCanidates.Contains(iImageID))
                {
                    iv.SetImageAlpha(ALPHA_AVAILABLE);
                }
                else
                {
                    iv.SetImageAlpha(ALPHA_PRUNED);
                }
                // The click handlers read the image id back from Tag.
                iv.Tag = iImageID;

                // Only PruneZoom images react to taps; in Puzzle mode the whole cell handles the
                // click.
                if (_mode == enMode.PruneZoom)
                {
                    iv.Click += new EventHandler(iv_Click);
                    iv.LongClick += new EventHandler<View.LongClickEventArgs>(iv_LongClick);
                    _lstChildrenWithEvents.Add(iv);
                }
            }
            // Adds the final row only if at least one image was placed, so an empty id list adds
            // no empty row.
            if (count > 0)
            {
                _llMaster.AddView(RowLayoutView);
            }
        }
        /// <summary>
        /// The shuffle seed depends only on the position and the low 16 bits of the game seed, so a
        /// rebuild of the same cell gives the same order while other cells differ. For example, x
        /// 2, y 1, NumberOfCells 9 and seed low bits 5 give 2 + 9 + 5 = 16.
        /// </summary>
        int[] getArrangedListOfImagesAllowedForPosition()
        {
            CGameParameters gp = _eng.GameParameters;

            // All rows and columns will not have the same set of images
            // The shuffeling will imensely protect against the eye getting
            // easy clues.  Also, when multiple sequences of solutions are
            // detected simultaniously they are more likely to give a bad
            // idea on where they are in a complex sequence of images.
            if (gp.IsShuffledImages)
            {
                return CRandom.Randomize(new CRandom((long)((_pos.x + _pos.y * gp.NumberOfCells) + (gp.GameSeed & 0xFFFF))), _eng.ImageIDsAllowed).ToArray();
            }
            else
            {
                return _eng.ImageIDsAllowed;
            }
        }

        /// <summary>
        /// Updates the alpha of one grid image after its candidate state changes. A single large
        /// image has no grid entry, so the method returns early. For an id missing from the grid,
        /// the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public void RefreshCanidateImages(int iImageIDToRefresh)
        {
            if (IsBigImage == true)
            {
                return;
            }

            List<int> lstCanidates = _eng.GetCanidates(_pos);
            ImageView iv = _dictChildIdToView[iImageIDToRefresh];

            if (lstCanidates.Contains(iImageIDToRefresh))
            {
                iv.SetImageAlpha(ALPHA_AVAILABLE);
            }
            else
            {
                iv.SetImageAlpha(ALPHA_PRUNED);
            }
        }
        /// <summary>
        /// FrameLayout draws later children on top, so an overlay covers the cell.
        /// </summary>
        public void ApplyViewOverlay(View View)
        {
            _flMaster.AddView(View);
        }
        public void RemoveViewOverlay(View View)
        {
            _flMaster.RemoveView(View);
        }
        #endregion

        #region Misc events
        #region Tutorial
        /// <summary>
        /// Sets the tutorial font to 4 percent of the screen width in dp. For example, a width of
        /// 360 dp gives 14.4 dip. Tapping the overlay removes it.
        /// </summary>
        void configureTutorial()
        {
            _llTutorial = CHelper.CreateLayoutViaInflater(this.Context, Resource.Layout.click_to_bring_up_image_selection);
            _llTutorial.Click += new EventHandler(_llTutorial_Click);

            // Use the dimentions to find the Density Independant PixleSize for a Device Independant font determination
            SDisplayInfo diDisplayInfo = CHelper.getDisplayInfo(Context);
            int iWidthDevIndependentPixles = (int)Math.Round(CHelper.PxToDp(Context, diDisplayInfo.WidthPixels, enValueType.DensityDPI));
            float numFontSizeInDip = iWidthDevIndependentPixles * 0.04F;

            // Disposing releases only the managed wrapper; the TextView stays in the inflated
            // layout.
            using (TextView tvTutorial = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorial))
            {
                tvTutorial.SetFontSizeInDP(numFontSizeInDip);
            }

            ApplyViewOverlay(_llTutorial);
        }
        void _llTutorial_Click(object sender, EventArgs e)
        {
            removeTutorial();
        }
        /// <summary>
        /// The null guard makes repeated calls do nothing. Restarting the clock casts Context to
        /// Activity, so the view must be hosted in an Activity when a tutorial is shown.
        /// </summary>
        void removeTutorial()
        {
            if (_llTutorial != null)
            {
                _llTutorial.Click -= new EventHandler(_llTutorial_Click);
                RemoveViewOverlay(_llTutorial);
                _llTutorial.Dispose();
                _llTutorial = null;

                _eng.GameStaticstic.StartGameClock((Activity)this.Context);
                On_RemovedTutorial();
            }
        }
        public delegate void RemovedTutorialHandler(object Sender);
        public event RemovedTutorialHandler RemovedTutorial;
        protected void On_RemovedTutorial()
        {
            if (RemovedTutorial != null) { RemovedTutorial(this); }
        }
        #endregion
        /// <summary>
        /// Acts only in Puzzle mode, for this cell, and only on a real state change; the rebuild
        /// replaces the grid with the large image.
        /// </summary>
        void _eng_PositionLocked(object sender, CPos pos, int iImageID, bool bIsPrimaryProces)
        {
            if (Pos.IsEqual(pos) == true && _mode == enMode.Puzzle && _bIsLocked == false)
            {
                _bIsLocked = true;
                create();
            }
        }
        /// <summary>
        /// Mirror of the lock handler: an unlock turns the large image back into the candidate
        /// grid.
        /// </summary>
        void _eng_PositionUnLocked(object sender, CPos pos)
        {
            if (Pos.IsEqual(pos) == true && _mode == enMode.Puzzle && _bIsLocked == true)
            {
                _bIsLocked = false;
                create();
            }
        }

        /// <summary>
        /// Tapping a faint image adds it back as a candidate. Tapping an available one removes it,
        /// unless it is the only candidate left, in which case Cancel is raised instead. Under
        /// auto-validate, starting and locked ids are ignored, and trying to remove the correct
        /// image adds a strike instead. Each change is followed by an undo snapshot.
        /// </summary>
        void iv_Click(object sender, EventArgs e)
        {
            if (sender is ImageView)
            {
                int iImageID = (int)((ImageView)sender).Tag;

                if (_eng.StartingImageIDs.Contains(iImageID)) { return; }

                if ((_eng.IsAutoValidate == true) && (_eng.IsLocked(iImageID))) { return; }

                List<int> lstCanidates = _eng.GetCanidates(_pos);
                if (lstCanidates.Contains(iImageID))
                {
                    if (lstCanidates.Count > 1)
                    {
                        if (_eng.IsAutoValidate == true)
                        {
                            if (_eng.GetPlayImage(_pos, false) == iImageID)
                            {
                                _eng.AddStrike();
                            }
                            else
                            {
                                _eng.RemoveCanidate(_pos, iImageID, true);
                                _eng.undo.TakeSnapshot();
                            }
                        }
                        else
                        {
                            _eng.RemoveCanidate(_pos, iImageID, true);
                            _eng.undo.TakeSnapshot();
                        }
                    }
                    else
                    {
                        On_Cancel();
                    }
                }
                else
                {
                    _eng.AddCanidate(_pos, iImageID, true);
                    _eng.undo.TakeSnapshot();
                }
            }
        }
        /// <summary>
        /// A long tap locks the cell to the tapped image; under auto-validate, a wrong image adds a
        /// strike instead. A faint image is first added back as a candidate and then locked, but
        /// only when auto-validate is off; otherwise the long tap on it is ignored.
        /// </summary>
        void iv_LongClick(object sender, View.LongClickEventArgs e)
        {
            if (sender is ImageView)
            {
                int iImageID = (int)((ImageView)sender).Tag;

                if (_eng.StartingImageIDs.Contains(iImageID)) { return; }

                List<int> lstCanidates = _eng.GetCanidates(_pos);
                if (lstCanidates.Contains(iImageID))
                {
                    if (_eng.IsAutoValidate == true)
                    {
                        if (_eng.GetPlayImage(_pos, false) != iImageID)
                        {
                            _eng.AddStrike();
                        }
                        else
                        {
                            _eng.LockPosition(_pos, true, iImageID);
                            _eng.undo.TakeSnapshot();
                        }
                    }
                    else
                    {
                        _eng.LockPosition(_pos, true, iImageID);
                        _eng.undo.TakeSnapshot();
                    }
                }
                else
                {
                    if (_eng.IsAutoValidate == false)
                    {
                        _eng.AddCanidate(_pos, iImageID, true);
                        _eng.LockPosition(_pos, true, iImageID);
                        _eng.undo.TakeSnapshot();
                    }
                }
            }
        }
        /// <summary>
        /// Starting cells never raise Clicked, and locked cells raise it only when auto-validate is
        /// off.
        /// </summary>
        void VCanidateButton_Click(object sender, EventArgs e)
        {
            if (_eng.IsStartingImage(_pos)) { return; }

            if ((_bIsLocked == false || _eng.IsAutoValidate == false))
            {
                On_Clicked(_pos);
            }
        }
        #endregion

        #region OverRides

        /// <summary>
        /// Uses the size the parent offers for AtMost or Exactly, and the defaults otherwise. A
        /// single large image gets the whole size; grid images get a share, so 300 by 300 with
        /// XSize 3 and YSize 3 gives 100 by 100 each. Every ImageView below this view is resized,
        /// then the frame is measured to exactly the chosen size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_mode == enMode.Unassigned)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }


            try
            {
                int measuredWidth = DEFAULT_WIDTH;
                int measuredHeight = DEFAULT_HEIGHT;

                switch (MeasureSpec.GetMode(widthMeasureSpec))
                {
                    case MeasureSpecMode.AtMost:
                    case MeasureSpecMode.Exactly:
                        measuredWidth = MeasureSpec.GetSize(widthMeasureSpec);
                        break;
                    case MeasureSpecMode.Unspecified:
                    default:
                        measuredWidth = DEFAULT_WIDTH;
                        break;
                }
                switch (MeasureSpec.GetMode(heightMeasureSpec))
                {
                    case MeasureSpecMode.AtMost:
                    case MeasureSpecMode.Exactly:
                        measuredHeight = MeasureSpec.GetSize(heightMeasureSpec);
                        break;
                    case MeasureSpecMode.Unspecified:
                    default:
                        measuredHeight = DEFAULT_HEIGHT;
                        break;
                }

                // First thing we need to do is to make all of the child widths and heights the same, as appropriate
                // Inexpencive and allows for us to later resize these controls anywhere
                int newWidth = measuredWidth;
                int newHeight = measuredHeight;

                if (IsBigImage == true)
                {
                    newWidth = measuredWidth;
                    newHeight = measuredHeight;
                }
                else
                {
                    if (_mode == enMode.PruneZoom)
                    {
                        newWidth = measuredWidth / _eng.XSize;
                        newHeight = measuredHeight / _eng.YSize;
                    }
                    else
                    {
                        newWidth = measuredWidth / _eng.XSize;
                        newHeight = measuredHeight / _eng.YSize;
                    }
                }
                // Writing the layout parameters directly, then measuring the frame below, makes
                // the new sizes take effect in this same pass.
                foreach (ImageView iv in CHelper.GetAllChildren<ImageView>(this, 100))
                {
                    View v = iv;

                    v.LayoutParameters.Width = newWidth;
                    v.LayoutParameters.Height = newHeight;
                }

                //Resize the _flMaster
                int newMeasuredWidthSpec = MeasureSpec.MakeMeasureSpec(measuredWidth, MeasureSpecMode.Exactly);
                int newMeasuredHeightSpec = MeasureSpec.MakeMeasureSpec(measuredHeight, MeasureSpecMode.Exactly);

                _flMaster.Measure(newMeasuredWidthSpec, newMeasuredHeightSpec);

                SetMeasuredDimension(measuredWidth, measuredHeight);
            }
            catch (Exception ex)
            {
                // A failure is logged rather than thrown, so SetMeasuredDimension may not run for
                // that pass.
                CCommon.LogError("OnMeasure()", ex, false);
            }
        }

        /// <summary>
        /// Clearing and unhooking here stop engine events from reaching a detached view and dispose
        /// the grid images; the garbage collection request runs even if that cleanup throws.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            try
            {
                clear();
                unhookEvents();
                base.OnDetachedFromWindow();
            }
            catch (Exception ex)
            {
                CCommon.LogError("VCanidateButton.OnDetachedFromWindow", ex, false);
            }

            CGarbageCollection.RequestGarbageCollection("VCanidateButton.OnDetachedFromWindow()");
        }
        #endregion
    }
}
