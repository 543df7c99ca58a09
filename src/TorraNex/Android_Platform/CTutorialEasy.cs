/*
 * Runs the easy tutorial overlay as a sequence of steps over the game screen. Create must run
 * first. It sizes the overlay's puzzle, rules and button panels to the heights of the matching
 * game views, sets label font sizes, and keeps the rules text view that later steps write into.
 * Each ConfigureNextStep call then shows the panels for the current step, updates the text, flares
 * one part of the game bar, advances _iTutorialIndex and returns Ready. An index past the last
 * step ends the tutorial.
 */
using System;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Views;

namespace TorraNex.Android_Platform
{
    public class CTutorialEasy : CTutorialBase, ITutorial
    {
        VAutoFitTextView _txtRules;
        const int BOARDER_WIDTH = 8;

        public CTutorialEasy(actGame actGame, SDisplayInfo di)
            : base(actGame, di, 2130903139)
        {

        }



        /// <summary>
        /// Index 0 shows only the puzzle panel and index 1 only the rules panel. Indexes 2 to 4
        /// show all three panels and point at the score, status and help areas in turn. Any other
        /// index returns Finish without advancing, so further calls keep returning Finish.
        /// </summary>
        public enState ConfigureNextStep()
        {
            // Any panel that a case does not make visible stays invisible for that step.
            ViewStates vsPuzzle = ViewStates.Invisible;
            ViewStates vsRules = ViewStates.Invisible;
            ViewStates vsBottom = ViewStates.Invisible;

            switch (_iTutorialIndex)
            {
                case 0:
                    vsPuzzle = ViewStates.Visible;
                    break;
                case 1:
                    vsRules = ViewStates.Visible;
                    break;
                case 2:
                    vsPuzzle = ViewStates.Visible;
                    vsRules = ViewStates.Visible;
                    vsBottom = ViewStates.Visible;
                    // These inner visibility changes happen only at step 2 and are never reset, so
                    // steps 3 and 4 keep the same layout inside the rules panel.
                    _llTutorial.FindViewById<FrameLayout>(2131427693).Visibility = ViewStates.Gone;
                    _llTutorial.FindViewById<LinearLayout>(2131427697).Visibility = ViewStates.Gone;
                    _llTutorial.FindViewById<LinearLayout>(2131427701).Visibility = ViewStates.Visible;
                    _llTutorial.FindViewById<LinearLayout>(2131427704).Visibility = ViewStates.Gone;

                    _txtRules.Text = "The current score is shown here.";
                    _txtRules.TextExample = string.Empty;
                    _vGameBar.Flare(VGameBar.enFlare.Score);
                    break;
                case 3:
                    vsPuzzle = ViewStates.Visible;
                    vsRules = ViewStates.Visible;
                    vsBottom = ViewStates.Visible;

                    _txtRules.Text = "Strikes that have occurred and the time during play are displayed here.";
                    _txtRules.TextExample = "Strikes that have occurred ";
                    _vGameBar.Flare(VGameBar.enFlare.Status);
                    break;
                case 4:
                    vsPuzzle = ViewStates.Visible;
                    vsRules = ViewStates.Visible;
                    vsBottom = ViewStates.Visible;

                    _txtRules.Text = "Use the HELP button to learn how to read clues and more.";
                    _txtRules.TextExample = "Use the HELP button to learn ";
                    _vGameBar.Flare(VGameBar.enFlare.Help);
                    break;
                default:
                    // Before finishing, this sets the puzzle view's IsShowTutorial flag and stops
                    // the game bar flare left running by the last step.
                    _vPuzzle.IsShowTutorial = true;
                    _vGameBar.StopFlare();
                    return enState.Finish;
            }
            // The index advances only on steps that return Ready.
            _iTutorialIndex++;

            _llTutorial.FindViewById<LinearLayout>(2131427692).Visibility = vsPuzzle;
            _llTutorial.FindViewById<FrameLayout>(2131427612).Visibility = vsRules;
            _llTutorial.FindViewById<LinearLayout>(2131427703).Visibility = vsBottom;

            return enState.Ready;
        }

        public void Create(Context Context)
        {
            // The screen width, converted by PxToDp and rounded to a whole number, is scaled by
            // 0.04, so a value of 360 gives 14.4.
            float fSmallerFont = (int)Math.Round(CHelper.PxToDp(Context, _di.WidthPixels, enValueType.DensityDPI)) * 0.04f;

            // Kept in a field, unlike the views below, because steps 2 to 4 set its text; running
            // those steps before Create leaves the field null.
            _txtRules = _llTutorial.FindViewById<VAutoFitTextView>(2131427702);
            
            // .............................................
            // llPuzzle

            using (LinearLayout llPuzzle = _llTutorial.FindViewById<LinearLayout>(2131427692))
            {
                // Each panel takes the full width and the height of its matching game view. The
                // using blocks release only the managed wrappers, and the Android views stay in
                // the layout.
                CHelper.SetLayoutParm(llPuzzle, ViewGroup.LayoutParams.MatchParent, _vPuzzle.Height);

                using (TextView txtPuzzle = llPuzzle.FindViewById<TextView>(2131427696))
                {
                    txtPuzzle.SetFontSizeInDP(fSmallerFont);
                }
            }              

            // .............................................
            // llRules
            
            using (FrameLayout fraRules = _llTutorial.FindViewById<FrameLayout>(2131427612))
            {
                CHelper.SetLayoutParm(fraRules, ViewGroup.LayoutParams.MatchParent, _vRules.Height);


                using (LinearLayout llRules = _llTutorial.FindViewById<LinearLayout>(2131427697))
                {
                    using (TextView txtRulesLabel = llRules.FindViewById<TextView>(2131427700))
                    {
                        txtRulesLabel.SetFontSizeInDP(fSmallerFont);
                    }
                }
            }



            // .............................................
            // llButtons

            using (LinearLayout llButtons = _llTutorial.FindViewById<LinearLayout>(2131427703))
            {
                CHelper.SetLayoutParm(llButtons, ViewGroup.LayoutParams.MatchParent, _vGameBar.Height);
            }
        }


        /// <summary>
        /// Disposes the base first, then the kept rules view; nulling the field makes a second
        /// Dispose call skip it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_txtRules != null)
            {
                _txtRules.Dispose();
                _txtRules = null;
            }
        }
    }

}
