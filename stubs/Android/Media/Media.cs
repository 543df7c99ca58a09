// A stand-in for the Android framework: Android.Media plays nothing; a sound lasts as long as its WAV file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.Content;
using Android.Content.Res;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3 }

    internal static class Wav
    {
        // The length in milliseconds of a raw resource (a WAV file): data size over byte rate.
        internal static long Duration(int resId)
        {
            string path = ResourceTable.FilePath("raw", "Raw", resId) ?? throw new InvalidOperationException("No raw resource " + resId);
            using BinaryReader r = new BinaryReader(File.OpenRead(path));
            r.ReadBytes(12);
            int byteRate = 0;
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                int size = r.ReadInt32();
                if (id == "fmt ") { r.ReadBytes(8); byteRate = r.ReadInt32(); r.ReadBytes(size - 12); }
                else if (id == "data") return byteRate == 0 ? 0 : size * 1000L / byteRate;
                else r.ReadBytes(size);
            }
            return 0;
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        private readonly long _duration;
        private Device.Timer _timer;

        private MediaPlayer(long duration) { _duration = duration; }

        public event EventHandler Completion;
        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }

        /// <summary>
        /// A missing raw resource throws here, where Android's create returns null.
        /// </summary>
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer(Wav.Duration(resid));

        public void Start()
        {
            IsPlaying = true;
            _timer?.Cancel();
            _timer = Device.Post(Complete, _duration);
        }

        private void Complete()
        {
            if (Looping) { _timer = Device.Post(Complete, Math.Max(1, _duration)); return; }
            IsPlaying = false;
            Completion?.Invoke(this, EventArgs.Empty);
        }

        public void Stop() { IsPlaying = false; _timer?.Cancel(); }
        public void Release() => Stop();
    }

    public class SoundPool : Java.Lang.Object
    {
        private readonly Dictionary<int, long> _sounds = new Dictionary<int, long>();
        private readonly Dictionary<int, Device.Timer> _streams = new Dictionary<int, Device.Timer>();
        private int _nextStream;

        public SoundPool(int maxStreams, Stream streamType, int srcQuality) { }

        public int Load(Context context, int resId, int priority)
        {
            _sounds[_sounds.Count + 1] = Wav.Duration(resId);
            return _sounds.Count;
        }

        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            if (!_sounds.TryGetValue(soundID, out long ms)) return 0;
            int stream = ++_nextStream;
            // Any nonzero loop keeps the stream until Stop, unlike Android, where only -1 loops
            // forever and a positive n plays n extra times; the rate also leaves the length
            // unchanged here, though on Android it speeds or slows playback.
            _streams[stream] = loop != 0 ? null : Device.Post(() => _streams.Remove(stream), ms);
            return stream;
        }

        public void Stop(int streamID) { if (_streams.Remove(streamID, out Device.Timer t)) t?.Cancel(); }

        public void Release() { foreach (Device.Timer t in _streams.Values) t?.Cancel(); _streams.Clear(); }
    }
}
