/*
 * Runs a two-step animated tutorial over its inflated layout: a pruning demonstration, then a
 * scrolling demonstration. Create must run first, because it caches the pixel sizes that every
 * configure and animate method reads. The first layout change sizes the views once, after a
 * zero-length CDelay. Each ConfigureNextStep call aborts whatever is running, starts the next step
 * through _kickRequestLayout, and advances _iTutorialIndex. The pruning demo loops by restarting
 * from the shrinking cell's AnimationEnd and toggling _bIsTutorialHoldAndLock. The scrolling demo
 * loops from the finger's AnimationEnd.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;

namespace TorraNex.Android_Platform
{
    public class CTutorialAnimations : CTutorialBase, ITutorial, IDisposable
    {
        private int _iButtonWidth;
        private int _iButtonHeight;
        private int _iBottomAreaPlacement;
        private int _iBottomAreaHeight;
        private int _iPruningCloseButtonSize;
        private int _iFingerWidth;
        private int _iFingerHeight;
        private int _iOKButtonWidth;
        private int _iOKButtonHeight;
        private Button _btnOK;
        /// <summary>
        /// Set on the first OnLayoutChanged, so view sizing runs only once for the life of this
        /// object.
        /// </summary>
        private bool _bIsConfigured;
        private CDelay _delayOnLayoutChanged;
        /// <summary>
        /// Base unit for every timeline below, in milliseconds. Each step's StartOffset is the
        /// previous offset plus its Duration, measured in these ticks.
        /// </summary>
        private const long ANIMATION_TICK = 1000L;
        private AnimationSet _aniFinger;
        private AnimationSet _aniCell;
        private AnimationSet _aniScroll;
        private AnimationSet _aniTextZoom;
        private AnimationSet _aniTextPrune;
        private CAnimationTools _finger;
        private CAnimationTools _topImage;
        /// <summary>
        /// Shared by the three step sequences. Each completion handler aborts it before any new
        /// delay is assigned, so at most one pending delay is held at a time.
        /// </summary>
        private CDelay _kickRequestLayout;
        /// <summary>
        /// Flips after every full pruning cycle. When true, the finger, cell and text timelines are
        /// stretched by HOLD_TO_LOCK_DELAY and the hold-to-lock text and image are shown.
        /// </summary>
        private bool _bIsTutorialHoldAndLock;
        private const long HOLD_TO_LOCK_DELAY = 2000L;
        /// <summary>
        /// Vertical distance of the demonstrated swipe, set to three quarters of the rules view
        /// height in Create.
        /// </summary>
        private int _iScrollDelta;

        public CTutorialAnimations(actGame actGame, SDisplayInfo di) : base(actGame, di, Resource.Layout.lay_fragment_tutorial_animations) { }

        /// <summary>
        /// Caches sizes derived from the puzzle and rules views. OnLayoutChanged and all animation
        /// methods use these fields, so this must run before them.
        /// </summary>
        public void Create(Context Context)
        {
            _iPruningCloseButtonSize = _vPuzzle.PruningCloseButtonSize;
            _iButtonWidth = _vPuzzle.ButtonWidth;
            _iButtonHeight = _vPuzzle.ButtonHeight;
            // The bottom text area starts one spacer below the puzzle view. For example, a puzzle
            // height of 1000 gives a placement of 1000 + SPACER_HEIGHT_IN_PIXELS.
            _iBottomAreaPlacement = _vPuzzle.Height + SPACER_HEIGHT_IN_PIXELS;
            _iBottomAreaHeight = _vRules.Height;
            _iFingerHeight = (int)(_vPuzzle.Height / 2.0f);
            // The finger keeps a 200:125 aspect ratio. For example, a puzzle height of 500 gives a
            // finger height of 250 and a width of 400.
            _iFingerWidth = (int)(_iFingerHeight * 200.0f / 125.0f);
            _iScrollDelta = (int)(_vRules.Height * 0.75f);
            // The OK button is twice as wide as it is tall. For example, a back-button height of
            // 60 gives a 120x60 button.
            _iOKButtonHeight = (int)System.Math.Round(CHelper.CalculateBackButtonHeight(Context) * 1.0f);
            _iOKButtonWidth = (int)System.Math.Round((double)_iOKButtonHeight * 2.0f);
        }

        /// <summary>
        /// Returns Ready after starting step 0 (pruning) or step 1 (scrolling), and returns Finish
        /// on any later call. The running step is always aborted first, so finishing also stops the
        /// loops.
        /// </summary>
        public enState ConfigureNextStep()
        {
            abortAllAnimations();
            switch (_iTutorialIndex)
            {
                case 0:
                    beginPruningIntroAnimation();
                    break;
                case 1:
                    beginScrollingAnimation();
                    break;
                default:
                    return enState.Finish;
            }
            // The index is raised only when a step has started. The pruning intro checks it later
            // to see whether the user has moved on.
            _iTutorialIndex++;
            return enState.Ready;
        }


        /// <summary>
        /// Only the first layout change configures the views. The actual work is deferred to a
        /// zero-length CDelay rather than done inside the layout callback.
        /// </summary>
        protected override void OnLayoutChanged()
        {
            if (_bIsConfigured)
            {
                return;
            }
            _bIsConfigured = true;
            _delayOnLayoutChanged = new CDelay(_actGame, 0);
            _delayOnLayoutChanged.Completed += _delayOnLayoutChanged_Completed;
            _delayOnLayoutChanged.Start();
        }

        /// <summary>
        /// Unhooks and disposes the one-shot delay before sizing. Each configure method reads the
        /// fields cached by Create.
        /// </summary>
        void _delayOnLayoutChanged_Completed(object sender, object result)
        {
            _delayOnLayoutChanged.Completed -= _delayOnLayoutChanged_Completed;
            _delayOnLayoutChanged.Dispose();
            _delayOnLayoutChanged = null;
            configureOKButton();
            configureFinger();
            configureTopArea();
            configureBottomArea();
            configureTopTextArea();
            configureBottomTextArea();
        }

        /// <summary>
        /// Called before every step so that no delay or animation from the previous step can fire
        /// its handler into the new one.
        /// </summary>
        private void abortAllAnimations()
        {
            abortKickRequestLayout();
            abortAniFinger();
            abortAniCell();
            abortAniScroll();
            abortAniTextZoom();
            abortAniTextPrune();
        }

        /// <summary>
        /// Detaches the handlers listed here, then disposes the delay and clears it. Removing a
        /// handler that is not attached does nothing in C#, so this is valid whichever sequence
        /// created the delay.
        /// </summary>
        private void abortKickRequestLayout()
        {
            if (_kickRequestLayout != null)
            {
                _kickRequestLayout.Completed -= _kickRequestLayoutForPruningIntro_Completed;
                _kickRequestLayout.Completed -= _kickRequestLayout_Completed;
                _kickRequestLayout.Completed -= _kickRequestLayoutForScrolling_Completed;
                _kickRequestLayout.Dispose();
                _kickRequestLayout = null;
            }
        }

        /// <summary>
        /// Does nothing until Configure_OnTutorialClicked has looked up _btnOK.
        /// </summary>
        private void configureOKButton()
        {
            if (_btnOK == null)
            {
                return;
            }
            CHelper.SetLayoutParm(_btnOK, _iOKButtonWidth, _iOKButtonHeight, false);
            // Font is half the button height and margin half the font. For example, a height of 60
            // gives a 30px font and a 15px margin.
            var fFontSize = (float)System.Math.Round(_iOKButtonHeight / 2.0f);
            var iPadding = (int)System.Math.Round(fFontSize * 0.5f);
            _btnOK.SetFontSizeInPX(fFontSize);
            CHelper.SetMargin(_btnOK, iPadding);
        }

        /// <summary>
        /// The finger rests to the right of the puzzle at 1.25 times its width; for example, a
        /// width of 800 gives RestX 1000. The hot offsets are 7.5% and 8% of the finger size; for a
        /// 400x250 finger that is 30 and 20.
        /// </summary>
        private void configureFinger()
        {
            _finger = new CAnimationTools
            {
                RestX = (int)(_vPuzzle.Width * 1.25f),
                RestY = _iButtonHeight / 2 + _vPuzzle.Width / 2,
                HotOffsetX = (int)(_iFingerWidth * 0.075f),
                HotOffsetY = (int)(_iFingerHeight * 0.08f),
            };
            // The using blocks throughout release only the managed view wrappers; the views
            // themselves stay in the layout.
            using (var ivFinger = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsFinger))
            {
                CHelper.SetLayoutParm(ivFinger, _iFingerWidth, _iFingerHeight, false);
                ivFinger.SetMarginLeft(_finger.RestX);
                ivFinger.SetMarginTop(_finger.RestY);
                ivFinger.ClearAnimation();
            }
        }

        /// <summary>
        /// With bIsPruneWindow true, sizes the top image like the prune window, inset by half the
        /// close-button size. Otherwise it is sized like one puzzle button at the origin.
        /// </summary>
        private void configureTopImage(bool bIsPruneWindow)
        {
            if (bIsPruneWindow)
            {
                _topImage = new CAnimationTools
                {
                    RestX = _iPruningCloseButtonSize / 2,
                    RestY = _iPruningCloseButtonSize / 2,
                };
                using (var ivTop = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
                {
                    CHelper.AdjustImageView(ivTop, _vPrune.Width, _vPrune.Height, true);
                    // RestX and RestY are equal in both branches, so swapping them between the top
                    // and left margins does not change the position.
                    ivTop.SetMarginTop(_topImage.RestX);
                    ivTop.SetMarginLeft(_topImage.RestY);
                    ivTop.Visibility = ViewStates.Visible;
                    ivTop.ClearAnimation();
                }

            }
            else
            {
                _topImage = new CAnimationTools
                {
                    RestX = 0,
                    RestY = 0,
                };
                using (var ivTop = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
                {
                    CHelper.AdjustImageView(ivTop, _iButtonWidth, _iButtonHeight, true);
                    ivTop.SetMarginTop(_topImage.RestX);
                    ivTop.SetMarginLeft(_topImage.RestY);
                    ivTop.Visibility = ViewStates.Visible;
                    ivTop.ClearAnimation();
                }
            }
        }

        private void configureTopArea()
        {
            using (var llTop = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsTop))
            {
                CHelper.SetLayoutParm(llTop, CHelper.enLayoutParm.MatchParent, _vPuzzle.Height);
            }
        }

        /// <summary>
        /// The bottom background and the three bottom text layers all share the same top margin and
        /// height, so they overlap in one area.
        /// </summary>
        private void configureBottomArea()
        {
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottom))
            {
                ll.SetMarginTop(_iBottomAreaPlacement);
                CHelper.SetLayoutParm(ll, CHelper.enLayoutParm.MatchParent, _iBottomAreaHeight);
            }
            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsBottom))
            {
                // The bottom image height is 0.8085 of the rules width. For example, a width of
                // 1080 rounds to 873.
                CHelper.SetLayoutParm(iv, CHelper.enLayoutParm.MatchParent, (int)System.Math.Round(_vRules.Width * 0.8085f));
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll.SetMarginTop(_iBottomAreaPlacement);
                CHelper.SetLayoutParm(ll, CHelper.enLayoutParm.MatchParent, _iBottomAreaHeight);
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextHoldToLock))
            {
                ll.SetMarginTop(_iBottomAreaPlacement);
                CHelper.SetLayoutParm(ll, CHelper.enLayoutParm.MatchParent, _iBottomAreaHeight);
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextScrolling))
            {
                ll.SetMarginTop(_iBottomAreaPlacement);
                CHelper.SetLayoutParm(ll, CHelper.enLayoutParm.MatchParent, _iBottomAreaHeight);
            }
        }

        private void configureTopTextArea()
        {
            // Top text size is a seventh of the screen width. For example, a width of 1080 gives
            // 154px, and the same value is used as the left margin.
            var fTextSize = (float)System.Math.Round(_di.WidthPixels / 7.0);
            var iMargin = (int)System.Math.Round(fTextSize * 1.0f);
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsTopInit))
            {
                tv.SetFontSizeInPX(fTextSize);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsTopFound))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsTopClear))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsTopCancel))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
        }

        private void configureBottomTextArea()
        {
            // Bottom text size is a twentieth of the screen diagonal. For example, 1080x1920 has a
            // diagonal of about 2202.9, which gives 110px.
            var fTextSize = (float)System.Math.Round((float)System.Math.Sqrt(_di.HeightPixels * _di.HeightPixels + _di.WidthPixels * _di.WidthPixels) / 20.0);
            var iMargin = (int)System.Math.Round(fTextSize * 1.0f);
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextPruningTimeInit))
            {
                tv.SetFontSizeInPX(fTextSize);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextPruningTimeFound))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextPruningTimeClear))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextPruningTimeCancel))
            {
                tv.SetFontSizeInPX(fTextSize);
            }

            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextHoldToLockHold1))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextHoldToLockHold2))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextHoldToLockLocked))
            {
                tv.SetFontSizeInPX(fTextSize);
            }

            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextScrollingDown))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
            using (var tv = _llTutorial.FindViewById<TextView>(Resource.Id.tvTutorialAnimationsBottomTextScrollingUp))
            {
                tv.SetFontSizeInPX(fTextSize);
                tv.SetMarginLeft(iMargin);
            }
        }

        /// <summary>
        /// Swaps the top image drawable. Pass false to leave any animation on the view in place.
        /// </summary>
        private void setTopToImage(int iResourceID, bool bClearAnimation)
        {
            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
            {
                iv.SetImageResource(iResourceID);
                if (bClearAnimation)
                {
                    iv.ClearAnimation();
                }
            }
        }

        /// <summary>
        /// Hooks the OK button here, which is what makes configureOKButton able to size it later.
        /// </summary>
        protected override void Configure_OnTutorialClicked()
        {
            _llTutorial.Click += _llTutorial_Click;
            _btnOK = _llTutorial.FindViewById<Button>(Resource.Id.btnTutorialOK);
            _btnOK.Click += _btnOK_Click;
        }

        /// <summary>
        /// The OK button is the only source of the tutorial-clicked event in this class.
        /// </summary>
        void _btnOK_Click(object sender, EventArgs e)
        {
            On_TutorialClicked(new EventArgs());            
        }

        void _llTutorial_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unhooks and disposes the button and clears the field, so a later configureOKButton call
        /// returns early.
        /// </summary>
        protected override void CleanUp_OnTutorialClicked()
        {
            if (_btnOK != null)
            {
                _btnOK.Click -= _btnOK_Click;
                _btnOK.Dispose();
                _btnOK = null;
            }
            if (_llTutorial != null)
            {
                _llTutorial.Click -= _llTutorial_Click;
            }
        }

        /// <summary>
        /// Hides the top image and the pruning-time text, then waits for a zero-length delay before
        /// showing the text again.
        /// </summary>
        private void beginPruningIntroAnimation()
        {
            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
            {
                iv.Visibility = ViewStates.Invisible;
            }

            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll.Visibility = ViewStates.Invisible;
            }

            _kickRequestLayout = new CDelay(_actGame, 0);
            _kickRequestLayout.Completed += _kickRequestLayoutForPruningIntro_Completed;
            _kickRequestLayout.Start();
        }

        /// <summary>
        /// Shows the pruning-time text, then holds it for one tick before the pruning loop may
        /// start.
        /// </summary>
        void _kickRequestLayoutForPruningIntro_Completed(object sender, object result)
        {
            abortKickRequestLayout();
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll.Visibility = ViewStates.Visible;
            }
            _kickRequestLayout = new CDelay(_actGame, 1000);
            _kickRequestLayout.Completed += _kickRequestLayoutForPruningIntroText_Completed;
            _kickRequestLayout.Start();
        }

        void _kickRequestLayoutForPruningIntroText_Completed(object sender, object result)
        {
            abortKickRequestLayout();
            // Starts the loop only if no further ConfigureNextStep has run since step 0. Otherwise
            // the scrolling step already owns the views.
            if (_iTutorialIndex == 1) {
                beginPruningAnimation(); 
            }
        }

        /// <summary>
        /// Starts or restarts one pruning cycle. It resets the top image to button size, shows only
        /// the pruning-time text layer, and starts the three animations after a zero-length delay.
        /// </summary>
        private void beginPruningAnimation()
        {
            configureTopImage(false);
            setTopToImage(Resource.Drawable.imgRules5Off, true);

            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll.Visibility = ViewStates.Visible;
                ll.ClearAnimation();
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextHoldToLock))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextScrolling))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
            {
                iv.Visibility = ViewStates.Visible;
                iv.ClearAnimation();
            }
            _kickRequestLayout = new CDelay(_actGame, 0);
            _kickRequestLayout.Completed += _kickRequestLayout_Completed;
            _kickRequestLayout.Start();
        }

        /// <summary>
        /// Starts three animations that share one clock. The cell grows at ticks 1-2, the finger
        /// touches the cell at 0-1, and the texts swap at about 1-3.
        /// </summary>
        void _kickRequestLayout_Completed(object sender, object result)
        {
            abortKickRequestLayout();
            animateEnlargingCell();
            animateFingerToAndFromCell();
            animateZoomingAndPruningText();
        }

        /// <summary>
        /// Finger timeline with hold off: 0-1000 ms to the button centre, 1000-2000 the second leg,
        /// 2000-4000 a still pause, 4000-5000 to the close button, 5000-6000 the last leg. With
        /// hold on, the last leg moves to 7000-8000.
        /// </summary>
        private void animateFingerToAndFromCell()
        {
            //
            //  Animate finger to pruning badge
            //
            CAnimationTools ptDeltas;

            ptDeltas = _finger.CalculateDeltas(_iButtonWidth / 2, _iButtonHeight / 2);

            _aniFinger = new AnimationSet(false);
            Animation ani = ptDeltas.CreateTranslateAnimation();
            ani.StartOffset = 0L;
            ani.Duration = ANIMATION_TICK;
            _aniFinger.AddAnimation(ani);

            // Built from the same deltas with the true flag, placed directly after the first move.
            Animation ani1 = ptDeltas.CreateTranslateAnimation(true);
            ani1.StartOffset = ANIMATION_TICK;
            ani1.Duration = ANIMATION_TICK;
            _aniFinger.AddAnimation(ani1);

            // A zero-distance translation that only fills time in the set.
            Animation ani2 = new TranslateAnimation(0.0f, 0.0f, 0.0f, 0.0f);
            ani2.StartOffset = ani1.StartOffset + ani1.Duration;
            ani2.Duration = HOLD_TO_LOCK_DELAY;
            _aniFinger.AddAnimation(ani2);

            //
            //  Animate finger to close button
            //
            ptDeltas = _finger.CalculateDeltas((_vPrune.Width / 6) + _iPruningCloseButtonSize / 2, (_vPrune.Height / 6) + _iPruningCloseButtonSize / 2);

            // The target is the close button, placed a sixth of the prune window in from its
            // corner plus half the button size.
            Animation ani3 = ptDeltas.CreateTranslateAnimation();
            ani3.StartOffset = ani2.StartOffset + ani2.Duration;
            ani3.Duration = ANIMATION_TICK;
            _aniFinger.AddAnimation(ani3);

            Animation ani4 = ptDeltas.CreateTranslateAnimation(true);
            ani4.StartOffset = ani3.StartOffset + ani3.Duration;
            // In hold-and-lock mode the finger stays on the close button two seconds longer.
            if (_bIsTutorialHoldAndLock)
            {
                ani4.StartOffset += HOLD_TO_LOCK_DELAY;
            }
            ani4.Duration = ANIMATION_TICK;
            _aniFinger.AddAnimation(ani4);

            using (var ivFinger = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsFinger))
            {
                ivFinger.StartAnimation(_aniFinger);
            }
        }

        /// <summary>
        /// Grows the top image from button size to prune-window size between 1000 and 2000 ms, then
        /// holds it. Its AnimationEnd (at 5000 ms, or 7000 ms with hold on) chains into the
        /// shrinking animation.
        /// </summary>
        private void animateEnlargingCell()
        {
            const float FROM_SCALE = 1.0f;
            const float FROM_OFFSET = 1.0f;
            // Scale factors are the prune size divided by the button size. For example, a 600px
            // window over a 200px button gives 3.0.
            var fXScale = (float)_vPrune.Width / (float)_iButtonWidth;
            var fYScale = (float)_vPrune.Height / (float)_iButtonHeight;

            // Moves the image from the origin to the prune window's rest inset while it scales.
            var topDeltas = _topImage.CalculateDeltas(0, 0, _iPruningCloseButtonSize / 2, _iPruningCloseButtonSize / 2);

            _aniCell = new AnimationSet(false);

            var ani1 = new AnimationSet(false);
            // FROM_OFFSET is passed as the starting Y scale, so both axes start at 1.0.
            ani1.AddAnimation(new ScaleAnimation(FROM_SCALE, fXScale, FROM_OFFSET, fYScale));
            ani1.AddAnimation(topDeltas.CreateTranslateAnimation());
            ani1.StartOffset = ANIMATION_TICK;
            ani1.Duration = ANIMATION_TICK;
            _aniCell.AddAnimation(ani1);

            // Hold of three ticks, plus HOLD_TO_LOCK_DELAY in hold mode, so the enlarged cell
            // outlasts the finger's trip to the close button.
            var ani2 = new TranslateAnimation(0.0f, 0.0f, 0.0f, 0.0f);
            ani2.StartOffset = ani1.StartOffset + ani1.Duration;
            ani2.Duration = 3 * ANIMATION_TICK;
            if (_bIsTutorialHoldAndLock)
            {
                ani2.Duration += HOLD_TO_LOCK_DELAY;
            }
            _aniCell.AddAnimation(ani2);

            _aniCell.AnimationEnd += _aniCell_AnimateEnlargingCellEnd;
            using (var ivTop = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
            {
                ivTop.StartAnimation(_aniCell);
            }
        }

        /// <summary>
        /// The set is aborted before the next one is built because abortAniCell detaches both cell
        /// handlers from whatever _aniCell holds.
        /// </summary>
        void _aniCell_AnimateEnlargingCellEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            abortAniCell();
            animateShrinkingCell();
        }

        /// <summary>
        /// Switches the top image to prune-window layout and the pressed or zoom drawable. It then
        /// shrinks back to button size over one tick, holds for one tick, and fades out over one
        /// tick (3000 ms total).
        /// </summary>
        private void animateShrinkingCell()
        {
            configureTopImage(true);
            if (_bIsTutorialHoldAndLock)
            {
                setTopToImage(Resource.Drawable.imgRules5Press, false);
            }
            else
            {
                setTopToImage(Resource.Drawable.imgRules5OnZoom, false);
            }

            const float FROM_SCALE = 1.0f;
            const float FROM_OFFSET = 1.0f;
            // Inverse of the enlarging scale. For example, 200/600 gives about 0.333.
            var fXScale = (float)_iButtonWidth / (float)_vPrune.Width;
            var fYScale = (float)_iButtonHeight / (float)_vPrune.Height;

            var topDeltas = _topImage.CalculateDeltas(_iPruningCloseButtonSize / 2, _iPruningCloseButtonSize / 2, 0, 0);

            _aniCell = new AnimationSet(false);

            var ani1 = new AnimationSet(false);
            ani1.AddAnimation(new ScaleAnimation(FROM_SCALE, fXScale, FROM_OFFSET, fYScale));
            ani1.AddAnimation(topDeltas.CreateTranslateAnimation());
            ani1.StartOffset = 0L;
            ani1.Duration = ANIMATION_TICK;
            _aniCell.AddAnimation(ani1);

            // FROM_OFFSET serves as alpha 1.0 here: an opaque hold that only spaces the fade after
            // the shrink.
            var ani2 = new AlphaAnimation(FROM_OFFSET, FROM_OFFSET);
            ani2.StartOffset = ani1.StartOffset + ani1.Duration;
            ani2.Duration = ANIMATION_TICK;
            _aniCell.AddAnimation(ani2);

            var ani3 = new AlphaAnimation(FROM_OFFSET, 0.0f);
            ani3.StartOffset = ani2.StartOffset + ani2.Duration;
            ani3.Duration = ANIMATION_TICK;
            _aniCell.AddAnimation(ani3);

            _aniCell.AnimationEnd += _aniCell_AnimateShrinkingCellEnd;
            using (var ivTop = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
            {
                ivTop.StartAnimation(_aniCell);
            }
        }

        /// <summary>
        /// End of one full cycle (8000 ms, or 10000 ms with hold on). The finger set has already
        /// finished by then, so aborting it only releases it before the next cycle is built.
        /// </summary>
        void _aniCell_AnimateShrinkingCellEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            abortAniFinger();
            abortAniCell();
            // Alternates cycles between the plain demonstration and the hold-and-lock one.
            _bIsTutorialHoldAndLock = !_bIsTutorialHoldAndLock;
            beginPruningAnimation();
        }

        /// <summary>
        /// The pruning-time layer fades out at 1000-1500 ms. One tick later the second layer fades
        /// in at 2500-3000, stays opaque to 5000, and fades out at 5000-5500 (7000-7500 with hold
        /// on).
        /// </summary>
        private void animateZoomingAndPruningText()
        {
            _aniTextZoom = new AnimationSet(false);

            // Child alpha animations do not persist after they end here, so the end handlers hide
            // the layers explicitly.
            var ani1 = new AlphaAnimation(1.0f, 0.0f);
            ani1.StartOffset = ANIMATION_TICK;
            ani1.Duration = ANIMATION_TICK / 2;
            _aniTextZoom.AddAnimation(ani1);
            _aniTextZoom.AnimationEnd += _aniTextZoom_AnimationEnd;

            using (var ll1 = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll1.Visibility = ViewStates.Visible;
                ll1.ClearAnimation();
                ll1.StartAnimation(_aniTextZoom);
            }

            _aniTextPrune = new AnimationSet(false);

            var ani2 = new AlphaAnimation(0.0f, 1.0f);
            // The fade-in starts one tick after the zoom text has gone, leaving a blank gap
            // between the two messages.
            ani2.StartOffset = ani1.StartOffset + ani1.Duration + ANIMATION_TICK;
            ani2.Duration = ani1.Duration;
            _aniTextPrune.AddAnimation(ani2);

            var ani3 = new AlphaAnimation(1.0f, 1.0f);
            ani3.StartOffset = ani2.StartOffset + ani2.Duration;
            ani3.Duration = HOLD_TO_LOCK_DELAY;
            _aniTextPrune.AddAnimation(ani3);

            var ani4 = new AlphaAnimation(1.0f, 0.0f);
            ani4.StartOffset = ani3.StartOffset + ani3.Duration;
            if (_bIsTutorialHoldAndLock)
            {
                ani4.StartOffset += HOLD_TO_LOCK_DELAY;
            }
            ani4.Duration = ANIMATION_TICK / 2;
            _aniTextPrune.AddAnimation(ani4);

            _aniTextPrune.AnimationEnd += _aniTextPrune_AnimateZoomingAndPruningTextEnd;
            // Hold cycles show the hold-to-lock layer. Other cycles use the layout with the
            // scrolling id.
            if (_bIsTutorialHoldAndLock)
            {
                using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextHoldToLock))
                {
                    ll.Visibility = ViewStates.Visible;
                    ll.ClearAnimation();
                    ll.StartAnimation(_aniTextPrune);
                }
            }
            else
            {
                using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextScrolling))
                {
                    ll.Visibility = ViewStates.Visible;
                    ll.ClearAnimation();
                    ll.StartAnimation(_aniTextPrune);
                }
            }
        }

        /// <summary>
        /// Hides the faded layer so it does not show at full opacity again once the animation no
        /// longer applies.
        /// </summary>
        void _aniTextZoom_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            abortAniTextZoom();
        }

        /// <summary>
        /// Hides both second-layer layouts, because it cannot tell which of the two ran the set.
        /// </summary>
        void _aniTextPrune_AnimateZoomingAndPruningTextEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextHoldToLock))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextScrolling))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            abortAniTextPrune();
        }

        /// <summary>
        /// Detaches the scrolling end handler, then cancels and disposes the set. In the pruning
        /// flow that handler was never attached, which C# treats as a no-op.
        /// </summary>
        private void abortAniFinger()
        {
            if (_aniFinger != null)
            {
                _aniFinger.AnimationEnd -= _aniFinger_AnimationEnd;
                _aniFinger.Cancel();
                _aniFinger.Dispose();
                _aniFinger = null;
            }
        }

        private void abortAniCell()
        {
            if (_aniCell != null)
            {
                _aniCell.AnimationEnd -= _aniCell_AnimateEnlargingCellEnd;
                _aniCell.AnimationEnd -= _aniCell_AnimateShrinkingCellEnd;
                _aniCell.Cancel();
                _aniCell.Dispose();
                _aniCell = null;
            }
        }

        private void abortAniTextZoom()
        {
            if (_aniTextZoom != null)
            {
                _aniTextZoom.AnimationEnd -= _aniTextZoom_AnimationEnd;
                _aniTextZoom.Cancel();
                _aniTextZoom.Dispose();
                _aniTextZoom = null;
            }
        }

        private void abortAniTextPrune()
        {
            if (_aniTextPrune != null)
            {
                _aniTextPrune.AnimationEnd -= _aniTextPrune_AnimateZoomingAndPruningTextEnd;
                _aniTextPrune.Cancel();
                _aniTextPrune.Dispose();
                _aniTextPrune = null;
            }
        }

        /// <summary>
        /// Starts or restarts one scrolling cycle. It clears the finger and hides every pruning
        /// layer, shows the top area and the bottom image, then starts the finger and scroll
        /// animations after a zero-length delay.
        /// </summary>
        private void beginScrollingAnimation()
        {
            using (var ivFinger = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsFinger))
            {
                ivFinger.ClearAnimation();
            }

            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsTop))
            {
                iv.Visibility = ViewStates.Invisible;
                iv.ClearAnimation();
            }

            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextPruningTime))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextHoldToLock))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }
            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsBottomTextScrolling))
            {
                ll.Visibility = ViewStates.Invisible;
                ll.ClearAnimation();
            }

            using (var ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.llTutorialAnimationsTop))
            {
                ll.Visibility = ViewStates.Visible;
            }
            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsBottom))
            {
                iv.Visibility = ViewStates.Visible;
            }

            // Every path that reaches this point has just aborted or cleared the previous delay.
            _kickRequestLayout = new CDelay(_actGame, 0);
            _kickRequestLayout.Completed += _kickRequestLayoutForScrolling_Completed;
            _kickRequestLayout.Start();
        }

        /// <summary>
        /// The finger and the scroll share one clock: the swipe and the image movement both run at
        /// 1000-2000 ms.
        /// </summary>
        void _kickRequestLayoutForScrolling_Completed(object sender, object result)
        {
            abortKickRequestLayout();
            animateFingerForScrolling();
            animateScroll();
        }

        private void animateFingerForScrolling()
        {
            //
            //  Animate finger to initial position
            //
            var iYAdjust = (_vRules.Height - _iScrollDelta) / 2;
            // Start point is the horizontal centre of a button. Vertically it is below the bottom
            // placement by the swipe length plus half the leftover rules height. For example, a
            // rules height of 400 gives a delta of 300 and an adjust of 50.
            var fromX = _iButtonWidth / 2;
            var fromY = _iBottomAreaPlacement + _iScrollDelta + iYAdjust;
            CAnimationTools ptDeltas = _finger.CalculateDeltas(fromX, fromY);

            _aniFinger = new AnimationSet(false);
            Animation ani = ptDeltas.CreateTranslateAnimation();
            ani.StartOffset = 0L;
            ani.Duration = ANIMATION_TICK;
            _aniFinger.AddAnimation(ani);

            // Uses the four-argument form from the hot-offset start point, so the swipe runs
            // straight up by _iScrollDelta from where the first move left the finger.
            ptDeltas = _finger.CalculateDeltas(fromX - _finger.HotOffsetX, fromY - _finger.HotOffsetY, fromX, fromY - _iScrollDelta);

            Animation ani2 = ptDeltas.CreateTranslateAnimation();
            ani2.StartOffset = ANIMATION_TICK;
            ani2.Duration = ANIMATION_TICK / 2;
            _aniFinger.AddAnimation(ani2);

            Animation ani3 = ptDeltas.CreateTranslateAnimation(true);
            ani3.StartOffset = ani2.StartOffset + ani2.Duration;
            ani3.Duration = ANIMATION_TICK / 2;
            _aniFinger.AddAnimation(ani3);

            // Returns the finger by the difference between the rest point and the swipe start,
            // taking one tick.
            Animation ani4 = new TranslateAnimation(0f, _finger.RestX - fromX, 0f, _finger.RestY - fromY);
            ani4.StartOffset = ani3.StartOffset + ani3.Duration;
            ani4.Duration = ANIMATION_TICK;
            _aniFinger.AddAnimation(ani4);

            // Only the scrolling finger set has an end handler. Its end at 3000 ms drives the
            // loop.
            _aniFinger.AnimationEnd += _aniFinger_AnimationEnd;
            using (var ivFinger = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsFinger))
            {
                ivFinger.StartAnimation(_aniFinger);
            }
        }

        /// <summary>
        /// Moves the bottom image up by _iScrollDelta at 1000-1500 ms, then runs the negated
        /// translation at 1500-2000 ms, in step with the finger swipe.
        /// </summary>
        private void animateScroll()
        {
            //
            //  Scroll images
            //
            const float FROM_X = 0.0f;
            const float FROM_Y = 0.0f;
            float TO_X = 0.0f;
            float TO_Y = -_iScrollDelta;

            _aniScroll = new AnimationSet(false);
            Animation ani1 = new TranslateAnimation(FROM_X, TO_X, FROM_Y, TO_Y);
            ani1.StartOffset = ANIMATION_TICK;
            ani1.Duration = ANIMATION_TICK / 2;
            _aniScroll.AddAnimation(ani1);

            // Every endpoint is negated, so this runs from 0 to +_iScrollDelta.
            Animation ani2 = new TranslateAnimation(-FROM_X, -TO_X, -FROM_Y, -TO_Y);
            ani2.StartOffset = ani1.StartOffset + ani1.Duration;
            ani2.Duration = ANIMATION_TICK / 2;
            _aniScroll.AddAnimation(ani2);

            using (var iv = _llTutorial.FindViewById<ImageView>(Resource.Id.ivTutorialAnimationsBottom))
            {
                iv.StartAnimation(_aniScroll);
            }
        }

        /// <summary>
        /// Releases both sets and starts the next scrolling cycle, so the demonstration repeats
        /// until ConfigureNextStep aborts it.
        /// </summary>
        void _aniFinger_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            abortAniFinger();
            abortAniScroll();
            beginScrollingAnimation();
        }

        /// <summary>
        /// The scroll set has no handler attached, so it only needs cancelling and disposing.
        /// </summary>
        private void abortAniScroll()
        {
            if (_aniScroll != null)
            {
                _aniScroll.Cancel();
                _aniScroll.Dispose();
                _aniScroll = null;
            }
        }
    }
}
