// A stand-in for the Android framework: Android.Util, and the device's fixed phone screen.
namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public interface IAttributeSet { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int HeightPixels { get; set; }
        public float ScaledDensity { get; set; }
        public int WidthPixels { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
    }

    public static class Log
    {
        internal static bool Echo = System.Environment.GetEnvironmentVariable("ANDROID_LOG") == "1";
        /// <summary>
        /// Returns 0 here, where Android returns the number of bytes written, and prints only when
        /// the ANDROID_LOG variable is 1.
        /// </summary>
        private static int Write(string level, string tag, string msg) { if (Echo) System.Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
    }

    // The device's screen: 720x1280 pixels at density 2 (320 dpi).
    internal static class Screen
    {
        internal const int Width = 720, Height = 1280;
        internal const float Density = 2f;
        internal static DisplayMetrics Metrics() => Fill(new DisplayMetrics());
        internal static DisplayMetrics Fill(DisplayMetrics m)
        {
            m.WidthPixels = Width; m.HeightPixels = Height; m.Density = Density; m.ScaledDensity = Density; m.Xdpi = 320; m.Ydpi = 320;
            return m;
        }
    }
}
