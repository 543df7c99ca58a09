/*
 * A CBackground whose work is a blocking sleep for a set number of milliseconds, so the caller
 * gets Completed on the Activity's UI thread after that delay. The static Sleep also serves
 * callers who block directly.
 */
using System;

using Android.App;
using Android.Views;

using Java.Lang;

namespace TorraNex.Android_Platform
{
    public class CDelay : CBackground
    {
        private int _iSleepInMilliseconds;

        public CDelay(Activity Activity, int SleepInMilliseconds = 0)
            : base(Activity)
        {
            _iSleepInMilliseconds = SleepInMilliseconds;
        }
        public CDelay(View View, int SleepInMilliseconds)
            : base(View)
        {
            _iSleepInMilliseconds = SleepInMilliseconds;
        }

        public override object DoWork(object Parameter)
        {
            Sleep(_iSleepInMilliseconds);
            return null;
        }

        public static void Sleep(int iSleepInMilliseconds = 100)
        {
            try
            {
                // Exceptions are logged and swallowed, so an interrupted sleep just returns early.
                System.Threading.Thread.Sleep(iSleepInMilliseconds);
            }
            catch (System.Exception ex)
            {
                CCommon.LogError("Sleep", ex);
            }
        }
    }
}
