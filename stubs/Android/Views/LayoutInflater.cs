// A stand-in for the Android framework: LayoutInflater reads src/Resources/layout/<name>.xml (named through the game's
// Resource class) and builds the views by element name through their (Context, IAttributeSet) constructors.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    // The attributes of one layout element.
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly XElement _e;
        internal XmlAttributeSet(XElement e) { _e = e; }

        internal string Android(string name) => (string)_e.Attribute(XName.Get(name, AndroidNs));
        internal string Custom(string name) => (string)_e.Attributes().FirstOrDefault(a => a.Name.LocalName == name && !a.IsNamespaceDeclaration && a.Name.NamespaceName != AndroidNs);

        // A layout size: match_parent, wrap_content, px, dp/dip/sp (at the screen's density) or a plain number.
        internal static int Dimension(string v)
        {
            if (v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            if (v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            string num = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float f = float.Parse(num, CultureInfo.InvariantCulture);
            return (int)Math.Round(v.EndsWith("px") || num.Length == v.Length ? f : f * Screen.Density);
        }

        internal ViewGroup.LayoutParams Params(ViewGroup parent)
        {
            ViewGroup.LayoutParams p = parent.NewParams(Dimension(Android("layout_width") ?? "wrap_content"), Dimension(Android("layout_height") ?? "wrap_content"));
            if (p is ViewGroup.MarginLayoutParams m)
            {
                int all = Android("layout_margin") is string s ? Dimension(s) : 0;
                // A side's own margin wins over layout_margin here, whereas Android applies
                // layout_margin to all four sides when it is set: margin 8dp with marginTop 4dp
                // gives top 8 px here, 16 px on Android.
                int Margin(string a, string b) => (Android(a) ?? Android(b)) is string x ? Dimension(x) : all;
                m.LeftMargin = Margin("layout_marginLeft", "layout_marginStart"); m.RightMargin = Margin("layout_marginRight", "layout_marginEnd");
                m.TopMargin = Margin("layout_marginTop", "layout_marginTop"); m.BottomMargin = Margin("layout_marginBottom", "layout_marginBottom");
                if (Android("layout_weight") is string w) m.Weight = float.Parse(w, CultureInfo.InvariantCulture);
            }
            return p;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            XElement e = ResourceTable.Layout(resource);
            // A merge root is added to root even with attachToRoot false; Android throws
            // InflateException unless root is given and attachToRoot is true.
            if (e.Name.LocalName == "merge") { AddChildren(e, root); return root; }
            View v = Create(e);
            AddChildren(e, v as ViewGroup);
            if (root == null) return v;
            ViewGroup.LayoutParams p = new XmlAttributeSet(e).Params(root);
            if (!attachToRoot) { v.LayoutParameters = p; return v; }
            root.AddView(v, p);
            return root;
        }

        private void AddChildren(XElement e, ViewGroup parent)
        {
            foreach (XElement c in e.Elements())
            {
                if (c.Name.LocalName == "include")
                {
                    // Attributes on the include element, such as android:id or layout sizes, are
                    // ignored here; Android applies them to the included root.
                    Inflate(ResourceTable.Reference((string)c.Attribute("layout")), parent, true);
                    continue;
                }
                View v = Create(c);
                AddChildren(c, v as ViewGroup);
                parent.AddView(v, new XmlAttributeSet(c).Params(parent));
            }
        }

        private View Create(XElement e)
        {
            string name = e.Name.LocalName;
            if (name.StartsWith("android.")) name = string.Join(".", name.Split('.').Select(p => char.ToUpper(p[0]) + p.Substring(1)));
            Type t = name.Contains('.') && !name.StartsWith("Android.")
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null)
                : typeof(View).Assembly.GetType(name) ?? typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
            if (t == null) throw new InvalidOperationException("Unknown view type in layout: " + name);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
                ?? throw new InvalidOperationException(name + " has no (Context, IAttributeSet) constructor");
            try { return (View)ctor.Invoke(new object[] { Context, new XmlAttributeSet(e) }); }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
        }
    }
}
