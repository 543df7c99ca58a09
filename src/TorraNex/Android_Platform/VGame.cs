/*
 * Lays its children out top to bottom with no padding, and raises SizeChanged with the new width
 * and height each time Android reports a size change, so listeners can fit the content to the
 * space the area actually got.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    // the game area: holds the puzzle, the rules and the game bar. Reports its size once it is known.
    public class VGame : LinearLayout
    {
        public delegate void SizeChangedEventHandler(object sender, int Width, int Height);
        public event SizeChangedEventHandler SizeChanged;
        private void On_SizeChanged(int iWidth, int iHeight)
        {
            if (SizeChanged != null)
                SizeChanged(this, iWidth, iHeight);
        }

        /// <summary>
        /// All three constructors (code, XML inflation and the JNI handle path) go through
        /// Initialize, so the orientation and padding hold however the view is made.
        /// </summary>
        public VGame(Context Context) : base(Context) { Initialize(); }
        public VGame(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet) { Initialize(); }
        public VGame(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Initialize(); }

        private void Initialize()
        {
            this.Orientation = Orientation.Vertical;
            this.SetPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// The base runs first; only the new size is passed on and the old one is dropped.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            On_SizeChanged(w, h);
        }
    }
}
