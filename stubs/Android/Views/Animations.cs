// A stand-in for the Android framework: view animations move nothing; they start after their offset and end
// after their duration, on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public class AnimationStartEventArgs : EventArgs { internal AnimationStartEventArgs() { } }
        public class AnimationEndEventArgs : EventArgs { internal AnimationEndEventArgs() { } }

        private Device.Timer _start, _end;
        private bool _started;

        internal Animation() { }

        /// <summary>
        /// Negative values are kept here, where Android's setDuration throws
        /// IllegalArgumentException.
        /// </summary>
        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        internal virtual long Length => Duration;

        internal void Begin(View view)
        {
            Halt();
            _started = false;
            _start = Device.Post(() => { _started = true; AnimationStart?.Invoke(this, new AnimationStartEventArgs()); }, StartOffset);
            _end = Device.Post(End, StartOffset + Length);
        }

        private void End()
        {
            Halt();
            _started = false;
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs());
        }

        public void Cancel() { if (_started) End(); else Halt(); }
        internal void Detach(View view) => Cancel();
        internal void Halt() { _start?.Cancel(); _end?.Cancel(); _start = _end = null; }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
    }

    public class AnimationSet : Animation
    {
        private readonly List<Animation> _animations = new List<Animation>();
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) => _animations.Add(a);
        internal override long Length => Duration > 0 ? Duration : _animations.Select(a => a.StartOffset + a.Length).DefaultIfEmpty(0).Max();
    }
}
