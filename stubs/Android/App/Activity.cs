// A stand-in for the Android framework: activities, their lifecycle and the activity stack of the device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string DataScheme { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Application : ContextWrapper
    {
        internal static readonly Application Instance = new Application();
        public static Context Context => Instance;
    }

    public class Activity : ContextThemeWrapper
    {
        private enum State { New, Created, Started, Resumed, Destroyed }

        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static Activity Top => Stack.LastOrDefault();

        private State _state;
        private Activity _caller;
        private int _requestCode = -1;
        private Result _result = Result.Canceled;
        private Intent _resultData;
        internal bool Finishing;
        internal DecorView Decor;

        private readonly int _generation = Device.Generation;

        public Activity() { Decor = new DecorView(this); }

        public Intent Intent { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager => Views.WindowManager.Instance;

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);
        public void RunOnUiThread(Action action) { if (_generation == Device.Generation) Device.RunOnUiThread(action); }

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, Decor, true);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { _result = resultCode; _resultData = data; }

        public override void StartActivity(Intent intent) => Start(intent, this, -1);
        public void StartActivityForResult(Intent intent, int requestCode) => Start(intent, this, requestCode);

        public void Finish()
        {
            if (Finishing || !Stack.Contains(this)) return;
            Finishing = true;
            Device.Post(() => Destroy(this), 0);
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnDetachedFromWindow() { }

        #region The device's activity stack
        // An intent names an activity class (started on the UI queue, as Android does after the caller's own step) or a URI to view.
        internal static void Start(Intent intent, Activity caller, int requestCode)
        {
            // An intent without a component is only reported in this stub; Android would resolve
            // it to a matching activity, and throw when none matches.
            if (intent.Component == null) { Device.Report("opened URI " + intent.Data); return; }
            Device.Post(() => Launch(intent, caller, requestCode), 0);
        }

        private static void Launch(Intent intent, Activity caller, int requestCode)
        {
            ResourceTable.Use(intent.Component.Assembly);
            Activity below = Top;
            if (below?._state == State.Resumed) { below.OnPause(); below._state = State.Started; }
            Activity a = (Activity)Activator.CreateInstance(intent.Component);
            a.Intent = intent; a._caller = caller; a._requestCode = requestCode;
            Stack.Add(a);
            Device.Report("started " + intent.Component.Name);
            a.OnCreate(null); a._state = State.Created;
            if (!a.Finishing) { a.OnStart(); a._state = State.Started; a.OnResume(); a._state = State.Resumed; }
            if (below != null && below._state == State.Started && Top != below)
            {
                // The saved bundle is thrown away in this stub. Android keeps it and passes it
                // back to OnCreate when the activity is recreated, while here OnCreate always gets
                // null.
                below.OnSaveInstanceState(new Bundle());
                below.OnStop(); below._state = State.Created;
            }
            Device.RequestLayout();
        }

        private static void Destroy(Activity a)
        {
            if (a._state == State.Destroyed) return;
            bool wasTop = Top == a;
            if (a._state == State.Resumed) { a.OnPause(); a._state = State.Started; }
            if (a._state == State.Started) a.OnStop();
            a.OnDestroy();
            a._state = State.Destroyed;
            Stack.Remove(a);
            Dialog.CloseAll(a);
            a.Decor.DispatchDetached();
            a.OnDetachedFromWindow();
            Device.Report("finished " + a.GetType().Name);
            Activity caller = a._requestCode >= 0 && Stack.Contains(a._caller) ? a._caller : null;
            Activity top = Top;
            if (top?.Finishing == true) top = null;
            if (wasTop && top != null && top._state < State.Started) { top.OnStart(); top._state = State.Started; }
            caller?.OnActivityResult(a._requestCode, a._result, a._resultData);
            if (wasTop && top != null && top == Top && top._state == State.Started) { top.OnResume(); top._state = State.Resumed; }
            Device.RequestLayout();
        }

        // The device's stop: every activity finishes, top first.
        internal static void FinishAll()
        {
            Activity[] all = Stack.AsEnumerable().Reverse().ToArray();
            foreach (Activity a in all) { a._requestCode = -1; a.Finishing = true; }
            foreach (Activity a in all) Destroy(a);
        }
        #endregion
    }
}
