/*
 * Typed key-value store for saving and restoring state. Each Put has a Get with a default, and
 * string, int, long and bool also have a Get without one; DateTime offers only the defaulted form.
 */
using System;

namespace TorraNex
{
    public interface IBundleAgent
    {
        void PutString(string Key, string Value);
        string GetString(string Key, string DefaultValue);
        string GetString(string Key);

        void PutInt(string Key, int Value);
        int GetInt(string Key, int DefaultValue);
        int GetInt(string Key);

        void PutLong(string Key, long Value);
        long GetLong(string Key, long DefaultValue);
        long GetLong(string Key);

        void PutBool(string Key, bool Value);
        bool GetBool(string Key, bool DefaultValue);
        bool GetBool(string Key);

        void PutDateTime(string Key, DateTime Value);
        DateTime GetDateTime(string Key, DateTime DefaultValue);
    }
}
