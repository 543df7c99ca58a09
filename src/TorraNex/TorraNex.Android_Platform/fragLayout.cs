using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace TorraNex.Android_Platform
{
    public class fragLayout : Android.Support.V4.App.Fragment
    {
        public int LayoutID { get; set; }

        public string PageNumber { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(LayoutID, container, false);
            return view;
        }
    }
}
