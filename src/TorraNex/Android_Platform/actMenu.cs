/*
 * Runs the main menu screen and, when a new game is started, a keypad dialog for choosing a game
 * number. OnCreate reads the sound setting, wires five menu buttons and sizes them; most buttons
 * simply finish the activity with a CNavigation request for the caller to act on. Start Game first
 * offers to resume a resumable last game, then either finishes with a Game request or, when the
 * configuration enables game numbers, opens the keypad dialog. The digit, backspace, random and
 * save handlers share _lGameNumber, _iLength, _mode and _lSpecialCode, and dice-sound completion
 * drives the random paths. done() tears the dialog down exactly once and may finish with the
 * configuration and new game parameters.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TorraNex.Android_Platform
{
   //-------------------------------------------------------------------------------
   [Activity(Label = "CydaDex Detective: Menu", Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
   public class actMenu:Activity
   {
      //-------------------------------------------------------------------------------
      private VMenuButton _btnHowToPlay;
      /// <summary>
      /// Menu buttons are found and subscribed in OnCreate, then unsubscribed and disposed in
      /// OnDestroy, so each subscription here needs a matching removal there.
      /// </summary>
      private VMenuButton _btnConfigureGame;
      private VMenuButton _btnStartGame;
      private VMenuButton _btnGameHistory;
      private VMenuButton _btnExit;
      private CSound _sound;
      /// <summary>
      /// Read once in OnCreate from the config file. It decides whether random rolls wait for the
      /// dice sound, and most special actions receive it as their sound flag.
      /// </summary>
      private bool _IsSound;
      /// <summary>
      /// Set to Waiting when the keypad opens, to DiceIsRolling or GameEntryIsFinishing while the
      /// dice sound plays, and to SpecialIsActivating after a special code matches.
      /// _sound_PlayCompleted and gameNumberEntry read it to choose their next step.
      /// </summary>
      private enMode _mode;
      /// <summary>
      /// A single generator is kept for the activity's lifetime so repeated random rolls draw from
      /// the same sequence.
      /// </summary>
      private Random _rnd = new Random();
      /// <summary>
      /// Loaded by checkAppStatistics. The rate handlers set it to null after saving, so a second
      /// callback returns without writing the file again.
      /// </summary>
      private CAppStaticstic _appStatisctic;

      //-------------------------------------------------------------------------------
      #region setup and tear down
      //-------------------------------------------------------------------------------
      protected override void OnCreate(Bundle bundle)
      {
         base.OnCreate(bundle);
         // Runs after base.OnCreate and before the layout is inflated.
         CPlatform.SetDefaultOrientation(this);

         //-------------------------------------------------------------------------------
         try
         {
            // A failed inflate is shown and logged, then rethrown, so the activity still fails
            // instead of continuing with no views.
            SetContentView(Resource.Layout.layMenu);
         }
         catch (Exception ex)
         {
            CCommon.ShowAndLogException(this, ex);
            throw;
         }

         //-------------------------------------------------------------------------------
         var fs = new CFileSystem(CCommon.CONFIG_FILE,true);
         var cfg = new CConfiguration(fs);
         // Only the sound flag is kept. A sound setting changed later takes effect when this
         // activity is created again, while prepareGameForLaunch rereads the config for its own
         // flag.
         _IsSound = cfg.IsSound;

         _sound = new CSound(this);
         // Dice-roll completion is the event that finishes the random and save paths in the keypad
         // dialog.
         _sound.PlayCompleted += _sound_PlayCompleted;

         // Each layout id must resolve to a VMenuButton. A missing view would make the following
         // ButtonClick subscription throw.
         _btnHowToPlay = FindViewById<VMenuButton>(Resource.Id.btnHowToPlay);
         _btnHowToPlay.ButtonClick += _btnHowToPlay_Click;

         _btnConfigureGame = FindViewById<VMenuButton>(Resource.Id.btnConfigureGame);
         _btnConfigureGame.ButtonClick += _btnConfigureGame_Click;

         _btnStartGame = FindViewById<VMenuButton>(Resource.Id.btnNewGame);
         _btnStartGame.ButtonClick += _btnStartGame_Click;

         _btnGameHistory = FindViewById<VMenuButton>(Resource.Id.btnGameHistory);
         _btnGameHistory.ButtonClick += _btnGameHistory_Click;

         _btnExit = FindViewById<VMenuButton>(Resource.Id.btnExit);
         _btnExit.ButtonClick += _btnExit_Click;

         // Has to run after all five buttons are found, because it resizes them.
         configureLayout();
         checkAppStatistics();
      }
      
      private void checkAppStatistics()
      {
         // The statistics file is reread every time the menu is created.
         var asFile = new CFileSystem(CCommon.APP_STATISTICS_FILE,true);
         _appStatisctic = new CAppStaticstic(asFile);
      }
      
      private void handler_RateApp_Yes(object sender,DialogClickEventArgs e)
      {
         if (_appStatisctic == null)
            return;
         
         // A Yes answer stores DontAskAgain and saves it, then drops the object so this is written
         // only once.
         _appStatisctic.DontAskAgain = true;
         _appStatisctic.Save();
         _appStatisctic = null;
      }

      private void handler_RateApp_No(object sender,DialogClickEventArgs e)
      {
         if (_appStatisctic == null)
            return;
         
         // A No answer records the current time as LastTimeAsked instead of suppressing future
         // asks.
         _appStatisctic.LastTimeAsked = DateTime.Now;
         _appStatisctic.Save();
         _appStatisctic = null;
      }

      private void configureLayout()
      {
         // Sizes are derived from the current display. Example for 1080x1920 with an assumed
         // button height of 301: footer 480, side margin 54, bottom margin 150, because
         // Math.Round(150.5) rounds half to even.
         SDisplayInfo di = CCommon.GetDisplayInfo(WindowManager);

         int iFooterSize = di.HeightPixels/4;
         int iSingleMargin = (int)Math.Round(di.WidthPixels*0.05);
         int iAvailableWidth = CCommon.Platform.CalculateUnitSizeToPX(di,2,0,0,enSide.Width,iSingleMargin);
         int iButtonHeight = CCommon.Platform.CalculateUnitSizeToPX(di,3,0,0,enSide.Height,0);
         int iBottomMargin = (int)Math.Round(iButtonHeight/2.0);

         // The four secondary buttons get iBottomMargin, half the start button height, as their
         // second size argument. Start Game gets the full iButtonHeight below.
         CHelper.SetLayoutParm(_btnHowToPlay,iAvailableWidth,iBottomMargin,false);
         CHelper.SetLayoutParm(_btnConfigureGame,iAvailableWidth,iBottomMargin,false);
         CHelper.SetLayoutParm(_btnGameHistory,iAvailableWidth,iBottomMargin,false);
         CHelper.SetLayoutParm(_btnExit,iAvailableWidth,iBottomMargin,false);

         // With the 1080-wide example this is 1080 - 54 = 1026 pixels, so Start Game spans the
         // screen less one margin.
         int iTotalWidth = di.WidthPixels - iSingleMargin;
         CHelper.SetLayoutParm(_btnStartGame,iTotalWidth,iButtonHeight,false);

         // Splits the leftover height into thirds with integer division. Example: (1920 - (2*150 +
         // 301 + 480)) / 3 = 839 / 3 = 279.
         int iStartGameMargin = (di.HeightPixels - (iBottomMargin*2 + iButtonHeight + iFooterSize))/3;
         _btnStartGame.SetMarginTop(0);
         _btnStartGame.SetMarginBottom(iStartGameMargin);
      }

      //-------------------------------------------------------------------------------
      protected override void OnDestroy()
      {
         //-------------------------------------------------------------------------------
         _btnHowToPlay.ButtonClick -= _btnHowToPlay_Click;
         _btnConfigureGame.ButtonClick -= _btnConfigureGame_Click;
         _btnStartGame.ButtonClick -= _btnStartGame_Click;
         _btnGameHistory.ButtonClick -= _btnGameHistory_Click;
         _btnExit.ButtonClick -= _btnExit_Click;

         // The disposals come after every handler is removed above, so no disposed button still
         // holds a subscription.
         _btnHowToPlay.Dispose();
         _btnConfigureGame.Dispose();
         _btnStartGame.Dispose();
         _btnGameHistory.Dispose();
         _btnExit.Dispose();

         // The PlayCompleted handler is removed before the sound object is disposed.
         if (_sound != null)
         {
            _sound.PlayCompleted -= _sound_PlayCompleted;
            _sound.Dispose();
         }

         base.OnDestroy();

         // Garbage collection is disabled after base.OnDestroy. OnDetachedFromWindow is the place
         // that asks for it to be re-enabled and run.
         CGarbageCollection.Disable("actMenu.OnDestroy()");
      }
      #endregion

      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      #region window/view events
      //-------------------------------------------------------------------------------
      public override void OnDetachedFromWindow()
      {
         base.OnDetachedFromWindow();
         // Requests that collection be re-enabled and then requests a collection, pairing with the
         // Disable call in OnDestroy.
         CGarbageCollection.RequestEnable("actMenu.OnDetachedFromWindow()");
         CGarbageCollection.RequestGarbageCollection("actMenu.OnDetachedFromWindow()");
      }
      #endregion

      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      #region game number entry
      //-------------------------------------------------------------------------------
      private void prepareGameForLaunch()
      {
         // The config is reread on each start, so the current IsGameNumber value decides which
         // path is taken.
         var fs = new CFileSystem(CCommon.CONFIG_FILE,true);
         var cfg = new CConfiguration(fs);

         if (cfg.IsGameNumber)
         {
            // The same file object is passed on so the keypad's CGameParameters read the same
            // config file.
            configGameNumberEntry(fs);
            return;
         }

         // Without game-number entry, the activity finishes with a plain Game request and no
         // number.
         CNavigation.FinishAndReturnResult(this,CNavigation.enRequest.Game);
      }

      /// <summary>
      /// The dialog and its inflated view exist only between configGameNumberEntry and done().
      /// done() sets both to null, and the display helpers and done() check _vGameNumber for null
      /// for that reason.
      /// </summary>
      private Android.App.AlertDialog _dlgGameNumber;
      private View _vGameNumber;
      /// <summary>
      /// Holds the typed digits as a decimal number. _iLength counts only digits entered after the
      /// number first becomes non-zero, so leading zeros are not counted.
      /// </summary>
      private long _lGameNumber;
      private int _iLength;
      private CGameParameters _gameParameters;

      private void configGameNumberEntry(CFileSystem fs)
      {
         // Resets the mode each time the dialog opens, so a leftover SpecialIsActivating or
         // rolling state from earlier does not carry over.
         _mode = enMode.Waiting;
         SDisplayInfo di = CCommon.GetDisplayInfo(WindowManager);

         const int iColumns = 3;
         // All keypad sizes come from one image size. Example: if iImgSize is 270, the text sizes
         // are 270/3 = 90 px and the dice image is (int)(270/1.5) = 180 px.
         int iImgSize = CCommon.CalcImageSize(di,iColumns,di.WidthPixels/5,0);
         float fTextSize = iImgSize/(float)iColumns;
         int iDiceSize = (int)(iImgSize/1.5f);
         float fEntrySize = iImgSize/(float)iColumns;

         _gameParameters = new CGameParameters(fs,false);
         // The length and number are reset on every open. _lSpecialCode is not reset here, only by
         // a match, backspace or random.
         _iLength = 0;
         _lGameNumber = 0;
         _vGameNumber = CHelper.CreateLayoutViaInflater(this,Resource.Layout.layGameNumber);

         // Each lookup is wrapped in using so the wrapper returned by FindViewById is disposed
         // after setup. done() later removes the handlers through fresh lookups of the same ids.
         using(var imgvcDice = _vGameNumber.FindViewById<ImageView>(Resource.Id.imgvcDice))
         {
            CHelper.SetLayoutParm(imgvcDice,iDiceSize,iDiceSize,false);
         }

         using(var tvGameNumberText = _vGameNumber.FindViewById<TextView>(Resource.Id.tvGameNumberText))
         {
            tvGameNumberText.SetFontSizeInPX(fTextSize);
         }

         using(var tvGameNumber = _vGameNumber.FindViewById<TextView>(Resource.Id.tvGameNumber))
         {
            tvGameNumber.Text = CGameNumber.FormatGameNumber(_lGameNumber,true);
            tvGameNumber.SetFontSizeInPX(fEntrySize);
         }

         using(var btn0 = _vGameNumber.FindViewById<Button>(Resource.Id.btn0))
         {
            btn0.Click += btn0_Click;
            CHelper.SetLayoutParm(btn0,iImgSize,iImgSize,false);
            btn0.SetFontSizeInPX(fEntrySize);
         }

         using(var btn1 = _vGameNumber.FindViewById<Button>(Resource.Id.btn1))
         {
            btn1.Click += btn1_Click;
            CHelper.SetLayoutParm(btn1,iImgSize,iImgSize,false);
            btn1.SetFontSizeInPX(fEntrySize);
         }

         using(var btn2 = _vGameNumber.FindViewById<Button>(Resource.Id.btn2))
         {
            btn2.Click += btn2_Click;
            CHelper.SetLayoutParm(btn2,iImgSize,iImgSize,false);
            btn2.SetFontSizeInPX(fEntrySize);
         }

         using(var btn3 = _vGameNumber.FindViewById<Button>(Resource.Id.btn3))
         {
            btn3.Click += btn3_Click;
            CHelper.SetLayoutParm(btn3,iImgSize,iImgSize,false);
            btn3.SetFontSizeInPX(fEntrySize);
         }

         using(var btn4 = _vGameNumber.FindViewById<Button>(Resource.Id.btn4))
         {
            btn4.Click += btn4_Click;
            CHelper.SetLayoutParm(btn4,iImgSize,iImgSize,false);
            btn4.SetFontSizeInPX(fEntrySize);
         }

         using(var btn5 = _vGameNumber.FindViewById<Button>(Resource.Id.btn5))
         {
            btn5.Click += btn5_Click;
            CHelper.SetLayoutParm(btn5,iImgSize,iImgSize,false);
            btn5.SetFontSizeInPX(fEntrySize);
         }

         using(var btn6 = _vGameNumber.FindViewById<Button>(Resource.Id.btn6))
         {
            btn6.Click += btn6_Click;
            CHelper.SetLayoutParm(btn6,iImgSize,iImgSize,false);
            btn6.SetFontSizeInPX(fEntrySize);
         }

         using(var btn7 = _vGameNumber.FindViewById<Button>(Resource.Id.btn7))
         {
            btn7.Click += btn7_Click;
            CHelper.SetLayoutParm(btn7,iImgSize,iImgSize,false);
            btn7.SetFontSizeInPX(fEntrySize);
         }

         using(var btn8 = _vGameNumber.FindViewById<Button>(Resource.Id.btn8))
         {
            btn8.Click += btn8_Click;
            CHelper.SetLayoutParm(btn8,iImgSize,iImgSize,false);
            btn8.SetFontSizeInPX(fEntrySize);
         }

         using(var btn9 = _vGameNumber.FindViewById<Button>(Resource.Id.btn9))
         {
            btn9.Click += btn9_Click;
            CHelper.SetLayoutParm(btn9,iImgSize,iImgSize,false);
            btn9.SetFontSizeInPX(fEntrySize);
         }

         using(var btnBack = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnBackspace))
         {
            btnBack.Click += btnBack_Click;
            CHelper.SetLayoutParm(btnBack,iImgSize,iImgSize,false);
         }

         using(var btnRand = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnRandom))
         {
            btnRand.Click += btnRand_Click;
            CHelper.SetLayoutParm(btnRand,iImgSize,iImgSize,false);
         }

         using(var btnSave = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnSave))
         {
            btnSave.Click += btnSave_Click;
            // The save button gets -1 as its width, unlike the square iImgSize used for the other
            // keys.
            CHelper.SetLayoutParm(btnSave,-1,iImgSize,false);
         }

         // Overwrites the initial text set above with the same formatted value, so the display
         // always comes from this one helper.
         updateGameNumberDisplay();

         // Defaults to launching when the dialog closes. The CancelEvent handler clears it so that
         // a cancel, which is followed by a dismiss, closes the dialog without launching.
         _bLaunchGame = true;
         _dlgGameNumber = CHelper.CreateAlertDialog(this,_vGameNumber);
         _dlgGameNumber.DismissEvent += _dlgGameNumber_DismissEvent;
         _dlgGameNumber.CancelEvent += _dlgGameNumber_CancelEvent;
         _dlgGameNumber.Show();
      }

      /// <summary>
      /// Appends one digit while fewer than GAME_NUMBER_LENGTH digits are counted. Example:
      /// pressing 4 then 2 gives 4, then 42, with a length of 2. Pressing 0 first leaves the number
      /// at 0 and the length at 0.
      /// </summary>
      private void gameNumberEntry(int iValue)
      {
         if (_iLength < CGameNumber.GAME_NUMBER_LENGTH)
         {
            _lGameNumber *= 10;
            _lGameNumber += iValue;
            if (_lGameNumber > 0)
               _iLength++;

            updateGameNumberDisplay();
            return;
         }

         // Once the number is full, further digits build a separate code instead. Example: four
         // presses of 1 give 1, 11, 111, then 1111, which matches the first case below.
         _lSpecialCode *= 10;
         _lSpecialCode += iValue;

         // Each matching code sets SpecialIsActivating, runs its CSpecials action and resets the
         // code to 0.
         switch (_lSpecialCode)
         {
            //special dev commands
            case 1111:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.EnableEasterEggImages,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 1110:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.DisbleEasterEggImages,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 2221:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.EnableShowImages,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 2220:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.DisableShowImages,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 3331:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.EnableShowRelevantRules,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 3330:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.DisableShowRelevantRules,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 4441:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.EnableShowErrors,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 4440:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.DisableShowErrors,_sound,_IsSound);
               _lSpecialCode = 0;
               break;

            case 4242420:
               _mode = enMode.SpecialIsActivating;
               // This code runs four actions in a row. The first three pass false and the last
               // passes true as the sound flag, instead of _IsSound.
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomEasyWins,_sound,false);
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomMediumWins,_sound,false);
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomHardWins,_sound,false);
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomLudicrousWins,_sound,true);
               _lSpecialCode = 0;
               break;

            case 4242421:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomEasyWins,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            case 4242422:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomMediumWins,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            case 4242423:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddTenRandomHardWins,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            case 4242424:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.AddOneRandomHardWin,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            case 4242425:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.UnitTesting,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            case 4242426:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.ForVideo,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            case 4242429:
               _mode = enMode.SpecialIsActivating;
               CSpecials.ActivateSpecial(CSpecials.enSpecial.ResetApp,_sound,_IsSound);
               _lSpecialCode = 0;
               break;
               
            // A non-matching code is kept and keeps growing with each further digit until
            // something resets it.
            default:
               break;
         }

         // After a match the dialog closes through done(false), so no game is launched.
         if (_mode == enMode.SpecialIsActivating)
            done(false);
      }

      /// <summary>
      /// Fills the number to full length, so any digits typed afterwards go to the special code.
      /// </summary>
      private void genRandomGameNumber()
      {
         _lGameNumber = CGameNumber.GetRandomGameNumber(_rnd,_gameParameters);
         _iLength = CGameNumber.GAME_NUMBER_LENGTH;
         updateGameNumberDisplay();
      }

      /// <summary>
      /// Replaces the number display with a rolling message while the dice sound plays. It does
      /// nothing once done() has cleared the view.
      /// </summary>
      private void showDiceRolling()
      {
         if (_vGameNumber == null)
            return;

         using(var tvGameNumber = _vGameNumber.FindViewById<TextView>(Resource.Id.tvGameNumber))
         {
            if (tvGameNumber != null)
               tvGameNumber.Text = "Rolling Dice...";
         }
      }

      /// <summary>
      /// Can be reached after done() has run, so the null check skips updates once the dialog is
      /// gone.
      /// </summary>
      private void updateGameNumberDisplay()
      {
         if (_vGameNumber == null)
            return;

         using(var tvGameNumber = _vGameNumber.FindViewById<TextView>(Resource.Id.tvGameNumber))
         {
            if (tvGameNumber != null)
               tvGameNumber.Text = CGameNumber.FormatGameNumber(_lGameNumber,true);
         }
      }

      /// <summary>
      /// The ten digit buttons each forward their own value to gameNumberEntry.
      /// </summary>
      private void btn0_Click(object sender,EventArgs e)
      {
         gameNumberEntry(0);
      }

      private void btn1_Click(object sender,EventArgs e)
      {
         gameNumberEntry(1);
      }

      private void btn2_Click(object sender,EventArgs e)
      {
         gameNumberEntry(2);
      }

      private void btn3_Click(object sender,EventArgs e)
      {
         gameNumberEntry(3);
      }

      private void btn4_Click(object sender,EventArgs e)
      {
         gameNumberEntry(4);
      }

      private void btn5_Click(object sender,EventArgs e)
      {
         gameNumberEntry(5);
      }

      private void btn6_Click(object sender,EventArgs e)
      {
         gameNumberEntry(6);
      }

      private void btn7_Click(object sender,EventArgs e)
      {
         gameNumberEntry(7);
      }

      private void btn8_Click(object sender,EventArgs e)
      {
         gameNumberEntry(8);
      }

      private void btn9_Click(object sender,EventArgs e)
      {
         gameNumberEntry(9);
      }

      /// <summary>
      /// Drops the last digit with integer division. Example: 425 becomes 42 and the length goes
      /// from 3 to 2. The special code is always reset, even when nothing was deleted.
      /// </summary>
      private void btnBack_Click(object sender,EventArgs e)
      {
         if (_iLength > 0)
         {
            _lGameNumber /= 10;
            _iLength--;
            updateGameNumberDisplay();
         }
         _lSpecialCode = 0;
      }

      /// <summary>
      /// With sound on, the keys are locked and the number is produced only when the dice sound
      /// completes. With sound off, the number is generated at once.
      /// </summary>
      private void btnRand_Click(object sender,EventArgs e)
      {
         if (_IsSound)
         {
            setEnableButtons(false);
            _mode = enMode.DiceIsRolling;
            showDiceRolling();
            _sound.Play(CSound.enSound.DiceRoll,false,true);
         }
         else
         {
            genRandomGameNumber();
         }

         _lSpecialCode = 0;
      }

      private void btnSave_Click(object sender,EventArgs e)
      {
         // In the development environment an empty entry is replaced by a fixed number before the
         // checks below.
         if (CCommon.IsDevelopmentEnvironment && _lGameNumber == 0)
            _lGameNumber = 111111111;

         // An empty entry with sound on rolls the dice in GameEntryIsFinishing mode, so
         // _sound_PlayCompleted generates the number and then calls done().
         if (_lGameNumber == 0 && _IsSound)
         {
            _mode = enMode.GameEntryIsFinishing;
            showDiceRolling();
            setEnableButtons(false);
            _sound.Play(CSound.enSound.DiceRoll,false,true);
         }
         else
         {
            // Without sound, an empty entry gets a random number first, so done() never launches
            // with 0 from this path.
            if (_lGameNumber == 0)
               genRandomGameNumber();

            done();
         }
      }

      private long _lSpecialCode;

      /// <summary>
      /// Generates a number for either rolling mode but not after a special. Finishing mode closes
      /// the dialog. Otherwise the keys are unlocked again.
      /// </summary>
      private void _sound_PlayCompleted(object sender,CSound.enSound sound)
      {
         if (_mode != enMode.SpecialIsActivating)
            genRandomGameNumber();

         if (_mode == enMode.GameEntryIsFinishing)
            done();
         else
            setEnableButtons(true);
      }

      private bool _bLaunchGame;

      /// <summary>
      /// Any dismissal passes the current launch flag to done(). done() removes this handler before
      /// calling Dismiss itself, so it is not entered twice.
      /// </summary>
      private void _dlgGameNumber_DismissEvent(object sender,EventArgs e)
      {
         done(_bLaunchGame);
      }

      private void _dlgGameNumber_CancelEvent(object sender,EventArgs e)
      {
         // Only clears the flag. The dismiss that follows a cancel calls done(false) through the
         // handler above.
         _bLaunchGame = false;
      }

      /// <summary>
      /// Sets every keypad key to the same state. The empty catch absorbs exceptions, such as the
      /// one raised once _vGameNumber is null after done().
      /// </summary>
      private void setEnableButtons(bool bIsEnable)
      {
         try
         {
            using(var btn0 = _vGameNumber.FindViewById<Button>(Resource.Id.btn0))
               btn0.Enabled = bIsEnable;
            using(var btn1 = _vGameNumber.FindViewById<Button>(Resource.Id.btn1))
               btn1.Enabled = bIsEnable;
            using(var btn2 = _vGameNumber.FindViewById<Button>(Resource.Id.btn2))
               btn2.Enabled = bIsEnable;
            using(var btn3 = _vGameNumber.FindViewById<Button>(Resource.Id.btn3))
               btn3.Enabled = bIsEnable;
            using(var btn4 = _vGameNumber.FindViewById<Button>(Resource.Id.btn4))
               btn4.Enabled = bIsEnable;
            using(var btn5 = _vGameNumber.FindViewById<Button>(Resource.Id.btn5))
               btn5.Enabled = bIsEnable;
            using(var btn6 = _vGameNumber.FindViewById<Button>(Resource.Id.btn6))
               btn6.Enabled = bIsEnable;
            using(var btn7 = _vGameNumber.FindViewById<Button>(Resource.Id.btn7))
               btn7.Enabled = bIsEnable;
            using(var btn8 = _vGameNumber.FindViewById<Button>(Resource.Id.btn8))
               btn8.Enabled = bIsEnable;
            using(var btn9 = _vGameNumber.FindViewById<Button>(Resource.Id.btn9))
               btn9.Enabled = bIsEnable;
            using(var btnBack = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnBackspace))
               btnBack.Enabled = bIsEnable;
            using(var btnRand = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnRandom))
               btnRand.Enabled = bIsEnable;
            using(var btnSave = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnSave))
               btnSave.Enabled = bIsEnable;
         }
         catch(Exception)
         {
         }
      }

      /// <summary>
      /// The null check makes a second call return without doing anything, which matters because
      /// done() is reachable from save, sound completion, specials and dismiss.
      /// </summary>
      private void done(bool bLaunchGame = true)
      {
         if (_vGameNumber == null)
            return;

         using(var btn0 = _vGameNumber.FindViewById<Button>(Resource.Id.btn0))
            btn0.Click -= btn0_Click;
         using(var btn1 = _vGameNumber.FindViewById<Button>(Resource.Id.btn1))
            btn1.Click -= btn1_Click;
         using(var btn2 = _vGameNumber.FindViewById<Button>(Resource.Id.btn2))
            btn2.Click -= btn2_Click;
         using(var btn3 = _vGameNumber.FindViewById<Button>(Resource.Id.btn3))
            btn3.Click -= btn3_Click;
         using(var btn4 = _vGameNumber.FindViewById<Button>(Resource.Id.btn4))
            btn4.Click -= btn4_Click;
         using(var btn5 = _vGameNumber.FindViewById<Button>(Resource.Id.btn5))
            btn5.Click -= btn5_Click;
         using(var btn6 = _vGameNumber.FindViewById<Button>(Resource.Id.btn6))
            btn6.Click -= btn6_Click;
         using(var btn7 = _vGameNumber.FindViewById<Button>(Resource.Id.btn7))
            btn7.Click -= btn7_Click;
         using(var btn8 = _vGameNumber.FindViewById<Button>(Resource.Id.btn8))
            btn8.Click -= btn8_Click;
         using(var btn9 = _vGameNumber.FindViewById<Button>(Resource.Id.btn9))
            btn9.Click -= btn9_Click;
         using(var btnBack = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnBackspace))
            btnBack.Click -= btnBack_Click;
         using(var btnRand = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnRandom))
            btnRand.Click -= btnRand_Click;
         using(var btnSave = _vGameNumber.FindViewById<ImageButton>(Resource.Id.btnSave))
            btnSave.Click -= btnSave_Click;
         // The view is disposed and cleared only after all of its key handlers are detached.
         _vGameNumber.Dispose();
         _vGameNumber = null;
         // The dialog events are detached before Dismiss so that this Dismiss does not re-enter
         // done() through DismissEvent.
         _dlgGameNumber.DismissEvent -= _dlgGameNumber_DismissEvent;
         _dlgGameNumber.CancelEvent -= _dlgGameNumber_CancelEvent;
         _dlgGameNumber.Dismiss();
         _dlgGameNumber.Dispose();
         _dlgGameNumber = null;

         if (bLaunchGame)
         {
            // Rereads the config file and builds the game parameters from the entered number for
            // the caller.
            var fs = new CFileSystem(CCommon.CONFIG_FILE,true);
            var cfg = new CConfiguration(fs);
            var parms = new CGameParameters(fs,_lGameNumber);

            CNavigation.FinishAndReturnResult(this,cfg,parms);
         }
      }
      #endregion

      //-------------------------------------------------------------------------------
      #region button events
      //-------------------------------------------------------------------------------
      private void _btnHowToPlay_Click(object sender,EventArgs e)
      {
         // Each menu button finishes this activity and hands a request back through CNavigation.
         // The caller decides what to show next.
         CNavigation.FinishAndReturnResult(this,CNavigation.enRequest.HowToPlay);
      }

      //-------------------------------------------------------------------------------
      private void _btnConfigureGame_Click(object sender,EventArgs e)
      {
         CNavigation.FinishAndReturnResult(this,CNavigation.enRequest.Configure);
      }

      //-------------------------------------------------------------------------------
      private void _btnStartGame_Click(object sender,EventArgs e)
      {
         // The last-game file is reread on each Start click. _lg is kept in a field for the No
         // handler.
         var fs = new CFileSystem(CCommon.LAST_GAME_FILE,true);
         _lg = new CLastGame(fs);

         // Only a resumable last game triggers the question. Otherwise the new-game path runs
         // directly.
         if (_lg.IsGameAbleToBeResumed)
         {
            Android.App.AlertDialog.Builder dlg = new Android.App.AlertDialog.Builder(this);
            dlg.SetTitle("Resume Game?");
            dlg.SetIcon(Resource.Drawable.Icon);
            dlg.SetMessage("Do you want to resume playing the last game?");
            dlg.SetPositiveButton("Yes",handler_ResumeGame_Yes);
            dlg.SetNegativeButton("No",handler_ResumeGame_No);
            dlg.Show();
         }
         else
         {
            prepareGameForLaunch();
         }
      }

      private CLastGame _lg;

      private void handler_ResumeGame_Yes(object sender,DialogClickEventArgs e)
      {
         // Yes returns the same Game request as a launch without game numbers and leaves the saved
         // last game untouched.
         CNavigation.FinishAndReturnResult(this,CNavigation.enRequest.Game);
      }

      private void handler_ResumeGame_No(object sender,DialogClickEventArgs e)
      {
         // No clears the resumable flag and saves it before starting a new game, so the question
         // is not asked for that game again.
         _lg.IsGameAbleToBeResumed = false;
         _lg.Save();
         prepareGameForLaunch();
      }

      //-------------------------------------------------------------------------------
      private void _btnGameHistory_Click(object sender,EventArgs e)
      {
         CNavigation.FinishAndReturnResult(this,CNavigation.enRequest.History);
      }

      //-------------------------------------------------------------------------------
      private void _btnExit_Click(object sender,EventArgs e)
      {
         // Exit finishes the activity with Result.Ok instead of a navigation request.
         CNavigation.FinishAndReturnResult(this,Result.Ok);
      }
      #endregion

      //-------------------------------------------------------------------------------
      private enum enMode
      {
         /// <summary>
         /// Modes for the keypad dialog. Waiting is idle, the next two mark which dice-roll path is
         /// pending, and the last blocks number generation after a special code.
         /// </summary>
         Waiting,
         DiceIsRolling,
         GameEntryIsFinishing,
         SpecialIsActivating
      }
   }
}
