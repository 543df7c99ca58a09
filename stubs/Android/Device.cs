// A stand-in for the Android framework: the headless device. It owns the UI thread's queue and timers, runs the
// layout pass, keeps the reported events, and takes the launcher's typed commands (also for tests).
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class Device
    {
        internal sealed class Timer
        {
            internal long Due, Seq;
            internal Action Action;
            internal bool Canceled;
            internal void Cancel() { Canceled = true; }
        }

        private static readonly object _lock = new object();
        private static readonly List<Timer> _queue = new List<Timer>();
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static readonly List<string> _events = new List<string>();
        private static List<View> _listed = new List<View>();
        private static Thread _ui;
        private static long _seq;
        private static bool _layoutDirty;
        internal static int Generation;

        /// <summary>Each reported event (started/finished activity, opened URI, toast, dialog) as it happens.</summary>
        public static event Action<string> Reported;

        #region UI thread and queue
        private static long Now => _clock.ElapsedMilliseconds;

        internal static void RunOnUiThread(Action action) { if (Thread.CurrentThread == _ui) action(); else Post(action, 0); }

        internal static Timer Post(Action action, long delayMs)
        {
            Timer t = new Timer { Action = action };
            lock (_lock)
            {
                t.Due = Now + Math.Max(0, delayMs); t.Seq = ++_seq;
                _queue.Add(t);
                Monitor.PulseAll(_lock);
            }
            return t;
        }

        internal static void RequestLayout() { _layoutDirty = true; }

        internal static void Report(string e)
        {
            lock (_events) _events.Add(e);
            Reported?.Invoke(e);
        }

        private static bool RunOne()
        {
            Timer t;
            lock (_lock)
            {
                _queue.RemoveAll(x => x.Canceled);
                long now = Now;
                t = _queue.Where(x => x.Due <= now).OrderBy(x => x.Due).ThenBy(x => x.Seq).FirstOrDefault();
                if (t == null) return false;
                _queue.Remove(t);
            }
            t.Action();
            Layout();
            return true;
        }

        private static void Wait(long ms)
        {
            lock (_lock)
            {
                long next = _queue.Where(x => !x.Canceled).Select(x => x.Due - Now).DefaultIfEmpty(ms).Min();
                Monitor.Wait(_lock, (int)Math.Max(1, Math.Min(ms, next)));
            }
        }

        // The measure/layout pass over the top activity's window and the open dialogs (repeated while views ask for it).
        private static void Layout()
        {
            for (int i = 0; i < 5 && _layoutDirty; i++)
            {
                _layoutDirty = false;
                if (Activity.Top is Activity top) View.LayoutPass(top.Decor, Util.Screen.Width, Util.Screen.Height);
                foreach (Dialog d in Android.App.Dialog.Open.ToArray()) if (d.Decor.ChildCount > 0) View.LayoutPass(d.Decor, Util.Screen.Width, Util.Screen.Height);
            }
            _layoutDirty = false;
        }

        /// <summary>Runs the UI queue on the calling thread until nothing is ready and nothing new came for settleMs
        /// (background work posting back, timers due soon); at most maxMs.</summary>
        public static void RunUntilIdle(int settleMs = 50, int maxMs = 10000)
        {
            _ui = Thread.CurrentThread;
            Layout();
            long start = Now, quiet = Now;
            while (Now - start < maxMs)
            {
                if (RunOne()) { quiet = Now; continue; }
                long left = settleMs - (Now - quiet);
                if (left <= 0) break;
                Wait(left);
            }
        }

        /// <summary>Lets ms milliseconds pass while the UI queue runs (timers, delays, sounds), then runs until idle.</summary>
        public static void RunFor(int ms)
        {
            _ui = Thread.CurrentThread;
            long end = Now + ms;
            while (Now < end) if (!RunOne()) Wait(end - Now);
            RunUntilIdle();
        }
        #endregion

        #region Start, reset and state
        /// <summary>Forgets all activities, dialogs, queued work and events; with a home folder, sets HOME to it.
        /// The calling thread becomes the UI thread, and $HOME/Documents exists.</summary>
        public static void Reset(string home = null)
        {
            Generation++;
            lock (_lock) _queue.Clear();
            lock (_events) _events.Clear();
            Activity.Stack.Clear();
            Android.App.Dialog.Open.Clear();
            _listed.Clear();
            if (home != null) Environment.SetEnvironmentVariable("HOME", home);
            PowerOn();
        }

        private static void PowerOn()
        {
            _ui = Thread.CurrentThread;
            string home = Environment.GetEnvironmentVariable("HOME");
            if (!string.IsNullOrEmpty(home)) Directory.CreateDirectory(Path.Combine(home, "Documents"));
        }

        /// <summary>Starts the activity class marked [Activity(MainLauncher = true)] in the game assembly and runs until idle.</summary>
        public static Activity Launch(Assembly game)
        {
            Type main = game.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity with MainLauncher = true in " + game.GetName().Name);
            return Start(main);
        }

        /// <summary>Starts an activity class as the launcher does and runs until idle; returns the top activity.</summary>
        public static Activity Start(Type activity)
        {
            PowerOn();
            ResourceTable.Use(activity.Assembly);
            Activity.Start(new Intent(Application.Context, activity), null, -1);
            RunUntilIdle();
            return Top;
        }

        public static Activity Top => Activity.Top;
        public static IReadOnlyList<Activity> Activities => Activity.Stack.ToArray();
        public static bool Ended => Activity.Stack.Count == 0;
        public static AlertDialog Dialog => Android.App.Dialog.Open.OfType<AlertDialog>().LastOrDefault();
        public static string DialogTitle => Dialog?.Title;
        public static string DialogMessage => Dialog?.Message;

        /// <summary>The events reported so far, oldest first.</summary>
        public static IReadOnlyList<string> Events { get { lock (_events) return _events.ToArray(); } }

        /// <summary>The events reported since the last call.</summary>
        public static IReadOnlyList<string> TakeEvents() { lock (_events) { string[] e = _events.ToArray(); _events.Clear(); return e; } }
        #endregion

        #region Views on the screen
        private static IEnumerable<ViewGroup> Windows()
        {
            if (Android.App.Dialog.Open.LastOrDefault() is Dialog d) yield return d.Decor;
            if (Activity.Top is Activity a) yield return a.Decor;
        }

        private static IEnumerable<View> Tree(View v)
        {
            yield return v;
            if (v is ViewGroup g) foreach (View c in g.Children.ToArray()) foreach (View d in Tree(c)) yield return d;
        }

        /// <summary>The shown view with that id name (Resource.Id field), in the open dialog first, then the top activity.</summary>
        public static View Find(string idName)
        {
            int id = ResourceTable.Id("Id", idName);
            if (id == 0) return null;
            View[] all = Windows().SelectMany(Tree).Where(v => v.Id == id).ToArray();
            return all.FirstOrDefault(v => v.Shown) ?? all.FirstOrDefault();
        }

        /// <summary>The id name of a view, or null.</summary>
        public static string IdName(View v) => v.Id == 0 ? null : ResourceTable.Name("Id", v.Id);

        private static View Target(string s) =>
            int.TryParse(s, out int n) ? (n >= 0 && n < _listed.Count ? _listed[n] : null) : Find(s);

        // A tap lands on the view, or on the first shown child under it that takes clicks.
        private static View Tapped(View v, Func<View, bool> takes) => Tree(v).FirstOrDefault(x => x.Shown && takes(x));

        /// <summary>A tap on the view: nothing happens to a hidden or disabled view, nor below an open dialog. Runs until idle.</summary>
        public static bool Click(View v) => Touch(v, x => x.HasClick || x is CompoundButton, x => x.PerformClick());

        /// <summary>A long press on the view. Runs until idle.</summary>
        public static bool LongClick(View v) => Touch(v, x => x.HasLongClick, x => x.PerformLongClick());

        public static bool Click(string idName) => Click(Find(idName));
        public static bool LongClick(string idName) => LongClick(Find(idName));

        private static bool Touch(View v, Func<View, bool> takes, Func<View, bool> perform)
        {
            _ui = Thread.CurrentThread;
            bool covered = Android.App.Dialog.Open.LastOrDefault() is Dialog d && v?.Root != d.Decor;
            View t = v == null || !v.Shown || covered ? null : Tapped(v, takes);
            if (t == null || !t.Enabled) return false;
            perform(t);
            RunUntilIdle();
            return true;
        }

        /// <summary>The back key: cancels the open dialog, else the top activity's OnBackPressed. Runs until idle.</summary>
        public static void Back()
        {
            _ui = Thread.CurrentThread;
            if (Android.App.Dialog.Open.LastOrDefault() is Dialog d) d.Cancel();
            else Activity.Top?.OnBackPressed();
            RunUntilIdle();
        }

        /// <summary>Presses a button of the open dialog: "positive", "negative" or "neutral". Runs until idle.</summary>
        public static bool PressDialog(string button)
        {
            _ui = Thread.CurrentThread;
            int which = button == "positive" ? AlertDialog.Positive : button == "negative" ? AlertDialog.Negative : AlertDialog.Neutral;
            if (Dialog == null || !Dialog.Press(which)) return false;
            RunUntilIdle();
            return true;
        }

        /// <summary>A swipe on a ViewPager: left shows the next page, right the previous one. Runs until idle.</summary>
        public static bool Swipe(View pager, bool left)
        {
            _ui = Thread.CurrentThread;
            if (!(pager is ViewPager p) || !p.Shown) return false;
            p.Swipe(left ? 1 : -1);
            RunUntilIdle();
            return true;
        }

        /// <summary>Finishes every activity (top first) and runs until idle.</summary>
        public static void Quit()
        {
            _ui = Thread.CurrentThread;
            Activity.FinishAll();
            RunUntilIdle();
        }

        /// <summary>The screen: the open dialog, then the shown views that have an id, text, an image or take taps,
        /// numbered, indented under the listed view that holds them.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            _listed = new List<View>();
            if (Dialog is AlertDialog ad) sb.AppendLine("dialog " + ad.Describe);
            foreach (ViewGroup w in Windows()) List(w, 0, sb);
            if (Activity.Top == null) sb.AppendLine("(no activity)");
            return sb.ToString().TrimEnd();
        }

        private static void List(View v, int depth, StringBuilder sb)
        {
            if (v.Visibility != ViewStates.Visible) return;
            if (v.Id != 0 || v.HasClick || v is TextView t && t.Text != "" || v is ImageView)
            {
                sb.Append(new string(' ', 2 * depth)).Append(_listed.Count).Append(' ').Append(v.GetType().Name).Append(' ').Append(IdName(v) ?? "-");
                if (v is CompoundButton cb) sb.Append(cb.Checked ? " checked" : " unchecked");
                if (v is TextView tv && tv.Text != "") sb.Append(" \"").Append(tv.Text.Replace("\n", "\\n")).Append('"');
                if (v is ImageView iv && iv.ImageResource != 0) sb.Append(' ').Append(ResourceTable.Name("Drawable", iv.ImageResource) ?? iv.ImageResource.ToString());
                if (!v.Enabled) sb.Append(" disabled");
                sb.AppendLine();
                _listed.Add(v);
                depth++;
            }
            if (v is ViewGroup g) foreach (View c in g.Children.ToArray()) List(c, depth, sb);
        }
        #endregion

        #region Typed commands
        /// <summary>Runs one launcher command (screen, click, longclick, back, swipe, dialog, wait, quit) and answers
        /// with the screen, or with what went wrong.</summary>
        public static string Execute(string line)
        {
            string[] w = (line ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return Screen();
            string arg = w.Length > 1 ? w[1] : null;
            switch (w[0])
            {
                case "screen": RunUntilIdle(); break;
                case "click": if (!Click(Target(arg))) return "no enabled view to click: " + arg; break;
                case "longclick": if (!LongClick(Target(arg))) return "no enabled view to long-click: " + arg; break;
                case "back": Back(); break;
                case "swipe":
                    if (w.Length < 3 || (w[2] != "left" && w[2] != "right")) return "usage: swipe <n|idName> left|right";
                    if (!Swipe(Target(arg), w[2] == "left")) return "no view pager: " + arg;
                    break;
                case "dialog": if (!PressDialog(arg)) return "no dialog button: " + arg; break;
                case "wait": if (!int.TryParse(arg, out int ms) || ms < 0) return "usage: wait <ms>"; RunFor(ms); break;
                case "quit": Quit(); return "";
                default: return "commands: screen, click <n|idName>, longclick <n|idName>, back, swipe <n|idName> left|right, dialog positive|negative|neutral, wait <ms>, quit";
            }
            return Screen();
        }

        /// <summary>The launcher: starts the game's launcher activity, then runs each input line as a command and
        /// writes the screen after it; reported events are written as they happen. Ends on quit, end of input, or
        /// when no activity is left.</summary>
        public static void Run(Assembly game, TextReader input, TextWriter output)
        {
            Reported += e => output.WriteLine("* " + e);
            Launch(game);
            output.WriteLine(Screen());
            string line;
            while (!Ended && (line = input.ReadLine()) != null)
            {
                try { output.WriteLine(Execute(line)); }
                catch (Exception ex) { output.WriteLine("error: " + ex); }
                if (line.Trim() == "quit") break;
            }
        }
        #endregion
    }
}
