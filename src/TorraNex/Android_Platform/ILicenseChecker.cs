/*
 * Declares an asynchronous license check: the caller passes an Activity, and the outcome arrives
 * through the AccessResult event.
 */
using Android.App;

namespace TorraNex.Android_Platform
{
    public delegate void AccessEventHandler(object sender, enAccessResult result);

    public interface ILicenseChecker
    {
        event AccessEventHandler AccessResult;

        void CheckAccessAsync(Activity Activity);
    }

    public enum enAccessResult
    {
        Licensed, NotLicensed, NotMarketManaged, NetworkErrorTryAgain
    }
}
