// A stand-in for the Android framework: drawables know their size (a resource's from its PNG) and draw nothing.
using Android.Content.Res;
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public class ConstantState : Java.Lang.Object
        {
            private readonly Drawable _d;
            internal ConstantState(Drawable d) { _d = d; }
            public Drawable NewDrawable() => (Drawable)_d.MemberwiseClone();
        }

        internal int ResourceId;
        internal int W = -1, H = -1;
        internal Rect Bounds = new Rect();

        public int IntrinsicWidth => W;
        public int IntrinsicHeight => H;
        public ConstantState GetConstantState() => new ConstantState(this);
        public void SetBounds(int left, int top, int right, int bottom) { Bounds = new Rect(left, top, right, bottom); }

        internal static Drawable FromResource(int id)
        {
            (int w, int h) = ResourceTable.DrawableSize(id);
            return new ImageDrawable { ResourceId = id, W = w, H = h };
        }
    }

    // A drawable from an image file or a bitmap.
    internal sealed class ImageDrawable : Drawable
    {
        internal ImageDrawable() { }
        internal ImageDrawable(Bitmap bitmap) { W = bitmap?.Width ?? -1; H = bitmap?.Height ?? -1; }
    }

    public class LayerDrawable : Drawable
    {
        internal LayerDrawable() { }
        public void Draw(Canvas canvas) { }
    }

    public class ShapeDrawable : Drawable
    {
        /// <summary>
        /// The shape is discarded in this stub, unlike Android, which keeps it and draws it.
        /// </summary>
        public ShapeDrawable(Shape s) { }
        public Paint Paint { get; } = new Paint();
        public void Draw(Canvas canvas) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object { }
    public class OvalShape : Shape { public OvalShape() { } }
}
