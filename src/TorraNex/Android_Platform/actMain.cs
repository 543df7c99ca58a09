/*
 * Launcher activity that routes the app between its screens. On a fresh start OnCreate updates the
 * stored version data and, if that produced notes, shows them before calling the splash screen.
 * Every screen it launches reports back through OnActivityResult, which picks the next screen from
 * the request code and the returned intent. Leaving the menu without a choice ends in a purchase
 * prompt whose buttons both finish the activity.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TorraNex;

namespace TorraNex.Android_Platform
{
    /// <summary>
    /// Besides the launcher entry, the intent filter lets a browsable VIEW link with this scheme
    /// and any host start this activity.
    /// </summary>
    [Activity(Label = "CydaDex Detective", MainLauncher = true, Icon = "@drawable/LogoFree", Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
    DataScheme = "com.cydadexcomputing.detective",
    DataHost = "*",
    Categories = new[] {Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable })]
    public class actMain : Activity
    {
        private const string APP_LINK_DATA = "al_applink_data";

        // Request codes are CNavigation.enRequest values, and the returned intent carries the next
        // step. A null intent is treated as no choice made.
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            //handle result

            switch ((CNavigation.enRequest)requestCode)
            {
                case CNavigation.enRequest.Menu:
                    // No choice from the menu means leaving the app, by way of the purchase
                    // prompt.
                    if (data == null)
                    {
                        exitApplication();
                    }
                    else
                    {
                        CNavigation.LaunchRequestedActivity(this, data);
                    }
                    break;

                case CNavigation.enRequest.History:
                case CNavigation.enRequest.Game:
                    if (data != null)
                    {
                        // Runs before CallGame, so the last-game record is already marked not
                        // resumable when the new game starts.
                        preventLastGameFromLoading();
                        CNavigation.CallGame(this, data);
                    }
                    else
                    {
                        CNavigation.CallMenu(this);
                    }
                    break;

                case CNavigation.enRequest.Configure:
                case CNavigation.enRequest.HowToPlay:
                    CNavigation.CallMenu(this);
                    break;

                case CNavigation.enRequest.Splash:
                    // Only a successful splash continues to the menu; any other result closes the
                    // app.
                    if (resultCode == Result.Ok)
                    {
                        CNavigation.CallMenu(this);
                    }
                    else
                    {
                        this.Finish();
                    }
                    break;

                default:
                    CCommon.LogError("Unexpected application error.", false);
                    this.Finish();
                    break;
            }
        }

        private void preventLastGameFromLoading()
        {
            //if turned on from history, we fall into menu's loading of last games
            //we dont want this, turn it off in case user saves new game to we do not load old game
            IFileSystemAgent fs = new CFileSystem(CCommon.LAST_GAME_FILE, true);
            // Overwrites the last-game file with a fresh record marked not resumable.
            CLastGame lastGame = new CLastGame(fs) { IsGameAbleToBeResumed = false };
            lastGame.Save();

        }

        private void exitApplication()
        {
            new AlertDialog.Builder(this)
                .SetTitle("Purchase Me?")
                .SetIcon(2130837836)
                .SetMessage("If you like this game, please consider purchasing the complete version for a small one-time fee. The complete version gives you more puzzles, additional board sizes, advanced game levels, and more. \n\nIf you know others who would enjoy this game, please tell them about us.\n\nThank you.")
                .SetPositiveButton("Take me to the store", handler_QuitGame_Yes)
                .SetNegativeButton("Not at this time", handler_QuitGame_No)
                .Show();
        
        }
       
        // Both buttons finish the activity; this one opens the store first.
        void handler_QuitGame_Yes(object sender, DialogClickEventArgs e)
        {
            CPlatform.GoToStore(this);
            this.Finish();
        }

        void handler_QuitGame_No(object sender, DialogClickEventArgs e)
        {
            this.Finish();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CPlatform.SetDefaultOrientation(this);

            //check for version change on first start
            if (bundle == null) 
            {
               
                // Reached only when bundle is null, that is on a fresh start, not when Android
                // recreates the activity with saved state.
                IFileSystemAgent fs = new CFileSystem(CCommon.VERSION_FILE, true);
                CVersionManager versionData = new CVersionManager(fs);
                string sNotes = versionData.UpdateVersionData(new CPlatform(), this);
                // The version data is written into the file agent first, then fs.Save() persists
                // it.
                versionData.Save(fs);
                fs.Save();

                
                //if no notes, start program and exit
                if (string.IsNullOrEmpty(sNotes))
                {
                    CNavigation.CallSplash(this);
                 }
                else
                {
                    //if notes, display and when they click OK, start program and exit
                    new AlertDialog.Builder(this)
                          
                    .SetTitle("Updated")
                    .SetIcon(2130837838)
                    .SetMessage(sNotes)
                    .SetPositiveButton("OK", handler_OK)
                    .Show();             
            
                }
            }
            
        }
        // Continues startup once the update notes are acknowledged, the same step taken directly
        // when there are no notes.
        void handler_OK(object sender, DialogClickEventArgs e)
        {
                  CNavigation.CallSplash(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            CGarbageCollection.Disable("actMain.OnDestroy()");
        }

        public override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            // last chance to do any cleaning up and still have references set
            CGarbageCollection.RequestEnable("actMain.OnDetachedFromWindow()");
            // Collection is re-enabled and requested here, while OnDestroy disables it again.
            CGarbageCollection.RequestGarbageCollection("actMain.OnDetachedFromWindow()");
        }
    }
}
