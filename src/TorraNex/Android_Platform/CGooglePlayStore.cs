using Android.App;
using Android.Content;
using Android.Net;

namespace TorraNex.Android_Platform
{
    public class CGooglePlayStore : CStoreBase
    {
        /// <summary>
        /// Opened verbatim by CStoreBase, never formatted, so no placeholder belongs here.
        /// </summary>
        private const string HTTP_PRODUCT_LIST = "http://play.google.com/store/search?q=pub:CydaDex Computing, LLC";
        private const string MARKET_PRODUCT_LIST = "market://search?q=pub:CydaDex Computing, LLC";

        /// <summary>
        /// {0} becomes the package name through string.Format. Any index above 0 throws
        /// FormatException, because only one argument is passed.
        /// </summary>
        private const string HTTP_PRODUCT_DETAILS_TEMPLATE = "http://play.google.com/store/apps/details?id={0}";
        private const string MARKET_PRODUCT_DETAILS_TEMPLATE = "market://details?id={0}";

        private const string HTTP_SEARCH_TEMPLATE = "http://play.google.com/store/search?q={0}";
        private const string MARKET_SEARCH_TEMPLATE = "market://search?q={0}";

        protected override string HttpProductDetailsTemplate
        {
            get { return HTTP_PRODUCT_DETAILS_TEMPLATE; }
        }
        protected override string MarketProductDetailsTemplate
        {
            get { return MARKET_PRODUCT_DETAILS_TEMPLATE; }
        }
        protected override string HttpProductList
        {
            get { return HTTP_PRODUCT_LIST; }
        }
        protected override string MarketProductList
        {
            get { return MARKET_PRODUCT_LIST; }
        }
    }
}
