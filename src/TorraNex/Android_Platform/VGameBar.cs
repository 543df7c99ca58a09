/*
 * Builds a horizontal bar of buttons and text views in code and keeps it in step with a CEngine.
 * Populate creates the children, wires Back, Help and Check to the bar's own events and Undo and
 * Redo to the engine's undo stack, then subscribes to engine, undo and clock events that each
 * redraw the score, status and undo/redo state through refresh. Flare highlights at most one child
 * at a time. Populate must run before any other member touches the children, and
 * OnDetachedFromWindow removes every subscription it made.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    // the bar under the rules: back, score, status (strikes and play time), help, check, undo and redo.
    // The children are built in code; each carries its name in Tag (btnBack, tvScore, tvStatus, btnHelp, btnCheck, btnUndo, btnRedo).
    public class VGameBar : LinearLayout
    {
        /// <summary>
        /// Chooses the child Flare highlights: Score and Status pick the two text views, Validation
        /// the Check button, and Help, Undo and Redo the buttons of those names.
        /// </summary>
        public enum enFlare { Score, Status, Help, Validation, Undo, Redo }

        public event EventHandler BackButtonPressed;
        public event EventHandler VerifyButtonPressed;
        public event EventHandler HelpPressed;
        /// <summary>
        /// Raises the given event with this bar as sender; nothing happens when no handler is
        /// attached.
        /// </summary>
        private void On_Pressed(EventHandler Handler)
        {
            if (Handler != null)
                Handler(this, new EventArgs());
        }

        // constants
        private const float TEXT_SIZE_DIVIDER = 30.0F;
        private const long FLARE_DURATION_MS = 600;
        private const int BACKGROUND_ID = Resource.Drawable.transparent;
        /// <summary>
        /// The highlight background is used only while a child is flared; StopFlare puts
        /// BACKGROUND_ID back.
        /// </summary>
        private const int FLARE_BACKGROUND_ID = Resource.Drawable.LightGoldenPosition;

        // members
        private CEngine _eng;
        private CGameStaticstic _gs;
        /// <summary>
        /// The play time shown in the status; it starts at the accumulated time and is replaced on
        /// each clock tick.
        /// </summary>
        private TimeSpan _tsElapsed;
        /// <summary>
        /// The highlighted child, or null when none is.
        /// </summary>
        private View _vFlared;
        private Button _btnBack;
        private TextView _tvScore;
        private TextView _tvStatus;
        private Button _btnHelp;
        private Button _btnCheck;
        private Button _btnUndo;
        private Button _btnRedo;

        public VGameBar(Context Context) : base(Context) { Initialize(); }
        public VGameBar(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet) { Initialize(); }
        public VGameBar(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Initialize(); }

        private void Initialize()
        {
            this.Orientation = Orientation.Horizontal;
            this.SetPadding(0, 0, 0, 0);
            this.SetGravity(GravityFlags.CenterVertical);
        }

        public void Populate(CEngine Engine, SDisplayInfo DisplayInfo)
        {
            _eng = Engine;
            _gs = Engine.GameStaticstic;
            // Until the first GameClockTicked, the status shows the time already played.
            _tsElapsed = _gs.AccumitiveTimePlayed;

            // The text scales with screen width: on a 1080-pixel-wide screen every child gets 1080
            // / 30 = 36 px text.
            float fTextSizePX = DisplayInfo.WidthPixels / TEXT_SIZE_DIVIDER;

            // addChild returns the TextView it was given, so the cast to Button holds for the
            // buttons passed in.
            _btnBack = (Button)addChild(new Button(Context), "btnBack", "Back", fTextSizePX);
            _tvScore = addChild(CHelper.CreateTextView(Context), "tvScore", string.Empty, fTextSizePX);
            _tvStatus = addChild(CHelper.CreateTextView(Context), "tvStatus", string.Empty, fTextSizePX);
            _btnHelp = (Button)addChild(new Button(Context), "btnHelp", "Help", fTextSizePX);
            _btnCheck = (Button)addChild(new Button(Context), "btnCheck", "Check", fTextSizePX);
            _btnUndo = (Button)addChild(new Button(Context), "btnUndo", "Undo", fTextSizePX);
            _btnRedo = (Button)addChild(new Button(Context), "btnRedo", "Redo", fTextSizePX);

            // A Gone child takes no share of the width, so hiding Back or Check widens the other
            // children.
            _btnBack.Visibility = _eng.Config.IsShowBackButton ? ViewStates.Visible : ViewStates.Gone;
            _btnCheck.Visibility = _eng.IsAutoValidate ? ViewStates.Gone : ViewStates.Visible;

            _btnBack.Click += btnBack_Click;
            _btnHelp.Click += btnHelp_Click;
            _btnCheck.Click += btnCheck_Click;
            _btnUndo.Click += btnUndo_Click;
            _btnRedo.Click += btnRedo_Click;

            _eng.StrikeOccured += _eng_StrikeOccured;
            _eng.EndOfPuzzleUpdates += _eng_EndOfPuzzleUpdates;
            _eng.ValidationCompleted += _eng_ValidationCompleted;
            // Taking a snapshot, undoing and redoing each change what CanRevertBackward and
            // CanRevertForward report, so all three refresh the bar.
            _eng.undo.SnapshotTaken += undo_Changed;
            _eng.undo.EndOfUndoProcess += undo_Changed;
            _eng.undo.EndOfRedoProcess += undo_Changed;
            _gs.GameClockTicked += GameStaticstic_GameClockTicked;

            // Fills in the texts and the undo/redo states before any event arrives.
            refresh();
        }

        /// <summary>
        /// Gives a child its Tag name, one centred line, the plain background and the shared text
        /// size; a width of 0 with weight 1 splits the bar's width evenly among the shown children.
        /// </summary>
        private TextView addChild(TextView View, string sName, string sText, float fTextSizePX)
        {
            View.Tag = sName;
            View.Text = sText;
            View.SetSingleLine(true);
            View.SetTextAlignment(GravityFlags.Center);
            View.SetBackgroundResource(BACKGROUND_ID);
            CHelper.SetTextSizeInPX(View, fTextSizePX);
            View.SetLayoutWeight(1.0, 0, ViewGroup.LayoutParams.MatchParent);
            this.AddView(View);

            return View;
        }

        #region Flare

        public void Flare(enFlare Flare)
        {
            // Clears any earlier flare first, so only one child is highlighted at a time.
            StopFlare();

            switch (Flare)
            {
                case enFlare.Score: _vFlared = _tvScore; break;
                case enFlare.Status: _vFlared = _tvStatus; break;
                case enFlare.Help: _vFlared = _btnHelp; break;
                case enFlare.Validation: _vFlared = _btnCheck; break;
                case enFlare.Undo: _vFlared = _btnUndo; break;
                case enFlare.Redo: _vFlared = _btnRedo; break;
            }
            // A value outside the switch leaves _vFlared null after StopFlare, so nothing is
            // flared.
            if (_vFlared == null)
                return;

            _vFlared.SetBackgroundResource(FLARE_BACKGROUND_ID);
            // The view fades from 20% to full opacity over 600 ms; the highlight background stays
            // after the animation ends, until StopFlare.
            _vFlared.StartAnimation(new AlphaAnimation(0.2F, 1.0F) { Duration = FLARE_DURATION_MS });
        }

        /// <summary>
        /// Does nothing when no child is flared; otherwise stops the animation and restores the
        /// plain background.
        /// </summary>
        public void StopFlare()
        {
            if (_vFlared == null)
                return;

            _vFlared.ClearAnimation();
            _vFlared.SetBackgroundResource(BACKGROUND_ID);
            _vFlared = null;
        }

        #endregion

        private void refresh()
        {
            _tvScore.Text = string.Format("Score {0}", _gs.ScoreWithoutBonus);
            // With 1 strike of 3 allowed, the text starts "Strikes 1/3", followed by two spaces
            // and the elapsed time.
            _tvStatus.Text = string.Format("Strikes {0}/{1}  {2}", _gs.NoOfStrikes, _gs.GameParameters.MaxNumberOfStrikes, CCommon.FormatTimeSpanMMMSS(_tsElapsed));
            _btnUndo.Enabled = _eng.undo.CanRevertBackward;
            _btnRedo.Enabled = _eng.undo.CanRevertForward;
        }

        #region Event Handlers

        void btnBack_Click(object sender, EventArgs e) { On_Pressed(BackButtonPressed); }
        void btnHelp_Click(object sender, EventArgs e) { On_Pressed(HelpPressed); }
        void btnCheck_Click(object sender, EventArgs e) { On_Pressed(VerifyButtonPressed); }

        /// <summary>
        /// Undo and redo go straight to the undo stack; the bar redraws when the stack raises
        /// EndOfUndoProcess or EndOfRedoProcess.
        /// </summary>
        void btnUndo_Click(object sender, EventArgs e) { _eng.undo.RevertBackward(); }
        void btnRedo_Click(object sender, EventArgs e) { _eng.undo.RevertForward(); }

        void _eng_StrikeOccured(object sender, int iStrikeCount) { refresh(); }
        void _eng_EndOfPuzzleUpdates(object sender) { refresh(); }
        void _eng_ValidationCompleted(object sender, int NumberOfErrors, bool IsGameOver) { refresh(); }
        void undo_Changed(object sender) { refresh(); }

        void GameStaticstic_GameClockTicked(object sender, TimeSpan Elapsed)
        {
            _tsElapsed = Elapsed;
            refresh();
        }

        #endregion

        /// <summary>
        /// Unhooks every handler Populate added, so the engine and the clock stop calling into a
        /// detached bar; clearing _eng makes a later detach skip this step. Errors are logged and
        /// not rethrown, and garbage collection is requested in every case.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            try
            {
                if (_eng != null)
                {
                    _eng.StrikeOccured -= _eng_StrikeOccured;
                    _eng.EndOfPuzzleUpdates -= _eng_EndOfPuzzleUpdates;
                    _eng.ValidationCompleted -= _eng_ValidationCompleted;
                    _eng.undo.SnapshotTaken -= undo_Changed;
                    _eng.undo.EndOfUndoProcess -= undo_Changed;
                    _eng.undo.EndOfRedoProcess -= undo_Changed;
                    _gs.GameClockTicked -= GameStaticstic_GameClockTicked;
                    _eng = null;
                }

                base.OnDetachedFromWindow();
            }
            catch (Exception Exc)
            {
                CCommon.LogError("VGameBar.OnDetachedFromWindow", Exc);
            }

            CGarbageCollection.RequestGarbageCollection("VGameBar.OnDetachedFromWindow()");
        }
    }
}
