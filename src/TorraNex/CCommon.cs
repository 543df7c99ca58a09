/*
 * Static helpers shared across the app: tag constants and file names, fixed debug switches,
 * per-level stopwatches, logging wrappers, and TimeSpan and layout formatting. Logging, toasts,
 * display queries and exception dialogs all go through one CPlatform instance that is created when
 * the type initializes. Each log call adds a level tag, which the suffix overloads extend by one
 * dotted segment. Elapsed keeps one stopwatch per enClock value, so timing on one level doesn't
 * disturb the others.
 */
using System;
using System.Diagnostics;
using TorraNex.Android_Platform;

namespace TorraNex
{
	public class CCommon
	{
		/// <summary>
		/// Selects which of the four stopwatches Elapsed reads and restarts.
		/// </summary>
		public enum enClock
		{
			Info,
			Debug,
			Warn,
			Error
		}

		public const string BASE_TAG = "TorraNex";
		/// <summary>
		/// Level tags are the base tag plus a level letter. The suffix overloads below append one
		/// more segment, so LogInfo(HEADER_STATISTICS, ...) logs under "TorraNex.I.Stats".
		/// </summary>
		public const string DEBUG_TAG = BASE_TAG + ".D";
		public const string INFO_TAG = BASE_TAG + ".I";
		public const string WARN_TAG = BASE_TAG + ".W";
		public const string ERROR_TAG = BASE_TAG + ".E";

	    /// <summary>
	    /// File names for persisted data. CGameNumber opens LICNESE_FILE to hold its free-game
	    /// index.
	    /// </summary>
	    public const string CONFIG_FILE = "cf.bin";
	    public const string VERSION_FILE = "vr.bin";
	    public const string GAME_STATISTICS_FILE = "gs.bin";
	    public const string APP_STATISTICS_FILE = "as.bin";
	    public const string LAST_GAME_FILE = "lg.bin";
	    public const string ACHIEVEMENTS_FILE = "ac.bin";
	    public const string LICNESE_FILE = "lc.bin";
	    public const string UNDO_FILE = "ud.bin";
	    public const string FREE_GAME_INDEX = "gi.bin";

	    public const string HEADER_STATISTICS = "Stats";

		/// <summary>
		/// Returns false here, so CGameProgression's unlock thresholds take their non-zero values.
		/// </summary>
		public static bool IsDevelopmentEnvironment {
			get { 
				return false;
			}
		}
		
		/// <summary>
		/// These switches are mutable fields, unlike the read-only debug properties below, so they
		/// can be changed at run time.
		/// </summary>
		public static bool IsLogOnDetachedFromWindow = false;
		public static bool IsLogOnDestory = false;
		public static bool IsLogGarbageCollection = true;
		public static bool IsLogGarbageCollectionOfDivertedCollections = false;
		public static bool IsLogNavigation = false;

		/// <summary>
		/// Each debug property returns a constant, and only IsDebugAllowShowShuffling is on.
		/// </summary>
		public static bool IsDebugAllowShowShuffling {
			get { return true; }
		}
		public static bool IsDebugAlwaysShowTutorials {
			get { 
				return false;
			}
		}
		public static bool IsDebugForceAdvanceToNextLevel {
			get { 
	            return false;
			}
		}
		public static bool IsDebugAlwaysShowFlames {
			get { 
	            return false;
			}
		}
		public static bool IsDebugAlwaysShowFireworks {
			get { 
	            return false;
			}
		}
		public static bool IsPredefinedImagesForHelpDocs {
			get { 
	            return false;
			}
		}
		public static bool IsPredefinedImagesForSplash {
			get { 
				return false;
			}
		}

		public static CPlatform Platform {
			get {
				return _platform;
			}
		}

		/// <summary>
		/// One shared stopwatch per enClock value. Each starts stopped, and Elapsed starts it on
		/// its first use.
		/// </summary>
		public static Stopwatch _swInfo = new Stopwatch ();
		public static Stopwatch _swDebug = new Stopwatch ();
		public static Stopwatch _swWarn = new Stopwatch ();
		public static Stopwatch _swError = new Stopwatch ();

		/// <summary>
		/// The single platform instance behind every logging, toast, display and exception call in
		/// this class.
		/// </summary>
		private static CPlatform _platform = new CPlatform ();

		/// <summary>
		/// Returns the milliseconds since the previous call for the same clock and then restarts
		/// that clock, so consecutive calls measure consecutive intervals. For example, calls at 0
		/// ms and 250 ms return "elapsed=?" and then "elapsed=250".
		/// </summary>
		public static string Elapsed(enClock Clock) {
			string s;
			Stopwatch sw;
			if (Clock == enClock.Debug) {
				sw = _swDebug;
			}
			else if (Clock == enClock.Error) {
				sw = _swError;
			}
			else if (Clock == enClock.Info) {
				sw = _swInfo;
			}
			else if (Clock == enClock.Warn) {
				sw = _swWarn;
			}
			else {
				// Reached only with a value cast outside the four defined members.
				throw new Exception ("Unhandled clock " + Clock.ToString());
			}
			if (sw.IsRunning) {
				sw.Stop ();
				s = string.Format ("elapsed={0}", sw.ElapsedMilliseconds);
				sw.Restart ();
			}
			else {
				// On first use there is no earlier mark, so no number is given and timing begins
				// now.
				s = "elapsed=?";
				sw.Start ();
			}
			return s;
		}

		public static void LogInfo(string Message, bool IsShowElapsed = false) {
			Platform.LogInfo (CCommon.INFO_TAG, Message, IsShowElapsed);
		}
		public static void LogInfo(string HeaderSuffix, string Message, bool IsShowElapsed = false) {
			Platform.LogInfo (CCommon.INFO_TAG + "." + HeaderSuffix, Message, IsShowElapsed);
		}
		public static void LogDebug(string Message, bool IsShowElapsed = false) {
			Platform.LogDebug (CCommon.DEBUG_TAG, Message, IsShowElapsed);
		}
		public static void LogDebug(string HeaderSuffix, string Message, bool IsShowElapsed = false) {
			Platform.LogDebug (CCommon.DEBUG_TAG + "." + HeaderSuffix, Message, IsShowElapsed);
		}
		/// <summary>
		/// Unlike the other single-message overloads, this one shows elapsed time by default.
		/// </summary>
		public static void LogWarn(string Message, bool IsShowElapsed = true) {
			Platform.LogWarn (CCommon.WARN_TAG, Message, IsShowElapsed);
		}
		public static void LogWarn(string HeaderSuffix, string Message, bool IsShowElapsed = false) {
			Platform.LogWarn (CCommon.WARN_TAG + "." + HeaderSuffix, Message, IsShowElapsed);
		}
		public static void LogError(string Message, bool IsShowElapsed = false) {
			Platform.LogError (CCommon.ERROR_TAG, Message, IsShowElapsed);
		}
		/// <summary>
		/// Logs the message, then walks the InnerException chain. Each level is numbered from 1,
		/// and its stack trace is logged line by line under the plain error tag.
		/// </summary>
		public static void LogError(string Message, Exception ex, bool IsShowElapsed = false) {
			int i = 0;
			Platform.LogError (CCommon.ERROR_TAG, Message, IsShowElapsed);
			while (ex != null) {
				i++;
				Platform.LogError (CCommon.ERROR_TAG, string.Format("Exception level {0}: {1}", i, ex.Message), false);
				LogExceptionStack (ex);
				ex = ex.InnerException;
			}
		}
		private static void LogExceptionStack(Exception ex) {
			// Splitting on newlines makes each stack frame its own log entry.
			foreach (var line in ex.StackTrace.Split(new char[]{'\n'})) {
				LogError (line);
			}
		}

		public static SDisplayInfo GetDisplayInfo (object WindowManager)
		{
			return Platform.GetDisplayInfo (WindowManager);
		}

        public static void Toast(object Context, string Message, enDuration Duration)
		{
			Platform.Toast (Context, Message, Duration);
		}

        /// <summary>
        /// Shows the exception through the platform before logging it. The do-while reads ex before
        /// testing it, so ex must not be null.
        /// </summary>
        public static void ShowAndLogException(object Context,Exception ex)
		{
            CCommon.LogError("Exception:");
            Platform.ShowException(Context, ex);
            do
            {
                CCommon.LogError(ex.Message);
                CCommon.LogError(ex.StackTrace);
                ex = ex.InnerException;
            } while (ex != null);
        }

		public static string FormatTimeSpanHHMMSS(TimeSpan TimeSpan) {
			// Colons must be escaped in custom TimeSpan formats. hh is only the hours component,
			// so days are dropped: 1 day 2 h 3 m 4 s gives "02:03:04".
			return TimeSpan.ToString ("hh\\:mm\\:ss");
		}

		public static string FormatTimeSpanMMSS(TimeSpan TimeSpan) {
			return TimeSpan.ToString ("mm\\:ss");
		}

		public static string FormatTimeSpanSS(TimeSpan TimeSpan) {
			return TimeSpan.ToString ("ss");
		}

		public static string FormatTimeSpanHMMSS(TimeSpan TimeSpan) {
			// The % lets a single specifier stand as a custom format. %h has no leading zero, so
			// 1:02:03 gives "1:02:03" rather than "01:02:03".
			return TimeSpan.ToString ("%h\\:mm\\:ss");
		}

		public static string FormatTimeSpanMSS(TimeSpan TimeSpan) {
			return TimeSpan.ToString ("%m\\:ss");
		}

		public static string FormatTimeSpanS(TimeSpan TimeSpan) {
			return TimeSpan.ToString ("%s");
		}
		public static string FormatTimeSpanMMMSS(TimeSpan TimeSpan) {//extend above MM:SS to three digits of minutes when there are hours
			long numMinutes; 

			// Minutes are the truncated total, so hours fold into them. 1 h 2 m 3 s gives
			// "062:03", while 5 m 7 s gives "05:07". The formats pad but never cut, so a
			// four-digit total prints in full.
			numMinutes = (long)TimeSpan.TotalMinutes;

			string strElapsedTimeLabelText;
			if (TimeSpan.Hours > 0)
			{
				strElapsedTimeLabelText = numMinutes.ToString("000") + ':' + TimeSpan.Seconds.ToString("00");
			}
			else
			{
				strElapsedTimeLabelText = numMinutes.ToString("00") + ':' + TimeSpan.Seconds.ToString("00");
			}
			return strElapsedTimeLabelText;
		}
		/// <summary>
		/// Returns the side of one square image so that NumberOfColumns fit across the shorter
		/// screen side. It leaves a padding gap on both sides of every column and a margin at each
		/// edge. For example, 720x1280 with 4 columns, margin 10 and padding 8 gives (720 - 40 -
		/// 20) / 4 = 165. Zero columns throws DivideByZeroException.
		/// </summary>
		public static int CalcImageSize(SDisplayInfo di, int NumberOfColumns, int OutsideMarginInPixels = 0, int PaddingInPixels = 0) {
			int iImageSize;

			iImageSize = (((di.WidthPixels < di.HeightPixels) ? 
				di.WidthPixels : 
				di.HeightPixels) - (PaddingInPixels * (NumberOfColumns + 1)) - (OutsideMarginInPixels * 2)) / NumberOfColumns;

			return iImageSize;
		}
	}
}
