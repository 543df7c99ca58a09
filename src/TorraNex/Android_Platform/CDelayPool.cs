/*
 * The type is marked obsolete with the error flag set, so any code that uses it fails to compile;
 * its DoWork sleeps for the given milliseconds.
 */
using System;

using Android.App;

using Java.Lang;

namespace TorraNex.Android_Platform
{
    [Obsolete("Class CDelayPool is deprecated, please use CDelay instead.", true)]
    public class CDelayPool : CBackgroundPool
    {
        private int _iSleepInMilliseconds;

        public CDelayPool(int SleepInMilliseconds)
            : base()
        {
            _iSleepInMilliseconds = SleepInMilliseconds;
        }

        public override object DoWork(object Parameter)
        {
            Sleep(_iSleepInMilliseconds);
            return null;
        }

        public static void Sleep(int iSleepInMilliseconds)
        {
            try
            {
                // The InterruptedException caught below is the Java.Lang type brought in by the
                // using directive; it is ignored silently, while every other exception is logged.
                System.Threading.Thread.Sleep(iSleepInMilliseconds);
            }
            catch (InterruptedException)
            {
            }
            catch (System.Exception ex)
            {
                CCommon.LogError("Sleep", ex);
            }
        }
    }
}
