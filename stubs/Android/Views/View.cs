// A stand-in for the Android framework: Android.Views.View, measure specs and the plain measure/layout pass.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }
    [Flags] public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Top = 48, Bottom = 80, Center = 17 }
    [Flags] public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    public class Gravity : Java.Lang.Object
    {
        public static void Apply(GravityFlags gravity, int w, int h, Rect container, Rect outRect)
        {
            int cw = container.Right - container.Left, ch = container.Bottom - container.Top;
            outRect.Left = container.Left + ((gravity & GravityFlags.Right) == GravityFlags.Right ? cw - w : (gravity & GravityFlags.CenterHorizontal) != 0 && (gravity & GravityFlags.Left) != GravityFlags.Left ? (cw - w) / 2 : 0);
            outRect.Top = container.Top + ((gravity & GravityFlags.Bottom) == GravityFlags.Bottom ? ch - h : (gravity & GravityFlags.CenterVertical) != 0 && (gravity & GravityFlags.Top) != GravityFlags.Top ? (ch - h) / 2 : 0);
            outRect.Right = outRect.Left + w;
            outRect.Bottom = outRect.Top + h;
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        internal ViewTreeObserver() { }
        public event EventHandler GlobalLayout;
        internal void RaiseGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }

    public class View : Java.Lang.Object
    {
        public static class MeasureSpec
        {
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            internal LayoutChangeEventArgs() { }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        private ViewStates _visibility = ViewStates.Visible;
        private ViewGroup.LayoutParams _layoutParams;
        private ViewTreeObserver _observer;
        private Animation _animation;
        internal int Id;
        internal int BackgroundResource;
        internal bool Attached;
        internal bool Drawn;
        private bool _layoutRequested = true;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { if (attrs is XmlAttributeSet a) Apply(a); }
        /// <summary>
        /// Context stays null after this constructor, since only the two public ones set it; in
        /// Xamarin.Android a view wrapped from a Java reference reads its Context from that Java
        /// view.
        /// </summary>
        protected View(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // The attributes of a layout element this kind of view reads (id, visibility, tag, enabled, padding, background).
        internal virtual void Apply(XmlAttributeSet a)
        {
            if (a.Android("id") is string id) Id = Content.Res.ResourceTable.Reference(id);
            if (a.Android("visibility") is string v) _visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (a.Android("tag") is string tag) Tag = tag;
            if (a.Android("enabled") is string en) Enabled = bool.Parse(en);
            if (a.Android("padding") is string p) { int px = XmlAttributeSet.Dimension(p); SetPadding(px, px, px, px); }
            if (a.Android("background") is string bg && bg.StartsWith("@drawable")) BackgroundResource = Content.Res.ResourceTable.Reference(bg);
        }

        public Context Context { get; }
        public ViewGroup Parent { get; internal set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get => _visibility; set { if (_visibility != value) { _visibility = value; RequestLayout(); } } }
        public ViewGroup.LayoutParams LayoutParameters { get => _layoutParams; set { _layoutParams = value; RequestLayout(); } }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        /// <summary>
        /// The observer belongs to whichever view is topmost when asked, unlike Android, which
        /// merges a detached view's observer into the window's on attach; here handlers added
        /// before the view gets a parent stay on the old root, which LayoutPass no longer raises.
        /// </summary>
        public ViewTreeObserver ViewTreeObserver { get { View r = Root; return r._observer ??= new ViewTreeObserver(); } }
        internal Animation Animation => _animation;

        internal View Root { get { View v = this; while (v.Parent != null) v = v.Parent; return v; } }
        internal bool Shown { get { for (View v = this; v != null; v = v.Parent) if (v.Visibility != ViewStates.Visible) return false; return true; } }

        public event EventHandler Click;
        internal bool HasClick => Click != null;
        internal bool HasLongClick => LongClick != null;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (LongClick == null) return false;
            LongClickEventArgs e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
            RequestLayout();
        }

        public void SetBackgroundResource(int resid) { BackgroundResource = resid; Invalidate(); }

        public void StartAnimation(Animation animation)
        {
            _animation?.Halt();                 // a replaced animation stops without ending
            _animation = animation;
            animation.Begin(this);
        }

        public void ClearAnimation() { Animation a = _animation; _animation = null; a?.Detach(this); }

        public void Invalidate() { Drawn = false; if (Root.Attached) Device.RequestLayout(); }

        public void RequestLayout()
        {
            for (View v = this; v != null; v = v.Parent) { v.Drawn = false; v._layoutRequested = true; }
            if (Root.Attached) Device.RequestLayout();
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;

        #region Measure and layout
        /// <summary>
        /// Always runs OnMeasure and never checks that a size was set, unlike Android, which may
        /// skip an unchanged measure and throws if onMeasure never calls setMeasuredDimension.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// A view without content measures as its padding, and under AtMost as the smaller of that
        /// and the spec size, unlike Android's default onMeasure, which takes the full spec size
        /// for AtMost and honours minimum sizes.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            (int w, int h) = ContentSize(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(Resolve(w + PaddingLeft + PaddingRight, widthMeasureSpec), Resolve(h + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        // The size the view's own content wants (text, image, children), without padding.
        internal virtual (int, int) ContentSize(int widthMeasureSpec, int heightMeasureSpec) => (0, 0);

        internal static int Resolve(int desired, int spec) => MeasureSpec.GetMode(spec) switch
        {
            MeasureSpecMode.Exactly => MeasureSpec.GetSize(spec),
            MeasureSpecMode.AtMost => Math.Min(desired, MeasureSpec.GetSize(spec)),
            _ => desired,
        };

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        // Gives the view its measured size: a changed size calls OnSizeChanged; a new size or a requested layout, LayoutChange.
        internal virtual void Place()
        {
            int ow = Width, oh = Height;
            Width = MeasuredWidth; Height = MeasuredHeight;
            if (ow != Width || oh != Height) OnSizeChanged(Width, Height, ow, oh);
            if (ow != Width || oh != Height || _layoutRequested) LayoutChange?.Invoke(this, new LayoutChangeEventArgs());
            _layoutRequested = false;
        }

        internal virtual void Draw(Canvas canvas)
        {
            if (Drawn || Visibility != ViewStates.Visible) return;
            Drawn = true;
            OnDraw(canvas);
        }

        // One measure/layout/draw pass over a window's root at the given size; raises GlobalLayout.
        internal static void LayoutPass(View root, int width, int height)
        {
            root.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            root.Place();
            using (Canvas c = new Canvas()) root.Draw(c);
            root._observer?.RaiseGlobalLayout();
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnDraw(Canvas canvas) { }
        #endregion

        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        internal virtual void DispatchDetached() { Attached = false; _animation?.Halt(); OnDetachedFromWindow(); }
        internal virtual void DispatchAttached() { Attached = true; OnAttachedToWindow(); }
    }
}
