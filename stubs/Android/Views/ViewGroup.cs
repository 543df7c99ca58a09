// A stand-in for the Android framework: Android.Views.ViewGroup (the view tree) and its layout params.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Android's ViewGroup is abstract and leaves laying out children to subclasses. This stub's
    /// ViewGroup can be created directly, and it measures its children like a frame.
    /// </summary>
    public class ViewGroup : View
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            /// <summary>
            /// Android makes this constructor public. The stub keeps it internal.
            /// </summary>
            internal MarginLayoutParams(int width, int height) : base(width, height) { }
            public int BottomMargin { get; set; }
            public int LeftMargin { get; set; }
            public int RightMargin { get; set; }
            public int TopMargin { get; set; }
            /// <summary>
            /// Android keeps weight on LinearLayout.LayoutParams only. In this stub, every margin
            /// params carries it.
            /// </summary>
            internal float Weight;
            internal int H => LeftMargin + RightMargin;
            internal int V => TopMargin + BottomMargin;
        }

        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal IReadOnlyList<View> Children => _children;
        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public void AddView(View child) => AddView(child, child.LayoutParameters ?? DefaultParams());

        public void AddView(View child, LayoutParams @params)
        {
            // This throws a .NET InvalidOperationException, whereas on Android the failure
            // surfaces as Java.Lang.IllegalStateException.
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            child.LayoutParameters = Fit(@params);
            child.Parent = this;
            _children.Add(child);
            if (Attached) child.DispatchAttached();
            RequestLayout();
        }

        public void RemoveView(View view)
        {
            if (!_children.Remove(view)) return;
            view.Parent = null;
            if (view.Attached) view.DispatchDetached();
            RequestLayout();
        }

        public void RemoveAllViews() { while (_children.Count > 0) RemoveView(_children[_children.Count - 1]); }

        // The layout params this kind of group gives its children, and the conversion of others to them.
        internal virtual LayoutParams NewParams(int width, int height) => new MarginLayoutParams(width, height);
        internal virtual LayoutParams DefaultParams() => NewParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        internal LayoutParams Fit(LayoutParams p)
        {
            LayoutParams n = NewParams(p.Width, p.Height);
            if (n.GetType().IsInstanceOfType(p)) return p;
            if (p is MarginLayoutParams m && n is MarginLayoutParams nm) { nm.LeftMargin = m.LeftMargin; nm.TopMargin = m.TopMargin; nm.RightMargin = m.RightMargin; nm.BottomMargin = m.BottomMargin; nm.Weight = m.Weight; }
            return n;
        }

        internal override View Find(int id)
        {
            if (Id == id) return this;
            foreach (View c in _children) { View f = c.Find(id); if (f != null) return f; }
            return null;
        }

        internal override void DispatchAttached() { base.DispatchAttached(); foreach (View c in _children.ToArray()) c.DispatchAttached(); }
        internal override void DispatchDetached() { foreach (View c in _children.ToArray()) c.DispatchDetached(); base.DispatchDetached(); }

        #region Measure and layout
        // Android's rule for the spec a child gets from its parent's spec and its own layout size.
        internal static int ChildSpec(int spec, int used, int childDimension)
        {
            int size = Math.Max(0, MeasureSpec.GetSize(spec) - used);
            MeasureSpecMode mode = MeasureSpec.GetMode(spec);
            if (childDimension >= 0) return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (mode == MeasureSpecMode.Unspecified) return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            return MeasureSpec.MakeMeasureSpec(size, childDimension == LayoutParams.MatchParent ? mode : MeasureSpecMode.AtMost);
        }

        internal static (int, int) Margins(View c) => c.LayoutParameters is MarginLayoutParams m ? (m.H, m.V) : (0, 0);

        internal void MeasureChild(View c, int widthSpec, int heightSpec, int usedW, int usedH)
        {
            (int mh, int mv) = Margins(c);
            LayoutParams lp = c.LayoutParameters ?? DefaultParams();
            c.Measure(ChildSpec(widthSpec, PaddingLeft + PaddingRight + mh + usedW, lp.Width), ChildSpec(heightSpec, PaddingTop + PaddingBottom + mv + usedH, lp.Height));
        }

        // Frame rule: every child measured in the whole space; the group wraps the largest.
        internal override (int, int) ContentSize(int widthSpec, int heightSpec)
        {
            int w = 0, h = 0;
            foreach (View c in _children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                MeasureChild(c, widthSpec, heightSpec, 0, 0);
                (int mh, int mv) = Margins(c);
                w = Math.Max(w, c.MeasuredWidth + mh); h = Math.Max(h, c.MeasuredHeight + mv);
            }
            return (w, h);
        }

        internal override void Place()
        {
            base.Place();
            foreach (View c in _children.ToArray()) if (c.Visibility != ViewStates.Gone && c.Parent == this) c.Place();
        }

        internal override void Draw(Canvas canvas)
        {
            if (Visibility != ViewStates.Visible) return;
            base.Draw(canvas);
            foreach (View c in _children.ToArray()) c.Draw(canvas);
        }
        #endregion
    }
}
