// A stand-in for the Android framework: Android.Net.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _s;
        private Uri(string s) { _s = s; }
        /// <summary>
        /// Parse here accepts null and keeps it, unlike Android, which throws.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => _s;
    }
}
