// A stand-in for the Android framework: the layout widgets (frame, linear, relative, scroll, table) and their params.
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FrameLayout(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        internal override LayoutParams DefaultParams() => NewParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
    }

    // The window's root: holds an activity's content view or a dialog's view.
    internal sealed class DecorView : FrameLayout
    {
        internal DecorView(Context context) : base(context) { Attached = true; }
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LinearLayout(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void Apply(XmlAttributeSet a)
        {
            base.Apply(a);
            if (a.Android("orientation") is string o) Orientation = o == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        internal GravityFlags Gravity;
        public Orientation Orientation { get; set; }
        public void SetGravity(GravityFlags gravity) { Gravity = gravity; }

        internal override ViewGroup.LayoutParams NewParams(int width, int height) => new LayoutParams(width, height);
        internal override ViewGroup.LayoutParams DefaultParams() => Orientation == Orientation.Vertical ? NewParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) : NewParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        // Stack rule: children one after another along the orientation; weighted children share what is left.
        internal override (int, int) ContentSize(int widthSpec, int heightSpec)
        {
            bool vertical = Orientation == Orientation.Vertical;
            int along = 0, across = 0;
            float weights = 0;
            View[] shown = Children.Where(c => c.Visibility != ViewStates.Gone).ToArray();
            foreach (View c in shown)
            {
                if (c.LayoutParameters is MarginLayoutParams mw && mw.Weight > 0) { weights += mw.Weight; continue; }
                Add(c, widthSpec, heightSpec, vertical, ref along, ref across);
            }
            int spec = vertical ? heightSpec : widthSpec;
            int left = MeasureSpec.GetSize(spec) - along - (vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight);
            foreach (View c in shown.Where(c => c.LayoutParameters is MarginLayoutParams m && m.Weight > 0))
            {
                MarginLayoutParams m = (MarginLayoutParams)c.LayoutParameters;
                int share = MeasureSpec.GetMode(spec) == MeasureSpecMode.Unspecified ? 0 : Math.Max(0, (int)(left * m.Weight / weights) - (vertical ? m.V : m.H));
                int exact = MeasureSpec.MakeMeasureSpec(share, MeasureSpecMode.Exactly);
                if (vertical) c.Measure(ChildSpec(widthSpec, PaddingLeft + PaddingRight + m.H, m.Width), m.Height > 0 ? ChildSpec(heightSpec, 0, m.Height) : exact);
                else c.Measure(m.Width > 0 ? ChildSpec(widthSpec, 0, m.Width) : exact, ChildSpec(heightSpec, PaddingTop + PaddingBottom + m.V, m.Height));
                (int mh, int mv) = Margins(c);
                along += vertical ? c.MeasuredHeight + mv : c.MeasuredWidth + mh;
                across = Math.Max(across, vertical ? c.MeasuredWidth + mh : c.MeasuredHeight + mv);
            }
            return vertical ? (across, along) : (along, across);
        }

        private void Add(View c, int widthSpec, int heightSpec, bool vertical, ref int along, ref int across)
        {
            MeasureChild(c, widthSpec, heightSpec, vertical ? 0 : along, vertical ? along : 0);
            (int mh, int mv) = Margins(c);
            along += vertical ? c.MeasuredHeight + mv : c.MeasuredWidth + mh;
            across = Math.Max(across, vertical ? c.MeasuredWidth + mh : c.MeasuredHeight + mv);
        }
    }

    /// <summary>
    /// No relative positioning rules exist here, so children go through the base frame rule rather
    /// than being placed against each other as in Android.
    /// </summary>
    public class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public RelativeLayout(Context context) : base(context) { }
        internal RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override ViewGroup.LayoutParams NewParams(int width, int height) => new LayoutParams(width, height);
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ScrollView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal int ScrollY;
        /// <summary>
        /// The scroll jumps straight to y, and x is ignored. On Android the view animates a scroll
        /// along both axes.
        /// </summary>
        public void SmoothScrollTo(int x, int y) { ScrollY = y; }

        // The content may be as tall as it likes.
        internal override (int, int) ContentSize(int widthSpec, int heightSpec) => base.ContentSize(widthSpec, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
    }

    /// <summary>
    /// Rows are stacked like a plain vertical linear layout, without the column widths that
    /// Android's TableLayout aligns across rows.
    /// </summary>
    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        internal TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }
        internal override ViewGroup.LayoutParams DefaultParams() => NewParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
    }

    public class TableRow : LinearLayout
    {
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams() : base(MatchParent, WrapContent) { }
            /// <summary>
            /// The column index is ignored in this stub, unlike Android, which places the child in
            /// that column.
            /// </summary>
            public LayoutParams(int column) : this() { }
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float initWeight) : base(width, height) { Weight = initWeight; }
        }

        public TableRow(Context context) : base(context) { }
        internal TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override ViewGroup.LayoutParams NewParams(int width, int height) => new LayoutParams(width, height);
    }

    // Layouts may show one; the game never touches it.
    internal sealed class ProgressBar : View
    {
        internal ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override (int, int) ContentSize(int widthSpec, int heightSpec) => ((int)(48 * Screen.Density), (int)(48 * Screen.Density));
    }

    public class AbsListView : ViewGroup
    {
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
        }

        internal AbsListView(Context context) : base(context) { }
    }
}
