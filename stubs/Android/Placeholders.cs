// A stand-in for the Android framework: namespaces the game imports but takes nothing from.
namespace Android.Preferences { public sealed class PreferenceManager { private PreferenceManager() { } } }
namespace Android.Text.Method { public sealed class ScrollingMovementMethod { private ScrollingMovementMethod() { } } }
namespace Android.Views.InputMethods { public sealed class InputMethodManager { private InputMethodManager() { } } }
namespace Android.Webkit { public sealed class WebView { private WebView() { } } }
namespace Android.Support.V4.Graphics { public sealed class ColorUtils { private ColorUtils() { } } }
