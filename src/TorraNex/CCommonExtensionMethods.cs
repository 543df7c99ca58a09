/*
 * Extension methods on TimeSpan and Dictionary. The TimeSpan ones either pick a CCommon time
 * formatter by the size of the span or forward straight to the matching CCommon formatter. The
 * Dictionary one adds an entry only when its key is absent.
 */
using System;
using System.Collections.Generic;

namespace TorraNex
{
    //  Common static Helper methods.
    public static class CCommonExtensionMethods
    {
        /// <summary>
        ///     Shorter string and rounded to one decimal.
        /// </summary>
        public static string ToShortText(this TimeSpan ts)
        {
            // Spans of an hour or more go to the hours format. Below an hour, a span under a
            // minute gets the seconds text followed by the word "seconds", and anything else uses
            // the minutes format. For example, 90 seconds has TotalHours 0.025 and TotalMinutes
            // 1.5, so it ends in FormatTimeSpanMSS.
            if (ts.TotalHours < 1.0)
            {
                if (ts.TotalMinutes < 1.0)
                {
                    return String.Format("{0} seconds", CCommon.FormatTimeSpanS(ts));
                }

                return CCommon.FormatTimeSpanMSS(ts);
            }

            return CCommon.FormatTimeSpanHMMSS(ts);
        }

        /// <summary>
        ///     Adds K/V is K does not exist.
        /// </summary>
        public static void AddIfNotExist<T1, T2>(this Dictionary<T1, T2> dic, T1 Key, T2 Value)
        {
            // An existing key keeps its old value and the new value is dropped, where
            // Dictionary.Add alone would throw on a duplicate key.
            if (!dic.ContainsKey(Key))
                dic.Add(Key, Value);
        }

        public static string FormatTimeSpanSS(this TimeSpan ts)
        {
            return CCommon.FormatTimeSpanSS(ts);
        }

        public static string FormatTimeSpanMMSS(this TimeSpan ts)
        {
            return CCommon.FormatTimeSpanMMSS(ts);
        }

        public static string FormatTimeSpanHHMMSS(this TimeSpan ts)
        {
            return CCommon.FormatTimeSpanHHMMSS(ts);
        }
    }
}
