/*
 * Shows a full-screen settings screen for the game and keeps the chosen board size, difficulty,
 * image set, sound and display options in private fields. OnCreate sizes the buttons from the
 * display width and then calls configure, which reads the config and statistics files, copies
 * their values into the fields, and sets the checked, enabled and locked state of the toggles.
 * OnResume attaches the click handlers. OnPause first calls save, which writes the fields back to
 * the config file, and then detaches the handlers. Option handlers keep exactly one button checked
 * per group and pass the clicked ID to checkUnlocks. checkUnlocks matches the clicks against two
 * hidden button sequences that reveal extra option panels.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;
using Android.Content;
using System.Linq;
using System.Collections.Generic;

namespace TorraNex.Android_Platform
{
    /// <summary>
    /// Selections live only in the private fields until save runs. The toggle buttons display them,
    /// but save never reads the buttons back.
    /// </summary>
    [Activity(Label = "CydaDex Detective: Configuration", Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    public class actConfigureGame : Activity
    {
        #region --- attributes ---

        // magic numbers
        private const int OUTSIDE_MARGIN_PIXELS = 0;  // outsride margins around the heigt calculations
        /// <summary>
        /// Both margin constants are zero and are passed straight to CCommon.CalcImageSize, so
        /// every button row on this screen is sized with no outer margin and no padding between
        /// cells.
        /// </summary>
        private const int PADDING_IN_PIXELS = 0;      // padding between two cells
        /// <summary>
        /// Width and height of the board. The size handlers always set both to the same value (3, 4
        /// or 5), and configure checks a size button only when both match its number.
        /// </summary>
        private int _iXSize;
        private int _iYSize;
        /// <summary>
        /// _difficulty and _imageCategory are coupled. Whenever the difficulty changes,
        /// configImageAvailablity rewrites _imageCategory: Standard goes with every difficulty
        /// except Ludicrous, and Jugs, Smiles and Blocks go only with Ludicrous.
        /// </summary>
        private CGameParameters.enDifficulty _difficulty;
        private CGameParameters.enImageCategory _imageCategory;
        /// <summary>
        /// _IsShowOnlyRelevantRules, _IsIncludeEasterEggImages and
        /// _IsAlwaysShowEntryErrorsDuringGame are written through CGameParameters on save. The
        /// remaining flags go through CConfiguration.
        /// </summary>
        private bool _IsShowOnlyRelevantRules;
        private bool _IsIncludeEasterEggImages;
        private bool _IsSound;
        /// <summary>
        /// Keeps its stored value while sound is off. The music button then shows unchecked, and
        /// turning sound back on restores the button from this field.
        /// </summary>
        private bool _IsMusic;
        private bool _IsShowBackButton;
        private bool _IsShowRuleImages;
        private bool _IsGameNumber;
        private bool _IsFacebook;
        private bool _IsAlwaysShowEntryErrorsDuringGame;
        /// <summary>
        /// Created in configure and disposed in OnDestroy. It plays a sound when a hidden sequence
        /// is completed, and it is handed to CSpecials by the debug buttons.
        /// </summary>
        private CSound _sound;
        /// <summary>
        /// Nothing on this screen changes this value. configure copies it from CConfiguration and
        /// save passes it back, so saving the other options keeps the stored magnification.
        /// </summary>
        private int _ruleMagnify;

        // Easter Code
        private int[] _arrEasterCodePassword =
        {
            Resource.Id.tbtn3x3,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnSoundOptions,
        };

        // Debug code
        private int[] _arrDebugCodePassword =
        {
            Resource.Id.tbtn3x3,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtn3x3,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnDifficultyEasy,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnImageStandard,
            Resource.Id.tbtnSoundOptions,
            Resource.Id.tbtnSoundOptions,
        };

        // method variables
        private List<int> _lstEasterCodeEntry = new List<int>();
        /// <summary>
        /// Button IDs recorded by checkEasterEgg and checkDebugTools. Every click that reaches
        /// checkUnlocks is appended to both lists, and a list is emptied as soon as it can no
        /// longer match its password array.
        /// </summary>
        private List<int> _lstDebugCodeEntry = new List<int>();

        #endregion

        #region --- create ---

        /// <summary>
        /// Order matters here. SetContentView must run before any FindViewById, and configure runs
        /// last so that the checked and enabled states it sets apply to views that are already
        /// sized.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        { 
            base.OnCreate (bundle);
            CPlatform.SetDefaultOrientation(this);

            // get the needed info
            SDisplayInfo di = CCommon.GetDisplayInfo(this.WindowManager);

            // set our view from the "main" layout resource
            SetContentView (Resource.Layout.ConfigureLayout);

            // back button
            using (ImageButton imgBtn = FindViewById<ImageButton>(Resource.Id.ibBackButton))
            {
                // The height comes from CHelper. configure may later hide this button entirely,
                // depending on _IsShowBackButton.
                int iHeight = CHelper.CalculateBackButtonHeight(this);
                imgBtn.SetHeight(iHeight);
            }

            // set the image heights (they are squares ...)
            int iHeightImages = (int)Math.Round(di.WidthPixels / 5.28f);
            // The header images are squares whose height is the display width divided by 5.28. For
            // example, a 1080-pixel-wide display gives Math.Round(204.55) = 205 pixels.
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgflagHeader))
                imgBtn.SetHeight(iHeightImages);
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgcoinHeader))
                imgBtn.SetHeight(iHeightImages);
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgstarHeader))
                imgBtn.SetHeight(iHeightImages);
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgNumbersHeader))
                imgBtn.SetHeight(iHeightImages);
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgshieldHeader))
                imgBtn.SetHeight(iHeightImages);
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgShortRulesHeader))
                imgBtn.SetHeight(iHeightImages);
            using (ImageView imgBtn = FindViewById<ImageView>(Resource.Id.imgShowImagesHeader))
                imgBtn.SetHeight(iHeightImages);

            // sizes
            int iWidth = calcImageSize(di, 3);
            // calcImageSize returns the width each button gets when a row holds the given number
            // of columns. The size row uses 3 columns, most other rows use 4, and the last row
            // uses 5.
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtn3x3))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                tb.SetSize(iWidth);

            // difficulties
            iWidth = calcImageSize(di, 4);
            using (ToggleButton ib = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyEasy))
                ib.SetSize(iWidth);
            using (ToggleButton ib = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyMedium))
                ib.SetSize(iWidth);
            using (ToggleButton ib = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyHard))
                ib.SetSize(iWidth);
            using (ToggleButton ib = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous))
                ib.SetSize(iWidth);
            iWidth = calcImageSize(di, 4);

            // images
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnImageStandard))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnImageJugs))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnImageSmiles))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnImages))
                tb.SetSize(iWidth);
            iWidth = calcImageSize(di, 4);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnSoundOptions))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnSoundVolume))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnMode))
            {
                tb.SetSize(iWidth);
                // The mode toggle is sized like the others but disabled, and nothing on this
                // screen enables it again.
                tb.Enabled = false;
            }
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnBackButtonOnOff))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnFacebook))
                tb.SetSize(iWidth);
            iWidth = calcImageSize(di, 4);
            // This panel stays hidden until checkEasterEgg sees its full click sequence.
            // checkEasterEgg only plays its sound while the panel is still Gone.
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.layoutShowImageViewers))
                ll.Visibility = Android.Views.ViewStates.Gone;
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnShowShortRules))
                tb.SetSize(iWidth);
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnIncludeEasterEggImages))
                tb.SetSize(iWidth);
            // The 5-column width is used for the image-viewer toggle and the four debug buttons
            // below.
            iWidth = calcImageSize(di, 5);
            // This panel stays hidden until checkDebugTools sees its full click sequence.
            using (LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.layoutShowAlwaysErrors))
                ll.Visibility = Android.Views.ViewStates.Gone;
            using (ToggleButton tb = FindViewById<ToggleButton>(Resource.Id.tbtnShowImageViewers))
                tb.SetSize(iWidth);

            // Debug tools
            using (Button btn = FindViewById<Button>(Resource.Id.btnApplicationReset))
                btn.SetSize(iWidth);
            using (Button btn = FindViewById<Button>(Resource.Id.btnStatsReset))
                btn.SetSize(iWidth);
            using (Button btn = FindViewById<Button>(Resource.Id.btnAchievementsReset))
                btn.SetSize(iWidth);
            using (Button btn = FindViewById<Button>(Resource.Id.btnGenerateData))
                btn.SetSize(iWidth);

            // configure the game from the config file
            configure();
        }

        #endregion

        #region --- event handling and resume/pause ---

        /// <summary>
        /// Every += here is paired with a -= in OnPause. Because of that pairing, repeated
        /// pause/resume cycles never attach a handler twice, which would otherwise run it twice per
        /// click.
        /// </summary>
        protected override void OnResume()
        {
            // save button
            using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.ibBackButton))
                btn.Click += btnSave_Click;

            // Board size
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn3x3))
                btn.Click += btn3x3_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
                btn.Click += btn4x4_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                btn.Click += btn5x5_Click;

            // Difficulty
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyEasy))
                btn.Click += btnEasy_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyMedium))
                btn.Click += btnIntermediate_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyHard))
                btn.Click += btnDifficult_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous))
                btn.Click += btnLudicrous_Click;

            // Shape
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageStandard))
                btn.Click += btnImagesStandard_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageJugs))
                btn.Click += btnImagesJugs_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageSmiles))
                btn.Click += btnImagesSmiles_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImages))
                btn.Click += btnImagesBlocks_Click;

            // Sound
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnSoundOptions))
                btn.Click += _btnSound_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnSoundVolume))
                btn.Click += _btnMusic_Click;

            // Back Button
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnBackButtonOnOff))
                btn.Click += _btnShowBackButton_Click;

            // Facebook
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnFacebook))
                btn.Click += _btnFacebook_Click;

            // Options
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnShowShortRules))
                btn.Click += btnShortRules_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnIncludeEasterEggImages))
                btn.Click += _btnIncludeEasterEggImages_Click;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnShowImageViewers))
                btn.Click += _btnImageViewers_Click;

            // debug tools
            using (Button btn = FindViewById<Button>(Resource.Id.btnApplicationReset))
                btn.Click += _btnApplicationReset_Click;
            using (Button btn = FindViewById<Button>(Resource.Id.btnAchievementsReset))
                btn.Click += _btnAchievementsReset_Click;
            using (Button btn = FindViewById<Button>(Resource.Id.btnStatsReset))
                btn.Click += _btnStatsReset_Click;
            using (Button btn = FindViewById<Button>(Resource.Id.btnGenerateData))
                btn.Click += _btnGenerateData_Click;

            base.OnResume ();
        }

        /// <summary>
        /// save runs before the handlers are detached, so any way of leaving the screen that pauses
        /// the activity stores the current selections.
        /// </summary>
        protected override void OnPause()
        {
            // actually will be called when the user clicks on the OK button
            save();

            // save button
            using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.ibBackButton))
            {
                // unit tests can uncover some rather strange aspects when doing screen orientation checking ...
                if (btn != null)
                    btn.Click -= btnSave_Click;
            }

            // Board size
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn3x3))
            {
                if (btn != null)
                    btn.Click -= btn3x3_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
            {
                if (btn != null)
                    btn.Click -= btn4x4_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
            {
                if (btn != null)
                    btn.Click -= btn5x5_Click;
            }

            // Difficulty
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyEasy))
            {
                if (btn != null)
                    btn.Click -= btnEasy_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyMedium))
            {
                if (btn != null)
                    btn.Click -= btnIntermediate_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyHard))
            {
                if (btn != null)
                    btn.Click -= btnDifficult_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous))
            {
                if (btn != null)
                    btn.Click -= btnLudicrous_Click;
            }

            // Shape
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageStandard))
            {
                if (btn != null)
                    btn.Click -= btnImagesStandard_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageJugs))
            {
                if (btn != null)
                    btn.Click -= btnImagesJugs_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageSmiles))
            {
                if (btn != null)
                    btn.Click -= btnImagesSmiles_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImages))
            {
                if (btn != null)
                    btn.Click -= btnImagesBlocks_Click;
            }

            // Sound
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnSoundOptions))
            {
                if (btn != null)
                    btn.Click -= _btnSound_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnSoundVolume))
            {
                if (btn != null)
                    btn.Click -= _btnMusic_Click;
            }

            // Back button
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnBackButtonOnOff))
            {
                if (btn != null)
                    btn.Click -= _btnShowBackButton_Click;
            }

            // Facebook
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnFacebook))
            {
                if (btn != null)
                    btn.Click -= _btnFacebook_Click;
            }

            // Options
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnShowShortRules))
            {
                if (btn != null)
                    btn.Click -= btnShortRules_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnIncludeEasterEggImages))
            {
                if (btn != null)
                    btn.Click -= _btnIncludeEasterEggImages_Click;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnShowImageViewers))
            {
                if (btn != null)
                    btn.Click -= _btnImageViewers_Click;
            }

            // debug tools
            using (Button btn = FindViewById<Button>(Resource.Id.btnApplicationReset))
            {
                if (btn != null)
                    btn.Click -= _btnApplicationReset_Click;
            }
            using (Button btn = FindViewById<Button>(Resource.Id.btnStatsReset))
            {
                if (btn != null)
                    btn.Click -= _btnStatsReset_Click;
            }
            using (Button btn = FindViewById<Button>(Resource.Id.btnAchievementsReset))
            {
                if (btn != null)
                    btn.Click -= _btnAchievementsReset_Click;
            }
            using (Button btn = FindViewById<Button>(Resource.Id.btnGenerateData))
            {
                if (btn != null)
                    btn.Click -= _btnGenerateData_Click;
            }

            base.OnPause ();
        }

        /// <summary>
        /// _sound is null only if configure never ran. Otherwise it is created there and released
        /// here.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_sound != null)
                _sound.Dispose();

            // After the base call, garbage collection is switched off through CGarbageCollection.
            // OnDetachedFromWindow below asks for it to be switched back on. The string argument
            // only labels the caller.
            base.OnDestroy();

            // situation when the user presses the hardware "back" button, which will kill the configure activity
            CGarbageCollection.Disable("actConfigureGame.OnDestroy()");
        }

        /// <summary>
        /// Asks CGarbageCollection to re-enable collection and then requests a collection, each
        /// call labelled with this method's name.
        /// </summary>
        public override void OnDetachedFromWindow()
        { 
            base.OnDetachedFromWindow();

            // enable it after the hardware button
            CGarbageCollection.RequestEnable("actConfigureGame.OnDetachedFromWindow()");

            CGarbageCollection.RequestGarbageCollection("actConfigureGame.OnDetachedFromWindow()");
        }

        #endregion

        #region --- button handling ---

        /// <summary>
        /// Each debug button passes the sound object, the current sound flag and one
        /// CSpecials.enSpecial value. What each special does is decided entirely inside
        /// CSpecials.ActivateSpecial.
        /// </summary>
        private void _btnGenerateData_Click(object sender, EventArgs e)
        {
            CSpecials.ActivateSpecial(CSpecials.enSpecial.GenerateNonRandomDataSet, _sound, _IsSound);
        }

        private void _btnApplicationReset_Click(object sender, EventArgs e)
        {
            CSpecials.ActivateSpecial(CSpecials.enSpecial.ResetApp, _sound, _IsSound);
        }

        private void _btnStatsReset_Click(object sender, EventArgs e)
        {
            CSpecials.ActivateSpecial(CSpecials.enSpecial.ResetStatistics, _sound, _IsSound);
        }

        private void _btnAchievementsReset_Click(object sender, EventArgs e)
        {
                CSpecials.ActivateSpecial(CSpecials.enSpecial.ResetAchievements, _sound, _IsSound);
        }

        /// <summary>
        /// Unchecks every size button except the one given; the given button's state is left alone,
        /// so callers set it checked themselves. For example, passing tbtn4x4 unchecks tbtn3x3 and
        /// tbtn5x5.
        /// </summary>
        private void uncheckAllExceptSize(int iResourceId)
        {
            if (iResourceId != Resource.Id.tbtn3x3)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtn3x3))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtn4x4)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtn5x5)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                    imgBtn.Checked = false;
        }

        /// <summary>
        /// Same pattern for the four difficulty buttons: all except iResourceId are unchecked.
        /// </summary>
        private void uncheckAllExcepteDifficulty(int iResourceId)
        {
            if (iResourceId != Resource.Id.tbtnDifficultyEasy)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyEasy))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtnDifficultyMedium)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyMedium))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtnDifficultyHard)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyHard))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtnDifficultyLudicrous)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous))
                    imgBtn.Checked = false;
        }

        /// <summary>
        /// Same pattern for the four image-set buttons.
        /// </summary>
        private void uncheckAllExcepteImage(int iResourceId)
        {
            if (iResourceId != Resource.Id.tbtnImageStandard)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnImageStandard))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtnImageJugs)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnImageJugs))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtnImageSmiles)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnImageSmiles))
                    imgBtn.Checked = false;

            if (iResourceId != Resource.Id.tbtnImages)
                using (ToggleButton imgBtn = FindViewById<ToggleButton>(Resource.Id.tbtnImages))
                    imgBtn.Checked = false;
        }

        /// <summary>Looks at the major display to calculate the number of pixels in width that allow for iNumberOfColumns to display on the display.</summary>
        private int calcImageSize(SDisplayInfo di, int iNumberOfColumns)
        {
            // Delegates to CCommon.CalcImageSize with this screen's zero margin and zero padding.
            return CCommon.CalcImageSize(di, iNumberOfColumns, OUTSIDE_MARGIN_PIXELS, PADDING_IN_PIXELS);
        }

        /// <summary>Stores the current configuration to storage.</summary>
        private void save()
        {
            // The first CGameParameters argument gets a fresh rnd.Next() value on every save. That
            // value therefore differs between saves even when no option changed.
            Random rnd = new Random();
            CGameParameters gp = new CGameParameters(rnd.Next(), _difficulty, _iXSize, _iYSize, _imageCategory,
                _IsShowOnlyRelevantRules, _IsIncludeEasterEggImages, _IsAlwaysShowEntryErrorsDuringGame);

            // The values written here are exactly the fields that configure filled, including the
            // ones this screen never changes, so a save keeps them as they were loaded.
            CConfiguration cfg = new CConfiguration(_IsSound, _IsMusic, _IsShowBackButton, _IsShowRuleImages, _IsGameNumber, _IsFacebook, _ruleMagnify);

            // Both parameter objects write into this single CFileSystem, and only fs.Save() stores
            // it. gp.Save and cfg.Save must therefore run before that final call.
            CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE, false);
            gp.Save(fs);
            cfg.Save(fs);
            fs.Save();
        }

        /// <summary>Loads the current configuration from storage and adapts the UI.</summary>
        private void configure()
        {
            // Reads the same CONFIG_FILE that save writes, and CGameParameters and CConfiguration
            // both load from this one fs object. The statistics file is opened separately and is
            // only used for the locks in configureGameProgression.
            CFileSystem fs = new CFileSystem(CCommon.CONFIG_FILE, true);
            CGameParameters gp = new CGameParameters(fs, false);
            CConfiguration cfg = new CConfiguration(fs);
            CAppStaticstic ap = new CAppStaticstic(new CFileSystem(CCommon.APP_STATISTICS_FILE, true));

            // The sound object is created here, so _sound is available to the handlers attached
            // later in OnResume.
            _sound = new CSound(this);

            // Every field is copied from the loaded objects before any button is touched, because
            // the button states below are derived from these fields.
            _IsAlwaysShowEntryErrorsDuringGame = gp.IsAlwaysShowErrors;
            _difficulty = gp.Difficulty;
            _imageCategory = gp.ImageCategory;
            _iXSize = gp.XSize;
            _iYSize = gp.YSize;
            _IsShowOnlyRelevantRules = gp.IsShowOnlyRelevantRules;
            _IsIncludeEasterEggImages = gp.IsIncludeEasterEggImages;
            _IsShowRuleImages = cfg.IsShowImages;
            _IsSound = cfg.IsSound;
            _IsMusic = cfg.IsMusic;
            _ruleMagnify = cfg.RuleMagnify;
            _IsShowBackButton = cfg.IsShowBackButton;
            _IsGameNumber = cfg.IsGameNumber;
            _IsFacebook = cfg.IsFacebook;

            // board size
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn3x3))
                btn.Checked = (_iXSize == 3) && (_iYSize == 3);
            // A size button is checked only for a square board of its number. A stored size other
            // than 3x3, 4x4 or 5x5 leaves all three unchecked.
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
                btn.Checked = (_iXSize == 4) && (_iYSize == 4);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                btn.Checked = (_iXSize == 5) && (_iYSize == 5);

            // difficulty
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyEasy))
                btn.Checked = (_difficulty == CGameParameters.enDifficulty.Easy);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyMedium))
                btn.Checked = (_difficulty == CGameParameters.enDifficulty.Medium);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyHard))
                btn.Checked = (_difficulty == CGameParameters.enDifficulty.Hard);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous))
                btn.Checked = (_difficulty == CGameParameters.enDifficulty.Ludicrous);

            // Set the image rows
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageStandard))
                btn.Checked = (_imageCategory == CGameParameters.enImageCategory.Standard);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageJugs))
                btn.Checked = (_imageCategory == CGameParameters.enImageCategory.Jugs);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImageSmiles))
                btn.Checked = (_imageCategory == CGameParameters.enImageCategory.Smiles);
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnImages))
                btn.Checked = (_imageCategory == CGameParameters.enImageCategory.Blocks);

            // These option toggles mirror their flags directly, with no further rule.
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnShowShortRules))
                btn.Checked = _IsShowOnlyRelevantRules;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnIncludeEasterEggImages))
                btn.Checked = _IsIncludeEasterEggImages;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnShowImageViewers))
                btn.Checked = _IsShowRuleImages;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnSoundOptions))
                btn.Checked = _IsSound;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnSoundVolume))
            {
                // The music button is usable only when sound is on. With sound off it shows
                // unchecked, while _IsMusic keeps the stored value so that save writes it back
                // unchanged.
                btn.Enabled = _IsSound;
                if (_IsSound)
                    btn.Checked = _IsMusic;
                else
                    btn.Checked = false;
            }
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnBackButtonOnOff))
                btn.Checked = _IsShowBackButton;
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtnFacebook))
                btn.Checked = _IsFacebook;

            // kind of reset what was done right at the beginning
            using (ImageButton imgBtn = FindViewById<ImageButton>(Resource.Id.ibBackButton))
            {
                // The back image is shown or removed according to the loaded setting;
                // _btnShowBackButton_Click applies the same rule when the setting is toggled.
                if (_IsShowBackButton)
                    imgBtn.Visibility = Android.Views.ViewStates.Visible;
                else
                    imgBtn.Visibility = Android.Views.ViewStates.Gone;
            }

            // make sure that the right image category is enabled
            configImageAvailablity();

            // check if the following items need to be disabled
            configureGameProgression(ap);
        }

        /// <summary>
        /// Reads tbtnLudicrous.Checked rather than _difficulty, so it must run after the difficulty
        /// buttons have been set. configure and all four difficulty handlers call it at that point.
        /// </summary>
        private void configImageAvailablity()
        {
            ToggleButton tbtnLudicrous = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous);
            ToggleButton tbtnImageStandard = FindViewById<ToggleButton>(Resource.Id.tbtnImageStandard);
            // Standard is enabled only when Ludicrous is off, and Jugs, Smiles and Blocks are
            // enabled only when Ludicrous is on. A disabled ToggleButton does not raise Click, so
            // the user cannot pick an image set that doesn't match the difficulty.
            tbtnImageStandard.Enabled = !(tbtnLudicrous.Checked);
            ToggleButton tbtnImageJugs = FindViewById<ToggleButton>(Resource.Id.tbtnImageJugs);
            tbtnImageJugs.Enabled = tbtnLudicrous.Checked;
            ToggleButton tbtnImageSmiles = FindViewById<ToggleButton>(Resource.Id.tbtnImageSmiles);
            tbtnImageSmiles.Enabled = tbtnLudicrous.Checked;
            ToggleButton tbtnImages = FindViewById<ToggleButton>(Resource.Id.tbtnImages);
            tbtnImages.Enabled = tbtnLudicrous.Checked;

            // Switching to Ludicrous while Standard is selected moves the selection to Smiles. A
            // Jugs, Smiles or Blocks selection that is already there is kept.
            if (tbtnLudicrous.Checked)
            {  
                if (tbtnImageStandard.Checked)
                {
                    tbtnImageStandard.Checked = false;
                    tbtnImageSmiles.Checked = true;
                    _imageCategory = CGameParameters.enImageCategory.Smiles;
                }
            }
            else
            {
                // force the settings to "Standard"
                tbtnImageStandard.Checked = true;
                // Any non-Ludicrous difficulty forces Standard. For example, going from Ludicrous
                // with Jugs to Easy unchecks Jugs, checks Standard and sets _imageCategory to
                // Standard. When this runs from configure, a stored non-Standard set paired with a
                // lower difficulty is replaced, and the next save writes Standard.
                tbtnImageJugs.Checked = false;
                tbtnImageSmiles.Checked = false;
                tbtnImages.Checked = false;
                _imageCategory = CGameParameters.enImageCategory.Standard;
            }

            // These wrappers were not created in using blocks, so they are disposed explicitly
            // once both branches are done with them.
            tbtnLudicrous.Dispose();
            tbtnImageStandard.Dispose();
            tbtnImageJugs.Dispose();
            tbtnImageSmiles.Dispose();
            tbtnImages.Dispose();
        }

        /// <summary>Based on the game progression, lock items that are not available for use yet.</summary>
        private void configureGameProgression(CAppStaticstic ap)
        {
            // on the very first game, it won't go through the game achievement strings, because "default" logic applies
            CGameProgression gp = new CGameProgression(ap);

            // 3x3 and Easy are never touched here and stay enabled, so there is always an unlocked
            // choice. Disabling a button does not change its Checked state, so a stored locked
            // choice still shows as selected.
            using (ToggleButton tbtn = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
                tbtn.Enabled = !(gp.IsLocked(4));
            using (ToggleButton tbtn = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                tbtn.Enabled = !(gp.IsLocked(5));

            using (ToggleButton tbtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyMedium))
                tbtn.Enabled = !(gp.IsLocked(CGameParameters.enDifficulty.Medium));
            using (ToggleButton tbtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyHard))
                tbtn.Enabled = !(gp.IsLocked(CGameParameters.enDifficulty.Hard));
            using (ToggleButton tbtn = FindViewById<ToggleButton>(Resource.Id.tbtnDifficultyLudicrous))
                tbtn.Enabled = !(gp.IsLocked(CGameParameters.enDifficulty.Ludicrous));
        }

        /// <summary>
        /// Shared by the click handler and the 5x5 dialog's No handler. It checks the button,
        /// clears the others, stores the size and then records the click in the hidden sequences.
        /// </summary>
        private void setTo3x3(ToggleButton btn)
        {
            // because the app is triggered by the Click event, which executes even if the ToggleButton is toggled 
            // on or off, it won't change it value
            btn.Checked = true;
            uncheckAllExceptSize(Resource.Id.tbtn3x3);
            _iXSize = 3;
            _iYSize = 3;
            checkUnlocks(Resource.Id.tbtn3x3);
        }

        private void setTo4x4(ToggleButton btn)
        {
            btn.Checked = true;
            uncheckAllExceptSize(Resource.Id.tbtn4x4);
            _iXSize = 4;
            _iYSize = 4;
            checkUnlocks(Resource.Id.tbtn4x4);
        }

        /// <summary>Exactly the same as btn5x5_Click() but without the user prompt.</summary>
        private void setTo5x5(ToggleButton btn)
        {
            btn.Checked = true;
            uncheckAllExceptSize(Resource.Id.tbtn5x5);
            _iXSize = 5;
            _iYSize = 5;
            checkUnlocks(Resource.Id.tbtn5x5);
        }

        #endregion

        #region --- button handling ---

        /// <summary>Save the settings and return to the calling activity.</summary>
        public override void OnBackPressed()
        {
            // Saves before the base call, which finishes the activity. The resulting OnPause saves
            // the same values again.
            save();
            base.OnBackPressed();
        }

        /// <summary>
        /// Reached through the on-screen back image. It sets a result with the extra "result" =
        /// true for the calling activity, saves, and finishes. Finish leads to OnPause, which runs
        /// save a second time with the same values.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // this is the event you get when you press the back button at the bottom of the screen

            Intent returnIntent = new Intent();
            returnIntent.PutExtra("result", true);
            SetResult(Result.Ok, returnIntent);

            save();
            Finish();
        }

        private void btn3x3_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            setTo3x3(btn);
        }

        private void btn4x4_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            setTo4x4(btn);
        }

        /// <summary>
        /// On screens narrower than 2.28 inches, the size change waits for the user's answer.
        /// Otherwise it is applied at once.
        /// </summary>
        private void btn5x5_Click(object sender, EventArgs e)
        {
            // there was a limit on devices, for which larger sized images did not make sense
            // but because pinch-to-zoom has been implemented, this is not an issue anymore
            if (CHelper.getDisplayInfo(this).ScreenWidthInches < 2.28f)
            {
                // While the dialog is open nothing is stored and checkUnlocks is not called. The
                // Yes or No handler applies a size and records the click.
                new AlertDialog.Builder(this).SetTitle("Are you sure?").SetIcon(Resource.Drawable.Symbol_Question)
                   .SetMessage("A 5x5 game may be difficult to see on your device. Do you want to set the game to a 5x5 anyways?")
                   .SetPositiveButton("Yes", handler_Yes_5x5)
                   .SetNegativeButton("No", handler_No_5x5)
                   .Show();
            }
            else
            {
                ToggleButton btn = (ToggleButton)sender;
                setTo5x5(btn);
            }
        }

        void handler_Yes_5x5(object sender, DialogClickEventArgs e)
        {
            // The dialog sender is not the button, so the 5x5 toggle is looked up again before it
            // is applied.
            using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                setTo5x5(btn);
        }

        /// <summary>
        /// _iXSize still holds the previous size because 5x5 was never applied. For example, with a
        /// previous size of 4, tbtn4x4 is checked again and tbtn5x5 unchecked. Any value other than
        /// 4 or 5 falls back to 3x3. The restored button's ID is also appended to the click
        /// sequences.
        /// </summary>
        void handler_No_5x5(object sender, DialogClickEventArgs e)
        {
            // go back to the previous sizing
            if (_iXSize == 4)
            {
                using (ToggleButton btnPrev = FindViewById<ToggleButton>(Resource.Id.tbtn4x4))
                    setTo4x4(btnPrev);
            }
            else if (_iXSize == 5)
            {
                using (ToggleButton btnPrev = FindViewById<ToggleButton>(Resource.Id.tbtn5x5))
                    setTo5x5(btnPrev);
            }
            else
            {
                using (ToggleButton btnPrev = FindViewById<ToggleButton>(Resource.Id.tbtn3x3))
                    setTo3x3(btnPrev);
            }
        }

        /// <summary>
        /// All four difficulty handlers follow the same order: force this button on, clear the
        /// others, store the value, re-apply the image-set rule, then record the click.
        /// </summary>
        private void btnLudicrous_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            // The ToggleButton has already flipped itself before Click fires. Setting Checked to
            // true keeps a second click on the selected button from turning it off.
            btn.Checked = true;
            uncheckAllExcepteDifficulty(Resource.Id.tbtnDifficultyLudicrous);
            _difficulty = CGameParameters.enDifficulty.Ludicrous;
            configImageAvailablity();
            checkUnlocks(Resource.Id.tbtnDifficultyLudicrous);
        }

        private void btnDifficult_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteDifficulty(Resource.Id.tbtnDifficultyHard);
            _difficulty = CGameParameters.enDifficulty.Hard;
            configImageAvailablity();
            checkUnlocks(Resource.Id.tbtnDifficultyHard);
        }

        private void btnIntermediate_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteDifficulty(Resource.Id.tbtnDifficultyMedium);
            _difficulty = CGameParameters.enDifficulty.Medium;
            configImageAvailablity();
            checkUnlocks(Resource.Id.tbtnDifficultyMedium);
        }

        private void btnEasy_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteDifficulty(Resource.Id.tbtnDifficultyEasy);
            _difficulty = CGameParameters.enDifficulty.Easy;
            configImageAvailablity();
            checkUnlocks(Resource.Id.tbtnDifficultyEasy);
        }

        /// <summary>
        /// The image handlers do not call configImageAvailablity. Only the buttons it left enabled
        /// can raise Click, so the chosen set already fits the difficulty.
        /// </summary>
        private void btnImagesBlocks_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteImage(Resource.Id.tbtnImages);
            _imageCategory = CGameParameters.enImageCategory.Blocks;
            checkUnlocks(Resource.Id.tbtnImages);
        }

        private void btnImagesSmiles_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteImage(Resource.Id.tbtnImageSmiles);
            _imageCategory = CGameParameters.enImageCategory.Smiles;
            checkUnlocks(Resource.Id.tbtnImageSmiles);
        }

        private void btnImagesJugs_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteImage(Resource.Id.tbtnImageJugs);
            _imageCategory = CGameParameters.enImageCategory.Jugs;
            checkUnlocks(Resource.Id.tbtnImageJugs);
        }

        private void btnImagesStandard_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            btn.Checked = true;
            uncheckAllExcepteImage(Resource.Id.tbtnImageStandard);
            _imageCategory = CGameParameters.enImageCategory.Standard;
            checkUnlocks(Resource.Id.tbtnImageStandard);
        }

        /// <summary>
        /// Checked already holds the new state when Click fires. Turning sound off disables and
        /// unchecks the music toggle. Turning it back on re-checks the music toggle if _IsMusic is
        /// still true.
        /// </summary>
        private void _btnSound_Click(object sender, EventArgs e)
        {
            ToggleButton btnSound = (ToggleButton)sender;
            _IsSound = btnSound.Checked;

            // React to it immediately
            using (ToggleButton tbtnMusic = FindViewById<ToggleButton>(Resource.Id.tbtnSoundVolume))
            {
                tbtnMusic.Enabled = _IsSound;
                if (_IsSound)
                    tbtnMusic.Checked = _IsMusic;
                else
                    tbtnMusic.Checked = false;
            }
            checkUnlocks(Resource.Id.tbtnSoundOptions);
        }

        private void _btnMusic_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            // The music toggle can only be clicked while sound is on, because _btnSound_Click and
            // configure disable it otherwise.
            _IsMusic = btn.Checked;
            checkUnlocks(Resource.Id.tbtnSoundVolume);
        }

        private void _btnGameNumber_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            _IsGameNumber = btn.Checked;
            checkUnlocks(Resource.Id.tbtnMode);
        }

        /// <summary>Here to make the application have back buttons, or not.</summary>
        private void _btnShowBackButton_Click(object sender, EventArgs e)
        {
            // The back image is shown or hidden right away, without waiting for the next time the
            // screen opens.
            ToggleButton btn = (ToggleButton)sender;
            _IsShowBackButton = btn.Checked;

            // React to it immediately
            using (ImageButton imgBtn = FindViewById<ImageButton>(Resource.Id.ibBackButton))
            {
                if (_IsShowBackButton)
                    imgBtn.Visibility = Android.Views.ViewStates.Visible;
                else
                    imgBtn.Visibility = Android.Views.ViewStates.Gone;
            }
            checkUnlocks(Resource.Id.tbtnBackButtonOnOff);
        }

        private void _btnFacebook_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            _IsFacebook = btn.Checked;
            checkUnlocks(Resource.Id.tbtnFacebook);
        }

        /// <summary>
        /// This handler and the next two do not call checkUnlocks. Clicking them neither advances
        /// nor resets either hidden sequence.
        /// </summary>
        private void btnShortRules_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            _IsShowOnlyRelevantRules = btn.Checked;
        }

        private void _btnIncludeEasterEggImages_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            _IsIncludeEasterEggImages = btn.Checked;
        }

        private void _btnImageViewers_Click(object sender, EventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;
            _IsShowRuleImages = btn.Checked;
        }

        /// <summary>
        /// The debug sequence is checked first, then the Easter sequence, and both lists receive
        /// the same ID. One click can therefore extend one list while emptying the other.
        /// </summary>
        private void checkUnlocks(int iBtnResourceId)
        {
            checkDebugTools(iBtnResourceId);
            checkEasterEgg(iBtnResourceId);
        }

        /// <summary>
        /// The password is 12 entries: 3x3, Easy, Standard and the sound toggle, clicked in that
        /// order three times. Standard is enabled at the right moment because the preceding Easy
        /// click leaves Ludicrous.
        /// </summary>
        private void checkEasterEgg(int iBtnResourceId)
        {
            // Easter Egg
            _lstEasterCodeEntry.Add(iBtnResourceId);

            // check if the code matches
            foreach (Int32 i in _lstEasterCodeEntry)
                if (!_arrEasterCodePassword.Contains(i))
                {
                    // Any ID outside the password set empties the list at once. For example,
                    // clicking 4x4 anywhere in the sequence starts it over.
                    _lstEasterCodeEntry.Clear();
                    return;
                }

            // If the list contains more lines, then the user did not get the code right
            if (_lstEasterCodeEntry.Count() != _arrEasterCodePassword.Length)
                return;

            // if the right number of line is there, all that is left is to check if they are in the right order
            for (int i = 0; i < _arrEasterCodePassword.Length; i++)
                if (_arrEasterCodePassword[i] != _lstEasterCodeEntry[i])
                {
                    // Order is checked only once the list holds exactly 12 entries; a shorter list
                    // returns above and waits for more clicks. At 12 entries, a single mismatch
                    // against the password empties the list.
                    _lstEasterCodeEntry.Clear();
                    return;
                }

            // in case a user got here and the sound triggered ...
            using (LinearLayout llEasterEgg = FindViewById<LinearLayout>(Resource.Id.layoutShowImageViewers))
                if (llEasterEgg.Visibility == Android.Views.ViewStates.Gone)
                {
                    // The sound toggle is clicked three times in this sequence and each click
                    // flips _IsSound. Sound therefore ends opposite to where it started, and that
                    // final state decides whether the found sound plays.
                    if (_IsSound)
                        _sound.Play(CSound.enSound.EasterEggFound, false, true);

                    // Reveals the panel hidden in OnCreate. The sound only plays on the click that
                    // changes it from Gone to Visible.
                    llEasterEgg.Visibility = Android.Views.ViewStates.Visible;
                }
        }

        /// <summary>
        /// Same matching as checkEasterEgg against a 24-entry password: 3x3, Easy, Standard and the
        /// sound toggle, each clicked twice in a row, with that round of eight done three times.
        /// </summary>
        private void checkDebugTools(int iBtnResourceId)
        {
            // Debug tools
            _lstDebugCodeEntry.Add(iBtnResourceId);

            // check if the code matches
            foreach (Int32 i in _lstDebugCodeEntry)
                if (!_arrDebugCodePassword.Contains(i))
                {
                    // As with the Easter sequence, one click on a button outside the four resets
                    // the entry.
                    _lstDebugCodeEntry.Clear();
                    return;
                }

            // If the list contains more lines, then the user did not get the code right
            if (_lstDebugCodeEntry.Count() != _arrDebugCodePassword.Length)
                return;

            // if the right number of line is there, all that is left is to check if they are in the right order
            for (int i = 0; i < _arrDebugCodePassword.Length; i++)
                if (_arrDebugCodePassword[i] != _lstDebugCodeEntry[i])
                {
                    // With 24 entries collected, any position that differs from the password
                    // empties the list.
                    _lstDebugCodeEntry.Clear();
                    return;
                }

            // in case a user got here and the sound triggered ...
            using (LinearLayout llDebug = FindViewById<LinearLayout>(Resource.Id.layoutShowAlwaysErrors))
                if (llDebug.Visibility == Android.Views.ViewStates.Gone)
                {
                    // The sound toggle is clicked six times here, so _IsSound ends as it started,
                    // and the sound plays only if it was on before the sequence began.
                    if (_IsSound)
                        _sound.Play(CSound.enSound.EasterEggFound, false, true);

                    // Reveals the panel hidden in OnCreate, which stays visible until the activity
                    // is created again.
                    llDebug.Visibility = Android.Views.ViewStates.Visible;
                }
        }

        #endregion
   }
}
