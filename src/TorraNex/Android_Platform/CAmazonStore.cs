/*
 * Supplies the Amazon Appstore link strings that CStoreBase turns into view intents. The four
 * overridden properties return constants, and CStoreBase formats the package name into the details
 * templates with string.Format. Each link comes in two forms: a web address, and a store-app URI
 * that the store app on the device can open.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace TorraNex.Android_Platform
{
    public class CAmazonStore : CStoreBase
    {
        private const string HTTP_PRODUCT_LIST = "http://www.amazon.com/gp/mas/dl/android?p=com.cydadexcomputing.detective&showAll=1";
        private const string MARKET_PRODUCT_LIST = "amzn://apps/android?p=com.cydadexcomputing.detective&showAll=1";

        /// <summary>
        /// {0} is the only placeholder; the CStoreBase product-details methods put the app's
        /// package name there.
        /// </summary>
        private const string HTTP_PRODUCT_DETAILS_TEMPLATE = "http://www.amazon.com/gp/mas/dl/android?p={0}";
        private const string MARKET_PRODUCT_DETAILS_TEMPLATE = "amzn://apps/android?p={0}";

        private const string HTTP_SEARCH_TEMPLATE = "http://www.amazon.com/gp/mas/dl/android?s={0}";
        private const string MARKET_SEARCH_TEMPLATE = "amzn://apps/android?s={0}";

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
