/*
 * Opens a store listing by building a URI and starting an ACTION_VIEW intent from the given
 * Activity. Subclasses supply the store-specific strings. The product-details methods map an enApp
 * value to its package name and format it into the template, while the list methods use their
 * string unchanged. The caller picks the web form or the store-app form.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Net;

namespace TorraNex.Android_Platform
{
    public abstract class CStoreBase
    {
        #region String Membership

        private const string PACKAGE_NAME_CYDADEX_DETECTIVE = "com.cydadexcomputing.detective";
        private const string PACKAGE_NAME_CYDADEX_DETECTIVE_FREE = "com.cydadexcomputing.detectivefree";

        /// <summary>
        /// The keys must cover each enApp value that reaches the LinkTo methods; any other value
        /// makes the lookup throw KeyNotFoundException.
        /// </summary>
        protected static Dictionary<enApp, string> _dictAppToString = new Dictionary<enApp, string>()
        {
            { enApp.TorraNex, PACKAGE_NAME_CYDADEX_DETECTIVE },
            { enApp.TorraNexFree, PACKAGE_NAME_CYDADEX_DETECTIVE_FREE },
        };

        #endregion // String Membership

        #region Enumerations

        public enum enApp
        {
            TorraNex = 0,
            TorraNexFree = 1,
        }

        public enum enLinkTo
        {
            ProductList = 0,
            ProductDetails,
            Search
        }

        #endregion // Enumerations

        protected abstract string HttpProductDetailsTemplate { get; }
        protected abstract string MarketProductDetailsTemplate { get; }
        protected abstract string HttpProductList { get; }
        protected abstract string MarketProductList { get; }

        public void LinkToHttpProductDetails(Activity Activity, enApp App)
        {
            string sPackageName = _dictAppToString[App];
            string sUri = string.Format(HttpProductDetailsTemplate, sPackageName);

            launch(Activity, sUri);
        }
        public void LinkToMarketProductDetails(Activity Activity, enApp App)
        {
            string sPackageName = _dictAppToString[App];
            string sUri = string.Format(MarketProductDetailsTemplate, sPackageName);

            launch(Activity, sUri);
        }
        public void LinkToHttpProductList(Activity Activity)
        {
            launch(Activity, HttpProductList);
        }
        public void LinkToMarketProductList(Activity Activity)
        {
            launch(Activity, MarketProductList);
        }

        /// <summary>
        /// StartActivity throws ActivityNotFoundException when nothing on the device handles the
        /// URI, for instance a store-app URI with that store missing, and nothing here catches it.
        /// </summary>
        private static void launch(Activity Activity, string sUri)
        {
            Intent i = new Intent(Intent.ActionView);
            i.SetData(Android.Net.Uri.Parse(sUri));

            Activity.StartActivity(i);
        }

    }
}
