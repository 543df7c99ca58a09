// A stand-in for the Android framework: Android.Content (contexts, intents).
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        /// <summary>
        /// defStyleAttr and defStyleRes are ignored in this stub, unlike Android, which falls back
        /// to those default styles for attributes the set does not give.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set as Views.XmlAttributeSet, attrs);
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => ResourceTable.Manifest("package");
        public Resources Resources => Resources.Instance;
        public virtual void StartActivity(Intent intent) => App.Activity.Start(intent, null, -1);
    }

    public class ContextWrapper : Context { }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs(int which) { Which = which; }
        internal int Which { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        internal Type Component;
        internal string Action;
        internal Net.Uri Data;
        internal readonly Bundle Extras = new Bundle();

        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action) { Action = action; }

        public Bundle GetBundleExtra(string name) => Extras.Get(name) as Bundle;
        public int GetIntExtra(string name, int defaultValue) => Extras.GetInt(name, defaultValue);
        public Intent PutExtra(string name, int value) { Extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Extras.PutBoolean(name, value); return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
    }
}
