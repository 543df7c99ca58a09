// A stand-in for the Android framework: the Java.Lang peers Xamarin binds.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public Object() { }
        /// <summary>
        /// The JNI handle and ownership are ignored in this stub, unlike Xamarin, which wraps that
        /// Java instance.
        /// </summary>
        protected Object(nint javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator int(Object value) => (int)((Boxed)value).Value;
    }

    internal sealed class Boxed : Object
    {
        internal readonly object Value;
        internal Boxed(object value) { Value = value; }
        public override string ToString() => Value.ToString();
    }

    public interface ICharSequence { }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _s;
        public String(string s) { _s = s; }
        public override string ToString() => _s;
    }

    public class InterruptedException : System.Exception { }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object { private Locale() { } }
}
