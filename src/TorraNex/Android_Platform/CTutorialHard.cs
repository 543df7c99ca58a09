/*
 * Two-step tutorial for hard games. Create sizes the overlay's puzzle, rules and game-bar bands to
 * the heights of the matching game views, and scales the icons and text to the screen width.
 * ConfigureNextStep is then called for each advance and returns Ready while steps remain, Finish
 * afterwards. Step 0 shows the layout as inflated. Step 1 swaps the help panels for the final
 * panel, flares the Help button and hides the game-bar band.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace TorraNex.Android_Platform
{
	public class CTutorialHard : CTutorialBase, ITutorial, IDisposable
	{
		// creator
		public CTutorialHard(actGame actGame, SDisplayInfo di)
			: base(actGame, di, Resource.Layout.layout_tutorial_hard)
		{
		}

		// ITutorial
		public void Create(Context Context)
		{
			// The width in dp is rounded to an int before scaling, for example 360.4 dp becomes
			// 360, giving a 21.6 dp font.
			float fFontSize = (int)Math.Round(CHelper.PxToDp(Context, _di.WidthPixels, enValueType.DensityDPI)) * 0.06f;

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_puzzle))
			{
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vPuzzle.Height, false);

				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_checkbox))
				{
					int iSize = CCommon.CalcImageSize(_di, 3, 0, 0);
					iv.SetSize(iSize);
				}
				using (TextView tv = ll.FindViewById<TextView>(Resource.Id.tv_prune))
				{
					tv.SetFontSizeInDP(fFontSize);
				}
			}

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_rules))
			{
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vRules.Height, false);

				// One size is computed once and shared by all seven rule icons.
				int iSize = CCommon.CalcImageSize(_di, 7, 16, 0);

				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_index))
				{
					iv.SetSize(iSize);
				}
				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_lfd))
				{
					iv.SetSize(iSize);
				}
				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_grill))
				{
					iv.SetSize(iSize);
				}
				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_danger))
				{
					iv.SetSize(iSize);
				}
				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_show))
				{
					iv.SetSize(iSize);
				}
				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_validate))
				{
					iv.SetSize(iSize);
				}
				using (ImageView iv = ll.FindViewById<ImageView>(Resource.Id.iv_done))
				{
					iv.SetSize(iSize);
				}
			}

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_gamebar))
			{
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vGameBar.Height, false);
			}
		}
		public enState ConfigureNextStep()
		{
			// All three bands start visible and are reapplied after each step. Only step 1 changes
			// one of them, the game-bar band.
			Android.Views.ViewStates vsGamePlay = ViewStates.Visible;
			Android.Views.ViewStates vsTutorialOverlay = ViewStates.Visible;
			Android.Views.ViewStates vsGameBarOverlay = ViewStates.Visible;

			switch (_iTutorialIndex)
			{
				case 0:
					break;

				case 1:
					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_help1))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_help2))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_final))
						ll.Visibility = ViewStates.Visible;

					_vGameBar.Flare(VGameBar.enFlare.Help);

					vsGameBarOverlay = ViewStates.Invisible;
					break;
				// From index 2 on, the flare is stopped and Finish is returned without
				// incrementing, so every later call also returns Finish.
				default:
					_vGameBar.StopFlare();
					return enState.Finish;
			}

			// The index advances only after a step is shown, so the next call runs the next case.
			_iTutorialIndex++;

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_puzzle))
				ll.Visibility = vsGamePlay;

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_rules))
				ll.Visibility = vsTutorialOverlay;

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_gamebar))
				ll.Visibility = vsGameBarOverlay;

			return enState.Ready;
		}
	}
}
