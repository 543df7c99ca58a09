/*
 * Implements ILicenseChecker by reporting Licensed on every CheckAccessAsync call, posted through
 * the stored Activity's RunOnUiThread. Called on the UI thread, Android runs that action at once,
 * so subscribers receive the result before CheckAccessAsync returns.
 */
using Android.App;
using Android.Content.PM;
using Android.Net;
using Android.Runtime;
using Android.Util;

namespace TorraNex.Android_Platform
{
    internal class CLicenseChecker : ILicenseChecker
    {
        #region Construction

        private volatile Activity _activity = null;

        public event AccessEventHandler AccessResult;
        private void On_AccessResult(enAccessResult result)
        {
            if (AccessResult != null)
            {
                if (_activity != null)
                {
                    _activity.RunOnUiThread(() =>
                    {
                        if (_activity != null)
                            AccessResult(this, result);
                    });
                }
                else
                {
                    AccessResult(this, result);
                }
            }
        }

        #endregion // Construction

        public void CheckAccessAsync(Activity Activity)
        {
            _activity = Activity;

            On_AccessResult(enAccessResult.Licensed);
        }
    }
}
