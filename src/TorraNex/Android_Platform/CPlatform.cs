/*
 * Android implementation of IPlatform: static helpers read display metrics, the OS build level,
 * the manufacturer and the configuration to decide screen scaling, hardware keys, orientation and
 * which app store to open. Instance methods convert between pixels and scaled units, log through
 * Android's Log, show toasts and reset the app's files. GetDisplayInfo(object) reads
 * DisplayMetrics from a window manager, passes them to the static GetDisplayInfo, and then sets
 * the orientation, which the static version leaves Undefined. PixelToValue and ValueToPixel rely
 * on the scale fields that GetDisplayInfo fills. ShowException reports through Toast, and
 * ApplicationReset calls FileReset once per file.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android;
using Android.App;
using System.Text;
namespace TorraNex.Android_Platform
{
  public class CPlatform : IPlatform
  {
    /// <summary>
    /// Physical size is pixels divided by dots per inch. For example, 1080 px at 420 dpi gives
    /// about 2.57 inches. Orientation stays Undefined until the instance overload sets it.
    /// </summary>
    public static SDisplayInfo GetDisplayInfo(DisplayMetrics dm)
    {
      SDisplayInfo di = new SDisplayInfo();
      di.HeightPixels = dm.HeightPixels;
      di.WidthPixels = dm.WidthPixels;
      di.WidthPixelsPerInch = dm.Xdpi;
      di.HeightPixelsPerInch = dm.Ydpi;
      di.ScreenWidthInches = dm.WidthPixels / dm.Xdpi;
      di.ScreenHeightInches = dm.HeightPixels / dm.Ydpi;
      di.Orentation = enOrentation.Undefined;
      di.ScaleDensity = dm.ScaledDensity;
      di.DensityDPI = dm.Density;
      // The cast to double keeps this from becoming integer division, so the result is the
      // fractional ratio of real pixels to the virtual screen size.
      di.ScaledVirtualScreenWidth = (float)(di.WidthPixels / (double)SDisplayInfo.VIRTUAL_SCREEN_WIDTH);
      di.ScaledVirtualScreenHeight = (float)(di.HeightPixels / (double)SDisplayInfo.VIRTUAL_SCREEN_HEIGHT);

      //dynamically get the best scale for the current device
      var scale = ((float)Math.Sqrt((double)(dm.HeightPixels * dm.WidthPixels))) / 640f;

      // The scale is the geometric mean of the two sides divided by 640. For example, 1080x1920
      // gives sqrt(2073600) = 1440, and 1440 / 640 = 2.25, so ScalePixels is 58.5.
      di.ScalePixels = scale * 26f;

      return di;
    }

    public static bool HasGPS(Context Context)
    {
      return Context.PackageManager.HasSystemFeature(PackageManager.FeatureLocationGps);
    }

    public static bool HasDPad(Context Context)
    {
      return Context.Resources.Configuration.Navigation == Android.Content.Res.Navigation.Dpad;
    }

    /// <summary>
    /// API 10 and below always report a key, and API 14 and above ask ViewConfiguration. API 11 to
    /// 13 match neither branch and fall through to false.
    /// </summary>
    public static bool HasPermanentHardwareMenuKey(Context Context)
    {
      // Assume pre-ICS devices have hardware menu key
      if (Build.VERSION.SdkInt <= BuildVersionCodes.GingerbreadMr1)
      {
        return true;
      }

      // ICS+ devices might
      else if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
      {
        if (ViewConfiguration.Get(Context).HasPermanentMenuKey)
        {
          return true;
        }
      }

      return false;
    }

    //Provides a very crude assessment of the OS being run. This can obviously be fooled, but
    //in this case it is primarily done to ascertain whether certain UI features are available.
    public static bool IsOlderDevice() { return (Build.VERSION.SdkInt <= BuildVersionCodes.GingerbreadMr1) ? true : false; }

    /// <summary>
    /// API 10 and below get fixed Portrait. Newer devices get SensorPortrait, which lets either
    /// portrait direction follow the sensor.
    /// </summary>
    public static void SetDefaultOrientation(Android.App.Activity Activity)
    {
      if (CPlatform.IsOlderDevice()) { Activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait; }
      else { Activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait; }
    }

    /// <summary>
    /// Because the back key result mirrors the menu key result, HasVirtualMenuKey and
    /// HasVirtualBackButtonKey always agree.
    /// </summary>
    public static bool HasPermanentHardwareBackButtonKey(Context Context)
    {
      //always when has a hardware menu key
      return HasPermanentHardwareMenuKey(Context);
    }

    public static bool HasVirtualMenuKey(Context Context)
    {
      return !HasPermanentHardwareMenuKey(Context);
    }

    public static bool HasVirtualBackButtonKey(Context Context)
    {
      return !HasPermanentHardwareBackButtonKey(Context);
    }

    /// <summary>
    /// On versions before Honeycomb this does nothing.
    /// </summary>
    public static void SetChromeVisibility(View View, bool IsHide)
    {
      if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
      {
        if (IsHide) { View.SystemUiVisibility = StatusBarVisibility.Hidden; }
        else { View.SystemUiVisibility = StatusBarVisibility.Visible; }
      }
    }

    // A Kindle Fire reports Build.MANUFACTURER as "Amazon". If it reports a "Kindle Fire"
    // (or "KF...") model then it can be assumed to have the amzn appstore installed.
    public static bool IsKindleFire()
    {
      // The manufacturer and full model comparisons ignore case, but the "KF" prefix check is
      // case-sensitive.
      return Build.Manufacturer.Equals("Amazon", StringComparison.CurrentCultureIgnoreCase) &&
             (Build.Model.Equals("Kindle Fire", StringComparison.CurrentCultureIgnoreCase) ||
                         Build.Model.StartsWith("KF"));
    }

    /// <summary>
    /// The cut-off here is below Gingerbread, not at or below GingerbreadMr1 as in
    /// SetDefaultOrientation. As a result, API 9 and 10 get SensorPortrait here but Portrait there.
    /// </summary>
    public static void SetOrientationToPortrait(Activity Activity)
    {
      if (Build.VERSION.SdkInt < BuildVersionCodes.Gingerbread)
      {
        Activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
        return;
      }

      Activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait;
    }

    /// <summary>
    /// The store is chosen by IsKindleFire. If the market link throws, the same store's http link
    /// is tried, and an exception from that fallback propagates to the caller.
    /// </summary>
    public static void GoToStore(Activity Activity)
    {
      CStoreBase Store = null;
      if (IsKindleFire()) { Store = new CAmazonStore(); }
      else { Store = new CGooglePlayStore(); }
      try { Store.LinkToMarketProductDetails(Activity, CStoreBase.enApp.TorraNex); }
      catch (Exception) {
        Store.LinkToHttpProductDetails(Activity, CStoreBase.enApp.TorraNex);
      }
    }

    public static void GoToProductListings(Activity Activity)
    {
      CStoreBase Store = null;
      if (IsKindleFire()) { Store = new CAmazonStore(); }
      else { Store = new CGooglePlayStore(); }
      try { Store.LinkToMarketProductList(Activity); }
      catch (Exception) {
        Store.LinkToHttpProductList(Activity);
      }
    }
    /// <summary>
    /// Margins are counted for NumberOfItems + 1 gaps, so both outer edges are included, and the
    /// parent margin is taken from both sides. For example, width 1080, 4 items, margin 8 and
    /// parent margin 10 gives (1080 - 40 - 20) / 4 = 255. Integer division truncates, and zero
    /// items throws DivideByZeroException.
    /// </summary>
    public int CalculateUnitSizeToPX(SDisplayInfo di, int NumberOfItems, int MarginBetweenEachUnitPX = 0, int MarginOfParentContainerPX = 0, enSide Side = enSide.Width, int Trim = 0)
    {
      int result = 0;
      switch (Side)
      {
        case enSide.Width: result = di.WidthPixels - Trim; break;
        case enSide.Height: result = di.HeightPixels - Trim; break;
      }

      result = (result - ( MarginBetweenEachUnitPX * (NumberOfItems+1) ) - (MarginOfParentContainerPX * 2) ) / NumberOfItems;
      return result;
    }

    public SDisplayInfo GetDisplayInfo(object WindowManager)
    {
      IWindowManager WM = (IWindowManager)WindowManager;
			var displayMetrics = new DisplayMetrics();
			var display = WM.DefaultDisplay;
      display.GetMetrics(displayMetrics);
      SDisplayInfo di = GetDisplayInfo(displayMetrics);
      // Rotation 0 or 180 is treated as Vertical, and 90 or 270 as Horizonal, relative to the
      // display's natural orientation.
      di.Orentation = (display.Rotation == SurfaceOrientation.Rotation0 || display.Rotation == SurfaceOrientation.Rotation180) ? enOrentation.Vertical : enOrentation.Horizonal;
      return di;
    }

    /// <summary>
    /// Unrecognised types divide by ScaleDensity, so 90 px at density 3 gives 30. ValueToPixel
    /// applies the inverse multiplication with the same field.
    /// </summary>
    public float PixelToValue(SDisplayInfo DisplayInfo, float Pixel, enValueType ValueType = enValueType.DensityDPI)
    {
      switch (ValueType)
      {
        case enValueType.ScaledVirtualScreenHeight: return Pixel / DisplayInfo.ScaledVirtualScreenHeight;
        case enValueType.ScaledVirtualScreenWidth: return Pixel / DisplayInfo.ScaledVirtualScreenWidth;
        default: return Pixel / DisplayInfo.ScaleDensity;
      }
    }

    public float ValueToPixel(SDisplayInfo DisplayInfo, float DevicePixel, enValueType ValueType = enValueType.DensityDPI)
    {
      switch (ValueType)
      {
        case enValueType.ScaledVirtualScreenHeight: return DevicePixel * DisplayInfo.ScaledVirtualScreenHeight;
        case enValueType.ScaledVirtualScreenWidth: return DevicePixel * DisplayInfo.ScaledVirtualScreenWidth;
        default: return DevicePixel * DisplayInfo.ScaleDensity;
      }
    }

    /// <summary>
    /// When requested, the elapsed time from CCommon's Info clock is appended after the message
    /// with an "I" marker. The other log levels use their own clock and marker letter.
    /// </summary>
    public void LogInfo(string Tag, string Message, bool IsShowElapsed = false)
    {
      if (IsShowElapsed) Log.Info(Tag, Message + ": I " + CCommon.Elapsed(CCommon.enClock.Info));
      else Log.Info(Tag, Message);
    }

    public void LogDebug(string Tag, string Message, bool IsShowElapsed = false)
    {
      if (IsShowElapsed) Log.Debug(Tag, Message + ": D " + CCommon.Elapsed(CCommon.enClock.Debug));
      else Log.Debug(Tag, Message);
    }

    public void LogWarn(string Tag, string Message, bool IsShowElapsed = false)
    {
      if (IsShowElapsed) Log.Warn(Tag, Message + ": W " + CCommon.Elapsed(CCommon.enClock.Warn));
      else Log.Warn(Tag, Message);
    }

    public void LogError(string Tag, string Message, bool IsShowElapsed = false)
    {
      if (IsShowElapsed) Log.Error(Tag, Message + ": E " + CCommon.Elapsed(CCommon.enClock.Error));
      else Log.Error(Tag, Message);
    }

    /// <summary>
    /// Context must be an Android Context, or the cast throws. Any duration other than Long shows a
    /// short toast.
    /// </summary>
    public void Toast(object Context, string Message, enDuration Duration)
    {
      Context context = (Context)Context;
      ToastLength toastLength;
      switch (Duration)
      {
        case enDuration.Short: toastLength = ToastLength.Short; break;
        case enDuration.Long: toastLength = ToastLength.Long; break;
        default: toastLength = ToastLength.Short; break;
      }

      Android.Widget.Toast.MakeText(context, Message, toastLength).Show();
    }

    public void ShowException(object Context, Exception ex)
    {
      System.Text.StringBuilder ErrorMsg = new System.Text.StringBuilder();
      // Walks the InnerException chain, putting one message per line with the outermost first. ex
      // must not be null on entry.
      do
      {
        if (ErrorMsg.Length > 0) ErrorMsg.Append("\r\n");
        ErrorMsg.Append(ex.Message);
        ex = ex.InnerException;
      } while (ex != null);

      this.Toast(Context, ErrorMsg.ToString(), enDuration.Long);
    }


    public void ApplicationReset()
    {
      // Each file is reset independently, so a failure on one does not stop the rest.
      string[] Files = { CCommon.CONFIG_FILE, CCommon.GAME_STATISTICS_FILE, CCommon.APP_STATISTICS_FILE, CCommon.LAST_GAME_FILE, CCommon.ACHIEVEMENTS_FILE, CCommon.UNDO_FILE, CCommon.VERSION_FILE };
      foreach (string F in Files)
      {
        FileReset(F);
      }
    }
    public void FileReset(string FileName)
    {
      // All exceptions are discarded, which leaves a failed reset silent to the caller.
      try
      {
        CFileSystem FS = new CFileSystem(FileName, false);
        FS.Reset();
      }
      catch (Exception)
      {
      }
    }

    public string GetVersionName(object Context)
    {
      Context context = (Context)Context;
      // Flags 0 requests only the basic package info, which is enough for VersionName.
      return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
    }
  }
}
