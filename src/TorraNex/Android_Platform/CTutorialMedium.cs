/*
 * Four-step tutorial for medium games that walks through the help text and then the game bar's
 * undo, redo and validation buttons. Create sizes the overlay bands to the game's puzzle, rules
 * and game-bar views and keeps the rules text view for Dispose. Each ConfigureNextStep call shows
 * one panel, flares the matching game-bar button and returns Ready. The fifth call stops the flare
 * and returns Finish.
 */
using Android.Views;
using Android.Widget;
using System;

namespace TorraNex.Android_Platform
{
	public class CTutorialMedium : CTutorialBase, ITutorial, IDisposable
	{
		// locals
		private VAutoFitTextView _txtRules;

		// creator
		public CTutorialMedium(actGame actGame, SDisplayInfo di)
			: base(actGame, di, Resource.Layout.layout_tutorial_medium)
		{
		}

		// ITutorial
		public void Create(Android.Content.Context Context)
		{
			// The width in dp is rounded to an int first, for example 411 dp gives a font of 411 ×
			// 0.06 = 24.66 dp.
			int iWidthDP = (int)Math.Round(CHelper.PxToDp(Context, _di.WidthPixels, enValueType.DensityDPI));

			_txtRules = _llTutorial.FindViewById<VAutoFitTextView>(Resource.Id.tv_medium4);

			float fFontSize = iWidthDP * 0.06f;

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
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vRules.Height, false);

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_gamebar))
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vGameBar.Height, false);
		}
		public enState ConfigureNextStep()
		{
			switch (_iTutorialIndex)
			{
				case 0:
					// Step 0 only reveals the first help panel and starts no flare.
					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_help1))
						ll.Visibility = ViewStates.Visible;
					break;

				case 1:
					// Step 1 clears both help panels so only the undo panel remains, and flares
					// Undo.
					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_help2))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_help1))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_undo))
						ll.Visibility = ViewStates.Visible;

					_vGameBar.Flare(VGameBar.enFlare.Undo);
					break;
				case 2:
					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_undo))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_redo))
						ll.Visibility = ViewStates.Visible;

					_vGameBar.Flare(VGameBar.enFlare.Redo);
					break;

				case 3:
					// Step 3 hides both undo and redo before showing the validation panel, and
					// moves the flare to Validation.
					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_undo))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_redo))
						ll.Visibility = ViewStates.Invisible;

					using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_validate))
						ll.Visibility = ViewStates.Visible;

					_vGameBar.Flare(VGameBar.enFlare.Validation);
					break;

				// At index 4 and beyond, nothing increments, so repeated calls keep returning
				// Finish.
				default:
					_vGameBar.StopFlare();
					return enState.Finish;
			}

			_iTutorialIndex++;

			return enState.Ready;
		}

		public override void Dispose()
		{
			// The base Dispose unhooks events and disposes the layout first. The cached rules view
			// is released separately because it is held outside any using block.
			base.Dispose();
			if (_txtRules != null)
			{
				_txtRules.Dispose();
				_txtRules = null;
			}	
		}
	}
}
