// A stand-in for the Android framework: Android.Text spans (the text is kept, images in it are not drawn).
using Android.Graphics.Drawables;
using Java.Lang;

namespace Android.Text
{
    public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

    public class SpannableStringBuilder : Object, ICharSequence
    {
        private readonly string _text;
        public SpannableStringBuilder(string text) { _text = text ?? ""; }
        public void SetSpan(Object what, int start, int end, SpanTypes flags) { }
        public override string ToString() => _text;
    }
}

namespace Android.Text.Style
{
    public enum SpanAlign { Bottom = 0, Baseline = 1 }

    public class ImageSpan : Object
    {
        public ImageSpan(Drawable drawable, SpanAlign verticalAlignment) { }
    }
}
