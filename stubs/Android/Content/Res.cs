// A stand-in for the Android framework: Android.Content.Res, and the resource table the device reads from the
// game's Resource class and the Resources folder copied beside the game's assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Util;

namespace Android.Content.Res
{
    public enum Navigation { Undefined = 0, Nonav = 1, Dpad = 2, Trackball = 3, Wheel = 4 }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// In this stub Navigation starts as Nonav and changes only when set in code, whereas on
        /// Android the configuration reports the device's own navigation hardware.
        /// </summary>
        public Navigation Navigation { get; set; } = Navigation.Nonav;
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        private Resources() { }
        public Configuration Configuration { get; } = new Configuration();
        public DisplayMetrics DisplayMetrics => Screen.Metrics();
    }

    public class TypedArray : Java.Lang.Object
    {
        private readonly string[] _values;
        private readonly string[] _names;

        internal TypedArray(Views.XmlAttributeSet set, int[] attrs)
        {
            _names = attrs.Select(a => ResourceTable.Name("Attribute", a)).ToArray();
            _values = _names.Select(n => n == null || set == null ? null : set.Custom(n)).ToArray();
        }

        private string At(int index) => index >= 0 && index < _values.Length ? _values[index] : null;
        public bool GetBoolean(int index, bool defValue) => At(index) == null ? defValue : bool.Parse(At(index));
        public float GetFloat(int index, float defValue) => At(index) == null ? defValue : float.Parse(At(index), CultureInfo.InvariantCulture);
        public int GetInt(int index, int defValue) => At(index) == null ? defValue : ResourceTable.AttrInt(_names[index], At(index));
        public int GetInteger(int index, int defValue) => GetInt(index, defValue);
        /// <summary>
        /// Here a value without a leading @ is parsed as a plain integer and returned as the id,
        /// and a value that is not a number throws; Android's GetResourceId gives defValue when the
        /// attribute's value is not a resource reference.
        /// </summary>
        public int GetResourceId(int index, int defValue) => At(index) == null ? defValue : ResourceTable.Reference(At(index));
        public string GetString(int index) => At(index);
        public void Recycle() { }       // gives the array back to the pool; the values here are plain strings
    }

    internal static class ResourceTable
    {
        private static Assembly _asm;
        private static Type _res;
        private static readonly Dictionary<string, XElement> _xml = new Dictionary<string, XElement>();
        private static readonly Dictionary<(string, int), string> _names = new Dictionary<(string, int), string>();

        internal static void Use(Assembly asm)
        {
            Type res = asm.GetTypes().Where(t => t.Name == "Resource" && t.GetNestedType("Layout") != null)
                .OrderBy(t => t.Namespace == "TorraNex.Android_Platform" ? 0 : 1).FirstOrDefault();
            if (res == null || res == _res) return;
            _asm = asm; _res = res; _xml.Clear(); _names.Clear();
        }

        private static Type Res
        {
            get
            {
                if (_res == null)
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetName().Name != "Mono.Android"))
                        try { Use(a); if (_res != null) break; } catch (ReflectionTypeLoadException) { }
                return _res;
            }
        }

        internal static string Dir => Path.GetDirectoryName(_asm?.Location ?? Res?.Assembly.Location ?? AppContext.BaseDirectory);

        internal static string Name(string kind, int id)
        {
            if (!_names.TryGetValue((kind, id), out string name))
            {
                FieldInfo f = Res?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(x => x.FieldType == typeof(int) && (int)x.GetValue(null) == id);
                _names[(kind, id)] = name = f?.Name;
            }
            return name;
        }

        internal static int Id(string kind, string name)
        {
            FieldInfo f = Res?.GetNestedType(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static)
                ?? Res?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return f == null || f.FieldType != typeof(int) ? 0 : (int)f.GetValue(null);
        }

        // "@drawable/x", "@+id/x", "@color/x" ... to the resource id.
        internal static int Reference(string value)
        {
            if (!value.StartsWith("@")) return int.Parse(value, CultureInfo.InvariantCulture);
            string[] parts = value.TrimStart('@', '+').Split('/');
            string kind = parts[0] switch { "id" => "Id", "attr" => "Attribute", _ => char.ToUpper(parts[0][0]) + parts[0].Substring(1) };
            return Id(kind, parts[1]);
        }

        internal static string FilePath(string folder, string kind, int id)
        {
            string name = Name(kind, id), dir = Path.Combine(Dir, "Resources", folder);
            if (name == null || !Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).FirstOrDefault(p => string.Equals(Path.GetFileNameWithoutExtension(p), name, StringComparison.OrdinalIgnoreCase));
        }

        internal static XElement Xml(string relative)
        {
            if (!_xml.TryGetValue(relative, out XElement e))
            {
                string path = Path.Combine(Dir, relative);
                _xml[relative] = e = File.Exists(path) ? XDocument.Load(path).Root : null;
            }
            return e;
        }

        internal static XElement Layout(int id)
        {
            string path = FilePath("layout", "Layout", id) ?? throw new InvalidOperationException("No layout for resource id " + id + " (" + Name("Layout", id) + ")");
            return XDocument.Load(path).Root;
        }

        internal static int Color(int id)
        {
            string name = Name("Color", id);
            string v = Xml(Path.Combine("Resources", "values", "colors.xml"))?.Elements("color").FirstOrDefault(c => (string)c.Attribute("name") == name)?.Value.Trim()
                ?? throw new InvalidOperationException("No colour for resource id " + id);
            return ParseColor(v);
        }

        internal static int ParseColor(string v)
        {
            if (v.StartsWith("@")) return Color(Reference(v));
            string h = v.TrimStart('#');
            if (h.Length == 3 || h.Length == 4) h = string.Concat(h.Select(c => new string(c, 2)));
            uint argb = uint.Parse(h, NumberStyles.HexNumber);
            return (int)(h.Length == 6 ? argb | 0xFF000000 : argb);
        }

        // The size in pixels of a drawable (a PNG from drawable/, drawn at the screen's density).
        internal static (int, int) DrawableSize(int id)
        {
            string path = FilePath("drawable", "Drawable", id);
            if (path == null || !path.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return (0, 0);
            byte[] b = new byte[24];
            using (FileStream fs = File.OpenRead(path)) fs.ReadExactly(b, 0, 24);
            int w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
            return ((int)(w * Screen.Density), (int)(h * Screen.Density));
        }

        // An integer attribute value: a number, or a name of the attribute's enum/flag in values/attrs.xml.
        internal static int AttrInt(string attr, string value)
        {
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (value.StartsWith("0x")) return int.Parse(value.Substring(2), NumberStyles.HexNumber);
            XElement a = Xml(Path.Combine("Resources", "values", "attrs.xml"))?.Descendants("attr").FirstOrDefault(x => (string)x.Attribute("name") == attr && x.HasElements);
            XElement item = a?.Elements().FirstOrDefault(x => (string)x.Attribute("name") == value);
            if (item != null) return ParseNumber((string)item.Attribute("value"));
            return Reference(value);
        }

        private static int ParseNumber(string v) => v.StartsWith("0x") ? int.Parse(v.Substring(2), NumberStyles.HexNumber) : int.Parse(v, CultureInfo.InvariantCulture);

        internal static string Manifest(string attr)
        {
            XElement m = Xml(Path.Combine("Properties", "AndroidManifest.xml"));
            return (string)m?.Attribute(attr) ?? (string)m?.Attribute(XName.Get(attr, "http://schemas.android.com/apk/res/android"));
        }
    }
}
