/*
 * A spannable fragment that shows one drawable resource in an image layout and then applies the
 * base class's tag-driven sizing to that layout. DrawableID is set by the creator and saved with
 * the instance state, so a recreated fragment shows the same image.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    public class fragDrawable : fragSpannable
    {
        const string KEY_DRAWABLE_ID = "did";

        public int DrawableID { get; set; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // A restored value replaces whatever the property held.
                DrawableID = savedInstanceState.GetInt(KEY_DRAWABLE_ID);
            }

            CCommon.LogDebug(string.Format("fragDrawable:OnCreateView() DrawableID = {0}", DrawableID), false);
            View theView = inflater.Inflate(Resource.Layout.fragment_image, container, false);
            ImageView iv = theView.FindViewById<ImageView>(Resource.Id.ivImageImage);
            if (iv != null)
            {
                iv.SetImageResource(DrawableID);
                iv.Dispose();
            }

            // Runs the shared tag and font processing on the inflated image layout.
            ApplySpanningConfigurations(inflater.Context, theView);
            return theView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The base class saves its own keys, and this adds the drawable under a separate key.
            outState.PutInt(KEY_DRAWABLE_ID, DrawableID);
        }
    }
}
