/*
 * Runs a single puzzle game as an Android activity. It waits for a background engine load, builds
 * the game screen and plays an optional shuffle intro and tutorials. During play it answers engine
 * events with sounds and notices, and at the end it shows results, achievements and an advance
 * prompt before finishing. Startup is gated by _iReadyCountdown: OnCreate sets it to the number of
 * pending start tasks, each task's completion subtracts one, and CWaitForReady, started from
 * OnResume, polls until it reaches zero. Handlers are wired after every ready wait and removed in
 * OnPause, so they must stay paired. Dialogs and validation raise the engine's BusyCounter while
 * they are open, and their handlers lower it again.
 */
namespace TorraNex.Android_Platform
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Support.V4.View;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using TorraNex;
    using System;
    using System.Collections.Generic;
    using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

    /// <summary>
    /// Full-screen activity that is not a launcher entry; it reads its game parameters and
    /// configuration from the starting intent through CNavigation and hands its outcome back with
    /// CNavigation.FinishAndReturnResult.
    /// </summary>
    [Activity(Label = "CydaDex Detective: Game", MainLauncher = false, Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    public class actGame : FragmentActivity
    {
        /// <summary>
        /// Milliseconds the validating notice stays up before anything else happens: 1000 after a
        /// Verify press, 3000 when auto-validation has already ended the game as a win (see
        /// displayValidating).
        /// </summary>
        private const int VALIDATION_DELAY = 1000;
        private const int VALIDATION_USING_AUTO_VALIDATE_DELAY = 3000;
        /// <summary>
        /// Upper bounds handed to _vPuzzle.Resize, where int.MaxValue means no limit.
        /// _vGame_SizeChanged caps one axis per orientation and sets the other back to
        /// int.MaxValue.
        /// </summary>
        private int _iPuzzleMaxHeight = int.MaxValue;
        private int _iPuzzleMaxWidth = int.MaxValue;
        /// <summary>
        /// The level or board unlock earned in the finished game, set by determineUnlocked once the
        /// achievements panel appears. While it is None, its starting value,
        /// promptForMovingOnToNextLevel skips the advance dialog.
        /// </summary>
        private CAchievement.enUnlock _unlockedAchievement = CAchievement.enUnlock.None;
        /// <summary>
        /// Thresholds for IsResetTutoral: a recorded last win more than 14 days old, or 3 or more
        /// losses in a row, makes that difficulty's tutorial show again.
        /// </summary>
        private const int DAYS_FROM_LAST_WIN_TUTORIAL_RESET = 14;
        private const int MAX_LOSSES_TO_RESET_TUTORIAL = 3;
        /// <summary>
        /// A recorded last win within this many minutes of now sets
        /// _bHasRandomizingBeenDoneTooMuch, unless the tutorial is being reset.
        /// </summary>
        private const int ELAPSED_MINUTES_BETWEEN_WINS_THRESHOLD = 5;
        /// <summary>
        /// Source of randomness passed to _vPuzzle.Configure for each shuffle frame of the intro
        /// animation.
        /// </summary>
        private CRandom _rnd = new CRandom();
        /// <summary>
        /// Key prefix for the engine's saved state. OnSaveInstanceState writes with it and OnCreate
        /// reads back with it, so both must use the same value.
        /// </summary>
        private const string GAME_PREFIX = "Game.";
        private CEngine _eng;
        private VGame _vGame;
        internal VRules _vRules;
        internal VPuzzle _vPuzzle;
        internal VGameBar _vGameBar;
        /// <summary>
        /// True while undo, redo, restart or validation is changing the board. The per-cell lock,
        /// unlock and candidate handlers play nothing while it is set, so a batch of changes gives
        /// one cue instead of one per cell.
        /// </summary>
        private bool _bMuteBackgroundSounds = false;
        private CSound _sound;
        private CSound _soundIntro;
        private VMenuButton _btnPlayNewGame;
        private VMenuButton _btnQuit;
        private VMenuButton _btnReplayGame;
        private VSurfaceAnimationBase _fireworks;
        private VSurfaceAnimationBase _flames;
        /// <summary>
        /// Set in _readyWait_Completed when the player won very recently; it cuts the Easy-only
        /// steps 3 and 4 from the shuffle animation.
        /// </summary>
        private bool _bHasRandomizingBeenDoneTooMuch;
        private CEngineGenerate _engGen;
        private CDelay _showLoadingScreenDelay;
        private CDelay _showValidatingDelay;
        private CWaitForReady _readyWait;
        private CSaveStatistics _saveStatistics;
        private SDisplayInfo _di;
        /// <summary>
        /// Number of start tasks still running; CWaitForReady loops until it is zero. OnCreate sets
        /// 0 on a restore, 3 when sound and music are on (loading delay, engine generation, intro
        /// sound) and 2 otherwise. Each task's completion handler subtracts one, so the count must
        /// match the tasks actually started or the wait never ends.
        /// </summary>
        private int _iReadyCountdown;
        /// <summary>
        /// Lets _readyWait_Completed build the view on the first resume only; later resumes just
        /// rewire handlers and restart the clock.
        /// </summary>
        private bool _bIsGameViewConfigured = false;
        private bool _bShowTutorialEasy;
        private bool _bShowTutorialMedium;
        private bool _bShowTutorialHard;
        private bool _bShowTutorialLudicrous;
        private CHowToPlayPagerAdapter _pageAdapter;
        private ViewPager _viewPagerHelp;
        private VPageIndicator _pi;
        private bool _bIsHelpShowing = false;
        // We have to at least go-thrugh the routine for 3 seconds..
        private const int NUMBER_OF_SECONDS_OF_ANIMATIONS = 3;
        /// <summary>
        /// Frame timing for the intro. During shuffling the next pass comes 200 ms after each
        /// frame; once shuffling ends, each later step is held for 3500 ms.
        /// </summary>
        private const int NUMBER_OF_MILLISECONDS_OF_QUESTION_MARKS = 3500;
        private const int NUMBER_OF_MILLISECONDS_BETWEEN_SHUFFLES = 200;

        /// <summary>
        /// Minimum number of shuffle frames before the animation may leave the shuffle step, even
        /// when the three-second window has already passed.
        /// </summary>
        private const int MIN_NUMBER_OF_FRAMES = 3;
        private CDelay _delayAnimation;
        private CDelay _delayShowFrame;
        /// <summary>
        /// End of the shuffle window: now plus NUMBER_OF_SECONDS_OF_ANIMATIONS, taken when the
        /// animation begins.
        /// </summary>
        private DateTime _timeToStopAnimation;
        /// <summary>
        /// Switches the intro from fast shuffles to slow steps. Once it is set, each pass advances
        /// _iFinalAnimationIndex and waits the long delay.
        /// </summary>
        private bool _bLongDelay;
        /// <summary>
        /// Set when the player confirms quitting. Pending animation delays and the ready wait check
        /// it and return without touching the finishing activity.
        /// </summary>
        private bool _bAbort;
        /// <summary>
        /// Current intro step: 0 question marks, 1 shuffling, 2 orange question marks with a hint,
        /// 3 Easy-only fixed first image, 4 rules revealed. The delay that follows step 4 ends the
        /// animation.
        /// </summary>
        private int _iFinalAnimationIndex;
        private int _iFramesCount;
        /// <summary>
        /// Game-clock ticks left before the validation tutorial may appear. Locks, unlocks,
        /// BusyCounter changes and clock state changes restart it at
        /// VALIDATION_TUTORIAL_DELAY_IN_SECONDS.
        /// </summary>
        private int _iValidationMonitorCountDownTick = VALIDATION_TUTORIAL_DELAY_IN_SECONDS;
        private const int VALIDATION_TUTORIAL_DELAY_IN_SECONDS = 10;
        /// <summary>
        /// Tutorial waiting to be built. createTutorial consumes it and resets it to None, and a
        /// pending request also keeps the validation tutorial from being queued.
        /// </summary>
        private enTutorialRequest _tutorialRequest = enTutorialRequest.None;
        private ITutorial _tutorial;
        private LinearLayout _llTutorialRuleClickMonitor;
        /// <summary>
        /// Marks that the current validating notice comes from an auto-validated win, so its delay
        /// completion calls gameCompleted instead of VerifyGame.
        /// </summary>
        bool _bAlreadyBeenAutoValidatedAsWin;
        /// <summary>
        /// Lets the validation tutorial appear once per idle period. It is cleared when that
        /// tutorial is shown or Verify is pressed, and set again by any lock or unlock.
        /// </summary>
        private bool _bAllowValidationTutorial = true;
        private View _viewGameCompleted;
        /// <summary>
        /// Each animation keeps a show-request flag and a surface-ready flag. Whichever runs
        /// second, the show method or the SurfaceHasBeenChanged handler, finds both true and starts
        /// the animation.
        /// </summary>
        private bool _bIsShowFireWorks;
        private bool _bIsFireworksConfigured;
        private bool _bIsShowFlames;
        private bool _bIsFlamesConfigured;
        /// <summary>
        /// Fragments placed in flFrameForFragSuccessAndFailure. Each is created when its notice
        /// appears and is removed, disposed and nulled when the notice goes, so null means it is
        /// not on screen.
        /// </summary>
        private fragLayout _fragValidating;
        private fragLayout _fragSuccess;
        private fragStrike _fragStrike;
        private CDelay _delayStrike;
        private CDelay _delaySuccessfullValidation;
        private LinearLayout _llAchievementAwarded;
        /// <summary>
        /// Award results kept while the achievements panel is up; they are handed to
        /// sendAchievementsToSocialNetworks when Continue is pressed.
        /// </summary>
        private CAwardResults _resultsAchievementsPending;
        private VAchievements _achAchievements;
        private VMenuButton _btnContinue;
        private const int PADDING_DP = 4;
        private const int PADDING_HEADER_DP = 20;
        private CDelay _delay;
        private CAwardResults _results;
        private CDelay _delayBeforeShowingAchivements;

        public actGame()
            : base()
        {
        }

        /// <summary>
        /// Configures the Game View
        /// </summary>
        private void configureGameView()
        {
            // Must run after _eng is filled, because it reads the engine's Config and hands the
            // engine to the puzzle, rules and game bar. The display info cached in _di here is
            // used by all later sizing code.
            _di = CCommon.GetDisplayInfo(WindowManager);

            // Replaces the preload background set in OnCreate with the game layout; every
            // FindViewById call below depends on this.
            SetContentView(Resource.Layout.game);

            // Indicators
            _fireworks = FindViewById<VSurfaceAnimationBase>(Resource.Id.fireworks);
            _flames = FindViewById<VSurfaceAnimationBase>(Resource.Id.flames);

            // Primary
            _vPuzzle = FindViewById<VPuzzle>(Resource.Id.vPuzzle);
            _vRules = FindViewById<VRules>(Resource.Id.vRules);
            _vGame = FindViewById<VGame>(Resource.Id.vGame);
            _vGameBar = FindViewById<VGameBar>(Resource.Id.vGameBar);

            // Make all panels the same height
            int iHeight = CHelper.CalculateBackButtonHeight(this);

            // The game bar and the help screen's back button both get the height computed for the
            // back button, so the panels line up.
            CHelper.AdjustViewHeight(_vGameBar, iHeight);
            using (ImageButton ImageButton = FindViewById<ImageButton>(Resource.Id.btnHelpBack))
            {
                ImageButton.SetHeight(iHeight);
            }

            // Hidden until _vGame_SizeChanged has sized the puzzle and rules; that handler then
            // makes it visible.
            _vGame.Visibility = Android.Views.ViewStates.Invisible;
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llHelp))
            {
                ll.Visibility = Android.Views.ViewStates.Invisible;
            }
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
            {
                ll.Visibility = ViewStates.Gone;
            }
            using (ImageButton ImageButton = FindViewById<ImageButton>(Resource.Id.btnHelpBack))
            {
                // The help back button is shown only when the configuration asks for a back
                // button.
                ImageButton.Visibility = _eng.Config.IsShowBackButton ? ViewStates.Visible : ViewStates.Gone;
            }

            _vPuzzle.Configure(_eng);
            _vRules.Configure(_eng);
            _vGameBar.Populate(_eng, _di);

            // Undo tracking starts once the board views are configured. The restart button later
            // reverts to the beginning of this tracking.
            _eng.undo.Begin();

            // Marks the view as built so a later resume does not build it again.
            _bIsGameViewConfigured = true;
        }

        /// <summary>
        /// Builds the help pager each time help opens. unhookPageAdapter tears it down when help
        /// closes, so the two calls must stay paired.
        /// </summary>
        private void configurePageAdapter()
        {
            _pageAdapter = new CHowToPlayPagerAdapter(SupportFragmentManager);
            _viewPagerHelp = FindViewById<ViewPager>(Resource.Id.viewPagerHelp);
            _viewPagerHelp.Adapter = _pageAdapter;
            _viewPagerHelp.PageSelected += _viewPagerHelp_PageSelected;

            _pi = FindViewById<VPageIndicator>(Resource.Id.pageIndicator);
            // The indicator gets one dot per help page and starts on the pager's current page.
            _pi.NumberOfDots = _pageAdapter.Count;
            _pi.ActiveDot = _viewPagerHelp.CurrentItem;
            using (ImageView iv = FindViewById<ImageView>(Resource.Id.ivHelpPhoto))
            {
                // The help photo's height follows the screen width. At 1080 px wide: 1080 / 5.28 =
                // 204.5, rounded to 205 px.
                int iHeight = (int)Math.Round(CCommon.GetDisplayInfo(WindowManager).WidthPixels / 5.28f);
                CExtensionMethods.SetHeight(iv, iHeight);
            }
        }

        /// <summary>
        /// Undoes configurePageAdapter: detaches the page handler, disposes the adapter, drops it
        /// and asks for a garbage collection.
        /// </summary>
        private void unhookPageAdapter()
        {
            _viewPagerHelp.PageSelected -= _viewPagerHelp_PageSelected;
            _pageAdapter.Dispose();

            _pageAdapter = null;
            CGarbageCollection.RequestGarbageCollection("actGame.unhookPageAdapter()");
        }

        /// <summary>
        /// Keeps the dot indicator on the page the user swiped to; guarded for a null _pi.
        /// </summary>
        private void _viewPagerHelp_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            if (_pi != null)
            {
                _pi.ActiveDot = e.Position;
            }
        }

        /// <summary>
        /// Subscribes every view, engine, undo and clock event this activity reacts to. It runs
        /// after each ready wait, so removeEventHandlers in OnPause must drop the same set, or
        /// handlers would be attached twice after a resume.
        /// </summary>
        private void addEventHandlers()
        {
            _vGame.SizeChanged += _vGame_SizeChanged;
            _vGameBar.BackButtonPressed += _vGameBar_BackButtonPressed;
            _vGameBar.VerifyButtonPressed += _vGameBar_VerifyButtonPressed;
            _vGameBar.HelpPressed += _vGameBar_HelpPressed;

            _fireworks.SurfaceHasBeenChanged += _fireworks_SurfaceHasBeenChanged;
            _flames.SurfaceHasBeenChanged += _flames_SurfaceHasBeenChanged;

            // Engine
            _eng.StrikeOccured += _eng_StrikeOccured;
            _eng.PositionLocked += _eng_PositionLocked;
            _eng.PositionUnLocked += _eng_PositionUnLocked;
            _eng.CastcadedLocksHasOccured += _eng_CastcadedLocksHasOccured;
            _eng.ValidationBegin += _eng_ValidationBegin;
            _eng.ValidationCompleted += _eng_ValidationCompleted;
            _eng.CanidateRemoved += _eng_CanidateRemoved;
            _eng.CanidateAdded += _eng_CanidateAdded;
            _eng.ResetCanidates += _eng_ResetCanidates;
            _eng.BusyCounterChanged += _eng_BusyCounterChanged;

            // Undo and redo bracket their replay with start and end events; the handlers use these
            // to mute per-cell sounds.
            _eng.undo.StartOfUndoProcess += UnDo_StartOfUndoProcess;
            _eng.undo.StartOfRedoProcess += UnDo_StartOfRedoProcess;
            _eng.undo.EndOfUndoProcess += UnDo_EndOfUndoProcess;
            _eng.undo.EndOfRedoProcess += UnDo_EndOfRedoProcess;

            // Both revert directions share one handler, which reflags errors and redraws.
            _eng.undo.RevertedBackward += undo_Reverted;
            _eng.undo.RevertedForward += undo_Reverted;
            _eng.undo.SnapshotTaken += undo_SnapshotTaken;

            // Clock ticks drive the validation-tutorial countdown; status changes drive the
            // end-of-game path.
            _eng.GameStaticstic.GameStatusChanged += _eng_GameStatusChanged;
            _eng.GameStaticstic.GameClockTicked += GameStaticstic_GameClockTicked;
            _eng.GameStaticstic.GameClockStateChanged += GameStaticstic_GameClockStateChanged;

            _vRules.RestartGameButtonPressed += _vRules_RestartGameButtonPressed;

            using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.btnHelpBack))
            {
                btn.Click += btnHelpBack_Click;
            }
            // A Click handler, even an empty one, makes the notice layer clickable, so taps on it
            // are consumed while a notice is showing.
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
            {
                ll.Click += llNoticeParent_Click;
            }
        }

        /// <summary>
        /// Mirror of addEventHandlers. Each source is null-checked because OnPause can run before
        /// the ready wait has built the view. Any exception is logged rather than thrown.
        /// </summary>
        private void removeEventHandlers()
        {
            try
            {
                if (_vGame != null)
                {
                    _vGame.SizeChanged -= _vGame_SizeChanged;
                }

                if (_vGameBar != null)
                {
                    _vGameBar.BackButtonPressed -= _vGameBar_BackButtonPressed;
                    _vGameBar.VerifyButtonPressed -= _vGameBar_VerifyButtonPressed;
                    _vGameBar.HelpPressed -= _vGameBar_HelpPressed;
                }

                if (_fireworks != null)
                {
                    _fireworks.SurfaceHasBeenChanged -= _fireworks_SurfaceHasBeenChanged;
                }

                if (_flames != null)
                {
                    _flames.SurfaceHasBeenChanged -= _flames_SurfaceHasBeenChanged;
                }

                // Engine
                if (_eng != null)
                {
                    _eng.StrikeOccured -= _eng_StrikeOccured;
                    _eng.PositionLocked -= _eng_PositionLocked;
                    _eng.PositionUnLocked -= _eng_PositionUnLocked;
                    _eng.CastcadedLocksHasOccured -= _eng_CastcadedLocksHasOccured;
                    _eng.ValidationBegin -= _eng_ValidationBegin;
                    _eng.ValidationCompleted -= _eng_ValidationCompleted;
                    _eng.CanidateRemoved -= _eng_CanidateRemoved;
                    _eng.CanidateAdded -= _eng_CanidateAdded;
                    _eng.ResetCanidates -= _eng_ResetCanidates;
                    _eng.BusyCounterChanged -= _eng_BusyCounterChanged;

                    _eng.undo.StartOfUndoProcess -= UnDo_StartOfUndoProcess;
                    _eng.undo.StartOfRedoProcess -= UnDo_StartOfRedoProcess;
                    _eng.undo.EndOfUndoProcess -= UnDo_EndOfUndoProcess;
                    _eng.undo.EndOfRedoProcess -= UnDo_EndOfRedoProcess;

                    _eng.undo.RevertedBackward -= undo_Reverted;
                    _eng.undo.RevertedForward -= undo_Reverted;
                    _eng.undo.SnapshotTaken -= undo_SnapshotTaken;

                    _eng.GameStaticstic.GameStatusChanged -= _eng_GameStatusChanged;
                    _eng.GameStaticstic.GameClockTicked -= GameStaticstic_GameClockTicked;
                    _eng.GameStaticstic.GameClockStateChanged -= GameStaticstic_GameClockStateChanged;
                }
                if (_vRules != null)
                {
                    _vRules.RestartGameButtonPressed -= _vRules_RestartGameButtonPressed;
                }

                // Before configureGameView the content view is the preload background, so these
                // lookups can return null, hence the checks.
                using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.btnHelpBack))
                {
                    if (btn != null)
                    {
                        btn.Click -= btnHelpBack_Click;
                    }
                }
                using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
                {
                    if (ll != null)
                    {
                        ll.Click -= llNoticeParent_Click;
                    }
                }

            }
            catch (Exception ex)
            {
                CCommon.LogError("removeEventHandlers", ex, false);
            }
        }


        /// <summary>
        /// While validation errors are on display, a new undo snapshot switches IsShowErrorsEnabled
        /// off, then reflags the rules and redraws both views.
        /// </summary>
        private void undo_SnapshotTaken(object sender)
        {
            if (!_eng.GameParameters.IsShowValidationErrors) return;

            _eng.GameParameters.IsShowErrorsEnabled = false;
            _eng.FlagRulesWithPlayerErrors();
            _vRules.Refresh();
            _vPuzzle.Refresh();
        }

        /// <summary>
        /// After an undo or redo lands, reflags the rules with player errors and redraws both views
        /// so the marks match the restored board.
        /// </summary>
        void undo_Reverted(object sender)
        {
            _eng.FlagRulesWithPlayerErrors();
            _vRules.Refresh();
            _vPuzzle.Refresh();
        }

        /// <summary>
        /// Adds a view on top of the puzzle frame. Tutorials, end-of-game screens and the
        /// achievements panel are stacked here and taken off with RemoveViewOverlay.
        /// </summary>
        public void ApplyViewOverlay(View View)
        {
            using (FrameLayout fre = FindViewById<FrameLayout>(Resource.Id.flPuzzle))
            {
                fre.AddView(View);
            }
        }

        /// <summary>
        /// Same as ApplyViewOverlay, but for the frame that holds the rules. It is used for the
        /// click monitor laid over the rules after the Easy tutorial.
        /// </summary>
        public void ApplyViewOverlayRule(View View)
        {
            using (FrameLayout fre = FindViewById<FrameLayout>(Resource.Id.flRulesParent))
            {
                fre.AddView(View);
            }
        }

        public void RemoveViewOverlay(View View)
        {
            using (FrameLayout fre = FindViewById<FrameLayout>(Resource.Id.flPuzzle))
            {
                fre.RemoveView(View);
            }
        }
        public void RemoveViewOverlayRule(View View)
        {
            using (FrameLayout fre = FindViewById<FrameLayout>(Resource.Id.flRulesParent))
            {
                fre.RemoveView(View);
            }
        }

        /// <summary>
        /// Opens the how-to-play pager. It stops the game clock so reading time is not counted,
        /// builds the adapter, jumps to a page chosen by difficulty and shows the help layer.
        /// Errors are logged, not thrown.
        /// </summary>
        private void showHelp()
        {
            try
            {
                _eng.GameStaticstic.StopGameClock();

                configurePageAdapter();

                // Starting page by difficulty: Easy 0, Medium 1, Hard 10, anything else 0. Each
                // branch also moves the dot indicator to the chosen page.
                switch (_eng.GameParameters.Difficulty)
                {
                    case CGameParameters.enDifficulty.Easy:
                        _viewPagerHelp.CurrentItem = 0;
                        _pi.ActiveDot = _viewPagerHelp.CurrentItem;
                        break;
                    case CGameParameters.enDifficulty.Medium:
                        _viewPagerHelp.CurrentItem = 1;
                        _pi.ActiveDot = _viewPagerHelp.CurrentItem;
                        break;
                    case CGameParameters.enDifficulty.Hard:
                        _viewPagerHelp.CurrentItem = 10;
                        _pi.ActiveDot = _viewPagerHelp.CurrentItem;
                        break;
                    default:
                        _viewPagerHelp.CurrentItem = 0;
                        _pi.ActiveDot = _viewPagerHelp.CurrentItem;
                        break;
                }
                using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llHelp))
                {
                    ll.Visibility = Android.Views.ViewStates.Visible;
                }
                _bIsHelpShowing = true;


            }
            catch (Exception ex)
            {
                CCommon.LogError("_vGameBar_HelpPressed()", ex, false);
            }
        }

        /// <summary>
        /// Closes help: clears the flag that OnBackPressed checks, hides the layer, disposes the
        /// pager adapter and restarts the clock stopped by showHelp.
        /// </summary>
        private void hideHelp()
        {
            try
            {
                _bIsHelpShowing = false;
                using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llHelp))
                {
                    ll.Visibility = Android.Views.ViewStates.Invisible;
                }
                unhookPageAdapter();
                _eng.GameStaticstic.StartGameClock(this);

            }
            catch (Exception ex)
            {
                CCommon.LogError("hideHelp()", ex, false);
            }
        }

        /// <summary>
        /// Asks the player to confirm quitting. BusyCounter stays raised while the dialog is up and
        /// is lowered again by the Yes, No or Cancel handler.
        /// </summary>
        private void verifyQuitGame()
        {
            _eng.BusyCounter++;
            new AlertDialog.Builder(this).SetTitle("Quit Game?")
                                  .SetIcon(Resource.Drawable.heart)
                                  .SetMessage("Do you want to quit this game?")
                                  .SetPositiveButton("Yes", handler_QuitGame_Yes)
                                  .SetNegativeButton("No", handler_QuitGame_No)
                                  .Show().CancelEvent += handler_QuitGame_Cancel;

        }

        #region END GAME

        /// <summary>
        /// Picks the single unlock to offer after a game. A Medium, Hard or Ludicrous unlock is
        /// taken at once and ends the scan; a board-size unlock is kept only if nothing was chosen
        /// yet. For [Board4x4, Board5x5] the result is Board4x4; for [Board5x5, Hard] it is Hard.
        /// Debug forcing sets Ludicrous without reading the list.
        /// </summary>
        private void determineUnlocked(List<CAchievement> lstEarnedAchievements)
        {
            if (CCommon.IsDebugForceAdvanceToNextLevel)
            {
                _unlockedAchievement = CAchievement.enUnlock.Ludicrous;
                return;
            }

            _unlockedAchievement = CAchievement.enUnlock.None;

            foreach (CAchievement ach in lstEarnedAchievements)
            {
                switch (ach.Unlock)
                {
                    case CAchievement.enUnlock.Medium:
                    case CAchievement.enUnlock.Hard:
                    case CAchievement.enUnlock.Ludicrous:
                        _unlockedAchievement = ach.Unlock;
                        return;
                    case CAchievement.enUnlock.Board4x4:
                    case CAchievement.enUnlock.Board5x5:
                        // Only show the first one
                        if (_unlockedAchievement == CAchievement.enUnlock.None)
                        {
                            _unlockedAchievement = ach.Unlock;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reveals the end-game buttons and the tap-to-continue text on the completed-game overlay,
        /// then invalidates and relays out the message frame so the change is drawn. It is reached
        /// straight after saving when nothing new was earned, or from Continue on the achievements
        /// panel.
        /// </summary>
        private void showEndGameNavigations()
        {
            using (LinearLayout ll = _viewGameCompleted.FindViewById<LinearLayout>(Resource.Id.llEndGameNav))
            {
                ll.Visibility = ViewStates.Visible;
            }
            using (TextView tv = _viewGameCompleted.FindViewById<TextView>(Resource.Id.tvTapToConinue))
            {
                tv.Visibility = ViewStates.Visible;
            }
            _viewGameCompleted.Dispose();

            using (FrameLayout fl = FindViewById<FrameLayout>(Resource.Id.flEndOfGameMessages))
            {
                fl.Invalidate();
                fl.RequestLayout();
            }

        }
        #endregion


        /// <summary>
        /// Starts the intro shuffle. Garbage collection is disabled for its duration, the rules and
        /// game bar are hidden, the text layer shows 'Shuffling...', and the step counters are
        /// reset before the first frame. endAnimationRandomizing re-enables collection.
        /// </summary>
        private void beginAnimationRandomizing()
        {
            CGarbageCollection.Disable("actGame.beginAnimationRandomizing()");

            using (LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.llAnimationText))
            {
                linearLayout.Visibility = ViewStates.Visible;
            }
            _vRules.Visibility = ViewStates.Gone;
            _vRules.ShowOnlyRules = true;
            _vGameBar.Visibility = ViewStates.Gone;

            // Text sizes follow the screen width. At 1080 px the large text is 1080 / 10 = 108 px
            // and the small text 1080 / 22 = 49.09, rounded to 49 px.
            float fLargeFontSize = (float)Math.Round(_di.WidthPixels / 10.0);

            using (TextView tv = FindViewById<TextView>(Resource.Id.tvAniamtionLargeText))
            {
                tv.Text = "Shuffling...";
                CExtensionMethods.SetFontSizeInPX(tv, fLargeFontSize);
            }

            fLargeFontSize = (float)Math.Round(_di.WidthPixels / 22.0);

            using (TextView tv = FindViewById<TextView>(Resource.Id.tvAniamtionSmallText))
            {
                tv.Text = "";
                CExtensionMethods.SetFontSizeInPX(tv, fLargeFontSize);
                tv.Visibility = ViewStates.Gone;
            }

            _bLongDelay = false;
            _iFinalAnimationIndex = 0;
            _iFramesCount = 0;
            // The shuffle phase may end only after this moment and after MIN_NUMBER_OF_FRAMES
            // shuffles.
            _timeToStopAnimation = DateTime.Now.AddSeconds(NUMBER_OF_SECONDS_OF_ANIMATIONS);
            animateRandomizing();
        }

        /// <summary>
        /// Draws the current intro step, then hands the follow-up to _delayShowFrame_Completed.
        /// When _bLongDelay is set, each call advances the step first; so fast mode repeats step 1,
        /// while slow mode moves through 2, 3 and 4.
        /// </summary>
        private void animateRandomizing()
        {
            if (_bLongDelay)
            {
                _iFinalAnimationIndex++;
            }
            switch (_iFinalAnimationIndex)
            {
                // Draw Question Marks
                case 0:
                    // Step 0: every cell shows the question-mark image and no randomness is used.
                    _vPuzzle.Configure(_eng, null, Resource.Drawable.question_mark, false);
                    break;

                // Shuffle
                case 1:
                    // Step 1: a random arrangement from _rnd with no placeholder image (-1),
                    // redrawn on every shuffle frame.
                    _vPuzzle.Configure(_eng, _rnd, -1, false);
                    break;

                // 2 different images with questions marks, unless it is ludicrous, when we jsut do the second one
                case 2:
                    _vPuzzle.Configure(_eng, null, Resource.Drawable.question_mark_orange, false);
                    setAnimationText(null, "Figure out where each image belongs");
                    break;

                // For Easy games show the first image ina  fixed location
                // The move to the real position
                case 3:
                    // Step 3 plays only for Easy games when the recent-win flag is clear.
                    // Otherwise the animation ends here and steps 3 and 4 are skipped.
                    if (_eng.GameParameters.Difficulty != CGameParameters.enDifficulty.Easy || _bHasRandomizingBeenDoneTooMuch)
                    {
                        endAnimationRandomizing();
                        return;
                    }
                    _vPuzzle.Configure(_eng, null, Resource.Drawable.question_mark, true);
                    setAnimationText("This one goes here", null);
                    break;

                // Play the real game
                case 4:
                    // Step 4 keeps step 3's board and reveals the rules. The delay that follows
                    // ends the animation.
                    _vPuzzle.Configure(_eng, null, Resource.Drawable.question_mark, true);
                    setAnimationText(null, "Use these clues to figure out the rest");
                    _vRules.Visibility = ViewStates.Visible;
                    break;
            }

            // After an abort no further frame is scheduled and the chain stops here.
            if (!_bAbort)
            {
                // A zero-length delay: the follow-up runs from this CDelay's Completed event
                // rather than inline.
                _delayShowFrame = new CDelay(this, 0);
                _delayShowFrame.Completed += _delayShowFrame_Completed;
                _delayShowFrame.Start();
            }
        }

        /// <summary>
        /// Follow-up for a drawn frame. It disposes the one-shot delay, then per step either moves
        /// 0 on to 1, counts a shuffle frame in step 1, or plays a cue. It then schedules the next
        /// pass with the short or long delay.
        /// </summary>
        private void _delayShowFrame_Completed(object sender, object result)
        {
            _delayShowFrame.Completed -= _delayShowFrame_Completed;
            _delayShowFrame.Dispose();
            _delayShowFrame = null;

            if (_bAbort)
            {
                return;
            }

            switch (_iFinalAnimationIndex)
            {
                case 0:
                    _iFinalAnimationIndex++;
                    break;
                case 1:
                    // Only step-1 frames count toward MIN_NUMBER_OF_FRAMES.
                    _iFramesCount++;
                    if (_eng.Config.IsSound && _sound != null)
                    {
                        _sound.Play(CSound.enSound.Redo, false, true);
                    }
                    break;
                case 2:
                    if (_eng.Config.IsSound && _sound != null)
                    {
                        _sound.Play(CSound.enSound.Redo, false, true);
                    }
                    break;
                case 3:
                    if (_eng.Config.IsSound && _sound != null)
                    {
                        _sound.Play(CSound.enSound.ValidationPassed, false, true);
                    }
                    break;
                case 4:
                    break;


            }

            // Long delay once shuffling has ended, otherwise the short shuffle interval.
            if (_bLongDelay)
            {
                beginAnimationDelay(NUMBER_OF_MILLISECONDS_OF_QUESTION_MARKS);
            }
            else
            {
                beginAnimationDelay(NUMBER_OF_MILLISECONDS_BETWEEN_SHUFFLES);
            }
        }

        /// <summary>
        /// One-shot delay before the next animation pass; its handler disposes it.
        /// </summary>
        private void beginAnimationDelay(int iDelay)
        {
            _delayAnimation = new CDelay(this, iDelay);
            _delayAnimation.Completed += _delayAnimation_Completed;
            _delayAnimation.Start();
        }

        /// <summary>
        /// Ends the animation after step 4; otherwise checks whether shuffling may stop and draws
        /// the next pass. Example: frames about 200 ms apart pass the three-second mark after
        /// roughly 15 shuffles, well beyond the three-frame minimum, so the next pass moves to step
        /// 2.
        /// </summary>
        private void _delayAnimation_Completed(object sender, object result)
        {
            _delayAnimation.Completed -= _delayAnimation_Completed;
            _delayAnimation.Dispose();
            _delayAnimation = null;

            if (_bAbort)
            {
                return;
            }

            if (_iFinalAnimationIndex == 4)
            {
                endAnimationRandomizing();
                return;
            }

            // A CompareTo result of 0 or less means the stop time has been reached; the frame
            // minimum must hold as well.
            if (_timeToStopAnimation.CompareTo(DateTime.Now) <= 0 && _iFramesCount >= MIN_NUMBER_OF_FRAMES)
            {
                _bLongDelay = true;
            }

            animateRandomizing();
        }

        /// <summary>
        /// Leaves the intro, or skips it, and starts real play. It restores garbage collection,
        /// hides the animation text, shows the rules and game bar, draws the puzzle in its real
        /// state and plays the unlock cue. It then queues a pending tutorial or, when none is due,
        /// starts the game clock.
        /// </summary>
        private void endAnimationRandomizing()
        {
            // Pairs with the Disable in beginAnimationRandomizing; this method is also reached
            // without it when the shuffle is skipped.
            CGarbageCollection.RequestEnable("actGame.endAnimationRandomizing()");
            CGarbageCollection.RequestGarbageCollection("actGame.endAnimationRandomizing()");

            using (LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.llAnimationText))
            {
                linearLayout.Visibility = ViewStates.Gone;
            }
            _vRules.ShowOnlyRules = false;
            _vRules.Visibility = ViewStates.Visible;
            _vGameBar.Visibility = ViewStates.Visible;

            _vPuzzle.Configure(_eng);


            if (_eng.Config.IsSound && _sound != null)
            {
                _sound.Play(CSound.enSound.Unlock, false, true);
            }

            // Flags are checked Easy, Medium, Hard, Ludicrous and only the first one set is
            // queued; the Easy flag queues the TutorialAnimation request. When a tutorial is
            // queued the clock is not started here; configureTutorailNextStep starts it once the
            // tutorial finishes.
            if (_bShowTutorialEasy)
            {
                _bShowTutorialEasy = false;
                queueTutorial(enTutorialRequest.TutorialAnimation);
            }
            else if (_bShowTutorialMedium)
            {
                _bShowTutorialMedium = false;
                queueTutorial(enTutorialRequest.Medium);

            }
            else if (_bShowTutorialHard)
            {
                _bShowTutorialHard = false;
                queueTutorial(enTutorialRequest.Hard);
            }
            else if (_bShowTutorialLudicrous)
            {
                _bShowTutorialLudicrous = false;
                queueTutorial(enTutorialRequest.Ludicrous);
            }
            else
            {
                _eng.GameStaticstic.StartGameClock(this);
            }


        }

        /// <summary>
        /// Shows each line only when it is given non-empty text and hides it otherwise, so passing
        /// null for one argument hides that line.
        /// </summary>
        private void setAnimationText(string sLargeText = null, string sSmallText = null)
        {
            using (TextView tv = FindViewById<TextView>(Resource.Id.tvAniamtionLargeText))
            {
                if (string.IsNullOrEmpty(sLargeText))
                {
                    tv.Visibility = ViewStates.Gone;
                }
                else
                {
                    tv.Text = sLargeText;
                    tv.Visibility = ViewStates.Visible;
                }
            }
            using (TextView tv = FindViewById<TextView>(Resource.Id.tvAniamtionSmallText))
            {
                if (string.IsNullOrEmpty(sSmallText))
                {
                    tv.Visibility = ViewStates.Gone;
                }
                else
                {
                    tv.Text = sSmallText;
                    tv.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Only records the request. The tutorial is built later by createTutorial, from the delay
        /// after a game-view size change, from the rule-click monitor or from the clock countdown.
        /// </summary>
        private void queueTutorial(enTutorialRequest tutorial)
        {
            _tutorialRequest = tutorial;
        }

        /// <summary>
        /// Tutorial kinds that createTutorial can build; None means nothing is pending.
        /// </summary>
        private enum enTutorialRequest
        {
            None,
            Easy,
            Medium,
            Hard,
            Validation,
            Rule,
            Ludicrous,
            TutorialAnimation,
        }

        /// <summary>
        /// Builds the pending tutorial, if any. None returns with nothing changed and an unlisted
        /// value throws. Otherwise the clock stops, the request is cleared, the tutorial creates
        /// its layout, its click and layout events are wired and its layer is added over the
        /// puzzle.
        /// </summary>
        private void createTutorial()
        {
            switch (_tutorialRequest)
            {
                case enTutorialRequest.Easy:
                    _tutorial = new CTutorialEasy(this, _di);
                    break;
                case enTutorialRequest.Medium:
                    _tutorial = new CTutorialMedium(this, _di);
                    break;
                case enTutorialRequest.Hard:
                    _tutorial = new CTutorialHard(this, _di);
                    break;
                case enTutorialRequest.Ludicrous:
                    _tutorial = new CTutorialLudicrous(this, _di);
                    break;
                case enTutorialRequest.Validation:
                    _tutorial = new CTutorialValidation(this, _di);
                    break;
                case enTutorialRequest.Rule:
                    _tutorial = new CTutorialRule(this, _di);
                    break;
                case enTutorialRequest.TutorialAnimation:
                    _tutorial = new CTutorialAnimations(this, _di);
                    break;
                case enTutorialRequest.None:
                    return;
                default:
                    throw new Exception("Unhandled tutorial.");
            }

            _eng.GameStaticstic.StopGameClock();
            _tutorialRequest = enTutorialRequest.None;

            // Create must run before llTutorial is read and the layer is added.
            _tutorial.Create(this);
            _tutorial.TutorialClicked += _llTutorial_Click;
            _tutorial.LayoutChanged += _tutorial_LayoutChanged;
            ApplyViewOverlay(_tutorial.llTutorial);
        }

        /// <summary>
        /// The tutorial layer's first layout shows its first step. The handler unhooks itself so
        /// later layouts do not advance it.
        /// </summary>
        private void _tutorial_LayoutChanged(object sender, EventArgs e)
        {
            _tutorial.LayoutChanged -= _tutorial_LayoutChanged;
            configureTutorailNextStep();
        }

        private void _llTutorial_Click(object sender, EventArgs e)
        {
            configureTutorailNextStep();
        }

        /// <summary>
        /// Advances the active tutorial one step per tap. When ConfigureNextStep reports Finish,
        /// the layer is removed and disposed and the clock restarted; after a CTutorialEasy, a
        /// click monitor is also laid over the rules.
        /// </summary>
        private void configureTutorailNextStep()
        {
            if (_tutorial.ConfigureNextStep() == enState.Finish)
            {

                // The type is captured here because _tutorial is disposed and cleared below.
                bool bIsFirstTimeEasy = _tutorial is CTutorialEasy;

                _tutorial.TutorialClicked -= _llTutorial_Click;
                RemoveViewOverlay(_tutorial.llTutorial);
                _tutorial.Dispose();
                _tutorial = null;

                if (bIsFirstTimeEasy)
                {
                    configureTutorialRuleClickMonitor();
                }

                _eng.GameStaticstic.StartGameClock(this);
            }
        }

        /// <summary>
        /// Lays an empty clickable layout over the rules, so the first tap on the rules area opens
        /// the Rule tutorial.
        /// </summary>
        private void configureTutorialRuleClickMonitor()
        {
            _llTutorialRuleClickMonitor = CHelper.CreateLayout(this, Orientation.Vertical);
            _llTutorialRuleClickMonitor.Click += _llTutorialRuleClickMonitor_Click;
            ApplyViewOverlayRule(_llTutorialRuleClickMonitor);
        }


        /// <summary>
        /// One-shot: unhooks, removes and disposes the monitor, then sets the Rule request and
        /// builds that tutorial at once.
        /// </summary>
        private void _llTutorialRuleClickMonitor_Click(object sender, EventArgs e)
        {
            _llTutorialRuleClickMonitor.Click -= _llTutorialRuleClickMonitor_Click;
            RemoveViewOverlayRule(_llTutorialRuleClickMonitor);
            _llTutorialRuleClickMonitor.Dispose();
            _llTutorialRuleClickMonitor = null;
            _tutorialRequest = enTutorialRequest.Rule;
            createTutorial();
        }

        /// <summary>
        /// True when this difficulty's tutorial should show again. With the 14-day limit, a last
        /// win 20 days ago puts resetDate after LastWin, so CompareTo is positive and the result is
        /// true. With no recorded win (NO_VALUE), or a recent one, LostsInARow decides: 3 gives
        /// true, 2 gives false.
        /// </summary>
        private bool IsResetTutoral(CGameParameters.enDifficulty Difficulty, CAppStaticstic app)
        {
            CAppDifficultyStaticstic appdiff = app.GetAppDifficultyStaticstic(Difficulty);

            DateTime resetDate = DateTime.Now.AddDays(-DAYS_FROM_LAST_WIN_TUTORIAL_RESET);
            bool bIsReset = appdiff.LastWin != CAchievementsManager.NO_VALUE && resetDate.CompareTo(appdiff.LastWin) > 0;
            if (!bIsReset)
            {
                bIsReset = appdiff.LostsInARow >= MAX_LOSSES_TO_RESET_TUTORIAL;
            }
            return bIsReset;
        }

        /// <summary>
        /// Sets the tutorial flag for the current difficulty only. The tutorial is shown on the
        /// first game of its kind (first game ever for Easy, first non-Easy game for Medium, first
        /// game at the level for Hard and Ludicrous), after a reset, or under the debug switch.
        /// Returns the reset result, which also clears the recent-win flag. An unlisted difficulty
        /// throws.
        /// </summary>
        private bool configureTutorialFlags(CAppStaticstic app)
        {
            bool bIsReset = false;
            switch (_eng.GameParameters.Difficulty)
            {
                case CGameParameters.enDifficulty.Easy:
                    bIsReset = IsResetTutoral(CGameParameters.enDifficulty.Easy, app);
                    _bShowTutorialEasy = app.IsFirstGame || bIsReset || CCommon.IsDebugAlwaysShowTutorials;
                    break;
                case CGameParameters.enDifficulty.Medium:
                    bIsReset = IsResetTutoral(CGameParameters.enDifficulty.Medium, app);
                    _bShowTutorialMedium = app.IsFirstNonEasyGame || bIsReset || CCommon.IsDebugAlwaysShowTutorials;
                    break;
                case CGameParameters.enDifficulty.Hard:
                    bIsReset = IsResetTutoral(CGameParameters.enDifficulty.Hard, app);
                    _bShowTutorialHard = app.IsFirstDifficultyGame(_eng.GameParameters.Difficulty) || bIsReset || CCommon.IsDebugAlwaysShowTutorials;
                    break;
                case CGameParameters.enDifficulty.Ludicrous:
                    bIsReset = IsResetTutoral(CGameParameters.enDifficulty.Ludicrous, app);
                    _bShowTutorialLudicrous = app.IsFirstDifficultyGame(_eng.GameParameters.Difficulty) || bIsReset || CCommon.IsDebugAlwaysShowTutorials;
                    break;
                default:
                    throw new Exception("Unhandled difficulty");
            }

            return bIsReset;
        }

        /// <summary>
        /// Acts on ending statuses only, and reads _eng.GameStatus rather than the argument. An
        /// auto-validated win first shows the validating notice for 3000 ms and then completes; any
        /// other ending completes at once.
        /// </summary>
        private void _eng_GameStatusChanged(object sender, CGameStaticstic.enGameStatus GameStatus)
        {
            switch (_eng.GameStatus)
            {
                case CGameStaticstic.enGameStatus.EndedExceptionalScore:
                case CGameStaticstic.enGameStatus.EndedNonPerfectWin:
                case CGameStaticstic.enGameStatus.EndedStrikeOut:
                    if (_eng.GameParameters.IsAutoValidate && _eng.GameStaticstic.IsWin)
                    {
                        _bAlreadyBeenAutoValidatedAsWin = true;
                        displayValidating(_eng.GameParameters.IsAutoValidate);

                    }
                    else
                    {
                        gameCompleted();
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds the results overlay and starts saving statistics in the background. The
        /// _saveStatistics check ignores calls while a save is running; _saveStatistics_Completed
        /// clears the field again.
        /// </summary>
        private void gameCompleted()
        {
            if (_saveStatistics != null)
            {
                return;
            }

            _eng.GameStaticstic.StopGameClock();

            // EndedExceptionalScore gets the fireworks layout; any other status gets the
            // non-perfect layout.
            if (_eng.GameStatus == CGameStaticstic.enGameStatus.EndedExceptionalScore)
            {
                _viewGameCompleted = ConfigureExceptionalGame();
            }
            else
            {
                _viewGameCompleted = configureNonPerfectEndGame();
            }
            ApplyViewOverlay(_viewGameCompleted);
            _saveStatistics = new CSaveStatistics(this, _eng);
            _saveStatistics.Completed += _saveStatistics_Completed;
            _saveStatistics.Start();

        }

        /// <summary>
        /// Builds the exceptional-score screen. It hides llTriangle, starts fireworks and inflates
        /// the layout. It then sizes the texts, rating, image and two buttons from the screen
        /// width, and plays the winner song when sound and music are on. The caller adds the
        /// returned view as an overlay.
        /// </summary>
        private View ConfigureExceptionalGame()
        {
            // Hide rule components and database info
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llTriangle))
            {
                ll.Visibility = ViewStates.Invisible;
            }

            // Show fireworks
            showFireworks();

            View view = CHelper.CreateLayoutViaInflater(this, Resource.Layout.exceptional_completed);

            //--------------------------------------
            //  Constantats
            int PADDING_FOR_USEABLE_AREA = (int)Math.Round(_di.WidthPixels / 8.0);

            //--------------------------------------
            //  Font sizes
            float fLargeFontSize = (float)Math.Round(_di.WidthPixels / 15.0);
            // Sizes at 1080 px wide: large font 1080 / 15 = 72 px, medium 1080 / 20 = 54 px,
            // rating 1080 / 7 = 154 px by integer division, image 1080 / 1.28 = 843.75, rounded to
            // 844 px.
            float fMediumFontSize = (float)Math.Round(_di.WidthPixels / 20.0);

            //--------------------------------------
            //  Rating Size
            int iRatingSize = _di.WidthPixels / 7;

            //--------------------------------------
            //  TimeLapse Image size
            int iImageSize = (int)Math.Round(_di.WidthPixels / 1.28);


            //--------------------------------------
            //  Status1 - Time and Bonus Points
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvStatus1))
            {
                tv.Text = string.Format("Time: {0}", _eng.GameStaticstic.AccumitiveTimePlayed.ToShortText(), _eng.GameStaticstic.Bonus);
                CExtensionMethods.SetFontSizeInPX(tv, fMediumFontSize);
            }
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvStatus3))
            {
                CExtensionMethods.SetFontSizeInPX(tv, fMediumFontSize);
                tv.Text = string.Format("Bonus Points: {0}", _eng.GameStaticstic.Bonus);
            }

            //--------------------------------------
            //  Status2 - Total Score
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvStatus2))
            {
                CExtensionMethods.SetFontSizeInPX(tv, fLargeFontSize);
                tv.Text = string.Format("Total Score: {0}", _eng.GameStaticstic.ScoreTotal);

            }

            //--------------------------------------
            //  tapToContinueText
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvTapToConinue))
            {
                CExtensionMethods.SetFontSizeInPX(tv, fLargeFontSize);
            }


            //--------------------------------------
            //  Rating
            using (VRating Rating = view.FindViewById<VRating>(Resource.Id.vError1))
            {
                Rating.PopulateUsingPixels(_eng.GameStaticstic, iRatingSize);
            }


            //--------------------------------------
            //  Image
            using (ImageView ImageView = view.FindViewById<ImageView>(Resource.Id.ivStatus))
            {
                CHelper.SetLayoutParm(ImageView, iImageSize, iImageSize);
                ImageView.Visibility = ViewStates.Visible;
            }

            //--------------------------------------
            //  Sond
            if (_eng.Config.IsSound && _eng.Config.IsMusic)
            {
                _sound.Play(CSound.enSound.WinnerSong, false, true);
            }

            //--------------------------------------
            //  Buttons - Play New Game / Quit
            _btnPlayNewGame = view.FindViewById<VMenuButton>(Resource.Id.btnPlayNewGame);
            _btnQuit = view.FindViewById<VMenuButton>(Resource.Id.btnQuit);
            _btnQuit.ButtonClick += btnQuit_Click;
            _btnPlayNewGame.ButtonClick += btnPlayNewGame_ButtonClick;
            _btnReplayGame = null;

            // Button height is a third of the platform's three-unit height and the margin a tenth
            // of that; a 300 px unit height gives 100 px buttons with a 10 px margin. The width
            // uses two units here, against three in the non-perfect view, which also has a Replay
            // button.
            int iButtonHeight = (int)Math.Round(CCommon.Platform.CalculateUnitSizeToPX(_di, 3, 0, 0, enSide.Height) / 3.0);
            int iButtonMargin = (int)Math.Round(iButtonHeight * .1);
            int iButtonWidth = CCommon.Platform.CalculateUnitSizeToPX(_di, 2, 0, 0, enSide.Width, iButtonMargin);
            CHelper.SetLayoutParm(_btnQuit, iButtonWidth, iButtonHeight);
            CHelper.SetMarginRight(_btnQuit, iButtonMargin);
            CHelper.SetLayoutParm(_btnPlayNewGame, iButtonWidth, iButtonHeight);
            return view;
        }

        /// <summary>
        /// Builds the screen for strike-outs and imperfect wins. It shows llTriangle, inflates the
        /// layout and sizes the texts and image, then shows strikes or a rating by status and plays
        /// the matching song. Finally it wires the Quit, Replay and Play New Game buttons.
        /// </summary>
        private View configureNonPerfectEndGame()
        {
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llTriangle))
            {
                ll.Visibility = ViewStates.Visible;
            }

            View view = CHelper.CreateLayoutViaInflater(this, Resource.Layout.non_perfect);

            //--------------------------------------
            //  Constantats
            int iEndGameTypeFontSize = (int)Math.Round(_di.WidthPixels / 8.0);

            //--------------------------------------
            //  Font sizes
            float fLargeFontSize = (float)Math.Round(_di.WidthPixels / 15.0);
            float fMediumFontSize = (float)Math.Round(_di.WidthPixels / 20.0);

            //--------------------------------------
            //  Image size
            int iEndOfGameImageSize = (int)Math.Round(_di.WidthPixels / 1.536);

            // A strike-out hides the time and total-score lines.
            bool bIsStrikeOut = _eng.GameStatus == CGameStaticstic.enGameStatus.EndedStrikeOut;

            //--------------------------------------
            //  EndOoGameType
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvEndGameType))
            {
                CExtensionMethods.SetFontSizeInPX(tv, iEndGameTypeFontSize);
            }

            //--------------------------------------
            //  Status1 - Time and Bonus Points
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvStatus1))
            {
                tv.Text = string.Format("Time: {0}", _eng.GameStaticstic.AccumitiveTimePlayed.ToShortText(), _eng.GameStaticstic.Bonus);
                CExtensionMethods.SetFontSizeInPX(tv, fMediumFontSize);
                if (bIsStrikeOut)
                {
                    tv.Visibility = ViewStates.Gone;
                }

            }

            //--------------------------------------
            //  Status2 - Total Score
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvStatus2))
            {
                CExtensionMethods.SetFontSizeInPX(tv, fLargeFontSize);
                tv.Text = string.Format("Total Score: {0}", _eng.GameStaticstic.ScoreTotal);
                if (bIsStrikeOut)
                {
                    tv.Visibility = ViewStates.Gone;
                }
            }

            //--------------------------------------
            //  tapToContinueText
            using (TextView tv = view.FindViewById<TextView>(Resource.Id.tvTapToConinue))
            {
                CExtensionMethods.SetFontSizeInPX(tv, fLargeFontSize);
            }

            //--------------------------------------
            //  Strikes or Rating
            VStrikes Strikes = view.FindViewById<VStrikes>(Resource.Id.vStrikes);
            VRating Rating = view.FindViewById<VRating>(Resource.Id.vError1);

            int iRatingSize;

            int imageResourceID;
            // A strike-out shows the strike view at width / 5 (216 px at 1080) with the strike-out
            // image. A non-perfect win, or any other status, shows the rating at width / 7 (154
            // px) with the winner image.
            switch (_eng.GameStatus)
            {
                case CGameStaticstic.enGameStatus.EndedStrikeOut:
                    imageResourceID = Resource.Id.imgEndOfGameStrikeOut;
                    Rating.Visibility = ViewStates.Gone;
                    iRatingSize = _di.WidthPixels / 5;
                    Strikes.PopulateWithPixels(_eng.GameStaticstic, iRatingSize);

                    if (_eng.Config.IsSound && _eng.Config.IsMusic)
                    {

                        _sound.Play(CSound.enSound.StrikeOutSong, true, true);
                    }
                    break;
                case CGameStaticstic.enGameStatus.EndedNonPerfectWin:
                default:
                    imageResourceID = Resource.Id.imgEndOfGameWinner;
                    Strikes.Visibility = ViewStates.Gone;
                    iRatingSize = _di.WidthPixels / 7;
                    Rating.PopulateUsingPixels(_eng.GameStaticstic, iRatingSize);
                    if (_eng.Config.IsSound && _eng.Config.IsMusic)
                    {
                        _sound.Play(CSound.enSound.WinnerSongNonPerfect, false, true);
                    }
                    break;
            }

            //--------------------------------------
            //  Image
            using (ImageView ImageView = view.FindViewById<ImageView>(imageResourceID))
            {
                CHelper.SetLayoutParm(ImageView, iEndOfGameImageSize, iEndOfGameImageSize);
                ImageView.Visibility = ViewStates.Visible;
            }

            Strikes.Dispose();
            Rating.Dispose();

            _btnPlayNewGame = view.FindViewById<VMenuButton>(Resource.Id.btnPlayNewGame);
            _btnQuit = view.FindViewById<VMenuButton>(Resource.Id.btnQuit);
            _btnReplayGame = view.FindViewById<VMenuButton>(Resource.Id.btnReplayGame);
            _btnQuit.ButtonClick += btnQuit_Click;
            _btnPlayNewGame.ButtonClick += btnPlayNewGame_ButtonClick;
            _btnReplayGame.ButtonClick += btnReplayGame_ButtonClick;

            // Same button sizing as the exceptional screen, except the width is computed for three
            // units. All three buttons share it, and Quit gets the right margin.
            int iButtonHeight = (int)Math.Round(CCommon.Platform.CalculateUnitSizeToPX(_di, 3, 0, 0, enSide.Height) / 3.0);
            int iButtonMargin = (int)Math.Round(iButtonHeight * .1);
            int iButtonWidth = CCommon.Platform.CalculateUnitSizeToPX(_di, 3, 0, 0, enSide.Width, iButtonMargin);
            CHelper.SetLayoutParm(_btnQuit, iButtonWidth, iButtonHeight);
            CHelper.SetMarginRight(_btnQuit, iButtonMargin);

            CHelper.SetLayoutParm(_btnReplayGame, iButtonWidth, iButtonHeight);
            CHelper.SetLayoutParm(_btnPlayNewGame, iButtonWidth, iButtonHeight);

            return view;
        }

        /// <summary>
        /// Stops both animations and unhooks and disposes the end-game buttons. Replay exists only
        /// on the non-perfect screen, hence its null check. Every end-game button handler calls
        /// this before leaving.
        /// </summary>
        private void cleanupEndGameView()
        {

            _fireworks.Stop();
            _flames.Stop();

            _btnPlayNewGame.ButtonClick -= btnPlayNewGame_ButtonClick;
            _btnPlayNewGame.Dispose();
            _btnPlayNewGame = null;
            _btnQuit.ButtonClick -= btnQuit_Click;
            _btnQuit.Dispose();
            _btnQuit = null;
            if (_btnReplayGame != null)
            {
                _btnReplayGame.ButtonClick -= btnReplayGame_ButtonClick;
                _btnReplayGame.Dispose();
                _btnReplayGame = null;
            }
        }

        /// <summary>
        /// Starts a new game: cleans up, stops the strike-out song and calls ResetSeed on the game
        /// parameters. It then shows the advance dialog or finishes with the current configuration
        /// and parameters.
        /// </summary>
        private void btnPlayNewGame_ButtonClick(object sender, EventArgs e)
        {
            cleanupEndGameView();
            _sound.Stop(CSound.enSound.StrikeOutSong, false);
            _eng.GameStaticstic.GameParameters.ResetSeed();

            // When the dialog is shown, its Yes or No handler finishes the activity instead.
            if (!promptForMovingOnToNextLevel())
            {
                CNavigation.FinishAndReturnResult(this, _eng.Config, _eng.GameStaticstic.GameParameters);
            }
        }

        /// <summary>
        /// Returns false when nothing was unlocked, so the caller finishes directly. Otherwise it
        /// raises BusyCounter, shows a Yes/No dialog worded for the unlock and returns true.
        /// </summary>
        private bool promptForMovingOnToNextLevel()
        {
            if (_unlockedAchievement == CAchievement.enUnlock.None)
            {
                return false;
            }

            string sUnlock;

            switch (_unlockedAchievement)
            {
                case CAchievement.enUnlock.Medium:
                    sUnlock = "Do you want to advance to a MEDIUM game? You can always reset it back in Settings.";
                    break;
                case CAchievement.enUnlock.Hard:
                    sUnlock = "Do you want to advance to a HARD game? You can always reset it back in Settings.";
                    break;
                case CAchievement.enUnlock.Ludicrous:
                    sUnlock = "Do you want to advance to a LUDICROUS game? You can always reset it back in Settings.";
                    break;
                case CAchievement.enUnlock.Board4x4:
                    sUnlock = "Do you want to advance to a 4x4 game? You can always reset it back in Settings.";
                    break;
                case CAchievement.enUnlock.Board5x5:
                    sUnlock = "Do you want to advance to a 5x5 game? You can always reset it back in Settings.";
                    break;
                default:
                    return false;
            }

            _eng.BusyCounter++;
            new AlertDialog.Builder(this).SetTitle("Want to advance?")
                                  .SetIcon(Resource.Drawable.heart)
                                  .SetMessage(sUnlock)
                                  .SetPositiveButton("Yes", handler_Advance_Yes)
                                  .SetNegativeButton("No", handler_Advance_No)
                                  .Show();

            return true;

        }

        /// <summary>
        /// Applies the unlock to the game parameters and saves them to the config file before
        /// finishing. A difficulty unlock also sets the board back to 3x3, and Ludicrous switches
        /// the image category to Smiles. A board unlock changes only the size; Board4x4, for
        /// example, gives XSize = YSize = 4 at the same difficulty.
        /// </summary>
        private void handler_Advance_Yes(object sender, DialogClickEventArgs e)
        {
            _eng.BusyCounter--;
            bool bSaveGameParms = true;

            switch (_unlockedAchievement)
            {
                case CAchievement.enUnlock.Medium:
                    _eng.GameParameters.Difficulty = CGameParameters.enDifficulty.Medium;
                    _eng.GameParameters.XSize = 3;
                    _eng.GameParameters.YSize = 3;
                    break;
                case CAchievement.enUnlock.Hard:
                    _eng.GameParameters.Difficulty = CGameParameters.enDifficulty.Hard;
                    _eng.GameParameters.XSize = 3;
                    _eng.GameParameters.YSize = 3;
                    break;
                case CAchievement.enUnlock.Ludicrous:
                    _eng.GameParameters.Difficulty = CGameParameters.enDifficulty.Ludicrous;
                    _eng.GameParameters.XSize = 3;
                    _eng.GameParameters.YSize = 3;
                    _eng.GameParameters.ImageCategory = CGameParameters.enImageCategory.Smiles;
                    break;
                case CAchievement.enUnlock.Board4x4:
                    _eng.GameParameters.XSize = 4;
                    _eng.GameParameters.YSize = 4;
                    break;
                case CAchievement.enUnlock.Board5x5:
                    _eng.GameParameters.XSize = 5;
                    _eng.GameParameters.YSize = 5;
                    break;
                default:
                    bSaveGameParms = false;
                    break;
            }

            // Nothing is written when the unlock is not one of the listed kinds.
            if (bSaveGameParms)
            {

                CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE, true);
                _eng.GameParameters.Save(fs);
                fs.Save();
            }

            CNavigation.FinishAndReturnResult(this, _eng.Config, _eng.GameStaticstic.GameParameters);
        }

        /// <summary>
        /// Declining keeps the current parameters and finishes with them.
        /// </summary>
        private void handler_Advance_No(object sender, DialogClickEventArgs e)
        {
            _eng.BusyCounter--;
            CNavigation.FinishAndReturnResult(this, _eng.Config, _eng.GameStaticstic.GameParameters);
        }


        /// <summary>
        /// Replays with unchanged parameters. Unlike Play New Game, it does not call ResetSeed and
        /// offers no advance prompt.
        /// </summary>
        void btnReplayGame_ButtonClick(object sender, EventArgs e)
        {
            cleanupEndGameView();
            _sound.Stop(CSound.enSound.StrikeOutSong, false);
            CNavigation.FinishAndReturnResult(this, _eng.Config, _eng.GameStaticstic.GameParameters);
        }

        /// <summary>
        /// Quit finishes with Result.Ok alone, passing back no configuration or parameters.
        /// </summary>
        void btnQuit_Click(object sender, EventArgs e)
        {
            cleanupEndGameView();
            CNavigation.FinishAndReturnResult(this, Result.Ok);
        }

        /// <summary>
        /// Makes the fireworks visible and requests them. They start now only if the surface is
        /// already configured; otherwise _fireworks_SurfaceHasBeenChanged starts them.
        /// </summary>
        private void showFireworks()
        {
            _fireworks.Visibility = ViewStates.Visible;
            _bIsShowFireWorks = true;
            if (_bIsShowFireWorks && _bIsFireworksConfigured)
            {
                _fireworks.StartAsync();
            }
        }

        /// <summary>
        /// Clears the request so a later surface change does not restart the fireworks.
        /// </summary>
        private void hideFireworks()
        {
            _fireworks.Visibility = ViewStates.Invisible;
            _bIsShowFireWorks = false;
            _fireworks.Stop();
        }

        /// <summary>
        /// Requires _flames to be a VFlames; the colour is set before the animation can start.
        /// </summary>
        private void showFlames(VFlames.enColorBase colorBase)
        {
            ((VFlames)_flames).ColorBase = colorBase;
            _flames.Visibility = ViewStates.Visible;
            _bIsShowFlames = true;
            if (_bIsShowFlames && _bIsFlamesConfigured)
            {
                _flames.StartAsync();
            }

        }

        private void hideFlames()
        {
            _flames.Visibility = ViewStates.Invisible;
            _bIsShowFlames = false;
            _flames.Stop();
        }

        /// <summary>
        /// Surface ready: starts the fireworks if they were already requested.
        /// </summary>
        private void _fireworks_SurfaceHasBeenChanged(object sender, EventArgs e)
        {
            _bIsFireworksConfigured = true;
            if (_bIsShowFireWorks && _bIsFireworksConfigured)
            {
                _fireworks.StartAsync();
            }

        }

        private void _flames_SurfaceHasBeenChanged(object sender, EventArgs e)
        {
            _bIsFlamesConfigured = true;
            if (_bIsShowFlames && _bIsFlamesConfigured)
            {
                _flames.StartAsync();
            }

        }

        /// <summary>
        /// Shows the strike notice. It stops the clock and adds the strike fragment, swapping out
        /// the validating fragment if one is up and otherwise raising the notice layer itself. It
        /// then plays the strike sound and removes everything after 2000 ms.
        /// </summary>
        private void _eng_StrikeOccured(object sender, int iStrikeCount)
        {

            _eng.GameStaticstic.StopGameClock();

            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            _fragStrike = new fragStrike();
            _fragStrike.Engine = _eng;
            _fragStrike.DisplayInfo = _di;

            transaction.Add(Resource.Id.flFrameForFragSuccessAndFailure, _fragStrike, "Strike");
            transaction.Show(_fragStrike);
            // After a Verify press the notice layer is already visible from displayValidating, so
            // only the fragment is swapped.
            if (_fragValidating != null)
            {
                transaction.Remove(_fragValidating);
            }
            else
            {
                using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
                {
                    ll.Visibility = ViewStates.Visible;
                }
            }

            transaction.Commit();
            // The validating fragment is disposed only after the transaction that removes it has
            // been committed.
            if (_fragValidating != null)
            {
                _fragValidating.Dispose();
                _fragValidating = null;
            }

            if (_eng.Config.IsSound && _sound != null)
            {
                _sound.Play(CSound.enSound.Strike, false, true);
            }

            _delayStrike = new CDelay(this, 2000);
            _delayStrike.Completed += _delayStrike_Completed;
            _delayStrike.Start();
        }

        /// <summary>
        /// When the strike delay ends, removes the fragment, hides the notice layer and restarts
        /// the clock.
        /// </summary>
        private void _delayStrike_Completed(object sender, object result)
        {
            _delayStrike.Completed -= _delayStrike_Completed;
            _delayStrike.Dispose();
            _delayStrike = null;

            removeFragStrike();
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
            {
                ll.Visibility = ViewStates.Gone;
            }
            _eng.GameStaticstic.StartGameClock(this);
        }

        /// <summary>
        /// Does nothing when no strike fragment is up; otherwise removes, disposes and clears it.
        /// </summary>
        private void removeFragStrike()
        {
            if (_fragStrike != null)
            {
                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                transaction.Remove(_fragStrike);
                transaction.Commit();
                _fragStrike.Dispose();
                _fragStrike = null;
            }

        }


        /// <summary>
        /// Shown after a check with no errors that did not end the game. It replaces the validating
        /// fragment with the success fragment, plays the pass sound and removes the notice after
        /// 2000 ms. Relies on _fragValidating set by displayValidating.
        /// </summary>
        private void displaySuccessfullValidation()
        {
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            _fragSuccess = new fragLayout();
            _fragSuccess.LayoutID = Resource.Layout.success;
            transaction.Add(Resource.Id.flFrameForFragSuccessAndFailure, _fragSuccess, "Success");
            transaction.Show(_fragSuccess);
            transaction.Remove(_fragValidating);
            transaction.Commit();
            _fragValidating.Dispose();
            _fragValidating = null;

            if (_eng.Config.IsSound && _sound != null)
            {
                _sound.Play(CSound.enSound.ValidationPassed, false, true);
            }

            _delaySuccessfullValidation = new CDelay(this, 2000);
            _delaySuccessfullValidation.Completed += _delaySuccess_Completed;
            _delaySuccessfullValidation.Start();
        }

        /// <summary>
        /// Clears the success notice, hides the notice layer and restarts the clock stopped for
        /// validation.
        /// </summary>
        private void _delaySuccess_Completed(object sender, object result)
        {
            _delaySuccessfullValidation.Completed -= _delaySuccess_Completed;
            _delaySuccessfullValidation.Dispose();
            _delaySuccessfullValidation = null;

            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            transaction.Remove(_fragSuccess);
            transaction.Commit();
            _fragSuccess.Dispose();
            _fragSuccess = null;
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
            {
                ll.Visibility = ViewStates.Gone;
            }
            _eng.GameStaticstic.StartGameClock(this);
        }

        /// <summary>
        /// Shows the validating fragment over the board, stops the clock and raises BusyCounter. It
        /// then waits 3000 ms for auto-validate or 1000 ms otherwise before
        /// _showValidatingDelay_Completed acts. Verify presses are ignored while this delay is
        /// pending.
        /// </summary>
        private void displayValidating(bool bIsAutoValidate)
        {
            _eng.BusyCounter++;
            _eng.GameStaticstic.StopGameClock();
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            _fragValidating = new fragLayout();
            _fragValidating.LayoutID = Resource.Layout.validating;

            int iDelay;

            if (bIsAutoValidate)
            {
                iDelay = VALIDATION_USING_AUTO_VALIDATE_DELAY;
            }
            else
            {
                iDelay = VALIDATION_DELAY;
            }

            transaction.Add(Resource.Id.flFrameForFragSuccessAndFailure, _fragValidating, "Validating");
            transaction.Show(_fragValidating);
            transaction.Commit();
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
            {
                ll.Visibility = ViewStates.Visible;
            }
            _showValidatingDelay = new CDelay(this, iDelay);
            _showValidatingDelay.Completed += _showValidatingDelay_Completed;
            _showValidatingDelay.Start();
        }

        /// <summary>
        /// Lowers the BusyCounter raised in displayValidating. For an auto-validated win it removes
        /// the notice and calls gameCompleted; otherwise it turns error display on and runs
        /// VerifyGame. The success and strike notices come from the ValidationCompleted and
        /// StrikeOccured handlers.
        /// </summary>
        private void _showValidatingDelay_Completed(object sender, object result)
        {
            _showValidatingDelay.Completed -= _showValidatingDelay_Completed;
            _showValidatingDelay.Dispose();
            _showValidatingDelay = null;
            _eng.BusyCounter--;
            if (_bAlreadyBeenAutoValidatedAsWin)
            {
                _bAlreadyBeenAutoValidatedAsWin = false;
                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                transaction.Remove(_fragValidating);
                transaction.Commit();
                _fragValidating.Dispose();
                _fragValidating = null;
                using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.llNoticeParent))
                {
                    ll.Visibility = ViewStates.Gone;
                }
                gameCompleted();
            }
            else
            {
                _eng.GameParameters.IsShowErrorsEnabled = true;
                _eng.VerifyGame();
            }
        }


        /// <summary>
        /// Lays the achievements panel over the completed-game view, which stays hidden meanwhile,
        /// and keeps the results for Continue. Title size is in dp: 1080 px at density 3 is 360 dp,
        /// giving 360 * 0.06 = 21.6 dp. The status image is 1080 / 8 = 135 px.
        /// </summary>
        private void showAchievements(CAwardResults results)
        {
            _llAchievementAwarded = CHelper.CreateLayoutViaInflater(this, Resource.Layout.achievements);
            SDisplayInfo di = CHelper.getDisplayInfo(this);
            float iPaddingTop = (float)Math.Round(CHelper.DpToPx(this, PADDING_DP));
            float iPaddingHeaderTop = (float)Math.Round(CHelper.DpToPx(this, PADDING_HEADER_DP));

            float iHeaderRatio = (int)Math.Round(CHelper.PxToDp(this, di.WidthPixels)) * .06f;

            using (TextView tv = _llAchievementAwarded.FindViewById<TextView>(Resource.Id.tvTitle))
            {
                tv.SetFontSizeInDP(iHeaderRatio);
            }

            int iHeigt = (int)Math.Round(di.WidthPixels / 8.0);
            using (ImageView img = _llAchievementAwarded.FindViewById<ImageView>(Resource.Id.ivStatus))
            {
                img.SetSize(iHeigt);
            }

            using (LinearLayout ll = _llAchievementAwarded.FindViewById<LinearLayout>(Resource.Id.llAchievmentAwarded))
            {
                ll.SetBackgroundResource(Resource.Drawable.achievement_background);
            }

            _achAchievements = _llAchievementAwarded.FindViewById<VAchievements>(Resource.Id.vAchievements);
            _achAchievements.Populate(results);

            // Continue button at 1080 px: a 54 px margin leaves 1026 px; width is 1026 / 2 = 513
            // px; height is (1026 / 3) / 2 = 342 / 2 = 171 px, the inner division being integer.
            int iButtonHeightRatio = (int)Math.Round(di.WidthPixels * .05);
            int iButtonParentWidthOfSpace = di.WidthPixels - iButtonHeightRatio;
            int iButtonWidth = iButtonParentWidthOfSpace / 2;
            // Today, three buttons one would the space, the other 2/3.. so lets divide by 3
            int iButtonHeight = (int)Math.Round((iButtonParentWidthOfSpace / 3) / 2.0);

            _btnContinue = _llAchievementAwarded.FindViewById<VMenuButton>(Resource.Id.btnContine);
            _btnContinue.ButtonClick += btnContinue_ButtonClick;

            CHelper.SetLayoutParm(_btnContinue, iButtonWidth, iButtonHeight);

            ApplyViewOverlay(_llAchievementAwarded);
            // Stays hidden until Continue brings it back together with the end-game buttons.
            _viewGameCompleted.Visibility = ViewStates.Invisible;
            _resultsAchievementsPending = results;
        }

        private void sendAchievementsToSocialNetworks(CAwardResults results)
        {

        }

        /// <summary>
        /// Dismisses the achievements panel. It passes the pending results on, unhooks and disposes
        /// Continue, clears and disposes the achievements view, and shows the completed-game view
        /// again with its end-game buttons.
        /// </summary>
        private void btnContinue_ButtonClick(object sender, EventArgs e)
        {
            sendAchievementsToSocialNetworks(_resultsAchievementsPending);
            _btnContinue.ButtonClick -= btnContinue_ButtonClick;
            _btnContinue.Dispose();
            _btnContinue = null;

            _achAchievements.Clear();

            _viewGameCompleted.Visibility = ViewStates.Visible;
            RemoveViewOverlay(_llAchievementAwarded);
            _llAchievementAwarded.Dispose();
            _llAchievementAwarded = null;

            _achAchievements.Dispose();
            _achAchievements = null;

            showEndGameNavigations();

        }
        #region Undo/Redo
        /// <summary>
        /// Undo and redo start by muting per-cell sounds and playing a single Redo or Undo cue.
        /// </summary>
        private void UnDo_StartOfRedoProcess(object sender)
        {
            _bMuteBackgroundSounds = true;

            if (_eng.Config.IsSound && _sound != null)
            {
                _sound.Play(CSound.enSound.Redo, false, true);
            }
        }

        private void UnDo_StartOfUndoProcess(object sender)
        {
            _bMuteBackgroundSounds = true;

            if (_eng.Config.IsSound && _sound != null)
            {
                _sound.Play(CSound.enSound.Undo, false, true);
            }
        }

        /// <summary>
        /// Ending either process unmutes; undo and redo share the one flag.
        /// </summary>
        private void UnDo_EndOfRedoProcess(object sender)
        {
            _bMuteBackgroundSounds = false;
        }

        private void UnDo_EndOfUndoProcess(object sender)
        {
            _bMuteBackgroundSounds = false;
        }



        #endregion // Undo/Redo
        #region Event Handlers

        /// <summary>
        /// Fits the puzzle into the game area on each size change, then schedules createTutorial.
        /// In landscape the width is capped; in portrait, the height. The cap is the other
        /// dimension for a square board, and otherwise the larger of that dimension and 66% of the
        /// same one. Boards count as 4x4 when there is no engine.
        /// </summary>
        private void _vGame_SizeChanged(object sender, int width, int height)
        {
            SDisplayInfo di = CCommon.GetDisplayInfo(WindowManager);
            int iXSize = _eng != null ? _eng.XSize : 4;
            int iYSize = _eng != null ? _eng.YSize : 4;

            // Example in landscape, 3x4, _vGame 1000 x 600: 1000 * 66 / 100 = 660, which beats
            // 600, so the puzzle may be at most 660 px wide. A 3x3 board would be capped at 600.
            if (di.Orentation == enOrentation.Horizonal)
            {
                int iWidthRule;

                if (iXSize == iYSize)
                {
                    iWidthRule = _vGame.Height;
                }
                else
                {
                    iWidthRule = _vGame.Width * 66 / 100;
                }

                _iPuzzleMaxWidth = _vGame.Height > iWidthRule ? _vGame.Height : iWidthRule;
                _iPuzzleMaxHeight = int.MaxValue;
            }
            else
            {
                int iHeigthRule;
                if (iXSize == iYSize)
                {
                    iHeigthRule = _vGame.Width;
                }
                else
                {
                    iHeigthRule = _vGame.Height * 66 / 100;
                }

                _iPuzzleMaxHeight = _vGame.Width > iHeigthRule ? _vGame.Width : iHeigthRule;
                _iPuzzleMaxWidth = int.MaxValue;
            }

            _vPuzzle.Resize(di, _iPuzzleMaxWidth, _iPuzzleMaxHeight);
            _vRules.Configure(di);

            _vGame.Visibility = ViewStates.Visible;

            // The tutorial is built from this delay's completion, after the resized views have
            // been set up.
            _delay = new CDelay(this);
            _delay.Completed += _delay_Completed;
            _delay.Start();
        }

        private void _delay_Completed(object sender, object result)
        {
            _delay.Completed -= _delay_Completed;
            _delay.Dispose();
            _delay = null;

            createTutorial();
        }

        private void _vGameBar_BackButtonPressed(object sender, EventArgs e)
        {
            verifyQuitGame();
        }

        /// <summary>
        /// Lowers BusyCounter, stops pending animation and ready callbacks through _bAbort, and
        /// finishes the activity.
        /// </summary>
        private void handler_QuitGame_Yes(object sender, Android.Content.DialogClickEventArgs e)
        {
            _eng.BusyCounter--;

            _bAbort = true;

            this.Finish();
        }
        private void handler_QuitGame_No(object sender, Android.Content.DialogClickEventArgs e)
        {
            _eng.BusyCounter--;

        }
        private void handler_QuitGame_Cancel(object sender, EventArgs e)
        {
            _eng.BusyCounter--;     // back or a tap outside: neither Yes nor No runs
        }

        /// <summary>
        /// A lock resets the validation-tutorial countdown and allows that tutorial again. Sound
        /// plays only for a primary change, with sound on and no mute. Under auto-validate it is
        /// the pass cue; otherwise it is the image's special sound if it has one, else the lock
        /// cue.
        /// </summary>
        private void _eng_PositionLocked(object sender, CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            _iValidationMonitorCountDownTick = VALIDATION_TUTORIAL_DELAY_IN_SECONDS;
            _bAllowValidationTutorial = true;
            if (_eng.Config.IsSound && !_bMuteBackgroundSounds && bIsPrimaryProcess)
            {
                if (_eng.GameParameters.IsAutoValidate)
                {
                    _sound.Play(CSound.enSound.ValidationPassed, false, true);
                }
                else
                {

                    if (CSpecialSounds.HasSpecialSound(iImageID))
                    {
                        _sound.Play(CSpecialSounds.ImageIDToSoundID(iImageID), false, true);
                    }
                    else
                    {
                        _sound.Play(CSound.enSound.Lock, false, true);
                    }
                }
            }
        }

        private void _eng_PositionUnLocked(object sender, CPos pos)
        {
            _iValidationMonitorCountDownTick = VALIDATION_TUTORIAL_DELAY_IN_SECONDS;
            _bAllowValidationTutorial = true;
            if (_eng.Config.IsSound && !_bMuteBackgroundSounds)
            {
                _sound.Play(CSound.enSound.Unlock, false, true);
            }
        }

        /// <summary>
        /// Cascaded locks play a cue the way a primary lock does, but never a special image sound,
        /// and they leave the tutorial countdown alone.
        /// </summary>
        private void _eng_CastcadedLocksHasOccured(object sender, CPos pos, int iImageID, bool bIsPrimaryProcess)
        {
            if (_eng.Config.IsSound && !_bMuteBackgroundSounds && bIsPrimaryProcess)
            {
                if (_eng.GameParameters.IsAutoValidate)
                {
                    _sound.Play(CSound.enSound.ValidationPassed, false, true);
                }
                else
                    _sound.Play(CSound.enSound.Lock, false, true);
            }
        }

        /// <summary>
        /// Candidate changes play the prune and unprune cues under the same mute and
        /// primary-process rules.
        /// </summary>
        private void _eng_CanidateAdded(object sender, CPos pos, int iImageID, bool bIsPrimaryProces)
        {
            if (_eng.Config.IsSound && !_bMuteBackgroundSounds && bIsPrimaryProces)
            {
                _sound.Play(CSound.enSound.UnPrune, false, true);
            }
        }

        private void _eng_CanidateRemoved(object sender, CPos pos, int iImageID, bool bIsPrimaryProces)
        {
            if (_eng.Config.IsSound && !_bMuteBackgroundSounds && bIsPrimaryProces)
            {
                _sound.Play(CSound.enSound.Prune, false, true);
            }
        }

        /// <summary>
        /// A candidate reset plays the Undo cue.
        /// </summary>
        private void _eng_ResetCanidates(object sender, CPos pos, bool IsPrimaryProcess)
        {
            if (_eng.Config.IsSound && !_bMuteBackgroundSounds && IsPrimaryProcess)
            {
                _sound.Play(CSound.enSound.Undo, false, true);
            }
        }

        /// <summary>
        /// Manual check: counts the check, keeps the validation tutorial away until the next lock
        /// or unlock, and shows the validating notice with the short delay.
        /// </summary>
        private void _vGameBar_VerifyButtonPressed(object sender, EventArgs e)
        {
            // Presses are ignored while a validating delay is pending, so one check is not counted
            // twice.
            if (_showValidatingDelay != null) return;
            _bAllowValidationTutorial = false;
            _eng.GameStaticstic.NoOfTotalChecks++;
            displayValidating(false);
        }

        private void _vGameBar_HelpPressed(object sender, EventArgs e)
        {
            showHelp();
        }

        void btnHelpBack_Click(object sender, EventArgs e)
        {
            hideHelp();
        }

        void llNoticeParent_Click(object sender, EventArgs e)
        {
            // Do nothing...
        }
        /// <summary>
        /// Validation mutes per-cell sounds and stops the clock; ValidationCompleted unmutes.
        /// </summary>
        private void _eng_ValidationBegin(object sender)
        {
            _bMuteBackgroundSounds = true;
            _eng.GameStaticstic.StopGameClock();
        }

        /// <summary>
        /// Redraws the checked board. An error-free result that does not end the game shows the
        /// success notice; other outcomes show nothing from here.
        /// </summary>
        private void _eng_ValidationCompleted(object sender, int NumberOfErrors, bool IsGameOver)
        {
            _bMuteBackgroundSounds = false;
            _vPuzzle.Refresh();
            _vRules.Refresh();

            if (NumberOfErrors == 0 && !IsGameOver)
            {
                displaySuccessfullValidation();
            }
        }

        /// <summary>
        /// Engine generation has finished: disposes the task and counts one start task done.
        /// </summary>
        private void _engGen_Completed(object sender, object result)
        {
            _engGen.Completed -= _engGen_Completed;
            _engGen.Dispose();
            _engGen = null;
            _iReadyCountdown--;

            bool bIsReplayOfGame = _eng.IsGameAReplay;
        }

        /// <summary>
        /// The minimum loading-screen time has passed; one start task done.
        /// </summary>
        private void _showLoadingScreenDelay_Completed(object sender, object result)
        {
            _showLoadingScreenDelay.Completed -= _showLoadingScreenDelay_Completed;
            _showLoadingScreenDelay.Dispose();
            _showLoadingScreenDelay = null;
            _iReadyCountdown--;
        }

        /// <summary>
        /// The intro sound has finished; one start task done. It is started only when sound and
        /// music are on, which is when the count is 3.
        /// </summary>
        private void _soundIntro_PlayCompleted(object sender, CSound.enSound sound)
        {
            _soundIntro.PlayCompleted -= _soundIntro_PlayCompleted;
            _soundIntro = null;
            _iReadyCountdown--;

        }

        /// <summary>
        /// The statistics are saved and the result is a CAwardResults. New achievements, new time
        /// records or debug forcing lead to the delayed achievements panel; otherwise the end-game
        /// buttons appear at once.
        /// </summary>
        private void _saveStatistics_Completed(object sender, object result)
        {
            _saveStatistics.Completed -= _saveStatistics_Completed;
            _saveStatistics.Dispose();
            _saveStatistics = null;

            CAwardResults results = (CAwardResults)result;

            if (results.lstNewlyEarnedAchievements.Count > 0 || results.IsNewTimeRecords || CCommon.IsDebugForceAdvanceToNextLevel)
            {
                delayBeforeShowingAchivements(results);
            }
            else
            {
                showEndGameNavigations();
            }
        }

        /// <summary>
        /// Keeps the results for the delayed step. A new time record swaps the fireworks for
        /// flames: green for a tie, blue for a new ultimate record, red otherwise. After 5000 ms
        /// the achievements panel opens.
        /// </summary>
        private void delayBeforeShowingAchivements(CAwardResults results)
        {
            _results = results;

            if (results.IsNewTimeRecords)
            {
                hideFireworks();

                if (results.IsTieRecord)
                {
                    showFlames(VFlames.enColorBase.Green);
                }
                else if (results.IsNewUltimateTimeRecord)
                {
                    showFlames(VFlames.enColorBase.Blue);
                }
                else
                {
                    showFlames(VFlames.enColorBase.Red);
                }
            }

            _delayBeforeShowingAchivements = new CDelay(this, 5000);
            _delayBeforeShowingAchivements.Completed += _delayBeforeShowingAchivements_Completed;
            _delayBeforeShowingAchivements.Start();
        }

        /// <summary>
        /// Opens the achievements panel, then works out which unlock to offer when Play New Game is
        /// pressed.
        /// </summary>
        void _delayBeforeShowingAchivements_Completed(CBackground sender, object result)
        {
            _delayBeforeShowingAchivements.Completed -= _delayBeforeShowingAchivements_Completed;
            _delayBeforeShowingAchivements.Dispose();
            _delayBeforeShowingAchivements = null;

            showAchievements(_results);

            determineUnlocked(_results.lstNewlyEarnedAchievements);
        }

        /// <summary>
        /// Restarts the board. The mute flag brackets RevertToBeginning, so per-cell sounds raised
        /// during the revert stay silent and only the reset cue plays.
        /// </summary>
        private void _vRules_RestartGameButtonPressed(object sender, EventArgs e)
        {
            _bMuteBackgroundSounds = true;

            if (_eng.Config.IsSound && _sound != null)
            {
                _sound.Play(CSound.enSound.Reset, false, true);
            }

            _eng.undo.RevertToBeginning();

            _bMuteBackgroundSounds = false;
        }

        /// <summary>
        /// Counts clock ticks down from VALIDATION_TUTORIAL_DELAY_IN_SECONDS. At zero it starts
        /// over, and offers the validation tutorial when all of these hold: every image is locked,
        /// auto-validate is off, nothing holds BusyCounter, no tutorial is pending and the tutorial
        /// is allowed. Showing it disallows it until the next lock or unlock.
        /// </summary>
        void GameStaticstic_GameClockTicked(object sender, TimeSpan Elapsed)
        {
            if (_iValidationMonitorCountDownTick > 0)
            {
                _iValidationMonitorCountDownTick--;
            }

            if (_iValidationMonitorCountDownTick == 0)
            {
                _iValidationMonitorCountDownTick = VALIDATION_TUTORIAL_DELAY_IN_SECONDS;

                if (_eng != null && _eng.AreAllImagesLocked() && !_eng.GameParameters.IsAutoValidate && _eng.BusyCounter <= 0 && _tutorialRequest == enTutorialRequest.None && _bAllowValidationTutorial)
                {
                    _bAllowValidationTutorial = false;
                    _tutorialRequest = enTutorialRequest.Validation;
                    createTutorial();
                }
            }
        }

        /// <summary>
        /// Any BusyCounter change, or the clock starting or stopping, restarts the countdown, so
        /// the tutorial needs a full quiet interval.
        /// </summary>
        void _eng_BusyCounterChanged(object sender, int Value)
        {
            _iValidationMonitorCountDownTick = VALIDATION_TUTORIAL_DELAY_IN_SECONDS;
        }

        void GameStaticstic_GameClockStateChanged(object sender, CGameStaticstic.enClockState State)
        {
            _iValidationMonitorCountDownTick = VALIDATION_TUTORIAL_DELAY_IN_SECONDS;
        }
        #endregion // Event Handlers
        /// <summary>
        /// Runs on every resume once all start tasks are done. It reads the app statistics returned
        /// by CWaitForReady to set the tutorial flags and the recent-win flag. On the first run it
        /// builds the view and starts the intro; later it just rewires handlers and restarts the
        /// clock.
        /// </summary>
        private void _readyWait_Completed(object sender, object result)
        {
            _readyWait.Completed -= this._readyWait_Completed;
            _readyWait.Dispose();
            _readyWait = null;

            if (_bAbort)
            {
                return;
            }

            if (_eng == null)
            {
                CCommon.LogError("_readyWait_Completed(): _eng has not been configured.");
            }

            _bHasRandomizingBeenDoneTooMuch = false;

            if (result is CAppStaticstic)
            {
                CAppStaticstic app = (CAppStaticstic)result;

                bool bIsReset = configureTutorialFlags(app);

                // With the 5-minute threshold, a win 3 minutes ago is later than now minus 5
                // minutes and sets the flag; a win 10 minutes ago does not. A tutorial reset
                // clears the flag so the full Easy intro plays.
                if (app.LastWin != CAchievementsManager.NO_VALUE)
                {
                    DateTime lastWinTime = DateTime.Now.AddMinutes(-ELAPSED_MINUTES_BETWEEN_WINS_THRESHOLD);
                    _bHasRandomizingBeenDoneTooMuch = lastWinTime < app.LastWin;
                    if (bIsReset)
                    {
                        _bHasRandomizingBeenDoneTooMuch = false;
                    }
                }
            }

            if (_bIsGameViewConfigured)
            {
                addEventHandlers();
                _eng.GameStaticstic.StartGameClock(this);
            }
            else
            {
                configureGameView();
                addEventHandlers();

                if (CCommon.IsDebugAlwaysShowFlames)
                {
                    showFlames(VFlames.enColorBase.Green);
                }
                else if (CCommon.IsDebugAlwaysShowFireworks)
                {
                    showFireworks();
                }
                // The intro plays only for a game with no time played yet and when the debug
                // switch allows it; otherwise endAnimationRandomizing runs at once and starts
                // play.
                if (_eng.GameStaticstic.AccumitiveTimePlayed.Ticks == 0 && CCommon.IsDebugAllowShowShuffling)
                {
                    beginAnimationRandomizing();
                }
                else
                {
                    endAnimationRandomizing();
                }
            }
        }

        /// <summary>
        /// Shows the preload background and prepares the engine. With a saved bundle, the engine is
        /// rebuilt from state stored under GAME_PREFIX and no start tasks are pending. Otherwise
        /// the start tasks counted in _iReadyCountdown are launched. Exceptions are shown and
        /// logged.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CPlatform.SetDefaultOrientation(this);

            try
            {
                SetContentView(Resource.Layout.gamePreLoadBackground);

                if (bundle != null)
                {
                    CBundle preferences = new CBundle(bundle);

                    _eng = new CEngine(GAME_PREFIX, preferences);
                    _iReadyCountdown = 0;
                }
                else
                {
                    // Keeps the loading screen up for at least 5000 ms; this counts as one start
                    // task.
                    _showLoadingScreenDelay = new CDelay(this, 5000);
                    _showLoadingScreenDelay.Completed += _showLoadingScreenDelay_Completed;
                    _showLoadingScreenDelay.Start();

                    CGameParameters gameParameters = CNavigation.ActivityToGameParameters(this);
                    CConfiguration config = CNavigation.ActivityToConfig(this);
                    CGameStaticstic gameStats = new CGameStaticstic(gameParameters);

                    // The count must equal the number of tasks that will call back: three with the
                    // intro sound, two without.
                    if (config.IsSound && config.IsMusic)
                    {
                        _iReadyCountdown = 3;

                        _soundIntro = new CSound(this);
                        _soundIntro.PlayCompleted += _soundIntro_PlayCompleted;
                        _soundIntro.Play(CSound.enSound.Loading, false, true);
                    }
                    else
                    {
                        _iReadyCountdown = 2;
                    }

                    _eng = new CEngine();

                    // CEngineGenerate fills _eng on a background task. The ready wait started in
                    // OnResume holds back all use of the engine until the count reaches zero.
                    _engGen = new CEngineGenerate(this, _eng, config, gameStats);
                    _engGen.Completed += _engGen_Completed;
                    _engGen.Start();
                }


            }
            catch (Exception ex)
            {
                CCommon.ShowAndLogException(this, ex);
            }

        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Creates the sound player with its preloaded cues on every resume, because OnPause
        /// disposes it. Then starts the ready wait that leads to _readyWait_Completed. Throws when
        /// OnCreate did not create the engine.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            _sound = new CSound(this, new CSound.CPreload[] { 
                                                new CSound.CPreload(CSound.enSound.Strike, CSound.enDriver.MediaPlayer),
                                                new CSound.CPreload(CSound.enSound.Lock, CSound.enDriver.SoundPool),
                                                new CSound.CPreload(CSound.enSound.Unlock, CSound.enDriver.SoundPool),
                                                new CSound.CPreload(CSound.enSound.ValidationPassed, CSound.enDriver.MediaPlayer),
                                                new CSound.CPreload(CSound.enSound.Undo, CSound.enDriver.SoundPool),
                                                new CSound.CPreload(CSound.enSound.Redo, CSound.enDriver.SoundPool),
                                                new CSound.CPreload(CSound.enSound.Prune, CSound.enDriver.SoundPool),
                                                new CSound.CPreload(CSound.enSound.UnPrune, CSound.enDriver.SoundPool),
                                                                                            });
            

            if (_eng == null)
            {
                CCommon.LogError("actGame.OnResume(): _eng has not been configured.");
                throw new Exception("actGame.OnResume(): _eng has not been configured.");
            }
            _readyWait = new CWaitForReady(this);
            _readyWait.Completed += _readyWait_Completed;
            _readyWait.Start();

        }
        /// <summary>
        /// Unhooks all handlers, releases the sound player, stops the clock and saves the game
        /// state; OnResume rebuilds what it needs.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            removeEventHandlers();

            _sound.Dispose();
            _sound = null;
            if (_eng.GameStaticstic != null)
            {
                _eng.GameStaticstic.StopGameClock();
            }
            // Game state is written on every pause, not only when the game ends.
            CSaveStatistics.SaveGameState(_eng);

        }

        /// <summary>
        /// Stops the clock, then writes the engine into the bundle under GAME_PREFIX for OnCreate
        /// to restore.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (_eng != null)
            {
                if (_eng.GameStaticstic != null)
                {
                    _eng.GameStaticstic.StopGameClock();
                }

                CBundle preferences = new CBundle(outState);
                _eng.Save(GAME_PREFIX, preferences);
            }
        }

        /// <summary>
        /// Stops all sounds, then blocks, sleeping in a loop, until a running statistics save has
        /// completed.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (_sound != null)
            {
                _sound.StopAll(true);
            }

            while (_saveStatistics != null && _saveStatistics.IsRunning)
            {
                CDelay.Sleep();
            }
        }

        /// <summary>
        /// Stops and disposes the fireworks and flames surfaces, then re-enables garbage collection
        /// and requests a collection.
        /// </summary>
        public override void OnDetachedFromWindow()
        {
            if (_fireworks != null)
            {
                _fireworks.Stop();
                _fireworks.Dispose();
                _fireworks = null;
            }

            if (_flames != null)
            {
                _flames.Stop();
                _flames.Dispose();
                _flames = null;
            }

            base.OnDetachedFromWindow();

            CGarbageCollection.RequestEnable("actGame.OnDetachedFromWindow()");
            CGarbageCollection.RequestGarbageCollection("actGame.OnDetachedFromWindow()");
        }

        /// <summary>
        /// Disposes the sound player, if one remains, and the engine, logging any error. After the
        /// base call it calls CGarbageCollection.Disable.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                if (_sound != null)
                {
                    _sound.Dispose();
                }
                if (_eng != null)
                {
                    _eng.Dispose();
                }
            }
            catch (Exception ex)
            {
                CCommon.LogError("actGame.OnDestroy()", ex, false);
            }

            base.OnDestroy();

            CGarbageCollection.Disable("actGame.OnDestroy()");
        }

        /// <summary>
        /// Back closes help when it is open; otherwise it asks whether to quit.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_bIsHelpShowing)
            {
                hideHelp();
            }
            else
            {
                verifyQuitGame();
            }
        }

        /// <summary>
        /// Background task that prepares the engine before play. It resumes the last game or
        /// generates a new one, then attaches the historic grid statistics and any recorded history
        /// for the same game parameters.
        /// </summary>
        private class CEngineGenerate : CBackground
        {
            private CEngine _eng;
            private CGameStaticstic _gameStats;
            private CConfiguration _config;


            public CEngineGenerate(Activity Actifity, CEngine eng, CConfiguration config, CGameStaticstic gameStats)
                : base(Actifity, null)
            {
                _eng = eng;
                _gameStats = gameStats;
                _config = config;
                // The configuration is put on the engine in the constructor, before DoWork runs.
                _eng.Config = _config;
            }

            /// <summary>
            /// Generate runs only when loadLastGame returns false. Returns null; the completion
            /// handler only counts the task as done.
            /// </summary>
            public override object DoWork(object Parameter)
            {
                if (!loadLastGame())
                {
                    _eng.Generate(_gameStats);
                }

                _eng.HistoricGridStaticstic = getGridStatistics(_gameStats.GameParameters);
                _eng.GameHistory = getGameHistory(_gameStats.GameParameters);
                return null;
            }

            /// <summary>
            /// Returns true only when a resumable last game exists and ResumeGame returns false. No
            /// resumable game, or ResumeGame returning true, gives false, which leads to
            /// generation.
            /// </summary>
            private bool loadLastGame()
            {
                CLastGame lastGame = new CLastGame(new CFileSystem(CCommon.LAST_GAME_FILE, true));
                if (!lastGame.IsGameAbleToBeResumed)
                {
                    return false;
                }
                else if (lastGame.ResumeGame(_eng, _config))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            /// <summary>
            /// Reads the app statistics from file and picks the entry for this difficulty and board
            /// size.
            /// </summary>
            private CAppGridStaticstic getGridStatistics(CGameParameters gameParameters)
            {
                CAppStaticstic app = new CAppStaticstic(new CFileSystem(CCommon.APP_STATISTICS_FILE, true));

                return app.GetAppDifficultyStaticstic(gameParameters.Difficulty).GetAppGridStatisctic(gameParameters.XSize, gameParameters.YSize);
            }

            /// <summary>
            /// Looks up a recorded game with these parameters. A hit is marked IsGameAReplay; a
            /// null result is returned unchanged.
            /// </summary>
            private CGameStaticstic getGameHistory(CGameParameters gp)
            {
                CHistoryManager h = new CHistoryManager(new CFileSystem(CCommon.GAME_STATISTICS_FILE, true));

                CGameStaticstic gameStatistics = h.GetGameHistory(gp);
                if (gameStatistics != null)
                {
                    gameStatistics.IsGameAReplay = true;
                }
                return gameStatistics;
            }

            private bool IsLoadSeedGame(out int iSeed)
            {
                CLastGame lastGame = new CLastGame(new CFileSystem(CCommon.LAST_GAME_FILE, true));
                if (lastGame.IsGameSeed)
                {
                    iSeed = lastGame.GameSeed;
                    return true;
                }
                else
                {
                    iSeed = 0;
                    return false;
                }
            }
        }

        /// <summary>
        /// Background wait that loads the app statistics, then polls _parent._iReadyCountdown,
        /// sleeping between checks, until every start task has finished. The statistics become the
        /// result passed to _readyWait_Completed.
        /// </summary>
        private class CWaitForReady : CBackground
        {
            actGame _parent;

            public CWaitForReady(actGame Parent)
                : base(Parent, null)
            {
                _parent = Parent;
            }

            /// <summary>
            /// The statistics file is read before the wait starts, so the read overlaps the
            /// remaining start tasks.
            /// </summary>
            public override object DoWork(object Parameter)
            {
                CAppStaticstic app = new CAppStaticstic(new CFileSystem(CCommon.APP_STATISTICS_FILE, true));
                while (_parent._iReadyCountdown != 0)
                {
                    CDelay.Sleep();
                }
                return app;
            }

        }


    }
}
