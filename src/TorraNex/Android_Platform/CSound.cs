/*
 * Plays named game sounds on Android by mapping each enSound value to a raw resource and to one
 * cached ISoundDriver. load creates a driver on first use (MediaPlayer or SoundPool, per
 * CPreload), registers it in two dictionaries kept in step, subscribes to its completion event and
 * loads the resource; later calls reuse that driver. Play and Stop look up or create the driver
 * and raise PlayStarted or PlayForceablyStopped around the driver call, while a driver's
 * completion is mapped back to its sound and re-raised as PlayCompleted. Stop without reload,
 * StopAll(false) and Dispose drop drivers, so the next Play builds a fresh one.
 */
using System;
using System.Collections.Generic;
using Android.Content;

namespace TorraNex.Android_Platform
{
    // sound library
    public class CSound : IDisposable
    {
        public delegate void SoundEventHandler(object sender, CSound.enSound sound);
        /// <summary>
        /// Plain delegate fields rather than events, so += adds a subscriber while = replaces all
        /// existing ones.
        /// </summary>
        public SoundEventHandler PlayCompleted;
        public SoundEventHandler PlayStarted;
        public SoundEventHandler PlayForceablyStopped;

        private Context _context;

        /// <summary>
        /// Each raiser checks for null because invoking an unassigned delegate field would throw;
        /// the sender is this CSound, not the driver.
        /// </summary>
        protected void On_PlayCompleted(CSound.enSound sound)
        {
            if (PlayCompleted != null)
                PlayCompleted(this, sound);
        }

        protected void On_PlayStarted(CSound.enSound sound)
        {
            if (PlayStarted != null)
                PlayStarted(this, sound);
        }

        protected void On_PlayForceablyStopped(CSound.enSound sound)
        {
            if (PlayForceablyStopped != null)
                PlayForceablyStopped(this, sound);
        }

        /// <summary>
        /// One driver per sound, so sounds sharing a resource, such as Undo, Reset and ZoomIn,
        /// still get separate drivers.
        /// </summary>
        private Dictionary<CSound.enSound, ISoundDriver> _dict = new Dictionary<CSound.enSound, ISoundDriver>();
        /// <summary>
        /// Reverse map used by driver_PlayCompleted; entries are added and removed together with
        /// _dict.
        /// </summary>
        private Dictionary<ISoundDriver, CSound.enSound> _dictDriverXRef = new Dictionary<ISoundDriver, CSound.enSound>();

        // SoundsToPreload - use param to preload sounds and avoid first load delay
        public CSound(Context Context, IEnumerable<CPreload> SoundsToPreload = null)
        {
            _context = Context;

            // Duplicate entries are harmless because load returns the cached driver, and a later
            // entry for an already-loaded sound keeps the first driver type. Unlike Play,
            // exceptions from load propagate out of the constructor.
            if (SoundsToPreload != null)
            {
                foreach (CPreload p in SoundsToPreload)
                    load(p);
            }
        }

        public CSound(Context Context, CPreload Preload)
        {
            _context = Context;
            load(Preload);
        }

        /// <summary>
        /// Returns the cached driver when the sound is already loaded, so preload.Driver matters
        /// only on first use.
        /// </summary>
        private ISoundDriver load(CPreload preload)
        {
            // SoundPool drivers are alive for the lifetime of the CSound object unless they explicit clear them
            ISoundDriver driver;
            if (_dict.TryGetValue(preload.Sound, out driver))
                return driver;

            // Resolved before a driver is created, so an unmapped sound throws before either
            // dictionary changes.
            int iResourceID = SoundToResourceID(preload.Sound);

            switch (preload.Driver)
            {
                case enDriver.MediaPlayer:
                    driver = new CMediaPlayer();
                    break;
                case enDriver.SoundPool:
                    driver = new CSoundPool();
                    break;
            }

            // If neither case matches, driver still holds the null from the failed lookup and
            // nothing is cached.
            if (driver == null)
                return null;

            // The handler is attached and both maps are filled before Load, so the cross-reference
            // exists for any completion raised afterwards.
            driver.PlayCompleted += driver_PlayCompleted;
            _dict.Add(preload.Sound, driver);
            _dictDriverXRef.Add(driver, preload.Sound);
            driver.Load(_context, iResourceID);

            return driver;
        }

        /// <summary>
        /// Several sounds share a resource (Redo and ZoomOut, Prune and UnPrune, ValidationPassed
        /// and EasterEggFound); every declared enSound value has a case, so the default fires only
        /// for an integer cast outside the enum.
        /// </summary>
        private int SoundToResourceID(enSound Sound)
        {
            switch (Sound)
            {
                case enSound.Lock:
                    return Resource.Raw.Lock_Crow;
                case enSound.Unlock:
                    return Resource.Raw.UnlockCambridge;
                case enSound.Undo:
                case enSound.Reset:
                case enSound.ZoomIn:
                    return Resource.Raw.UndoReset_Kalimba;
                case enSound.Redo:
                case enSound.ZoomOut:
                    return Resource.Raw.RedoZoom_TubularBells;
                case enSound.Prune:
                case enSound.UnPrune:
                    return Resource.Raw.PruneUnprune_Harmonica;
                case enSound.WinnerSong:
                    return Resource.Raw.WinnerSong_4Bar;
                case enSound.WinnerSongNonPerfect:
                    return Resource.Raw.WinnerSongNonAce_4Bar;
                case enSound.StrikeOutSong:
                    return Resource.Raw.StrikeOutSong_ChariotsOfFire;
                case enSound.Strike:
                    return Resource.Raw.Strike_Calculator;
                case enSound.ValidationPassed:
                case enSound.EasterEggFound:
                    return Resource.Raw.ValidationPass_FlugelHorn;
                case enSound.ThemeMusic:
                    return Resource.Raw.HolmesReturns;
                case enSound.Loading:
                    return Resource.Raw.Load_CarStarting;
                case enSound.DiceRoll:
                    return Resource.Raw.CrazyDice;
                case enSound.Weasel:
                    return Resource.Raw.CydaDex_Weasel;
                case enSound.Horse:
                    return Resource.Raw.CydaDex_Horse;
                case enSound.Plane:
                    return Resource.Raw.CydaDex_Plane;
                case enSound.UFO:
                    return Resource.Raw.CydaDex_UFO;
                case enSound.Cat:
                    return Resource.Raw.CydaDex_Cat;
                case enSound.Clock:
                    return Resource.Raw.CydaDex_Clock;
                case enSound.Dog:
                    return Resource.Raw.CydaDex_Dog;
                default:
                    throw new Exception("Unhandled Sound");
            }
        }

        public enum enDriver { MediaPlayer, SoundPool }
        public enum enSound
        {
            Lock,
            Unlock,
            Undo,
            Redo,
            Reset,
            Prune,
            UnPrune,
            WinnerSong,
            WinnerSongNonPerfect,
            StrikeOutSong,
            Strike,
            ValidationPassed,
            EasterEggFound,
            ThemeMusic,
            Loading,
            DiceRoll,
            ZoomIn,
            ZoomOut,
            Weasel,
            Horse,
            Plane,
            UFO, 
            Cat,
            Clock,
            Dog
        };

        public class CPreload
        {
            public enSound Sound;
            public enDriver Driver;

            /// <summary>
            /// MediaPlayer is the default, which is also what Play requests for sounds never
            /// preloaded.
            /// </summary>
            public CPreload(enSound Sound, enDriver Driver = enDriver.MediaPlayer)
            {
                this.Sound = Sound;
                this.Driver = Driver;
            }
        }

        /// <summary>
        /// the sound is played if not already playing
        /// </summary>
        /// <param name="Sound"></param>
        /// <param name="Loop"></param>
        public void Play(enSound Sound, bool Loop = false, bool AllowRestartOfSound = true)
        {
            try
            {
                // Creates the driver on first play; a sound preloaded with SoundPool keeps that
                // driver because load returns the cached one.
                ISoundDriver driver = load(new CPreload(Sound));
                if (driver == null)
                    return;

                // Raised before the driver starts, so it fires even if driver.Play then throws;
                // that exception, like any from load, is logged and swallowed.
                On_PlayStarted(Sound);

                driver.Play(Loop, AllowRestartOfSound);
            }
            catch (Exception Exc)
            {
                CCommon.LogError("CSound.Play() - ", Exc);
            }
        }

        /// <summary>
        /// forcibly stop playing a sound
        /// </summary>
        /// <param name="Sound"></param>
        /// <param name="IsReload">reload the sound after stopping it; otherwise the driver is released.</param>
        public void Stop(enSound Sound, bool IsReload = true)
        {
            ISoundDriver driver;
            // A sound never loaded is ignored and raises no event.
            if (_dict.TryGetValue(Sound, out driver))
            {
                try
                {
                    // If this throws, the stopped event is skipped and the driver stays
                    // registered.
                    driver.Stop(IsReload);
                    On_PlayForceablyStopped(Sound);
                    // Without reload the driver is unhooked and removed from both maps, so the
                    // next Play goes through load and creates a new driver.
                    if (!IsReload)
                    {
                        driver.PlayCompleted-=driver_PlayCompleted;
                        _dict.Remove(Sound);
                        _dictDriverXRef.Remove(driver);
                    }
                }
                catch (Exception Exc)
                {
                    CCommon.LogError("CSound.Stop() - ", Exc);
                }
            }
        }

        public void StopAll(bool IsReload = true)
        {
            // Iterates the enum rather than _dict because Stop can remove entries, and changing a
            // Dictionary while enumerating it throws.
            foreach (var Sound in Enum.GetValues(typeof(enSound)))
            {
                if (this._dict.ContainsKey((enSound)Sound))
                    Stop((enSound)Sound, IsReload);
            }
        }

        private void driver_PlayCompleted(object sender, int ResourceID)
        {
            if (!(sender is ISoundDriver))
                return;

            ISoundDriver driver = (ISoundDriver)sender;
            enSound sound = _dictDriverXRef[driver];
            On_PlayCompleted(sound);
        }

        public void Dispose()
        {
            // StopAll(false) removes each driver it stops; the Clear calls then drop any entries
            // left by a Stop that threw.
            StopAll(false);
            _dict.Clear();
            _dictDriverXRef.Clear();
        }
    }

}
