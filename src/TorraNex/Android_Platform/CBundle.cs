/*
 * Wraps an Android Bundle behind IBundleAgent, with typed put and get pairs that call the Bundle's
 * own methods directly. Strings differ: an empty stored value reads back as the default. DateTime
 * has no Bundle type, so it is stored as a six-int array of year, month, day, hour, minute and
 * second and rebuilt from that array.
 */
using System;
using System.Text;
using Android.OS;

namespace TorraNex.Android_Platform
{
    /// <summary>
    /// Abstracts away our dependency on Android Bundle objects.
    /// </summary>
    public class CBundle : IBundleAgent
    {

        Bundle _bundle;

        public CBundle(Bundle Bundle)
        {
            _bundle = Bundle;
        }

        //
        // String
        
        public void PutString(string Key, string Value)
        {
            _bundle.PutString(Key, Value);
        }

        public string GetString(string Key, string DefaultValue)
        {
            // A missing key and a key holding an empty string both yield DefaultValue, so an empty
            // string can't be read back through this overload.
            string strVal = _bundle.GetString(Key);
            if (string.IsNullOrEmpty(strVal))
            {
                return DefaultValue;
            }
            else
            {
                return strVal;
            }
        }

        /// <summary>
        /// There is no default here, so a missing key comes back as null.
        /// </summary>
        public string GetString(string Key)
        {
            return _bundle.GetString(Key);
        }

        //
        // int

        public void PutInt(string Key, int Value)
        {
            _bundle.PutInt(Key, Value);
        }

        public int GetInt(string Key, int DefaultValue)
        {            
            return _bundle.GetInt(Key, DefaultValue);      
        }

        /// <summary>
        /// Without a default, Android's Bundle returns 0 for a missing key.
        /// </summary>
        public int GetInt(string Key)
        {
            return _bundle.GetInt(Key);
        }

        //
        // long;

        public void PutLong(string Key, long Value)
        {
            _bundle.PutLong(Key, Value);
        }

        public long GetLong(string Key, long DefaultValue)
        {
            return _bundle.GetLong(Key, DefaultValue);
        }

        public long GetLong(string Key)
        {
            return _bundle.GetLong(Key);
        }

        //
        // bool
        
        public void PutBool(string Key, bool Value)
        {
            _bundle.PutBoolean(Key, Value);
        }

        public bool GetBool(string Key, bool DefaultValue)
        {
            return _bundle.GetBoolean(Key, DefaultValue);
        }

        public bool GetBool(string Key)
        {
            return _bundle.GetBoolean(Key);
        }


        //
        // DateTime

        public void PutDateTime(string Key, DateTime Value)
        {
            // Milliseconds and DateTimeKind are not stored, so a value with 250 ms reads back with
            // 0 ms.
            int[] intArray = new int[] { Value.Year, Value.Month, Value.Day, Value.Hour, Value.Minute, Value.Second };
            _bundle.PutIntArray(Key, intArray);
        }

        public DateTime GetDateTime(string Key, DateTime DefaultValue)
        {
            if (!_bundle.ContainsKey(Key))
            {
                return DefaultValue;
            }

            // This expects the array written by PutDateTime. An array with fewer than six items,
            // or parts outside DateTime's ranges, throws inside the try; the error is logged with
            // the key and then rethrown.
            int[] intArray = _bundle.GetIntArray(Key);            
            try
            {
                return new DateTime(intArray[0], intArray[1], intArray[2], intArray[3], intArray[4], intArray[5]);
            }
            catch (Exception ex)
            {
                CCommon.LogError(string.Format("GetDateTime(), Key = {0}", Key), ex, false);
                throw;
            }
        }
    }
}
