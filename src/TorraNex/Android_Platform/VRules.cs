/*
 * Hosts the rule images of a grid puzzle in a vertical scroll view, followed by a set of
 * statistics panels and the restart and zoom buttons. Configure(CEngine) must be called before
 * Configure(SDisplayInfo): the first attaches the engine and subscribes to its events, and the
 * second uses the engine's config to build a short list of zoom levels. OnMeasure turns the
 * current zoom level and the measured width into a number of images per row. When that number
 * changes it rebuilds the whole view tree through configure(), then resizes every rule image.
 * Tapping a rule toggles its pruned state, and engine validation, undo and redo events repaint the
 * rules without rebuilding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using System.Timers;

namespace TorraNex.Android_Platform
{
    /// <summary>
    /// A ScrollView whose only child is _llMaster; each rule is drawn as a small LinearLayout of
    /// three images and is linked back to its CRule, so clicks and refreshes can map between the
    /// two.
    /// </summary>
    public class VRules : ScrollView {
        private const int DEFAULT_WIDTH = 100;
        private const int DEFAULT_HEIGHT = 100;
        /// <summary>
        /// Image size is pixels-per-inch divided by these dividers, so the largest divider (MIN)
        /// gives the smallest images and the most rules per row, while the smallest divider (MAX)
        /// gives the fewest.
        /// </summary>
        public const float IDEAL_IMAGE_SIZE_PER_INCH_DIVIDER = 4.5F;
        public const float MIN_IMAGE_SIZE_PER_INCH_DIVIDER = 6.9F;
        public const float MAX_IMAGE_SIZE_PER_INCH_DIVIDER = 2F;
        /// <summary>
        /// Upper bound on the number of entries kept in _lstZoomSize after thinning in
        /// Configure(SDisplayInfo).
        /// </summary>
        public const int NUMBER_OF_ZOOM_LEVELS = 4;
        private const int PADDING_IMAGE = 3;
        private const int PADDING_RULE = 0;
        /// <summary>
        /// Image alpha for available and pruned rules; 0x26 is 38 of 255, so a pruned rule's images
        /// are drawn at about 15% opacity.
        /// </summary>
        private const int ALPHA_AVAILABLE = 0xFF;
        private const int ALPHA_PRUNED = 0x26;
        private CEngine _eng;
        private LinearLayout _llMaster;
        private View _vDivider;
        /// <summary>
        /// Images per row chosen by OnMeasure; -1 until the first measure, and a change to it
        /// triggers a full rebuild.
        /// </summary>
        private int _iImagesPerRow = -1;
        /// <summary>
        /// int.MinValue means no image filter is applied when choosing rules and image IDs.
        /// </summary>
        private int _iImageIDFilter = int.MinValue;
        /// <summary>
        /// Index into _lstZoomSize that is used when the stored RuleMagnify is out of range.
        /// </summary>
        private int _iDefaultRuleMagnify;
        /// <summary>
        /// Images per row for each zoom level, indexed by Config.RuleMagnify; index 0 holds the
        /// most (and smallest) images.
        /// </summary>
        private List<int> _lstZoomSize = new List<int>();
        private CSound _sound;
        /// <summary>
        /// Pixel sizes for horizontal and vertical rule images, recomputed in OnMeasure and applied
        /// by refreshSizes.
        /// </summary>
        private int _iRowRuleImageSize;
        private int _iColRuleImageSize;
        private ImageButton _btnRestartGame;
        private ImageButton _btnMagnify;
        private VGameStatusReport _vGameStatusReport;
        /// <summary>
        /// When true, configure() stops after the rule grids and skips the statistics panels and
        /// the controls.
        /// </summary>
        private bool _bShowOnlyRules;
        /// <summary>
        /// Raised only after the user confirms the reset dialog opened by the restart button.
        /// </summary>
        public event EventHandler RestartGameButtonPressed;
        private void On_RestartGameButtonPressed(EventArgs e) {
            if (RestartGameButtonPressed != null) {
                RestartGameButtonPressed(this, e);
            }
        }

        public VRules(Context Context) : base(Context) {
            initialize();
        }
		public VRules(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet) {
            Android.Content.Res.TypedArray styledAttributes = Context.ObtainStyledAttributes(AttributeSet, Resource.Styleable.VRules, 0, 0);
            try {
                
            } finally {
                styledAttributes.Dispose();
            }
            initialize();
		}
		/// <summary>
		/// Constructor the Xamarin runtime uses when it wraps an existing Java instance of this
		/// view.
		/// </summary>
		public VRules(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) {
            initialize();
		}

        /// <summary>
        /// Shared setup for every constructor: preloads the prune and unprune sounds and creates
        /// the single vertical child layout.
        /// </summary>
        private void initialize() {
            _sound = new CSound(Context, new List<CSound.CPreload>() { new CSound.CPreload(CSound.enSound.Prune), new CSound.CPreload(CSound.enSound.UnPrune) });

            // IMPORTANT - will not scale properly unless padding is set to 0
            this.SetPadding(PADDING_RULE, PADDING_RULE, PADDING_RULE, PADDING_RULE);

			_llMaster = CHelper.CreateLayout(Context);     // Vertical as default
			// A ScrollView takes one direct child, so every section is added to _llMaster rather
			// than to this view.
			AddView(_llMaster);
        }
        /// <summary>
        /// Subscribes to validation, puzzle-update, undo and redo events; OnDetachedFromWindow
        /// removes these same four handlers. The configure() call then builds the first layout.
        /// </summary>
        public void Configure(CEngine Engine) {
            _eng = Engine;
            _eng.ValidationCompleted += _eng_ValidationCompleted;
            _eng.EndOfPuzzleUpdates += _eng_EndOfPuzzleUpdates;
            _eng.undo.EndOfRedoProcess += undo_EndOfRedoProcess;
            _eng.undo.EndOfUndoProcess += undo_EndOfUndoProcess;
            configure();
        }
        /// <summary>
        /// Setting the same value again is ignored; a change rebuilds the layout straight away.
        /// </summary>
        public bool ShowOnlyRules {
            get { return _bShowOnlyRules; }
            set {
                if (_bShowOnlyRules == value) {
                    return;
                }
                _bShowOnlyRules = value;
                configure();
            }
        }
        /// <summary>
        /// Builds the zoom levels from the screen width. Example at 400 ppi and 1080 px: the min
        /// divider gives 58 px images, 18.6 images and 6 rules per row; the max divider gives 200
        /// px images and 1 rule. That yields candidates for 6,5,4,3,2,1 rules, which are thinned to
        /// 6,4,2,1, so _lstZoomSize becomes 18,12,6,3 images per row. Dereferences _eng, so
        /// Configure(CEngine) must already have run.
        /// </summary>
        public void Configure(SDisplayInfo di) {
            CSizeCalc cIdealSizeCalc = new CSizeCalc(di, IDEAL_IMAGE_SIZE_PER_INCH_DIVIDER);
            CSizeCalc cMaxSizeCalc = new CSizeCalc(di, MAX_IMAGE_SIZE_PER_INCH_DIVIDER);
            CSizeCalc cMinSizeCalc = new CSizeCalc(di, MIN_IMAGE_SIZE_PER_INCH_DIVIDER);
            List<CSizeCalc> lstSizeCalcs = new List<CSizeCalc>();
            // One candidate per whole rule count, from the most rules per row down to the fewest.
            for (int i = cMinSizeCalc.NoOfRulesPerRow; i >= cMaxSizeCalc.NoOfRulesPerRow; i--) {
                lstSizeCalcs.Add(new CSizeCalc(di, i));
            }
            // Picks evenly spaced candidates: with 6 candidates fInc is 6/3 = 2, so indices 0, 2
            // and 4 are taken and the last index is appended below.
            if (lstSizeCalcs.Count > NUMBER_OF_ZOOM_LEVELS) {
                List<CSizeCalc> lstAdjusted = new List<CSizeCalc>();
                float fInc = (lstSizeCalcs.Count / ((float)NUMBER_OF_ZOOM_LEVELS - 1));
                int iPrevious = int.MinValue;
                for (float f = 0; f < lstSizeCalcs.Count; f += fInc) {
                    int iIndex = (int)Math.Round(f);
                    // Float accumulation can round an index up to Count, so this check keeps it in
                    // range; duplicate indices from rounding are skipped.
                    if (iIndex < lstSizeCalcs.Count) {
                        if (iIndex != iPrevious) {
                            lstAdjusted.Add(lstSizeCalcs[iIndex]);
                            iPrevious = iIndex;
                        }
                    }
                }
                // Ensures the fewest-rules level is always kept, even when the stepping stopped
                // short of it.
                if (iPrevious != lstSizeCalcs.Count - 1) {
                    int iLast = lstSizeCalcs.Count - 1;
                    lstAdjusted.Add(lstSizeCalcs[iLast]);
                }
                lstSizeCalcs = lstAdjusted;
            }

            _lstZoomSize.Clear();

            int iDifference = int.MaxValue;
            _iDefaultRuleMagnify = 0;
            // Finds the candidate closest to the ideal rule count (ties favour the later index)
            // and records images per row for each level.
            for (int i = 0; i < lstSizeCalcs.Count; i++) {
                int iDiff = Math.Abs(cIdealSizeCalc.NoOfRulesPerRow - lstSizeCalcs[i].NoOfRulesPerRow);
                if (iDiff <= iDifference) {
                    iDifference = iDiff;
                    _iDefaultRuleMagnify = i;
                }
                _lstZoomSize.Add(lstSizeCalcs[i].NoOfImagesPerRow);
            }
            // The default is then reset to the middle of the list: 4 levels give round(2.0) = 2,
            // and 1 level gives round(0.5) = 0 under the default banker's rounding. The check
            // below pulls it back inside the list.
            _iDefaultRuleMagnify = (int)Math.Round(_lstZoomSize.Count() / 2.0F);
            if (_iDefaultRuleMagnify >= _lstZoomSize.Count) {
                _iDefaultRuleMagnify--;
            }

            // New installation
            if (_eng.Config.RuleMagnify > _lstZoomSize.Count() - 1) {
                // A stored zoom index beyond the current list, for example after the screen gives
                // fewer levels, is replaced with the default.
                _eng.Config.RuleMagnify = _iDefaultRuleMagnify;
            }

            // A new zoom list changes the preferred images per row, so OnMeasure must run again.
            this.RequestLayout();
        }
        /// <summary>
        /// Rebuilds everything from scratch: it first detaches old handlers and links, then adds
        /// row rules, a divider, column rules and, unless ShowOnlyRules is set, the statistics and
        /// controls in a fixed order. Without an engine the view is left empty.
        /// </summary>
        private void configure() {
            clearAllViews();
            if (_eng == null) {
                return;
            }
            appendRowRulesToLayout();
            appendSectionDivider();
            appendColRulesToLayout();

            if (ShowOnlyRules) {
                return;
            }

            // Record panels run from all-time down to last hour; each shorter window appears only
            // when its best differs from the next longer one.
            appendSpeedRecord();
            appendSpeedRecordLast7Days();
            appendSpeedRecordLast24Hours();
            appendSpeedRecordLastHour();
            appendGameNumber();
            appendGameHistory();
            appendAdvanceGameControls();
        }
        /// <summary>
        /// Applies the sizes computed in OnMeasure to every rule image, using the orientation
        /// number stored in the Tag by buildVisuals. Images with a null Tag are left alone.
        /// </summary>
        private void refreshSizes() {
            List<ImageView> lstRules = this.GetAllChildren<ImageView>(100);
            foreach (ImageView oImage in lstRules) {
                if (oImage.Tag != null) {
                    switch ((CRule.enRuleOrientation)int.Parse(oImage.Tag.ToString())) {
                        case CRule.enRuleOrientation.Horizonal:
                            oImage.LayoutParameters.Width = _iRowRuleImageSize;
                            oImage.LayoutParameters.Height = _iRowRuleImageSize;
                            break;
                        case CRule.enRuleOrientation.Vertical:
                            oImage.LayoutParameters.Width = _iColRuleImageSize;
                            oImage.LayoutParameters.Height = _iColRuleImageSize;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Unhooks click handlers and disposes the buttons and status report before the views are
        /// dropped. Without this, a rebuild would leave handlers attached to discarded views.
        /// </summary>
        private void clearAllViews() {
            if (_btnRestartGame != null) {
                _btnRestartGame.Click -= btnRestartGame_Click;
                _btnRestartGame.Dispose();
                _btnRestartGame = null;
            }

            if (_btnMagnify != null) {
                _btnMagnify.Click -= _btnMagnify_Click;
                _btnMagnify.Dispose();
                _btnMagnify = null;
            }

            if (_vGameStatusReport != null) {
                _vGameStatusReport.Dispose();
                _vGameStatusReport = null;
            }

            // Clearing each rule's layout link makes Refresh and ruleClickHandler skip rules that
            // are not on screen after the rebuild.
            if (_eng != null) {
                foreach (CRule oRule in _eng.Rules) {
                    LinearLayout oLL = oRule.GetRuleLinearLayout();
                    if (oLL != null) {
                        oLL.Click -= ruleClickHandler;
                    }
                    oRule.ClearRuleLinearLayout();

                }
            }

            _llMaster.RemoveAllViews();
        }
        /// <summary>
        /// Repaints backgrounds and alpha for the rules already on screen without rebuilding; it is
        /// used after validation, undo and redo.
        /// </summary>
        public void Refresh() {
            foreach (CRule oRule in _eng.Rules) {
                if (oRule.GetRuleLinearLayout() != null) {     // only the rules shown have a layout
                    configRuleVisibility(oRule);
                }
            }
        }
        /// <summary>
        /// Adds a full-width spacer whose height is the standard padding from CPixels.
        /// </summary>
        private void appendSectionDivider() {
            CPixels cPix = new CPixels(Context);
            _vDivider = CHelper.CreateView(Context, CHelper.enLayoutParm.MatchParent, cPix.iPaddingPixels);
            _llMaster.AddView(_vDivider);
        }
        /// <summary>
        /// The description ends with the check limit only for difficulties other than Easy.
        /// </summary>
        private void appendGameNumber() {
            CGameParameters cParms = _eng.GameParameters;
            int iImage = CImageCategories.GetDifficultyImageID(_eng.GameParameters.Difficulty);
            string sTitle = "Game " + CGameNumber.FormatGameNumber(cParms.GameNumber, false);
            string sDescription = string.Format("{0} maximum points, {1} {2}x{3} board, with a limit of {4} strikes", _eng.GameStaticstic.MaxScorePossible, cParms.DifficultyName, cParms.XSize, cParms.YSize, cParms.MaxNumberOfStrikes);
            if (cParms.Difficulty != CGameParameters.enDifficulty.Easy) {
                sDescription += string.Format(", and {0} checks.", cParms.MaxNumberOfChecks);
            }
            append(iImage, sTitle, sDescription);
        }
        /// <summary>
        /// Shows the all-time best perfect-game time; TimeSpan.MaxValue marks that no record
        /// exists, so nothing is added.
        /// </summary>
        private void appendSpeedRecord() {
            CLatestBestTimes.CInfo cData = _eng.HistoricGridStaticstic.BestPerfectGameTime;
            // Returns early when there is no record, which hides the panel.
            if (cData.Elapsed == TimeSpan.MaxValue) {
                return;
            }
            TimeSpan tsBestTime = cData.Elapsed;
            DateTime dtWhen = cData.DateTimeCompleted;
            string sTitle = string.Format("The time to beat is {0}", tsBestTime.ToShortText());
            string sDescription = string.Format("The speed record for this game type is {0} which was achieved on {1} at {2}. See if you can beat it by playing a perfect game in less time.", tsBestTime.ToShortText(), dtWhen.ToShortDateString(), dtWhen.ToShortTimeString());
            append(Resource.Drawable.Squares_Speed_Record, sTitle, sDescription);
        }
        /// <summary>
        /// Shown only when both windows have a record and the last-hour best is not the same as the
        /// 24-hour best.
        /// </summary>
        private void appendSpeedRecordLastHour() {
            CAppGridStaticstic oHist = _eng.HistoricGridStaticstic;
            if (oHist.BestPerfectGameTimeLastHour == null) { return; }
            if (oHist.BestPerfectGameTimeLast24Hours == null) { return; }
            if (oHist.BestPerfectGameTimeLastHour.Elapsed == oHist.BestPerfectGameTimeLast24Hours.Elapsed) { return; }
            CLatestBestTimes.CInfo cData = oHist.BestPerfectGameTimeLastHour;
            TimeSpan tsBestTime = cData.Elapsed;
            DateTime dtWhen = cData.DateTimeCompleted;
            string sTitle = string.Format("For the last hour, the best time is {0}", tsBestTime.ToShortText());
            string sDescription = string.Format("For the last hour, the speed record for this game type is {0} which was achieved on {1} at {2}. ", tsBestTime.ToShortText(), dtWhen.ToShortDateString(), dtWhen.ToShortTimeString());
            append(Resource.Drawable.Squares_Speed_Record, sTitle, sDescription);
        }
        /// <summary>
        /// Shown only when the 24-hour best differs from the 7-day best.
        /// </summary>
        private void appendSpeedRecordLast24Hours() {
            CAppGridStaticstic oHist = _eng.HistoricGridStaticstic;
            if (oHist.BestPerfectGameTimeLast24Hours == null) { return; }
            if (oHist.BestPerfectGameTimeLast24Hours.Elapsed == oHist.BestPerfectGameTimelast7Days.Elapsed) { return; }
            CLatestBestTimes.CInfo cData = oHist.BestPerfectGameTimeLast24Hours;
            TimeSpan tsBestTime = cData.Elapsed;
            DateTime dtWhen = cData.DateTimeCompleted;
            string sTitle = string.Format("For the last 24 hours, the best time is {0}", tsBestTime.ToShortText());
            string sDescription = string.Format("For the last 24 hours, the speed record for this game type is {0} which was achieved on {1} at {2}. ", tsBestTime.ToShortText(), dtWhen.ToShortDateString(), dtWhen.ToShortTimeString());
            append(Resource.Drawable.Squares_Speed_Record, sTitle, sDescription);
        }
        /// <summary>
        /// Shown only when the 7-day best differs from the all-time best.
        /// </summary>
        private void appendSpeedRecordLast7Days() {
            CAppGridStaticstic oHist = _eng.HistoricGridStaticstic;
            if (oHist.BestPerfectGameTimelast7Days == null) { return; }
            if (oHist.BestPerfectGameTimelast7Days.Elapsed == oHist.BestPerfectGameTime.Elapsed) { return; }
            CLatestBestTimes.CInfo cData = oHist.BestPerfectGameTimelast7Days;
            TimeSpan tsBestTime = cData.Elapsed;
            DateTime dtWhen = cData.DateTimeCompleted;
            string sTitle = string.Format("For the last 7 days, the best time is {0}", tsBestTime.ToShortText());
            string sDescription = string.Format("For the last 7 days, the speed record for this game type is {0} which was achieved on {1} at {2}. ", tsBestTime.ToShortText(), dtWhen.ToShortDateString(), dtWhen.ToShortTimeString());
            append(Resource.Drawable.Squares_Speed_Record, sTitle, sDescription);
        }
        /// <summary>
        /// Summarises the last saved play of this game and adds nothing when there is no history.
        /// </summary>
        private void appendGameHistory() {
            CGameStaticstic oStat = _eng.GameHistory;
            if (oStat == null) {
                return;
            }

            string sWhen;
            TimeSpan tsLast = DateTime.Now - oStat.GameEnded;
            // A game ended less than one full day ago shows only its time of day; older games show
            // their date.
            if (tsLast.Days < 1) {
                sWhen = "at " + oStat.GameEnded.ToShortTimeString();
            } else {
                sWhen = "on " + oStat.GameEnded.ToShortDateString();
            }

            // Chooses between "no", singular and plural wording for strikes and extra checks: 0
            // gives "no strikes", 1 gives "1 strike", 3 gives "3 strikes".
            string sStrikes;
            if (oStat.NoOfStrikes == 0) {
                sStrikes = "no strikes";
            } else if (oStat.NoOfStrikes == 1) {
                sStrikes = string.Format("{0} strike", oStat.NoOfStrikes);
            } else {
                sStrikes = string.Format("{0} strikes", oStat.NoOfStrikes);
            }

            string sChecks;
            if (oStat.NoOfExtraChecks == 0) {
                sChecks = "no extra checks";
            } else if (oStat.NoOfExtraChecks == 1) {
                sChecks = string.Format("{0} extra check", oStat.NoOfExtraChecks);
            } else {
                sChecks = string.Format("{0} extra checks", oStat.NoOfExtraChecks);
            }

            string sTitle = string.Format("Last Played in {0} with {1} Points", oStat.AccumitiveTimePlayed.ToShortText(), oStat.ScoreTotal);
            string sDescription = string.Format("This game was last played {0} in {1} for a score of {2} consuming {3} and {4}.", sWhen, oStat.AccumitiveTimePlayed.ToShortText(), oStat.ScoreTotal, sStrikes, sChecks);
            append(Resource.Drawable.Squares_History, sTitle, sDescription);
        }
        /// <summary>
        /// Shared panel builder used by every statistics section: a divider, then a padded
        /// horizontal row holding the inflated RuleExplanation layout with a large icon, a title in
        /// normal text and a description in small text.
        /// </summary>
        private void append(int iDrawableResource, string sTitle, string sDescription) {
            appendSectionDivider();

            CPixels cPix = new CPixels(Context);

            using (LinearLayout llImage = CHelper.CreateLayout(Context, Orientation.Horizontal)) {
                llImage.SetLayoutParm(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
                llImage.SetPadding(cPix.iPaddingPixels, cPix.iPaddingPixels, cPix.iPaddingPixels, cPix.iPaddingPixels);

                using (LinearLayout llInflated = CHelper.CreateLayoutViaInflater(Context, Resource.Layout.RuleExplanation)) {
                    llInflated.SetLayoutParm(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);

                    using (ImageView imgGameType = llInflated.FindViewById<ImageView>(Resource.Id.ruleExplanationImage)) {
                        imgGameType.SetLayoutParm((int)Math.Round(cPix.fLargeImagePx), (int)Math.Round(cPix.fLargeImagePx), false);
                        imgGameType.SetBackgroundResource(iDrawableResource);
                        imgGameType.SetMargin(cPix.iPaddingPixels);
                    }
                    using (TextView tvTitle = llInflated.FindViewById<TextView>(Resource.Id.ruleExplanationTitle)) {
                        tvTitle.SetFontSizeInPX(cPix.fNormalTextPx);
                        tvTitle.Text = sTitle;
                        tvTitle.SetMargin(cPix.iPaddingPixels);
                    }
                    using (TextView tvText = llInflated.FindViewById<TextView>(Resource.Id.ruleExplanationText)) {
                        tvText.SetFontSizeInPX(cPix.fSmallTextPx);
                        tvText.Text = sDescription;
                        tvText.SetMargin(cPix.iPaddingPixels);
                    }

                    llImage.AddView(llInflated);
                    _llMaster.AddView(llImage);
                }
            }
        }
        /// <summary>
        /// Adds the restart button, zoom button and game status report. Easy games hide the restart
        /// button and status report with Invisible, so they still take up their space in the row.
        /// </summary>
        private void appendAdvanceGameControls() {
            bool bIsEasay = _eng.GameParameters.Difficulty == CGameParameters.enDifficulty.Easy;

            CPixels cPix = new CPixels(Context);
            appendSectionDivider();
            SDisplayInfo di = CHelper.getDisplayInfo(this.Context);
            // The button span is one twelfth of the screen width in dp. For a 360 dp wide screen
            // that is 30 dp, so each button is 45 dp and the status report is given 15.
            int iSpanInLogicalDp = (int)Math.Round(Context.PxToDp((float)di.WidthPixels, enValueType.DensityDPI)) / 12;
            int iSpanInPixels = (int)Math.Round(Context.DpToPx(iSpanInLogicalDp * 1.5F, enValueType.DensityDPI));
            using (LinearLayout llImage = CHelper.CreateLayout(Context, Orientation.Horizontal)) {
                llImage.SetLayoutParm(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
                llImage.SetPadding(cPix.iPaddingPixels, cPix.iPaddingPixels, cPix.iPaddingPixels, cPix.iPaddingPixels);
                using (LinearLayout llInflated = CHelper.CreateLayoutViaInflater(Context, Resource.Layout.ruleControls)) {
                    llInflated.SetLayoutParm(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);

                    _btnRestartGame = llInflated.FindViewById<ImageButton>(Resource.Id.btnRestartGame);
                    _btnRestartGame.SetSize(iSpanInPixels);
                    _btnRestartGame.Click += btnRestartGame_Click;
                    _btnRestartGame.Visibility = bIsEasay ? ViewStates.Invisible : ViewStates.Visible;

                    _btnMagnify = llInflated.FindViewById<ImageButton>(Resource.Id.btnMagnify);
                    _btnMagnify.SetSize(iSpanInPixels);
                    _btnMagnify.Click += _btnMagnify_Click;
                    setZoomImage();

                    // The status report is configured only after its row has been added to
                    // _llMaster.
                    _vGameStatusReport = llInflated.FindViewById<VGameStatusReport>(Resource.Id.ruleControlsStatus);

                    llImage.AddView(llInflated);
                    _llMaster.AddView(llImage);
                    _vGameStatusReport.Configure(_eng, (int)(iSpanInLogicalDp * 0.5F));
                    _vGameStatusReport.Visibility = bIsEasay ? ViewStates.Invisible : ViewStates.Visible;
                }
            }
        }
        /// <summary>
        /// The button image depends on the current zoom index, so it is refreshed both when the
        /// controls are built and after each zoom click.
        /// </summary>
        private void setZoomImage() {
            if (_eng == null) { return; }
            if (_btnMagnify == null) { return;}
            // At the last zoom level the next click wraps to index 0, the level with the most
            // rules, so the button shows More_Rules.
            if (isShowMinus()) {
                _btnMagnify.SetImageResource(Resource.Drawable.More_Rules);
            } else {
                _btnMagnify.SetImageResource(Resource.Drawable.Fewer_Rules);
            }
        }
        private void appendRowRulesToLayout() {
            // Select the rules
            CRule[] rules = getRules(CRule.enRuleOrientation.Horizonal);

            // Placate the rules
            int iCounter = 0;
            // Each horizontal rule is three images wide, so a row holds _iImagesPerRow / 3 rules:
            // with 15 images, 10 rules go into rows of 5 and 5. A row is added to _llMaster only
            // when it fills up or after the loop, so an empty rule list adds no row.
            LinearLayout llRow = CHelper.CreateLayout(Context, Orientation.Horizontal);
            foreach (CRule oRule in rules) {
                iCounter++;
                if (iCounter > _iImagesPerRow / 3) {
                    iCounter = 1;
                    _llMaster.AddView(llRow);
                    llRow = CHelper.CreateLayout(Context, Orientation.Horizontal);
                }
                appendRuleToLayout(llRow, Orientation.Horizontal, oRule);
            }
            if (iCounter > 0) {
                _llMaster.AddView(llRow);
            }
        }
        private void appendColRulesToLayout() {
            // Select the rules
            CRule[] rules = getRules(CRule.enRuleOrientation.Vertical);

            // Placate the rules
            int iCounter = 0;
            LinearLayout llRow = CHelper.CreateLayout(Context, Orientation.Horizontal);
            foreach (CRule oRule in rules) {
                iCounter++;
                // A vertical rule is one image wide, so a row holds _iImagesPerRow rules: with 15,
                // 20 rules go into rows of 15 and 5.
                if (iCounter > _iImagesPerRow) {
                    iCounter = 1;
                    _llMaster.AddView(llRow);
                    llRow = CHelper.CreateLayout(Context, Orientation.Horizontal);
                }
                appendRuleToLayout(llRow, Orientation.Vertical, oRule);
            }
            if (iCounter > 0) {
                _llMaster.AddView(llRow);
            }
        }
        /// <summary>
        /// Links the new cell to its CRule before building visuals, because buildVisuals and
        /// configRuleVisibility find the cell through the rule.
        /// </summary>
        private void appendRuleToLayout(LinearLayout rowLayout, Orientation orientation, CRule rule) {
            LinearLayout Inflated = CHelper.CreateLayout(Context, orientation, Resource.Drawable.Cell_Background, PADDING_RULE);
            rule.SetRuleLinearLayout(Inflated);
            rowLayout.AddView(Inflated);
            Inflated.Click += ruleClickHandler;
            buildVisuals(rule);
        }
        /// <summary>
        /// Creates the three images of a rule from its first three display-order image IDs, so the
        /// ID array must hold at least three entries. All three start at the row size, and
        /// refreshSizes corrects them by their Tag.
        /// </summary>
        private void buildVisuals(CRule rule) {
            LinearLayout llInflated = rule.GetRuleLinearLayout();

            ImageView imageCategory;
            ImageView imageTopLeft;
            ImageView imageBottomLeft;
            int[] imageIDs;

            if (_iImageIDFilter == int.MinValue) {
                imageIDs = rule.GetImageIDsInDisplayOrder();
            } else {
                imageIDs = rule.GetImageIDsInDisplayOrder(_iImageIDFilter);
            }

            imageCategory = CHelper.CreateImageView(Context, _iRowRuleImageSize, imageIDs[0], PADDING_IMAGE);
            imageTopLeft = CHelper.CreateImageView(Context, _iRowRuleImageSize, imageIDs[1], PADDING_IMAGE);
            imageBottomLeft = CHelper.CreateImageView(Context, _iRowRuleImageSize, imageIDs[2], PADDING_IMAGE);
            llInflated.AddView(imageCategory);
            llInflated.AddView(imageTopLeft);
            llInflated.AddView(imageBottomLeft);
            // The orientation number in the Tag is the only thing refreshSizes uses to tell rule
            // images from other images.
            imageCategory.Tag = ((int)rule.RuleOrientation).ToString();
            imageBottomLeft.Tag = ((int)rule.RuleOrientation).ToString();
            imageTopLeft.Tag = ((int)rule.RuleOrientation).ToString();

            configRuleVisibility(rule);
        }
        /// <summary>
        /// With no filter, the engine's relevant-rules setting decides which rules are shown;
        /// otherwise the image filter does.
        /// </summary>
        private CRule[] getRules(CRule.enRuleOrientation Orientation) {
            if (_iImageIDFilter == int.MinValue) {
                return _eng.GetOrientatedRules(Orientation, _eng.GameParameters.IsShowOnlyRelevantRules);
            } else {
                return _eng.GetOrientatedRules(Orientation, _iImageIDFilter);
            }
        }
        /// <summary>
        /// Background priority: a flagged rule shows red only when validation errors are enabled,
        /// with a pruned variant; otherwise a pruned rule is grey and any other rule uses the
        /// normal cell background.
        /// </summary>
        private void configRuleVisibility(CRule rule) {
            LinearLayout oLL = rule.GetRuleLinearLayout();
            if (rule.IsFlagged && _eng.GameParameters.IsShowValidationErrors) {
                if (rule.IsPruned) {
                    oLL.SetBackgroundResource(Resource.Drawable.Red_Pruned, PADDING_RULE);
                } else {
                    oLL.SetBackgroundResource(Resource.Drawable.Red, PADDING_RULE);
                }
            } else if (rule.IsPruned) {
                oLL.SetBackgroundResource(Resource.Drawable.Grey, PADDING_RULE);
            } else {
                oLL.SetBackgroundResource(Resource.Drawable.Cell_Background, PADDING_RULE);
            }

            // Fades every image in the cell to the pruned alpha or restores full alpha, so pruning
            // stays visible even when the red background wins.
            for (int i = 0; i < oLL.ChildCount; i++) {
                using (var v = oLL.GetChildAt(i)) {
                    if (v is ImageView) {
                        var iv = (ImageView)v;
                        if (rule.IsPruned) {
                            CExtensionMethods.SetImageAlpha(iv, ALPHA_PRUNED);
                        } else {
                            CExtensionMethods.SetImageAlpha(iv, ALPHA_AVAILABLE);
                        }
                    }
                }
            }
            Invalidate();
        }
        private void _eng_ValidationCompleted(object sender, int NumberOfErrors, bool IsGameOver) {
            Refresh();
        }
        private void undo_EndOfUndoProcess(object sender) {
            Refresh();
        }
        private void undo_EndOfRedoProcess(object sender) {
            Refresh();
        }
        /// <summary>
        /// With only relevant rules shown, the set returned by getRules can change after a puzzle
        /// update, so a full rebuild is needed rather than a Refresh.
        /// </summary>
        private void _eng_EndOfPuzzleUpdates(object sender) {
            if (_eng.GameParameters.IsShowOnlyRelevantRules == true) {
                // Cells exposed will change - redraw
                configure();
            }
        }
        /// <summary>
        /// Finds the rule whose cell was tapped by reference, toggles its pruned state, plays the
        /// matching sound when sound is on, repaints it and takes an undo snapshot so the toggle
        /// can be undone. It stops at the first match.
        /// </summary>
        private void ruleClickHandler(object sender, EventArgs e) {
            if (_eng == null) { return; }
            if (sender is LinearLayout) {
                LinearLayout sll = (LinearLayout)sender;
                foreach (CRule oRule in _eng.Rules) {
                    if (oRule.GetRuleLinearLayout() == sll) {
                        oRule.IsPruned = !oRule.IsPruned;
                        if ((_eng.Config.IsSound) && (_sound != null)) {
                            if (oRule.IsPruned) {
                                _sound.Play(CSound.enSound.Prune);
                            } else {
                                _sound.Play(CSound.enSound.UnPrune);
                            }
                        }
                        configRuleVisibility(oRule);
                        _eng.undo.TakeSnapshot();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Steps to the next zoom level, wrapping to 0 past the last one with the zoom-out sound.
        /// It saves the config, then requests layout so OnMeasure picks the new images per row.
        /// </summary>
        private void _btnMagnify_Click(object sender, EventArgs e) {
            _eng.Config.RuleMagnify++;
            CSound.enSound eSoundToPlay = CSound.enSound.ZoomIn;
            if (_eng.Config.RuleMagnify >= _lstZoomSize.Count) {
                _eng.Config.RuleMagnify = 0;
                eSoundToPlay = CSound.enSound.ZoomOut;
            }
            if ((_eng.Config.IsSound) && (_sound != null)) {
                _sound.Play(eSoundToPlay);
            }
            _eng.SaveCommonConfiguration();
            setZoomImage();
            Invalidate();
            RequestLayout();
        }
        /// <summary>
        /// BusyCounter is raised while the dialog is open and lowered exactly once by whichever of
        /// Yes, No or Cancel fires.
        /// </summary>
        private void btnRestartGame_Click(object sender, EventArgs e) {
            _eng.BusyCounter++;
            new AlertDialog.Builder(Context).SetTitle("Reset Board?").SetIcon(Resource.Drawable.Reset)
           .SetMessage("Do you want to reset the board as it was in the beginning?")
           .SetPositiveButton("Yes", handler_ResumeGame_Yes)
           .SetNegativeButton("No", handler_ResumeGame_No)
           .Show().CancelEvent += handler_ResumeGame_Cancel;
        }
        /// <summary>
        /// Releases the busy count before raising RestartGameButtonPressed.
        /// </summary>
        private void handler_ResumeGame_Yes(object sender, DialogClickEventArgs e) {
            _eng.BusyCounter--;
            On_RestartGameButtonPressed(new EventArgs());
        }
        private void handler_ResumeGame_No(object sender, DialogClickEventArgs e) {
            _eng.BusyCounter--;
        }
        private void handler_ResumeGame_Cancel(object sender, EventArgs e) {
            _eng.BusyCounter--;     // back or a tap outside: neither Yes nor No runs
        }
        /// <summary>
        /// Tears down in order: views and their handlers, then the engine event subscriptions, then
        /// the sound. Any exception is logged rather than thrown, and garbage collection is
        /// requested either way.
        /// </summary>
        protected override void OnDetachedFromWindow() {
            try {
                clearAllViews();

                if (_eng != null) {
                    _eng.ValidationCompleted -= _eng_ValidationCompleted;
                    _eng.EndOfPuzzleUpdates -= _eng_EndOfPuzzleUpdates;
                    _eng.undo.EndOfRedoProcess -= undo_EndOfRedoProcess;
                    _eng.undo.EndOfUndoProcess -= undo_EndOfUndoProcess;
                    // With _eng null, configure, OnMeasure and the click handlers fall back to
                    // doing nothing until Configure(CEngine) is called again.
                    _eng = null;
                }

                if (_sound != null) {
                    _sound.Dispose();
                    _sound = null;
                }

                base.OnDetachedFromWindow();
            } catch (Exception e) {
                CCommon.LogError("VRules.OnDetachedFromWindow", e);
            }
            CGarbageCollection.RequestGarbageCollection("VRules.OnDetachedFromWindow()");
        }
        /// <summary>
        /// True when the stored zoom index is at or beyond the last level; false without an engine.
        /// </summary>
        private bool isShowMinus() {
            if (_eng == null) {
                return false;
            }
            return _eng.Config.RuleMagnify >= _lstZoomSize.Count() - 1;
        }
        /// <summary>
        /// At least 3, so that _PreferedImageSize is at least 1 and never divides by zero in
        /// OnMeasure.
        /// </summary>
        private int _PreferedImagesPerRow {
            get {
                return Math.Max(3, calcBaseImagesPerRow());
            }
        }
        /// <summary>
        /// Returns images per row for the stored zoom index, falling back to the default index when
        /// the stored one is out of range. An empty zoom list gives round(2.0) - 1 = 1, which
        /// _PreferedImagesPerRow raises to 3.
        /// </summary>
        private int calcBaseImagesPerRow() {
            int iBaseSize = _eng.Config.RuleMagnify;
            if (iBaseSize >= _lstZoomSize.Count) {
                iBaseSize = _iDefaultRuleMagnify;
            }
            {
                int i = iBaseSize;
                if (i >= _lstZoomSize.Count) {
                    return (int)Math.Round(2.0F) - 1;
                }
                return _lstZoomSize[i];
            }
        }
        /// <summary>
        /// Preferred images per row divided by three, i.e. rules per row for horizontal rules;
        /// OnMeasure divides the width by it.
        /// </summary>
        public int _PreferedImageSize {
            get {
                return _PreferedImagesPerRow / 3;
            }
        }
        /// <summary>
        /// Sizes rule images from the exact width it is given. Example: 1080 px and 12 preferred
        /// images give 1080 / 4 = 270 candidates, which the chain below keeps at 270. That lifts
        /// _iImagesPerRow from -1 to 270, and the cap then sets it to 12 + 3 = 15, so each rule
        /// image is 1080 / 15 = 72 px.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) {
            if (_eng == null) {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            // Use the maximum width available. Calculate the possible 
            // number of images that could be shown on this width
            int iAdjustedHeight;
            var iMaximumWidth = MeasureSpec.GetSize(widthMeasureSpec);
            var iMaximumHeight = MeasureSpec.GetSize(heightMeasureSpec);
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            int iAdjustedWidth;
            if (widthMode == MeasureSpecMode.Exactly) {
                iAdjustedWidth = iMaximumWidth;          // We are told the maximum width
            } else {
                iAdjustedWidth = DEFAULT_WIDTH;          // Guessing a default value. In reality this never happens for this control.
            }
            // Rounds the candidate count down to a multiple of three and never lets it fall below
            // the preferred count.
            int iWorkingValue = calcImagesPerRowForNoOfImages(iAdjustedWidth / _PreferedImageSize);
            if (iWorkingValue < _PreferedImagesPerRow) {
                iWorkingValue = _PreferedImagesPerRow;
            }
            iWorkingValue = calcImagesPerRow(iAdjustedWidth, calcImageSize(iWorkingValue, iAdjustedWidth));
            int iPreviousImagesPerRow = _iImagesPerRow;
            // The images per row can grow here, but only the cap below can shrink it, for example
            // when zooming to fewer rules lowers the cap from 15 to 12.
            if (_iImagesPerRow < iWorkingValue) {
                _iImagesPerRow = iWorkingValue;
            }
            if (_iImagesPerRow > _PreferedImagesPerRow + 3) {
                _iImagesPerRow = _PreferedImagesPerRow + 3;
            }

            if ((heightMode == MeasureSpecMode.AtMost) || (heightMode == MeasureSpecMode.Exactly)) {
                iAdjustedHeight = iMaximumHeight;      // We are told the maximum height
            } else {
                iAdjustedHeight = DEFAULT_HEIGHT;      // Guessing a default value. In reality this never happens for this control.
            }

            {
                int padding = 0;
                // Row and column images share the same size: the full width divided by the images
                // per row.
                _iRowRuleImageSize = (iAdjustedWidth - padding) / _iImagesPerRow;
            }

            {
                int iEffectiveImagesPerRow = _iImagesPerRow;
                {
                    int padding = 0;
                    _iColRuleImageSize = (iAdjustedWidth - padding) / iEffectiveImagesPerRow;
                }
            }

            // Regrouping rules into rows requires a rebuild; a resize alone is handled by
            // refreshSizes.
            if (iPreviousImagesPerRow != _iImagesPerRow) {
                configure();
            }
            refreshSizes();

            var Spec_Width = MeasureSpec.MakeMeasureSpec(iAdjustedWidth, MeasureSpecMode.Exactly);
            // An unspecified height lets _llMaster grow taller than the visible area so the
            // ScrollView can scroll it.
            var Spec_Height = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

            _llMaster.Measure(Spec_Width, Spec_Height);       // This is required.
            SetMeasuredDimension(iAdjustedWidth, iAdjustedHeight);
        }
        /// <summary>
        /// Whole rules that fit across the width as a multiple of three: width 1080 with 72 px
        /// images gives 15.
        /// </summary>
        private int calcImagesPerRow(int iWidth, int iImageSize) {
            return ((int)(iWidth / (double)iImageSize / 3.0)) * 3;
        }
        /// <summary>
        /// Largest whole pixel size that fits the given number of images across the width.
        /// </summary>
        private int calcImageSize(int iNoOfImages, int iWidth) {
            return (int)Math.Floor(iWidth / (double)iNoOfImages);
        }
        /// <summary>
        /// Rounds down to a multiple of three: 17 becomes 15.
        /// </summary>
        private int calcImagesPerRowForNoOfImages(int iNoOfImages) {
            return (int)(Math.Floor(iNoOfImages / 3.0) * 3.0);
        }
        /// <summary>
        /// Pairs an image size with images and rules per row, worked out from either a per-inch
        /// divider or a whole rule count; the integer properties floor the float fields.
        /// </summary>
        public class CSizeCalc {
            public float fImageSize;
            public int ImageSize { get { return (int)Math.Floor(fImageSize); } }
            public float fNoOfImagesPerRow;
            public int NoOfImagesPerRow { get { return (int)Math.Floor(fNoOfImagesPerRow); } }
            public float fNoOfRulesPerRow;
            public int NoOfRulesPerRow { get { return (int)Math.Floor(fNoOfRulesPerRow); } }
            /// <summary>
            /// True when the floored images per row is an exact multiple of three.
            /// </summary>
            public bool IsComplete { get { return NoOfImagesPerRow % 3 == 0; } }
            /// <summary>
            /// Example at 400 ppi and 1080 px with divider 4.5: the image is 88.9 px, 12.15 images
            /// fit, giving 4.05 rules and 4 whole rules per row.
            /// </summary>
            public CSizeCalc(SDisplayInfo di, float fImageSizePerInchDivider) {
                fImageSize = di.WidthPixelsPerInch / fImageSizePerInchDivider;
                fNoOfImagesPerRow = di.WidthPixels / fImageSize;
                fNoOfRulesPerRow = fNoOfImagesPerRow / 3f;
            }
            /// <summary>
            /// The reverse: 4 rules mean 12 images, so each image is 1080 / 12 = 90 px on a 1080 px
            /// wide screen.
            /// </summary>
            public CSizeCalc(SDisplayInfo di, int iNoOfRulesPerRow) {
                fNoOfImagesPerRow = iNoOfRulesPerRow * 3f;
                fImageSize = di.WidthPixels / fNoOfImagesPerRow;
                fNoOfRulesPerRow = iNoOfRulesPerRow;
            } 
        }
    }
}
