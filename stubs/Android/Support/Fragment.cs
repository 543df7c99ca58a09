// A stand-in for the Android Support v4 library: fragments (their views go into their container), ContextCompat, TextViewCompat.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal Activity Host;
        internal Views.View View;
        internal ViewGroup Container;

        public Fragment() { }

        public Context Context => Host;
        public virtual Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }

        // Creates the fragment's view and puts it into the container.
        internal void Attach(Activity host, ViewGroup container)
        {
            Host = host; Container = container;
            View = OnCreateView(LayoutInflater.From(host), container, null);
            if (View != null && container != null) container.AddView(View);
        }

        internal void Detach()
        {
            if (View != null) Container?.RemoveView(View);
            View = null;
            OnDetach();
            Host = null;
        }
    }

    public class FragmentActivity : Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
        public FragmentManager SupportFragmentManager { get; }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Activity Host;
        internal FragmentManager(Activity host) { Host = host; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
    }

    // The operations run on the UI queue after Commit, as Android does.
    public class FragmentTransaction : Java.Lang.Object
    {
        private static int _commits;
        private readonly FragmentManager _fm;
        private readonly List<Action> _ops = new List<Action>();

        internal FragmentTransaction(FragmentManager fm) { _fm = fm; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _ops.Add(() => fragment.Attach(_fm.Host, _fm.Host.FindViewById<ViewGroup>(containerViewId)));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment) { _ops.Add(() => { if (fragment.Host != null) fragment.Detach(); }); return this; }

        public FragmentTransaction Show(Fragment fragment) { _ops.Add(() => { if (fragment.View != null) fragment.View.Visibility = ViewStates.Visible; }); return this; }

        /// <summary>
        /// A second Commit runs the operations again here, where Android throws
        /// IllegalStateException.
        /// </summary>
        public int Commit()
        {
            Action[] ops = _ops.ToArray();
            Device.Post(() => { foreach (Action op in ops) op(); }, 0);
            // Returns a count shared by all transactions, where Android returns a negative number
            // unless the transaction was added to the back stack.
            return ++_commits;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => ResourceTable.Color(id);
        public static Drawable GetDrawable(Context context, int id) => Drawable.FromResource(id);
    }
}

namespace Android.Support.V4.Widget
{
    public static class TextViewCompat
    {
        /// <summary>
        /// Empty here, so the style's text attributes never reach the view, unlike Android.
        /// </summary>
        public static void SetTextAppearance(TextView textView, int resId) { }
    }
}
