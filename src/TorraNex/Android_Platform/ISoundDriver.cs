/*
 * Defines a disposable sound player that loads a resource within a Context and reports the
 * finished resource ID through PlayCompleted.
 */
using System;

using Android.Content;

namespace TorraNex.Android_Platform
{
    public delegate void SoundEventHandler(object sender, int ResourceID);

    public interface ISoundDriver : IDisposable
    {
        event SoundEventHandler PlayCompleted;

        void Load(Context Context, int ResourceID);
        void Play(bool Loop = false, bool AllowRestartOfSound = true);
        void Stop(bool IsReload = true);
    }
}
