// A stand-in for the Android framework: SurfaceView and its holder (callbacks; a canvas that draws nothing).
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);
        Canvas LockCanvas();
        void SetFormat(Format format);
        void UnlockCanvasAndPost(Canvas canvas);
    }

    public class SurfaceView : View
    {
        private sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            internal readonly List<ISurfaceHolderCallback> Callbacks = new List<ISurfaceHolderCallback>();
            internal Format Format = Format.Opaque;
            internal bool Created;
            public void AddCallback(ISurfaceHolderCallback callback) => Callbacks.Add(callback);
            // A frame: the canvas comes after about 16 ms, as a surface waits for the display.
            public Canvas LockCanvas() { if (!Created) return null; System.Threading.Thread.Sleep(16); return new Canvas(); }
            public void SetFormat(Format format) { Format = format; }
            /// <summary>
            /// Nothing reaches the screen here, unlike Android, where this posts the drawn canvas
            /// to the surface.
            /// </summary>
            public void UnlockCanvasAndPost(Canvas canvas) { }
        }

        private readonly SurfaceHolder _holder = new SurfaceHolder();

        public SurfaceView(Context context) : base(context) { }
        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SurfaceView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ISurfaceHolder Holder => _holder;
        /// <summary>
        /// The call is ignored in this stub, unlike Android, where it places the surface above the
        /// window.
        /// </summary>
        public void SetZOrderOnTop(bool onTop) { }

        // The surface exists while the view is attached and shown with a size: created, then changed on each new size.
        internal override void Place()
        {
            int ow = Width, oh = Height;
            base.Place();
            bool live = Attached && Shown && Width > 0 && Height > 0;
            if (live && !_holder.Created)
            {
                _holder.Created = true;
                foreach (ISurfaceHolderCallback cb in _holder.Callbacks.ToArray()) cb.SurfaceCreated(_holder);
                ow = -1;
            }
            else if (!live) { Destroy(); return; }
            if (ow != Width || oh != Height)
                foreach (ISurfaceHolderCallback cb in _holder.Callbacks.ToArray()) cb.SurfaceChanged(_holder, _holder.Format, Width, Height);
        }

        private void Destroy()
        {
            if (!_holder.Created) return;
            _holder.Created = false;
            foreach (ISurfaceHolderCallback cb in _holder.Callbacks.ToArray()) cb.SurfaceDestroyed(_holder);
        }

        internal override void DispatchDetached() { Destroy(); base.DispatchDetached(); }
    }
}
