// A stand-in for the Android framework: Android.Content.PM.
using System;

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, SensorPortrait = 7 }
    [Flags] public enum PackageInfoFlags { None = 0 }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureLocationGps = "android.hardware.location.gps";
        internal PackageManager() { }
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { VersionName = Res.ResourceTable.Manifest("versionName") };
        /// <summary>
        /// Every feature is reported missing in this stub, unlike Android, which checks the device.
        /// </summary>
        public bool HasSystemFeature(string name) => false;
    }
}
