// A stand-in for the Android framework: Android.Graphics (bitmaps know their size; a canvas draws nothing).
using System;

namespace Android.Graphics
{
    public enum Format { Opaque = -1, Transparent = -2, Translucent = -3 }
    [Flags] public enum PaintFlags { AntiAlias = 1 }

    public struct Color
    {
        private uint _argb;
        public Color(int argb) { _argb = (uint)argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { _argb = (uint)((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)); }
        public byte A { get => (byte)(_argb >> 24); set => _argb = (_argb & 0x00FFFFFF) | (uint)value << 24; }
        internal int ToArgb() => (int)_argb;
        public static Color Black => new Color(0, 0, 0);
        public static Color Chocolate => new Color(210, 105, 30);
        public static Color Transparent => new Color(0);
        public static Color White => new Color(255, 255, 255);
    }

    public class Bitmap : Java.Lang.Object
    {
        public sealed class Config : Java.Lang.Object
        {
            private Config() { }
            public static readonly Config Argb8888 = new Config();
        }

        private Bitmap(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
        /// <summary>
        /// Only the size is kept: the source pixels, x, y and filter are ignored, and there is none
        /// of Android's IllegalArgumentException when the area falls outside the source; 100 by 50
        /// with PostScale(2, 2) gives 200 by 100.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap((int)Math.Round(width * (m?.ScaleX ?? 1)), (int)Math.Round(height * (m?.ScaleY ?? 1)));
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawColor(Color color) { }
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
        public void Restore() { }
        /// <summary>
        /// Always returns 1 here, unlike Android, whose returned count grows with each nested save.
        /// </summary>
        public int Save() => 1;
        public void Translate(float dx, float dy) { }
    }

    public class Matrix : Java.Lang.Object
    {
        internal float ScaleX = 1, ScaleY = 1;
        public Matrix() { }
        public bool PostScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; return true; }
    }

    public class Paint : Java.Lang.Object
    {
        public sealed class Style : Java.Lang.Object
        {
            private Style() { }
            public static readonly Style Fill = new Style(), Stroke = new Style();
        }

        internal Style PaintStyle = Style.Fill;
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public Color Color { get; set; }
        public PaintFlags Flags { get; set; }
        public float StrokeWidth { get; set; }
        public void Set(Paint src) { Color = src.Color; Flags = src.Flags; StrokeWidth = src.StrokeWidth; PaintStyle = src.PaintStyle; }
        public void SetARGB(int a, int r, int g, int b) { Color = new Color(r, g, b, a); }
        public void SetStyle(Style style) { PaintStyle = style; }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }
}
