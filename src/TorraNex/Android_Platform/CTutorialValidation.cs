/*
 * One-step tutorial for validation. Create sizes the overlay bands and sets the rules text to 9%
 * of the screen width in dp, for example 400 dp gives 36 dp. The first ConfigureNextStep flares
 * the Validation button and returns Ready; the next call stops the flare and returns Finish.
 */
using Android.Views;
using Android.Widget;
using System;

namespace TorraNex.Android_Platform
{
	public class CTutorialValidation: CTutorialBase, ITutorial, IDisposable
	{
		// creator
		public CTutorialValidation(actGame actGame, SDisplayInfo di)
			: base(actGame, di, Resource.Layout.layout_tutorial_validation)
		{
		}

		// ITutorial
		public void Create(Android.Content.Context Context)
		{
			int iWidthDP = (int)Math.Round(CHelper.PxToDp(Context, _di.WidthPixels, enValueType.DensityDPI));

			float fFontSize = iWidthDP * 0.09f;

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_puzzle))
			{
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vPuzzle.Height, false);
			}

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_rules))
			{
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vRules.Height, false);

				// The text view is looked up inside the rules band rather than the whole overlay,
				// so it must sit within that band in the layout.
				using (TextView tv = ll.FindViewById<TextView>(Resource.Id.tv_medium4))
				{
					tv.SetFontSizeInDP(fFontSize);
				}
			}

			using (LinearLayout ll = _llTutorial.FindViewById<LinearLayout>(Resource.Id.lltutorial_gamebar))
				CHelper.SetLayoutParm(ll, ViewGroup.LayoutParams.MatchParent, _vGameBar.Height, false);
		}
		public enState ConfigureNextStep()
		{
			switch (_iTutorialIndex)
			{
				case 0:
					_vGameBar.Flare(VGameBar.enFlare.Validation);
					break;

				default:
					_vGameBar.StopFlare();
					return enState.Finish;
			}

			_iTutorialIndex++;

			return enState.Ready;
		}
	}
}
