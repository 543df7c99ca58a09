/*
 * A fragment that inflates the strikes layout and fills its VStrikes view with the engine's game
 * statistics at an image size taken from the display width. Engine and DisplayInfo must be set
 * before the view is created and are not kept in the instance state.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace TorraNex.Android_Platform
{
    public class fragStrike : Android.Support.V4.App.Fragment
    {
        public CEngine Engine { get; set; }
        public SDisplayInfo DisplayInfo { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.strikes, container, false);

            // One sixth of the display width. For example, 1080 px gives 180 px images.
            int iImageSizePixels = (int)System.Math.Round(DisplayInfo.WidthPixels / 3.0f / 2.0f);

            VStrikes strikes = view.FindViewById<VStrikes>(Resource.Id.vStrikes1);
            strikes.PopulateWithPixels(Engine.GameStaticstic, iImageSizePixels);

            return view;
        }
    }
}
