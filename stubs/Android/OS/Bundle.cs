// A stand-in for the Android framework: Android.OS.Bundle.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _map = new Dictionary<string, object>();

        public Bundle() { }

        internal object Get(string key) => _map.TryGetValue(key, out object v) ? v : null;
        internal void Put(string key, object value) { _map[key] = value; }
        private T Get<T>(string key, T defaultValue) => _map.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public bool ContainsKey(string key) => _map.ContainsKey(key);
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public string GetString(string key) => Get<string>(key, null);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutIntArray(string key, int[] value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutString(string key, string value) => Put(key, value);
    }
}
