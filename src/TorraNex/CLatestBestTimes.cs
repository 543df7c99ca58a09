/*
 * Keeps completed game times from a rolling 7-day window, plus an all-time Best, and persists them
 * to a bundle under prefixed keys. ApplyCanidate and Load both reset the hour, 24-hour and 7-day
 * cut-offs from the current clock. They then call refreshProperties, which fills LastHour,
 * Last24Hours and Last7Days with list entries. Because each added time first removes every slower
 * entry, the list's elapsed times never decrease in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorraNex
{
    /// <summary>
    ///     Keeps the recent best player times of the last 7 days.
    /// </summary>
    public class CLatestBestTimes : IBundleClient
    {
        private const string KEY_PREFIX = "LBT.";

        private const string KEY_COUNT = KEY_PREFIX + "C.";

        // Fixed length keys, long keys are avoided.
        private const string KEY_TEMPLATE_DATETIME = KEY_PREFIX + "D.{0}.";

        /// <summary>
        /// The {0} is the entry's list index, so keys run from 0 to Count-1 and Load reads them
        /// back in that order.
        /// </summary>
        private const string KEY_TEMPLATE_ELAPSED = KEY_PREFIX + "E.{0}.";

        private const string KEY_BEST_DATETIME = KEY_PREFIX + "BD.";

        private const string KEY_BEST_ELAPSED = KEY_PREFIX + "BE.";

        /// <summary>
        ///     A completed game time.
        /// </summary>
        public class CInfo
        {
            public System.DateTime DateTimeCompleted;
            public System.TimeSpan Elapsed;
            public CInfo(DateTime DateTime, TimeSpan PerfectGameTime)
            {
                // Seconds precision only: milliseconds and ticks are dropped, and the input's Kind
                // is not kept. A saved and reloaded time therefore compares equal to the one held
                // in memory.
                this.DateTimeCompleted = new DateTime(DateTime.Year, DateTime.Month, DateTime.Day, DateTime.Hour, DateTime.Minute, DateTime.Second);
                this.Elapsed = PerfectGameTime;
            }
        }

        private List<CInfo> _lst = new List<CInfo>();
        /// <summary>
        /// The placeholder pairs MinValue with TimeSpan.MaxValue, so any real elapsed time compares
        /// as faster than it.
        /// </summary>
        public CInfo Best = new CInfo(DateTime.MinValue, TimeSpan.MaxValue);
        /// <summary>
        /// These three stay null until refreshProperties runs, and afterwards they point at list
        /// entries.
        /// </summary>
        public CInfo Last7Days;
        public CInfo Last24Hours;
        public CInfo LastHour;
        private DateTime _dtLastHourCutOff;
        private DateTime _dtLast7DaysCutOff;
        private DateTime _dtLast24HoursCutOff;

        /// <summary>
        ///     Save to the bundle.
        /// </summary>
        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            // Save the list.
            Bundle.PutInt(KeyPrefix + KEY_COUNT, _lst.Count);
            string sk;
            for (int i = 0; i < _lst.Count; ++i)
            {
                CInfo Info = _lst[i];

                sk = String.Format(KeyPrefix + KEY_TEMPLATE_DATETIME, i);
                // Both values are stored as raw ticks, and Load rebuilds them with new
                // DateTime(ticks) and new TimeSpan(ticks).
                Bundle.PutLong(sk, Info.DateTimeCompleted.Ticks);

                sk = String.Format(KeyPrefix + KEY_TEMPLATE_ELAPSED, i);
                Bundle.PutLong(sk, Info.Elapsed.Ticks);
            }

            if (this.Best != null)
            {
                sk = KeyPrefix + KEY_BEST_DATETIME;
                Bundle.PutLong(sk, this.Best.DateTimeCompleted.Ticks);
                sk = KeyPrefix + KEY_BEST_ELAPSED;
                Bundle.PutLong(sk, this.Best.Elapsed.Ticks);
            }
        }

        /// <summary>
        ///     Load from the bundle.
        /// </summary>
        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            this._lst.Clear();
            string sk;
            int Count = 0;
            {
                // A missing count reads as 0, giving an empty list. A missing per-index value
                // reads as 0 ticks.
                Count = (Bundle.GetInt(KeyPrefix + KEY_COUNT, 0));
                for (int i = 0; i < Count; ++i)
                {
                    sk = String.Format(KeyPrefix + KEY_TEMPLATE_DATETIME, i);
                    DateTime dtDate = new DateTime(Bundle.GetLong(sk, 0));
                    sk = String.Format(KeyPrefix + KEY_TEMPLATE_ELAPSED, i);
                    TimeSpan tsValue = new TimeSpan(Bundle.GetLong(sk, 0));
                    CInfo Info = new CInfo(dtDate, tsValue);
                    this._lst.Add(Info);
                }
            }

            long l;
            sk = KeyPrefix + KEY_BEST_DATETIME;

            l = Bundle.GetLong(sk, 0);
            // A stored value of 0 or less, including a missing key, means no best time. Best then
            // returns to the placeholder, and since that placeholder saves 0 ticks, it round-trips
            // the same way.
            if (l > 0)
            {
                DateTime dtDate = new DateTime(l);
                sk = KeyPrefix + KEY_BEST_ELAPSED;
                TimeSpan tsValue = new TimeSpan(Bundle.GetLong(sk, 0));
                this.Best = new CInfo(dtDate, tsValue);
            }
            else
            {
                this.Best = new CInfo(DateTime.MinValue, TimeSpan.MaxValue);
            }

            // The cut-offs must be set first, because refreshProperties compares every entry
            // against them.
            this.configureCutOffs();
            this.refreshProperties();
        }

        /// <summary>
        ///     Sets the cut off times from now.
        /// </summary>
        private void configureCutOffs()
        {
            DateTime dt = DateTime.Now;
            this._dtLastHourCutOff = dt.AddHours(-1);
            this._dtLast24HoursCutOff = dt.AddDays(-1);
            this._dtLast7DaysCutOff = dt.AddDays(-7);
        }

        /// <summary>
        ///     Adds a candidate time, dropping slower and outdated times.
        /// </summary>
        public void ApplyCanidate(CInfo Info)
        {
            this.configureCutOffs();

            // Matches are collected before any removal, since removing from _lst while Where
            // enumerates it would throw. Example: today's 5:00 and 3:00 are listed and a 4:00
            // candidate arrives, so 5:00 goes, 3:00 stays and 4:00 is appended. An equal time is
            // kept, and anything older than 7 days goes whatever its time.
            List<CInfo> lst = _lst.Where(x => (x.Elapsed > Info.Elapsed) || (x.DateTimeCompleted < this._dtLast7DaysCutOff)).ToList();
            foreach (CInfo Item in lst)
                _lst.Remove(Item);

            this._lst.Add(Info);

            this.refreshProperties();
        }

        /// <summary>
        ///     Sets the best times of the last hour, 24 hours and 7 days.
        /// </summary>
        private void refreshProperties()
        {
            // Sorting oldest first means each window takes its oldest surviving entry. If entries
            // were added in completion order, that entry is the fastest one in the window.
            List<CInfo> lstSorted = this._lst.OrderBy(o => o.DateTimeCompleted).ToList();
            this.LastHour = null;
            this.Last7Days = null;
            this.Last24Hours = null;

            foreach (CInfo Info in lstSorted)
            {
                if (this.Last7Days != null && this.Last24Hours != null && this.LastHour != null)
                    break; // Work done!!

                if (this.LastHour == null)
                    if (Info.DateTimeCompleted.CompareTo(this._dtLastHourCutOff) >= 0)
                        this.LastHour = Info;

                if (this.Last7Days == null)
                    if (Info.DateTimeCompleted.CompareTo(this._dtLast7DaysCutOff) >= 0)
                        this.Last7Days = Info;

                if (this.Last24Hours == null)
                    if (Info.DateTimeCompleted.CompareTo(this._dtLast24HoursCutOff) >= 0)
                        this.Last24Hours = Info;
            }

            // With nothing in the last 24 hours the 7-day pick is reused, and with nothing in the
            // last hour the 24-hour pick is reused. So LastHour can be an older entry, and all
            // three stay null when no entry falls inside 7 days.
            if (this.Last24Hours == null)
                this.Last24Hours = this.Last7Days; // Last seen result.

            if (this.LastHour == null)
                this.LastHour = this.Last24Hours; // Last seen result.

        }
    }
}
