/*
 * Wraps one Android MediaPlayer for a single sound resource and reports its completion as
 * PlayCompleted, passing the resource ID. Load must run before Play or Stop. The cached context
 * and ID let Stop rebuild the player after releasing it.
 */
using Android.Content;
using Android.Media;
using System;

namespace TorraNex.Android_Platform
{
	public class CMediaPlayer : ISoundDriver, IDisposable
	{
		// locals
		private Context _context;     // cache so that we re-load upon complete
		private int _iResourceID;     // cache so that we re-load upon complete
		private MediaPlayer _mp;

		// events
		public event SoundEventHandler PlayCompleted;  

		// handlers
		protected void On_PlayCompleted()
		{
			if (PlayCompleted != null)
				PlayCompleted(this, _iResourceID);
		}

		// methods
		// implementation
		public void Load(Context Context, int ResourceID)
		{
			_context = Context;
			_iResourceID = ResourceID;
			// MediaPlayer.Create may return null, so the Completion handler is attached only when
			// a player exists. In that case Play and Stop throw "Load required".
			_mp = MediaPlayer.Create(_context, _iResourceID);
			if (_mp != null)
				_mp.Completion += _mp_Completion;
		}
		private void clear()
		{
			if (_mp != null)
			{
				_mp.Completion -= _mp_Completion;
				_mp.Release();
				_mp.Dispose();
				_mp = null;
			}
		}
		private void _mp_Completion(object sender, EventArgs e)
		{
			On_PlayCompleted();
		}
		public void Play(bool Loop = false, bool AllowRestartOfSound = true)
		{
			if (_mp == null)
				throw new Exception("Load required");

			if (_mp.IsPlaying == false)
			{
				_mp.Looping = Loop;
				_mp.Start();
			}
			else if (AllowRestartOfSound == true)
			{
				// Stop(true) releases the player and loads a new one, which is not playing. When
				// the load succeeds, the recursive Play therefore takes the first branch and
				// starts the sound from the beginning.
				Stop(true);	// will call reload on this media player
				Play(Loop, AllowRestartOfSound);
			}
		}
		public void Stop(bool IsReload = true)
		{
			if (_mp == null)
				throw new Exception("Load required");

			if (_mp.IsPlaying == true)
				_mp.Stop();

			clear();

			if (IsReload == true)
				Load(_context, _iResourceID);
		}
		public void Dispose()
		{
			if (_mp != null)
				clear();
		}
	}
}
