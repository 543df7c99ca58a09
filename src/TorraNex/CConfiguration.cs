/*
 * Holds the user's settings and persists them as key/value pairs, either through a bundle agent or
 * through a file system agent cast to a bundle agent, so both paths share one key scheme. Each key
 * is the caller's prefix followed by a fixed name that starts with "CCF.". Loading supplies a
 * default for every missing key. The class also takes part in the specials mechanism, reacting
 * only to the two show-images specials.
 */
using TorraNex.Android_Platform;

namespace TorraNex
{
	public class CConfiguration : IBundleClient, IFileSystemClient, ISpecialClient
	{
		/// <summary>
		/// Keys combine as caller prefix + "CCF." + name, so prefix "A." gives "A.CCF.IsSound".
		/// Renaming a key orphans any value already saved under it.
		/// </summary>
		private const string KEY_PREFIX = "CCF.";
		private const string KEY_SHOW_IMAGES = KEY_PREFIX + "ShowImages";
		private const string KEY_IS_SOUND = KEY_PREFIX + "IsSound";
		private const string KEY_IS_MUSIC = KEY_PREFIX + "IsMusic";
		private const string KEY_IS_SHOW_BACK_BUTTON = KEY_PREFIX + "IsBackButton";
		private const string KEY_IS_GAME_NUMBER = KEY_PREFIX + "IsGameNumber";
		private const string KEY_IS_FACEBOOK = KEY_PREFIX + "IsFacebook";
	    private const string KEY_RULE_MAGNIFY = KEY_PREFIX + "RuleMagnify";

	    public bool IsSound {
			get;
			set;
		}
		public bool IsMusic {
			get;
			set;
		}
		public bool IsShowBackButton {
			get;
			set;
		}
		public bool IsShowImages {
			get;
			set;
		}
		public bool IsGameNumber {
			get;
			set;
		}
		public bool IsFacebook {
			get;
			set;
		}

	    public int RuleMagnify
	    {
	        get;
	        set;
	    }

		/// <summary>
		/// Sets every setting directly without touching storage.
		/// </summary>
		public CConfiguration(bool IsSound, bool IsMusic, bool IsShowBackButton, bool IsShowImages,bool IsGameNumber, bool IsFacebook, int RuleMagnify) {
			this.IsSound = IsSound;
			this.IsMusic = IsMusic;
			this.IsShowBackButton = IsShowBackButton;
			this.IsShowImages = IsShowImages;
			this.IsGameNumber = IsGameNumber;
			this.IsFacebook = IsFacebook;
	        this.RuleMagnify = RuleMagnify;
		}
		/// <summary>
		/// Loads with an empty key prefix, which matches what Save(IFileSystemAgent) writes.
		/// </summary>
		public CConfiguration(IFileSystemAgent FileSystem) {
			this.Load (FileSystem);
		}
		public CConfiguration(string KeyPrefix, IBundleAgent Bundle) {
			this.Load (KeyPrefix, Bundle);
		}

		/// <summary>
		/// Writes all seven settings. Order doesn't matter because each value has its own key.
		/// </summary>
		public void Save(string KeyPrefix, IBundleAgent Bundle) {
			Bundle.PutBool (KeyPrefix + KEY_SHOW_IMAGES, this.IsShowImages);
			Bundle.PutBool (KeyPrefix + KEY_IS_SOUND, this.IsSound);
			Bundle.PutBool (KeyPrefix + KEY_IS_MUSIC, this.IsMusic);
			Bundle.PutBool (KeyPrefix + KEY_IS_SHOW_BACK_BUTTON, this.IsShowBackButton);
			Bundle.PutBool (KeyPrefix + KEY_IS_GAME_NUMBER, this.IsGameNumber);
			Bundle.PutBool (KeyPrefix + KEY_IS_FACEBOOK, this.IsFacebook);
	        Bundle.PutInt(KeyPrefix + KEY_RULE_MAGNIFY, this.RuleMagnify);
		}
		/// <summary>
		/// Defaults for absent keys: images off, sound and music on, back button on only when
		/// CPlatform.IsOlderDevice() says so, game number and Facebook off, and RuleMagnify
		/// int.MaxValue.
		/// </summary>
		public void Load(string KeyPrefix, IBundleAgent Bundle) {
			this.IsShowImages = Bundle.GetBool (KeyPrefix + KEY_SHOW_IMAGES, false);
			this.IsSound = Bundle.GetBool (KeyPrefix + KEY_IS_SOUND, true);
			this.IsMusic = Bundle.GetBool (KeyPrefix + KEY_IS_MUSIC, true);
			this.IsShowBackButton = Bundle.GetBool (KeyPrefix + KEY_IS_SHOW_BACK_BUTTON, CPlatform.IsOlderDevice());
			this.IsGameNumber = Bundle.GetBool (KeyPrefix + KEY_IS_GAME_NUMBER, false);
			this.IsFacebook = Bundle.GetBool (KeyPrefix + KEY_IS_FACEBOOK, false);
            this.RuleMagnify = Bundle.GetInt(KeyPrefix + KEY_RULE_MAGNIFY, int.MaxValue);
        }
		/// <summary>
		/// The file overloads use an empty prefix, so the keys are just the "CCF." names.
		/// </summary>
		public void Save(IFileSystemAgent FileSystem) {
			this.Save ("", FileSystem);
		}
		public void Load(IFileSystemAgent FileSystem) {
			this.Load ("", FileSystem);
		}
		public void Save(string KeyPrefix, IFileSystemAgent FileSystem) {
			// The cast requires the file system agent to also implement IBundleAgent; if it
			// doesn't, it throws InvalidCastException.
			this.Save (KeyPrefix, (IBundleAgent)FileSystem);
		}
		public void Load(string KeyPrefix, IFileSystemAgent FileSystem) {
			this.Load (KeyPrefix, (IBundleAgent)FileSystem);
		}

        /// <summary>
        /// Only the enable and disable show-images specials are supported; every other value
        /// returns false.
        /// </summary>
        public bool SupportSpecial(CSpecials.enSpecial Special)
        {
            switch (Special)
            {
                case CSpecials.enSpecial.EnableShowImages:
                case CSpecials.enSpecial.DisableShowImages:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Changes IsShowImages in memory only, so keeping it needs a later Save. Other specials
        /// leave the settings unchanged.
        /// </summary>
        public void ActivateSpeical(CSpecials.enSpecial Special)
        {
            switch (Special)
            {
                case CSpecials.enSpecial.EnableShowImages:
                    IsShowImages = true;
                    break;
                case CSpecials.enSpecial.DisableShowImages:
                    IsShowImages = false;
                    break;
            }
        }
    }
}
