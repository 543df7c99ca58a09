/*
 * Moves the app between its activities and carries game parameters and configuration across them
 * in an Android Bundle. A finishing activity stores its next request as an int extra through
 * FinishAndReturnResult. The caller hands that result Intent to LaunchRequestedActivity, which
 * starts the matching activity for result. Game and history launches attach a bundle built from
 * the config file, or reuse the bundle returned by the finishing activity. The receiving activity
 * reads it back with ActivityToGameParameters and ActivityToConfig. Writer and readers share the
 * key constants below, so a key changed on one side must change on the other.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace TorraNex.Android_Platform
{
	public class CNavigation
	{
		// keys
		private const string KEY_GAME_SEED = "GameSeed";
		private const string KEY_GAME_DIFFICULTY = "GameDifficulty";
		private const string KEY_GAME_CATEGORY = "GameCategory";
		private const string KEY_X_SIZE = "XSize";
		private const string KEY_Y_SIZE = "YSize";
		private const string KEY_SHORT_RULES = "ShortRules";
		private const string KEY_INCLUDE_EASTER_EGG_IMAGES = "ShowEasterEggImages";
		private const string KEY_SHOW_IMAGES = "ShowImages";
		private const string KEY_IS_SOUND = "IsSound";
		private const string KEY_IS_MUSIC = "IsMusic";
		private const string KEY_IS_SHOW_BACK_BUTTON = "IsShowBackButton";
		private const string KEY_IS_GAME_NUMBER = "IsGameNumber";
		private const string KEY_IS_FACEBOOK = "IsFacebook";
		private const string KEY_IS_ALWAYS_SHOW_ERRORS = "IsAlwaysShowErrors";
		private const string KEY_RULE_MAGNIFY = "RuleMagnify";
		/// <summary>
		/// PARAMETERS_BUNDLE names the extra that holds the whole nested Bundle, and NEXT_REQUEST
		/// names the int extra read by LaunchRequestedActivity.
		/// </summary>
		private const string PARAMETERS_BUNDLE = "ParametersBundle";
		private const string NEXT_REQUEST = "NextRequest";

		// next requests
		public enum enRequest
		{
			/// <summary>
			/// These numbers travel as plain ints, both in the NEXT_REQUEST extra and as
			/// StartActivityForResult request codes. They are cast back without a range check, so
			/// an unknown value matches no case in LaunchRequestedActivity and nothing happens.
			/// </summary>
			Splash = 0,
			Configure = 1,
			History = 2,
			Menu = 3,
			Game = 4,
			GameWithParms = 5,
			HowToPlay = 6,
			ReturnBackToCaller = 7,
		}

		/// <summary>
		/// Finishes with only a result code and no data Intent, so the caller receives no next
		/// request.
		/// </summary>
		public static void FinishAndReturnResult(Activity Activity, Result ResultCode)
		{
			Activity.SetResult(ResultCode);
			Activity.Finish();
		}
		public static void FinishAndReturnResult(Activity Activity, enRequest NextRequest)
		{
			Intent data = new Intent();
			data.PutExtra(NEXT_REQUEST, (int)NextRequest);
			Activity.SetResult(Result.Ok, data);
			Activity.Finish();
		}
		/// <summary>
		/// Hands a chosen game back to the caller. The bundle is nested under PARAMETERS_BUNDLE and
		/// the request is set to GameWithParms, so LaunchRequestedActivity starts actGame with
		/// exactly these values instead of the saved ones.
		/// </summary>
		public static void FinishAndReturnResult(Activity Activity, CConfiguration Config, CGameParameters GameParameters)
		{
			Intent data = new Intent();
			var bundle = GameParametersAndConfigToBundle(Config, GameParameters);
			data.PutExtra(PARAMETERS_BUNDLE, bundle);
			data.PutExtra(NEXT_REQUEST, (int)enRequest.GameWithParms);
			Activity.SetResult(Result.Ok, data);
			Activity.Finish();
		}

		public static void LaunchRequestedActivity(Activity Activity, Intent Data)
		{
			// Data must be non-null. A missing NEXT_REQUEST extra defaults to ReturnBackToCaller,
			// which only finishes the current activity.
			enRequest eRequest = (enRequest)Data.GetIntExtra(NEXT_REQUEST, (int)enRequest.ReturnBackToCaller);

			switch (eRequest)
			{
				case enRequest.Configure:
					CallConfigure(Activity);
					break;
				case enRequest.Game:
					CallGame(Activity);
					break;
				case enRequest.GameWithParms:
					CallGame(Activity, Data);
					break;
				case enRequest.History:
					CallHistory(Activity);
					break;
				// Menu starts nothing and finishes the current activity, the same as
				// ReturnBackToCaller.
				case enRequest.Menu:
					Activity.Finish();
					break;
				case enRequest.Splash:
					CallSplash(Activity);
					break;
				case enRequest.HowToPlay:
					CallHowToPlay(Activity);
					break;
				case enRequest.ReturnBackToCaller:
					Activity.Finish();
					break;
			}
		}

		private static void putExtraGameParameters(Intent intent)
		{
			// Builds both the parameters and the configuration from the same CFileSystem opened on
			// CCommon.CONFIG_FILE, so they reflect the saved settings.
			CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE, true);
			var parameters = new CGameParameters(fs, true);

			var bundle = GameParametersAndConfigToBundle(new CConfiguration(fs), parameters);

			intent.PutExtra(PARAMETERS_BUNDLE, bundle);
		}
		public static void CallGame(Activity Activity)
		{
			Intent intent = new Intent(Activity, typeof(actGame));

			putExtraGameParameters(intent);

			// Every launch of actGame uses request code Game, including the GameWithParms path
			// below.
			Activity.StartActivityForResult(intent, (int)enRequest.Game);
		}
		public static void CallGame(Activity Activity, Intent Data)
		{
			// The bundle is passed through unchanged. If the result carried none, actGame receives
			// a null bundle and the Bundle readers below return null.
			var bundle = Data.GetBundleExtra(PARAMETERS_BUNDLE);

			Intent intent = new Intent(Activity, typeof(actGame));

			intent.PutExtra(PARAMETERS_BUNDLE, bundle);

			Activity.StartActivityForResult(intent, (int)enRequest.Game);
		}
		public static void CallConfigure(Activity Activity)
		{
			Intent intent = new Intent(Activity, typeof(actConfigureGame));
			Activity.StartActivityForResult(intent, (int)enRequest.Configure);
		}
		public static void CallSplash(Activity Activity)
		{
			Intent intent = new Intent(Activity, typeof(actSplash));
			Activity.StartActivityForResult(intent, (int)enRequest.Splash);
		}
		public static void CallHistory(Activity Activity)
		{
			Intent intent = new Intent(Activity, typeof(actGameHistory));

			putExtraGameParameters(intent);

			Activity.StartActivityForResult(intent, (int)enRequest.History);
		}
		public static void CallMenu(Activity Activity)
		{
			Intent intent = new Intent(Activity, typeof(actMenu));
			Activity.StartActivityForResult(intent, (int)enRequest.Menu);
		}
		public static void CallHowToPlay(Activity Activity)
		{
			Intent intent = new Intent(Activity, typeof(actHowToPlay));
			Activity.StartActivityForResult(intent, (int)enRequest.HowToPlay);
		}

		public static CGameParameters ActivityToGameParameters(Activity Activity)
		{
			// Reads the bundle from the Intent that started this activity. The result is null when
			// that Intent has no bundle.
			var bundle = Activity.Intent.GetBundleExtra(PARAMETERS_BUNDLE);
			return BundleToGameParameters(Activity, bundle);
		}
		public static CConfiguration ActivityToConfig(Activity Activity)
		{
			var bundle = Activity.Intent.GetBundleExtra(PARAMETERS_BUNDLE);
			return BundleToConfig(Activity, bundle);
		}

		public static CGameParameters BundleToGameParameters(Activity Activity, Bundle Bundle)
		{
			CGameParameters parms = null;

			if (Bundle != null)
			{
				// GetInt yields 0 for a missing key and GetBoolean yields false, so a bundle
				// lacking these keys gives zero sizes, seed 0 and enum value 0 rather than an
				// error.
				int iXSize = Bundle.GetInt(KEY_X_SIZE);
				int iYSize = Bundle.GetInt(KEY_Y_SIZE);

				CGameParameters.enImageCategory eCategory = (CGameParameters.enImageCategory)Bundle.GetInt(KEY_GAME_CATEGORY);

				CGameParameters.enDifficulty eDiff = (CGameParameters.enDifficulty)Bundle.GetInt(KEY_GAME_DIFFICULTY);

				int iGameSeed = Bundle.GetInt(KEY_GAME_SEED);

				bool bShortRules = Bundle.GetBoolean(KEY_SHORT_RULES);

				bool bEasterEgg = Bundle.GetBoolean(KEY_INCLUDE_EASTER_EGG_IMAGES);

				bool bIsAlwaysShowErrors = Bundle.GetBoolean(KEY_IS_ALWAYS_SHOW_ERRORS);

				parms = new CGameParameters(iGameSeed, eDiff, iXSize, iYSize, eCategory, bShortRules, bEasterEgg, bIsAlwaysShowErrors);
			}

			return parms;
		}
		public static CConfiguration BundleToConfig(Activity Activity, Bundle Bundle)
		{
			CConfiguration config = null;

			if (Bundle != null)
			{
				bool bShowImages = Bundle.GetBoolean(KEY_SHOW_IMAGES);

				bool bSound = Bundle.GetBoolean(KEY_IS_SOUND);

				bool bMusic = Bundle.GetBoolean(KEY_IS_MUSIC);

				bool bShowBackButton = Bundle.GetBoolean(KEY_IS_SHOW_BACK_BUTTON);

				bool bGameNumber = Bundle.GetBoolean(KEY_IS_GAME_NUMBER);

				bool bFacebook = Bundle.GetBoolean(KEY_IS_FACEBOOK);

				// The explicit default of 0 means a bundle written without the magnify key still
				// produces a configuration.
				int iRuleMagnify = Bundle.GetInt(KEY_RULE_MAGNIFY, 0);

				config = new CConfiguration(bSound, bMusic, bShowBackButton, bShowImages, bGameNumber, bFacebook, iRuleMagnify);
			}

			return config;
		}

		/// <summary>
		/// Both arguments must be non-null. The keys written here are the ones the two readers
		/// above consume: for example, XSize 5 is stored under KEY_X_SIZE and comes back as iXSize
		/// 5. Enums are stored as their int values and cast back on read.
		/// </summary>
		public static Bundle GameParametersAndConfigToBundle(CConfiguration config, CGameParameters parameters)
		{
			Bundle bun = new Bundle();

			bun.PutInt(KEY_GAME_SEED, parameters.GameSeed);

			bun.PutInt(KEY_GAME_DIFFICULTY, (int)parameters.Difficulty);

			bun.PutInt(KEY_GAME_CATEGORY, (int)parameters.ImageCategory);

			bun.PutInt(KEY_X_SIZE, parameters.XSize);

			bun.PutInt(KEY_Y_SIZE, parameters.YSize);

			bun.PutBoolean(KEY_SHORT_RULES, parameters.IsShowOnlyRelevantRules);

			bun.PutBoolean(KEY_IS_ALWAYS_SHOW_ERRORS, parameters.IsAlwaysShowErrors);

			bun.PutBoolean(KEY_INCLUDE_EASTER_EGG_IMAGES, parameters.IsIncludeEasterEggImages);

			bun.PutBoolean(KEY_SHOW_IMAGES, config.IsShowImages);
			bun.PutBoolean(KEY_IS_SOUND, config.IsSound);
			bun.PutBoolean(KEY_IS_MUSIC, config.IsMusic);
			bun.PutBoolean(KEY_IS_SHOW_BACK_BUTTON, config.IsShowBackButton);
			bun.PutBoolean(KEY_IS_GAME_NUMBER, config.IsGameNumber);
			bun.PutBoolean(KEY_IS_FACEBOOK, config.IsFacebook);
			bun.PutInt(KEY_RULE_MAGNIFY, config.RuleMagnify);

			return bun;
		}
	}
}
