// A stand-in for the Android framework: windows, the display and the view configuration.
using System;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper { }

    [Flags] public enum WindowManagerFlags { Fullscreen = 1024, KeepScreenOn = 128 }
    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public class Window : Java.Lang.Object
    {
        internal Window() { }
        internal WindowManagerFlags Flags;
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        internal Display() { }
        public void GetMetrics(DisplayMetrics outMetrics) => Screen.Fill(outMetrics);
        /// <summary>
        /// This always reports no rotation, unlike Android, which reports the display's current
        /// rotation.
        /// </summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        private ViewConfiguration() { }
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();
        public bool HasPermanentMenuKey => false;
    }
}
