// A stand-in for the Android Support v4 library: ViewPager shows its adapter's page for CurrentItem.
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        protected PagerAdapter() { }
        protected PagerAdapter(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract int Count { get; }
        internal abstract Views.View ShowPage(ViewPager pager, int position);
        internal abstract void HidePage(ViewPager pager);
    }

    public class ViewPager : ViewGroup
    {
        public class PageSelectedEventArgs : EventArgs
        {
            internal PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        private PagerAdapter _adapter;
        private int _current;

        internal ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set { _adapter?.HidePage(this); _adapter = value; _current = 0; Populate(); }
        }

        public int CurrentItem
        {
            get => _current;
            set
            {
                int item = _adapter == null ? 0 : Math.Max(0, Math.Min(value, _adapter.Count - 1));
                if (item == _current) return;
                _current = item;
                Populate();
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
        }

        /// <summary>
        /// Only the current page exists here; Android also keeps the neighbouring page on each side
        /// attached.
        /// </summary>
        private void Populate()
        {
            _adapter?.HidePage(this);
            RemoveAllViews();
            if (_adapter == null || _adapter.Count == 0) return;
            Views.View page = _adapter.ShowPage(this, _current);
            if (page != null && page.Parent == null) AddView(page);
        }

        // A swipe: to the next page (left) or the previous one (right).
        internal void Swipe(int step) => CurrentItem = _current + step;
    }
}

namespace Android.Support.V4.App
{
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _fm;
        private Fragment _shown;

        public FragmentStatePagerAdapter(FragmentManager fm) { _fm = fm; }
        protected FragmentStatePagerAdapter(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract Fragment GetItem(int position);

        internal override Views.View ShowPage(Android.Support.V4.View.ViewPager pager, int position)
        {
            // GetItem runs on every show and no saved state is given back, unlike Android, which
            // hands the new fragment the state saved when its page was removed.
            _shown = GetItem(position);
            _shown.Attach(_fm?.Host ?? pager.Context as Android.App.Activity, pager);
            return null;
        }

        internal override void HidePage(Android.Support.V4.View.ViewPager pager) { _shown?.Detach(); _shown = null; }
    }
}
