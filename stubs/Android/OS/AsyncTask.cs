// A stand-in for the Android framework: Android.OS.AsyncTask (work on a background thread, results on the UI thread).
using System.Threading;

namespace Android.OS
{
    public abstract class AsyncTask : Java.Lang.Object
    {
        public sealed class Status : Java.Lang.Object
        {
            private Status() { }
            public static readonly Status Pending = new Status(), Running = new Status(), Finished = new Status();
        }

        private Status _status = Status.Pending;

        public AsyncTask() { }

        public Status GetStatus() => _status;

        /// <summary>
        /// A second Execute starts another run here, where Android throws IllegalStateException;
        /// each call also gets its own thread rather than going through Android's serial queue.
        /// </summary>
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            _status = Status.Running;
            new Thread(() =>
            {
                Java.Lang.Object result = DoInBackground(@params);
                Device.RunOnUiThread(() => { _status = Status.Finished; OnPostExecute(result); });
            }) { IsBackground = true }.Start();
            return this;
        }

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);
        protected virtual void OnPostExecute(Java.Lang.Object result) { }
        protected virtual void OnProgressUpdate(params Java.Lang.Object[] values) { }
        protected void PublishProgress(params Java.Lang.Object[] values) => Device.RunOnUiThread(() => OnProgressUpdate(values));
    }

    public enum BuildVersionCodes { Base = 1, Gingerbread = 9, GingerbreadMr1 = 10, Honeycomb = 11, IceCreamSandwich = 14, Kitkat = 19, Lollipop = 21 }

    public static class Build
    {
        public static string Manufacturer => "Stand-in";
        public static string Model => "Headless";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Kitkat;
        }
    }
}
