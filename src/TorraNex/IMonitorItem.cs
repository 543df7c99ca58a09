/*
 * A named item with a settable handle that applies deltas and saves its states.
 */
using System.Collections.Generic;

using Android.Graphics;

namespace TorraNex
{
    public interface IMonitorItem
    {
        int Handle { get; set; }
        string Name { get; }

        void ApplyDeltas(List<IDelta> Deltas);
        List<IState> Save();
    }
}
