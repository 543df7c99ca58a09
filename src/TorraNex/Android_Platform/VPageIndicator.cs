/*
 * A view that draws a row of round dots in a line, with one highlighted to mark the active page.
 * Dot size comes from the display's scale pixels, gaps are half a dot and padding surrounds the
 * row. OnMeasure uses that size unless a dimension is Exactly, and OnDraw places the row inside
 * the view according to the configured gravity. Paints and dot drawables are created in
 * Initialize, disposed on detach and recreated on the next attach, and OnDraw draws nothing while
 * they are absent.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Android.Support.V4.View;
using Android.Runtime;
using Android.Graphics.Drawables.Shapes;

namespace TorraNex.Android_Platform
{
    public class VPageIndicator : View
    {
        const int DEFAULT_NUMBER_OF_DOTS = 3;
        const int DEFAULT_ACTIVE_DOT = 0;

        /// <summary>
        /// The dot diameter is the display's scale pixels times this factor, rounded.
        /// </summary>
        const float SCALE_FACTOR = 0.65f;

        int _iImageSizePX;

        private Android.Views.GravityFlags _gravityFlags = Android.Views.GravityFlags.Center;

        int _iNumberOfDots = DEFAULT_NUMBER_OF_DOTS;

        ShapeDrawable _dotActive;
        ShapeDrawable _dotNonActiveFill;


        Paint _paintActive;
        Paint _paintNonActiveFill;

        int _iActiveDot;

        /// <summary>
        /// Half a dot, rounded. For example, 20 px dots give 10 px gaps.
        /// </summary>
        private int _iSpacer
        {
            get { return (int)System.Math.Round(_iImageSizePX / 2.0f); } 
        }

        private int _iDrawWidth
        {
            // There is one gap fewer than there are dots. For example, 3 dots of 20 px give 60 + 2
            // * 10 = 80, plus the left and right padding.
            get { return (_iNumberOfDots * _iImageSizePX) + ((_iNumberOfDots - 1) * _iSpacer) + PaddingLeft + PaddingRight; }
        }

        private int _iDrawHeight
        {
            get { return _iImageSizePX + PaddingTop + PaddingBottom; }
        }
            

        public int NumberOfDots
        {
            get { return _iNumberOfDots; }
            set
            {
                // A count below 1 becomes 1. A layout is requested because the measured width
                // depends on the count.
                if (value == _iNumberOfDots) { return; }
                if (value < 1) { _iNumberOfDots = 1; } else { _iNumberOfDots = value; }

                RequestLayout();    // the width wraps the dots
                // If the active dot no longer exists, the ActiveDot setter clamps it to the last
                // dot and invalidates the view itself. Otherwise the view is invalidated here.
                if (ActiveDot >= _iNumberOfDots) { ActiveDot = _iNumberOfDots - 1; } else { Invalidate(); }
            }
        }

        public int ActiveDot
        {
            get { return _iActiveDot; }
            set
            {
                // The value is clamped to the range 0 to NumberOfDots - 1 before the redraw.
                if (value == _iActiveDot) { return; }
                if (value < 0) { _iActiveDot = 0; }
                else if (value >= _iNumberOfDots) { _iActiveDot = _iNumberOfDots - 1; }
                else { _iActiveDot = value; }
                Invalidate();
            }
        }

        public int ImageSizePX
        {
            get { return _iImageSizePX; }
            // Dot bounds are recalculated on every OnDraw, so a new size shows on the next draw.
            // Initialize recomputes the size from the display on re-attach and replaces this
            // value.
            set
            {
                if (_iImageSizePX == value) { return; }
                _iImageSizePX = value;
                Invalidate();
            }
        }


        public VPageIndicator(Context Context) : base(Context)
        {
            Initialize();
        }

        public VPageIndicator(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet)
        {
            // Values from the layout attributes are written straight to the fields, bypassing the
            // property setters.
            Android.Content.Res.TypedArray a = Context.ObtainStyledAttributes(AttributeSet, Resource.Styleable.VPageIndicator, 0, 0);

            try
            {
                _gravityFlags = (Android.Views.GravityFlags)a.GetInteger(Resource.Styleable.VPageIndicator_gravity, (int)Android.Views.GravityFlags.Center);
                _iNumberOfDots = a.GetInteger(Resource.Styleable.VPageIndicator_numberOfDots, DEFAULT_NUMBER_OF_DOTS);
                _iActiveDot = a.GetInteger(Resource.Styleable.VPageIndicator_activeDot, DEFAULT_ACTIVE_DOT);
            }
            finally
            {
                // The typed array is returned to the system even if reading an attribute throws.
                a.Recycle();
                a.Dispose();
            }

            Initialize();
        }
        public VPageIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        /// <summary>
        /// This must run before any draw: OnDraw returns early while _dotActive is null.
        /// </summary>
        private void Initialize()
        {
            //Determine the Pixel size of my dots...

            SDisplayInfo info = CHelper.getDisplayInfo(this.Context);

            _iImageSizePX = (int)System.Math.Round(info.ScalePixels * SCALE_FACTOR);

            _paintActive = new Paint();
            _paintActive.SetARGB(255, 243, 210, 85);
            _paintActive.SetStyle(Paint.Style.Fill);
            _paintActive.Flags = PaintFlags.AntiAlias;
            _paintActive.StrokeWidth = 0;

            _paintNonActiveFill = new Paint();
            _paintNonActiveFill.SetARGB(50, 166, 140, 42);
            _paintNonActiveFill.SetStyle(Paint.Style.Fill);
            _paintNonActiveFill.Flags = PaintFlags.AntiAlias;
            _paintNonActiveFill.StrokeWidth = 0;


            _dotActive = new ShapeDrawable(new OvalShape());
            _dotActive.Paint.Set(_paintActive);
            _dotActive.SetBounds(0, 0, _iImageSizePX, _iImageSizePX);


            _dotNonActiveFill = new ShapeDrawable(new OvalShape());
            _dotNonActiveFill.Paint.Set(_paintNonActiveFill);
            _dotNonActiveFill.SetBounds(0, 0, _iImageSizePX, _iImageSizePX);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (_dotActive == null) { return; }

            //I need to determinethe height and width of all the elements..
            int iHeight = this._iDrawHeight;
            int iWidth = this._iDrawWidth;

            Rect canvasRect = new Rect(0, 0, this.Width, this.Height);
            Rect drawRect = new Rect();

            // Computes where a rectangle the size of the dot row sits inside the view under the
            // gravity flags. The canvas is translated to that corner, and the dots start after the
            // padding.
            Android.Views.Gravity.Apply(_gravityFlags, iWidth, iHeight, canvasRect, drawRect);

            canvas.Save();
            canvas.Translate(drawRect.Left, drawRect.Top);
            int iLeft = PaddingLeft;
            int iTop = PaddingTop;

            for (int i = 0; i < _iNumberOfDots; ++i)
            {
                // Every dot reuses one of the two drawables, with new bounds set before each draw.
                if (i == ActiveDot)
                {
                    _dotActive.SetBounds(iLeft, iTop, iLeft + _iImageSizePX, iTop + _iImageSizePX);
                    _dotActive.Draw(canvas);
                }
                else
                {
                    _dotNonActiveFill.SetBounds(iLeft, iTop, iLeft + _iImageSizePX, iTop + _iImageSizePX);
                    _dotNonActiveFill.Draw(canvas);
                }

                // Moves along by one dot plus one gap.
                iLeft += _iImageSizePX + _iSpacer;
            }

            canvas.Restore();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width;
            int height;

            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);

            if (widthMode == MeasureSpecMode.Exactly)
            {
                width = MeasureSpec.GetSize(widthMeasureSpec);
            }
            else
            {
                // Any mode other than Exactly, including AtMost, gets the row's own size.
                width = _iDrawWidth;
            }

            if (heightMode == MeasureSpecMode.Exactly)
            {
                height = MeasureSpec.GetSize(heightMeasureSpec);
            }
            else
            {
                height = _iDrawHeight;
            }

            SetMeasuredDimension(width, height);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // The drawables are disposed on detach, so a view that is attached again rebuilds them
            // here.
            if (_dotActive == null) { Initialize(); }   // released when last detached
        }

        protected override void OnDetachedFromWindow()
        {
            // Each field is set to null after disposal so that OnAttachedToWindow can detect the
            // need to rebuild.
            if (_dotActive != null) { _dotActive.Dispose(); _dotActive = null; }
            if (_dotNonActiveFill != null) { _dotNonActiveFill.Dispose(); _dotNonActiveFill = null; }
            if (_paintActive != null) { _paintActive.Dispose(); _paintActive = null; }
            if (_paintNonActiveFill != null) { _paintNonActiveFill.Dispose(); _paintNonActiveFill = null; }
            base.OnDetachedFromWindow();
            CGarbageCollection.RequestGarbageCollection("VPageIndicator.OnDetachedFromWindow()");

        }
    }
}
