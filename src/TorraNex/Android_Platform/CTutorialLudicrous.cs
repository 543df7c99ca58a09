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
            float fSmallerFont = (int)Math.Round(CHelper.PxToDp(Context, _di.WidthPixels, enValueType.DensityDPI)) * 0.06f;


            // .............................................
            // llPuzzle


            using (LinearLayout llPuzzle = _llTutorial.FindViewById<LinearLayout>(2131427692))
            {
                CHelper.SetLayoutParm(llPuzzle, ViewGroup.LayoutParams.MatchParent, _vPuzzle.Height);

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
            using (LinearLayout llRules = _llTutorial.FindViewById<LinearLayout>(2131427697))
            {
                CHelper.SetLayoutParm(llRules, ViewGroup.LayoutParams.MatchParent, _vRules.Height);

                using (ImageView imgRules = llRules.FindViewById<ImageView>(2131427709))
                {
                    imgRules.SetSize(iSize);
                }

                using (ImageView imgRules2 = llRules.FindViewById<ImageView>(2131427710))
                {
                    imgRules2.SetSize(iSize);
                }

                using (ImageView imgRules3 = llRules.FindViewById<ImageView>(2131427711))
                {
                    imgRules3.SetSize(iSize);
                }

                using (ImageView img4 = llRules.FindViewById<ImageView>(2131427712))
                {
                    img4.SetSize(iSize);
                }

                using (ImageView imgR5 = llRules.FindViewById<ImageView>(2131427713))
                {
                    imgR5.SetSize(iSize);
                }

                using (ImageView imgR6 = llRules.FindViewById<ImageView>(2131427714))
                {
                    imgR6.SetSize(iSize);
                }

                using (ImageView imgR7 = llRules.FindViewById<ImageView>(2131427715))
                {
                    imgR7.SetSize(iSize);
                }
            }

            // .............................................
            // llButtons

            using (LinearLayout llButtons = _llTutorial.FindViewById<LinearLayout>(2131427703))
            {
                CHelper.SetLayoutParm(llButtons, ViewGroup.LayoutParams.MatchParent, _vGameBar.Height);
            }
        }


        public enState ConfigureNextStep()
        {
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
