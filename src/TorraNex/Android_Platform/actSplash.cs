/*
 * Shows the start-up screen. It sizes its images, text and buttons from the display, loads saved
 * settings, plays theme music when both sound and music are on, and keeps Continue hidden until a
 * license result arrives. Licensed reveals Continue, which finishes the activity with Result.Ok.
 * Every other result shows a toast, may open the store, and after a five-second CDelay finishes
 * with Result.Canceled. OnDestroy releases the sound player and unhooks the click handlers.
 */
using System;
using System.Runtime;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    [Activity(Label = "CydaDex Detective: Splash", Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    public class actSplash : Activity
    {
        private CSound _sound = null;
        private CConfiguration _config = null;

        private VMenuButton _btnContinue = null;

        private CLicenseChecker _lc = null;
        private CDelay _delay = null;

        protected override void OnCreate(Bundle bundle)
        {
            // The content view must be set before any FindViewById, and loadConfig must run before
            // configMusic and the music toggle read _config.
            base.OnCreate(bundle);

            CPlatform.SetDefaultOrientation(this);

            try
            {
                SetContentView(Resource.Layout.splash);
            }
            catch (Exception ex)
            {
                CCommon.LogError(ex.Message);
                CCommon.LogError(ex.StackTrace);
                // The exception is rethrown after logging, so creation fails rather than going on
                // with no layout.
                throw;
            }
            SDisplayInfo di = CCommon.GetDisplayInfo(WindowManager);

            float fTextPixels;

            // Disposing releases only the C# wrapper; the view stays in the layout and is looked
            // up again later.
            using (ImageView iv = FindViewById<ImageView>(Resource.Id.bg1))
            {
                // Example: a screen 1280 pixels high gives a height of 80 and a width of ceil(80 ×
                // 2.5) = 200.
                int iHeight = di.HeightPixels / 16;
                int iWidth = (int)Math.Ceiling(iHeight * 2.5);

                iv.Visibility = ViewStates.Visible;
                iv.SetSize(iWidth, iHeight);
            }
            using (ImageView iv = FindViewById<ImageView>(Resource.Id.bg2))
            {
                iv.Visibility = ViewStates.Gone;
            }

            // The app name text is a tenth of the display width, rounded; 720 pixels gives 72.
            fTextPixels = (float)Math.Round(di.WidthPixels / 10.0);

            using (TextView tvName = FindViewById<TextView>(Resource.Id.txtAppName))
            {
                tvName.SetFontSizeInPX(fTextPixels);
            }

            loadConfig();

            configMusic();

            _btnContinue = FindViewById<VMenuButton>(Resource.Id.btnContinue);
            _btnContinue.ButtonClick += new EventHandler(_btnContinue_ButtonClick);

            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.btnMusic))
            {
                tb.Click += new EventHandler(btnMusic_Click);
                tb.Checked = _config.IsMusic;
            }
            using (Button b = FindViewById<Button>(Resource.Id.btnStore))
            {
                b.Click += new EventHandler(_btnStore_Click);
            }

            // Continue is hidden before the license check starts, because the checker can report
            // during CheckAccessAsync. Hiding it afterwards would undo the Visible set by
            // configureForValidLicense.
            _btnContinue.Visibility = ViewStates.Gone;

            _lc = new CLicenseChecker();
            _lc.AccessResult += new AccessEventHandler(_lc_AccessResult);

            _lc.CheckAccessAsync(this);

            configureLayout();
        }

        private void _lc_AccessResult(object sender, enAccessResult result)
        {
            // Unsubscribing and dropping the checker makes the result be handled once. Removing
            // with a new delegate works because delegates with the same target and method are
            // equal.
            _lc.AccessResult -= new AccessEventHandler(_lc_AccessResult);
            _lc = null;

            switch (result)
            {
                case enAccessResult.Licensed:
                    configureForValidLicense();
                    break;
                case enAccessResult.NotMarketManaged:

                    CCommon.Toast(this, "Unable to verify license. Not Market Managed.", enDuration.Long);
                    CPlatform.GoToStore(this);
                    // Passing this Activity makes Completed arrive on the UI thread five seconds
                    // later.
                    _delay = new CDelay(this, 5000); // Sleep 5 seconds...
                    _delay.Completed += new CBackground.CompletedEvent(_delay_Completed);
                    _delay.Start();

                    break;
                case enAccessResult.NetworkErrorTryAgain:

                    CCommon.Toast(this, "Unable to access the license server. Try connecting to the Internet and try again.", enDuration.Long);
                    _delay = new CDelay(this, 5000); // Sleep 5 seconds...
                    _delay.Completed += new CBackground.CompletedEvent(_delay_Completed);
                    _delay.Start();

                    break;
                // default shares NotLicensed's branch, so any unlisted result is treated as
                // unlicensed.
                default:
                case enAccessResult.NotLicensed:

                    CCommon.Toast(this, "This application is unlicensed.", enDuration.Long);
                    CPlatform.GoToStore(this);
                    _delay = new CDelay(this, 5000); // Sleep 5 seconds...
                    _delay.Completed += new CBackground.CompletedEvent(_delay_Completed);
                    _delay.Start();

                    break;
            }
        }

        /// <summary>
        /// Finishes with Result.Canceled once the delay started by a non-Licensed result has
        /// elapsed.
        /// </summary>
        private void _delay_Completed(CBackground sender, object result)
        {
            _delay.Completed -= new CBackground.CompletedEvent(_delay_Completed);
            CNavigation.FinishAndReturnResult(this, Result.Canceled);
        }

        private void configureForValidLicense()
        {
            _btnContinue.Visibility = ViewStates.Visible;
        }

        private void loadConfig()
        {
            CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE);
            _config = new CConfiguration(fs);
        }
        /// <summary>
        /// Writes the settings into a fresh CFileSystem for the config file, then persists them
        /// with fs.Save.
        /// </summary>
        private void saveConfig()
        {
            CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE);
            _config.Save(fs);
            fs.Save();
        }

        /// <summary>
        /// Music plays only when IsSound and IsMusic are both true. An existing player is kept
        /// rather than restarted; otherwise a new CSound preloads the theme and plays it through
        /// MediaPlayer.
        /// </summary>
        private void configMusic()
        {
            bool bOn = _config.IsSound && _config.IsMusic;
            if (bOn && _sound != null)
                return;

            if (bOn)
            {
                // Turn the sound on...

                if (_sound != null)
                    return;

                _sound = new CSound(this, new CSound.CPreload(CSound.enSound.ThemeMusic, CSound.enDriver.MediaPlayer));
                _sound.Play(CSound.enSound.ThemeMusic, true, true);
            }
            else
            {
                // Turn it off...

                stopMusic();
            }
        }

        /// <summary>
        /// Nulling the player lets the next configMusic build a fresh one.
        /// </summary>
        private void stopMusic()
        {
            if (_sound != null)
            {
                _sound.StopAll(true);
            }
            _sound = null;
        }

        private void configureLayout()
        {
            SDisplayInfo dm = CCommon.GetDisplayInfo(WindowManager);

            // Continue's width comes from CalculateUnitSizeToPX with a last argument of 5% of the
            // display width. Its height is half the value computed for three height units.
            int iW = (int)Math.Round(dm.WidthPixels * .05);
            int wc = CCommon.Platform.CalculateUnitSizeToPX(dm, 2, 0, 0, enSide.Width, iW);
            int hc = (int)Math.Round(CCommon.Platform.CalculateUnitSizeToPX(dm, 3, 0, 0, enSide.Height, 0) / 2.0);

            CHelper.SetLayoutParm(_btnContinue, wc, hc);

            // The music, like and store buttons are squares 1.7 times the back-button height,
            // rounded up; a 40-pixel back button gives 68.
            int iHW = (int)Math.Ceiling(CHelper.CalculateBackButtonHeight(this) * 1.7f);

            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.btnMusic))
            {
                CHelper.SetLayoutParm(tb, iHW, iHW);
            }

            using (Button butLikeUs = FindViewById<Button>(Resource.Id.btnLikeUs))
            {
                CHelper.SetLayoutParm(butLikeUs, iHW, iHW);
            }
            using (Button butStore = FindViewById<Button>(Resource.Id.btnStore))
            {
                CHelper.SetLayoutParm(butStore, iHW, iHW);
            }
        }

        void _btnContinue_ButtonClick(object sender, EventArgs e)
        {
            CNavigation.FinishAndReturnResult(this, Result.Ok);
        }

        void btnMusic_Click(object sender, EventArgs e)
        {
            // The new toggle state is saved at once, then the music is started or stopped to match
            // it.
            ToggleButton tb = (ToggleButton)sender;
            _config.IsMusic = tb.Checked;
            saveConfig();

            configMusic();
        }

        void _btnStore_Click(object sender, EventArgs e)
        {
            // Music stops before the store listing opens, so the theme does not go on playing
            // behind it.
            stopMusic();

            CPlatform.GoToProductListings(this);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnDestroy()
        {
            // The player is disposed and the click handlers are removed before base.OnDestroy.
            // CGarbageCollection.Disable is called afterwards, and OnDetachedFromWindow then
            // requests it enabled again along with a collection.
            if (_sound != null)
                _sound.Dispose();
                
            _btnContinue.ButtonClick -= new EventHandler(_btnContinue_ButtonClick);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.btnMusic))
            {
                tb.Click -= new EventHandler(btnMusic_Click);
            }
            using (Button butStore = FindViewById<Button>(Resource.Id.btnStore))
            {
                butStore.Click -= new EventHandler(_btnStore_Click);
            }

            base.OnDestroy();

            CGarbageCollection.Disable("actSplash.OnDestroy()");
        }
        public override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            CGarbageCollection.RequestEnable("actSplash.OnDetachedFromWindow()");
            CGarbageCollection.RequestGarbageCollection("actSplash.OnDetachedFromWindow()");
        }
    }
}
