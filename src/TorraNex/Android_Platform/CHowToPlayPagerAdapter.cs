/*
 * Supplies the pages of a how-to-play ViewPager from a fixed static table. Each _CPage entry names
 * a fragment type and a resource ID. GetItem takes the entry at the pager position and builds the
 * matching fragment. It then hands that fragment the resource ID, the optional text and a "Page X
 * of Y" label, where Y is Count, the length of the table.
 */
using System;
using Android.Runtime;
using Android.Support.V4.App;

namespace TorraNex.Android_Platform
{
    public class CHowToPlayPagerAdapter : Android.Support.V4.App.FragmentStatePagerAdapter
    {
        //
        // Constants
        
        public const int CLUE_SUMMARY_INDEX = 1;
        public const int CATEGORIES_CHART_INDEX = 10;

        //
        // Types

        class _CPage
        {
            /// <summary>
            /// Chooses which fragment class GetItem builds and which property of that fragment
            /// receives ResourceID.
            /// </summary>
            public enum enPageType { UseFragDrawable, UseFragLayout, UseFragSpannable };

            /// <summary>
            /// Text defaults to null, and only spannable pages pass it on to their fragment.
            /// </summary>
            public _CPage(enPageType PageType, int ResourceID, string Text = null)
            {
                this.PageType = PageType;
                this.ResourceID = ResourceID;
                this.Text = Text;
            }
            
            public enPageType PageType;
            public int ResourceID;
            public string Text;
        }

        //
        // Static

        static _CPage[] _pages = new _CPage[]{
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903083),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903082),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903085),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903089),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903088),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903084),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903078),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903090),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903087),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903080),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903079),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903081),
            new _CPage(_CPage.enPageType.UseFragSpannable, 2130903086)
        };

        //
        // Public Methods

        public CHowToPlayPagerAdapter(FragmentManager fm)
            : base(fm)
        {

        }

        /// <summary>
        /// The Xamarin runtime uses this constructor when it must create a managed wrapper around
        /// an existing Java instance of the adapter.
        /// </summary>
        protected CHowToPlayPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }


        public override Android.Support.V4.App.Fragment GetItem(int position)
        {            
            // Position is zero-based, and a value at or past Count throws
            // IndexOutOfRangeException.
            _CPage page = _pages[position];

            switch (page.PageType)            
            {
                case _CPage.enPageType.UseFragDrawable:
                    {
                        fragDrawable fraDrawable = new fragDrawable();
                        fraDrawable.DrawableID = page.ResourceID;
                        // getPageNumber turns the zero-based position into a one-based label.
                        fraDrawable.PageNumber = getPageNumber(position);
                        return fraDrawable;
                    }
                case _CPage.enPageType.UseFragLayout:
                    {
                        fragLayout fraLayout = new fragLayout();
                        fraLayout.LayoutID = page.ResourceID;
                        fraLayout.PageNumber = getPageNumber(position);
                        return fraLayout;
                    }
                case _CPage.enPageType.UseFragSpannable:
                    {
                        fragSpannable fraSpannable = new fragSpannable();
                        fraSpannable.LayoutID = page.ResourceID;
                        fraSpannable.PageNumber = getPageNumber(position);
                        fraSpannable.Text = page.Text;
                        return fraSpannable;
                    }
            }
            // Reached only for a page type that has no case above, so any new enPageType value
            // needs a matching case here.
            throw new Exception("Unhandled page type.");            
        }

        private string getPageNumber(int iPosition)
        {
            // In the 13-entry table, position 0 gives "Page 1 of 13" and position 12 gives "Page
            // 13 of 13".
            return string.Format("Page {0} of {1}", iPosition + 1, Count);
        }


        public override int Count
        {
            get
            {
                // The table has 13 entries, all spannable pages with no Text, so the pager shows
                // 13 pages and GetItem always takes the fragSpannable branch.
                return _pages.Length;
            }
        }
    }
}
