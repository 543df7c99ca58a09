/*
 * A fragment that inflates whichever layout resource LayoutID names and keeps that ID in the saved
 * instance state, so a recreated fragment inflates the same layout.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace TorraNex.Android_Platform
{
    public class fragLayout : Android.Support.V4.App.Fragment
    {
        const string KEY_LAYOUT_ID = "lid";

        public int LayoutID { get; set; }

        public string PageNumber { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                LayoutID = savedInstanceState.GetInt(KEY_LAYOUT_ID);
            }

            // LayoutID must be set or restored before the view is created.
            return inflater.Inflate(LayoutID, container, false);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(KEY_LAYOUT_ID, LayoutID);
        }
    }
}
