/*
 * Abstracts platform services behind one interface: tagged logging at four levels, pixel
 * conversions using an SDisplayInfo snapshot, toasts, exception display, resets and version
 * lookup. Context and window manager arguments are typed as object, so callers need no platform
 * types.
 */
namespace TorraNex
{
    public interface IPlatform
    {
        void LogInfo(string Tag, string Message, bool IsShowElapsed = true);
        void LogWarn(string Tag, string Message, bool IsShowElapsed = true);
        void LogError(string Tag, string Message, bool IsShowElapsed = true);
        void LogDebug(string Tag, string Message, bool IsShowElapsed = true);

        float PixelToValue(SDisplayInfo DisplayInfo, float Pixel, enValueType ValueType);
        float ValueToPixel(SDisplayInfo DisplayInfo, float Value, enValueType ValueType);
        /// <summary>
        /// With the defaults, this sizes units across the width with no margins and no trim;
        /// margins and trim are given in pixels.
        /// </summary>
        int CalculateUnitSizeToPX(SDisplayInfo di, int NumberOfItems, int MarginBetweenEachUnitPX = 0, int MarginOfParentContainerPX = 0, enSide Side = enSide.Width, int Trim = 0);

        SDisplayInfo GetDisplayInfo(object WindowManager);
        void Toast(object Context, string Message, enDuration Duration);
        void ShowException(object Context, System.Exception ex);
        void ApplicationReset();
        void FileReset(string FileName);
        string GetVersionName(object Context);
    }

    public struct SDisplayInfo
    {
        /// <summary>
        /// Fixed dimensions of the virtual reference screen, 600 wide and 1024 high.
        /// </summary>
        public const int VIRTUAL_SCREEN_WIDTH = 600;
        public const int VIRTUAL_SCREEN_HEIGHT = 1024;

        public int HeightPixels;
        public int WidthPixels;
        public float WidthPixelsPerInch;
        public float HeightPixelsPerInch;
        public float ScreenWidthInches;
        public float ScreenHeightInches;
        public float ScaledVirtualScreenWidth;
        public float ScaledVirtualScreenHeight;
        public float ScaleDensity;
        public float DensityDPI;
        public float ScalePixels;

        public enOrentation Orentation;
    }

    public enum enDuration
    {
        Short, Long
    }

    public enum enSide
    {
        Width, Height
    }
}
