using System;
using System.Linq;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    public class CSoundPool : ISoundDriver, IDisposable
    {
        public event SoundEventHandler PlayCompleted;

        private Context _context;
        private int _iResourceID;
        SoundPool _soundPool;
        int _iSoundID;

        protected void On_PlayCompleted()
        {
            if (PlayCompleted != null)
                PlayCompleted(this, _iResourceID);
        }

        public void Load(Context Context, int ResourceID)
        {
            _context = Context;
            _iResourceID = ResourceID;
            // With one stream allowed, starting a new play ends any sound still playing from this
            // pool.
            _soundPool = new SoundPool(1, Android.Media.Stream.Music, 1);   // second param contains the stream number: https://developer.android.com/reference/android/media/AudioManager.html#STREAM_MUSIC
            if (_soundPool != null)
                _iSoundID = _soundPool.Load(_context, _iResourceID, 1);
        }

        private void clear()
        {
            if (_soundPool != null)
            {
                _soundPool.Release();
                _soundPool.Dispose();
                // Nulling makes Play and Stop throw "Load required" and lets Dispose run twice
                // harmlessly.
                _soundPool = null;
            }
        }

        public void Play(bool Loop = false, bool AllowRestartOfSound = true)
        {
            if (_soundPool == null)
                throw new Exception("Load required");

            // left volume, right volumne, priority
            // 31/1/15 changed rate from 0.5f to 1.0f. Was originally set to 0.5f when the game button sound played 2x slower than the 
            // MyPositions sound that was hopped into the splash screen. However, the sound quality changed from splash screen
            // to the main game. So the MyPositions sound was swapped out with the Dog sound and the rate changed from 0.5f to 1.0f.
            _soundPool.Play(_iSoundID, 1f, 1f, 1, Loop ? -1 : 0, 1.0f);

            // Raised right after the play request returns, which does not wait for the sound to
            // finish, so listeners get it at the start of playback.
            On_PlayCompleted();
        }




        /// <summary>
        /// Stop releases the pool; with IsReload true the same resource is loaded again so Play
        /// keeps working, otherwise Play throws until Load is called.
        /// </summary>
        public void Stop(bool IsReload = true)
        {
            if (_soundPool == null)
                throw new Exception("Load required");

            _soundPool.Stop(_iSoundID);
            clear();
            if (IsReload)
                Load(_context, _iResourceID);
        }

        public void Dispose()
        {
            if (_soundPool != null)
                clear();
        }

    }
}
