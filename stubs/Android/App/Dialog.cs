// A stand-in for the Android framework: dialogs and toasts, put on the device's screen and reported.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        internal static readonly List<Dialog> Open = new List<Dialog>();
        internal readonly Context Owner;
        internal readonly DecorView Decor;

        internal Dialog(Context context) { Owner = context; Decor = new DecorView(context); }

        public event EventHandler CancelEvent;
        public event EventHandler DismissEvent;

        internal virtual string Describe => "dialog";

        public void Show()
        {
            if (Open.Contains(this)) return;
            Open.Add(this);
            Device.Report("dialog " + Describe);
            Device.RequestLayout();
        }

        public void Dismiss()
        {
            if (!Open.Remove(this)) return;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        internal void Cancel()
        {
            if (!Open.Contains(this)) return;
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        // An activity's dialogs go with its window, without events.
        internal static void CloseAll(Activity owner) => Open.RemoveAll(d => d.Owner == owner);
    }

    public class AlertDialog : Dialog
    {
        internal const int Positive = -1, Negative = -2, Neutral = -3;
        internal string Title, Message;
        internal int Icon;
        internal readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> Buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        private AlertDialog(Context context) : base(context) { }

        internal override string Describe => "\"" + Title + "\"" + (Message == null ? "" : ": " + Message.Replace("\n", " ")) +
            string.Concat(Buttons.OrderByDescending(b => b.Key).Select(b => " [" + (b.Key == Positive ? "positive" : b.Key == Negative ? "negative" : "neutral") + ": " + b.Value.Item1 + "]"));

        // A press on one of its buttons: the handler runs, then the dialog is dismissed.
        internal bool Press(int which)
        {
            if (!Buttons.TryGetValue(which, out var b)) return false;
            b.Item2?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _d;
            public Builder(Context context) { _d = new AlertDialog(context); }
            /// <summary>
            /// Create returns the same dialog on every call in this stub, whereas Android's builder
            /// makes a new dialog each time.
            /// </summary>
            public AlertDialog Create() => _d;
            public Builder SetIcon(int iconId) { _d.Icon = iconId; return this; }
            public Builder SetMessage(string message) { _d.Message = message; return this; }
            public Builder SetTitle(string title) { _d.Title = title; return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _d.Buttons[Negative] = (text, handler); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _d.Buttons[Positive] = (text, handler); return this; }
            public Builder SetView(View view) { _d.Decor.AddView(view); return this; }
            public AlertDialog Show() { _d.Show(); return _d; }
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        private readonly string _text;
        private Toast(string text) { _text = text; }
        /// <summary>
        /// The context and duration are ignored, and Show only reports the text; Android shows the
        /// toast on screen for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Device.Report("toast " + _text);
    }
}
