/*
 * Sets up the ludicrous tutorial overlay, which has a single step. Create sizes the puzzle, rules
 * and button panels to the matching game views, sets the size of the puzzle image and the seven
 * rules icons, and sets the puzzle label's font. ConfigureNextStep then shows all three panels
 * once and reports Finish on every later call.
 */
using System;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Views;

namespace TorraNex.Android_Platform
{
    public class CTutorialLudicrous : CTutorialBase, ITutorial
    {


        public CTutorialLudicrous(actGame actGame, SDisplayInfo di)
            : base(actGame, di, 2130903141)
        {

        }

        public void Create(Context Context)
        {

            int iImageSize = CCommon.CalcImageSize(_di, 3, 0, 0);
            // Uses a factor of 0.06 instead of the easy tutorial's 0.04, so a rounded width of 360
            // gives 21.6.
            float fSmallerFont = (int)Math.Round(CHelper.PxToDp(Context, _di.WidthPixels, enValueType.DensityDPI)) * 0.06f;


            // .............................................
            // llPuzzle


            using (LinearLayout llPuzzle = _llTutorial.FindViewById<LinearLayout>(2131427692))
            {
                // The panel gets the full width and the same height as the puzzle view.
                CHelper.SetLayoutParm(llPuzzle, ViewGroup.LayoutParams.MatchParent, _vPuzzle.Height);

                // The using blocks free only the managed wrappers after sizing; the image views
                // themselves stay in the layout.
                using (ImageView imgPuzzle = llPuzzle.FindViewById<ImageView>(2131427706))
                {
                    imgPuzzle.SetSize(iImageSize);
                }

                using (TextView txtPuzzle = llPuzzle.FindViewById<TextView>(2131427707))
                {
                    txtPuzzle.SetFontSizeInDP(fSmallerFont);
                }
            }

            // .............................................
            // llRules
            
            int iSize = CCommon.CalcImageSize(_di, 7, 16, 0);
            // Every icon in the rules panel gets the same iSize, which is computed once above.
            using (LinearLayout llRules = _llTutorial.FindViewById<LinearLayout>(2131427697))
            {
                // The panel gets the full width and the same height as the rules view.
                CHelper.SetLayoutParm(llRules, ViewGroup.LayoutParams.MatchParent, _vRules.Height);

                using (ImageView imgIndex = llRules.FindViewById<ImageView>(2131427709))
                {
                    imgIndex.SetSize(iSize);
                }

                using (ImageView imgLfd = llRules.FindViewById<ImageView>(2131427710))
                {
                    imgLfd.SetSize(iSize);
                }

                using (ImageView imgGrill = llRules.FindViewById<ImageView>(2131427711))
                {
                    imgGrill.SetSize(iSize);
                }

                using (ImageView imgDanger = llRules.FindViewById<ImageView>(2131427712))
                {
                    imgDanger.SetSize(iSize);
                }

                using (ImageView imgShow = llRules.FindViewById<ImageView>(2131427713))
                {
                    imgShow.SetSize(iSize);
                }

                using (ImageView imgValidate = llRules.FindViewById<ImageView>(2131427714))
                {
                    imgValidate.SetSize(iSize);
                }

                using (ImageView imgDone = llRules.FindViewById<ImageView>(2131427715))
                {
                    imgDone.SetSize(iSize);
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
        /// Only index 0 is a step: it advances the index, shows all three panels and returns Ready.
        /// Every other index returns Finish without changing anything. Unlike the easy tutorial,
        /// finishing here does not set IsShowTutorial or stop a flare.
        /// </summary>
        public enState ConfigureNextStep()
        {
            // All three panels start Visible because the single step shows the whole overlay at
            // once.
            ViewStates vsPuzzle = ViewStates.Visible;
            ViewStates vsRules = ViewStates.Visible;
            ViewStates vsBottom = ViewStates.Visible;
                        
            switch (_iTutorialIndex)
            {
                case 0:
                    _iTutorialIndex++;
                    _llTutorial.FindViewById<LinearLayout>(2131427692).Visibility = vsPuzzle;
                    _llTutorial.FindViewById<LinearLayout>(2131427697).Visibility = vsRules;
                    _llTutorial.FindViewById<LinearLayout>(2131427703).Visibility = vsBottom;
                    return enState.Ready;
            }
            return enState.Finish;
        }

    }

}
