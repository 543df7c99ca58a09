// A stand-in for the Android framework: text, button and image widgets (they keep their state and measure plainly).
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        private string _text = "";
        private float _textSize = 14 * Screen.Density;
        private int _maxLines = int.MaxValue;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TextView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void Apply(XmlAttributeSet a)
        {
            base.Apply(a);
            if (a.Android("textSize") is string size) _textSize = XmlAttributeSet.Dimension(size);
            if (a.Android("singleLine") == "true" || a.Android("maxLines") == "1") _maxLines = 1;
            if (a.Android("text") is string text) Text = text;
        }

        internal Color TextColor;
        public GravityFlags Gravity { get; set; }
        public int LineHeight => (int)System.Math.Round(_textSize * 1.17f);
        public string Text { get => _text; set => SetText(new Java.Lang.String(value ?? ""), BufferType.Normal); }
        /// <summary>
        /// Gives back a plain string, so spans set here are not returned, unlike Android, whose
        /// getText returns the spanned text.
        /// </summary>
        public ICharSequence TextFormatted { get => new Java.Lang.String(_text); set => SetText(value, BufferType.Spannable); }

        public virtual void SetMaxLines(int maxLines) { _maxLines = maxLines; RequestLayout(); }
        public virtual void SetSingleLine() { _maxLines = 1; RequestLayout(); }
        public virtual void SetSingleLine(bool singleLine) { _maxLines = singleLine ? 1 : int.MaxValue; RequestLayout(); }
        public virtual void SetText(ICharSequence text, BufferType type) { _text = text?.ToString() ?? ""; RequestLayout(); }
        public void SetTextColor(Color color) { TextColor = color; Invalidate(); }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            // Every unit but Px is scaled by density alone, so Sp ignores the font scale and Pt,
            // In and Mm act as dp, unlike Android's TypedValue conversion.
            float px = unit == ComplexUnitType.Px ? size : size * Screen.Density;
            if (px != _textSize) { _textSize = px; RequestLayout(); }
        }

        // Plain text metrics: each character about half the text size wide; lines wrap at the width offered.
        internal override (int, int) ContentSize(int widthSpec, int heightSpec)
        {
            float charWidth = _textSize * 0.55f;
            string[] lines = _text.Split('\n');
            int width = (int)System.Math.Ceiling(lines.Max(l => l.Length) * charWidth);
            int avail = MeasureSpec.GetSize(widthSpec) - PaddingLeft - PaddingRight;
            int rows = lines.Length;
            if (MeasureSpec.GetMode(widthSpec) != MeasureSpecMode.Unspecified && width > avail && avail > 0)
            {
                rows = lines.Sum(l => System.Math.Max(1, (int)System.Math.Ceiling(l.Length * charWidth / avail)));
                width = avail;
            }
            return (width, LineHeight * System.Math.Min(rows, _maxLines));
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        internal Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// The style attribute and resource are ignored here; Android applies them to the button.
        /// </summary>
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        private bool _checked;
        internal CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override void Apply(XmlAttributeSet a)
        {
            base.Apply(a);
            if (a.Android("checked") is string c) _checked = bool.Parse(c);
        }

        public bool Checked { get => _checked; set { _checked = value; Invalidate(); } }

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }
    }

    public class ToggleButton : CompoundButton
    {
        internal ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public sealed class ScaleType : Java.Lang.Object
        {
            private ScaleType() { }
            public static readonly ScaleType FitCenter = new ScaleType(), FitXy = new ScaleType();
        }

        internal int ImageResource;
        internal Drawable Image;
        internal ScaleType Scale = ScaleType.FitCenter;

        public ImageView(Context context) : base(context) { }
        internal ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override void Apply(XmlAttributeSet a)
        {
            base.Apply(a);
            if (a.Android("src") is string src) SetImageResource(ResourceTable.Reference(src));
        }

        public int ImageAlpha { get; set; } = 255;
        /// <summary>
        /// Setting the alpha asks for no redraw, unlike Android, whose setImageAlpha invalidates
        /// the view.
        /// </summary>
        public void SetAlpha(int alpha) { ImageAlpha = alpha; }
        public void SetImageBitmap(Bitmap bm) => SetImageDrawable(new ImageDrawable(bm));
        public void SetImageDrawable(Drawable drawable) { Image = drawable; ImageResource = drawable?.ResourceId ?? 0; RequestLayout(); }
        public void SetImageResource(int resId) { ImageResource = resId; Image = Drawable.FromResource(resId); RequestLayout(); }
        public void SetScaleType(ScaleType scaleType) { Scale = scaleType; }

        internal override (int, int) ContentSize(int widthSpec, int heightSpec) => Image == null ? (0, 0) : (Image.IntrinsicWidth, Image.IntrinsicHeight);
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        internal ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
    }
}
