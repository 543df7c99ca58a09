/*
 * Shows a row of strike icons: one full image per strike used, then faded images up to the game's
 * maximum strike count. Image size comes from an XML attribute or a default in dp, converted to
 * pixels in Initialize, or is supplied directly to PopulateWithPixels. Each populate call clears
 * the children, rebuilds them with addImages and requests a new layout.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using Android.Util;

// usage:
// add     xmlns:app="http://schemas.android.com/apk/res-auto"       to AXML
// 
namespace TorraNex.Android_Platform
{
    public class VStrikes : LinearLayout
    {
        // constants
        private const int DEFAULT_IMAGE_DP_SIZE = 48;
        /// <summary>
        /// Passed unconverted to each created image, unlike the image size.
        /// </summary>
        private const int PADDING_IMAGE_PIXELS = 3;

        // members
        private int _iImageSizePixel;
        /// <summary>
        /// -1 so the first PopulateWithPixels call with any non-negative count builds; Populate
        /// neither reads nor updates it.
        /// </summary>
        private int _iLastNoOfStrikes = -1;

        public VStrikes(Context Context) : base(Context) { Initialize(DEFAULT_IMAGE_DP_SIZE); }

        public VStrikes(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet)
        {
            int iImageSize = DEFAULT_IMAGE_DP_SIZE;

            // The TypedArray is disposed even if reading fails, but here the exception is not
            // caught.
            TypedArray a = Context.ObtainStyledAttributes(AttributeSet,
                    Resource.Styleable.VStrikes, 0, 0);
            try
            {
                iImageSize = a.GetInteger(Resource.Styleable.VStrikes_ImageSizeDP, DEFAULT_IMAGE_DP_SIZE);
            }
            finally
            {
                a.Dispose();
            }

            Initialize(iImageSize);
        } 

        public VStrikes(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Initialize(DEFAULT_IMAGE_DP_SIZE); }

        private void Initialize(int iImageSizeDP)
        {
            this.SetPadding(0, 0, 0, 0);

            // Used by Populate(gs) until PopulateWithPixels replaces it.
            _iImageSizePixel = (int)Math.Round(CHelper.DpToPx(Context, iImageSizeDP, enValueType.DensityDPI));
        }

        //
        // conventional
        //

        // used by software. 
        public void Populate(CGameStaticstic GameStaticstic)
        {
            Clear();

            addImages(GameStaticstic);

            this.RequestLayout();
        }

        public void Populate(CGameStaticstic GameStaticstic, int ImageSizeDP)
        {
            int iImageSizePixel = (int)Math.Round(CHelper.DpToPx(Context, ImageSizeDP, enValueType.DensityDPI));

            PopulateWithPixels(GameStaticstic, iImageSizePixel);
        }

        public void PopulateWithPixels(CGameStaticstic GameStaticstic, int ImageSizePixels)
        {
            // return if already set - stops flashing on first populate with bad size
            if (_iLastNoOfStrikes == GameStaticstic.NoOfStrikes)
                return;
            // The skip compares only the strike count, so a new size with an unchanged count keeps
            // the old images; Populate with a dp size goes through this check too.
            _iLastNoOfStrikes = GameStaticstic.NoOfStrikes;

            Clear();
            _iImageSizePixel = ImageSizePixels;

            addImages(GameStaticstic);

            this.RequestLayout();
        }

        public void Clear()
        {
            this.RemoveAllViews();
        }

        private void addImages(CGameStaticstic gs)
        {
            // With NoOfStrikes 2 and MaxNumberOfStrikes 3 this makes two full images and one faded
            // one; a count at or above the maximum leaves the second loop empty.
            for (int iCounter1 = 0; iCounter1 < gs.NoOfStrikes; iCounter1++)
            {
                ImageView imgView = CHelper.CreateImageView(Context, _iImageSizePixel, CImageCategories.StrikeID, PADDING_IMAGE_PIXELS);
                AddView(imgView);
            }

            for (int iCounter1 = gs.NoOfStrikes; iCounter1 < gs.GameParameters.MaxNumberOfStrikes; iCounter1++)
            {
                ImageView imgView = CHelper.CreateImageView(Context, _iImageSizePixel, CImageCategories.StrikeID, PADDING_IMAGE_PIXELS);
                // Faded strikes differ from used ones only by this alpha.
                CExtensionMethods.SetImageAlpha(imgView, 38);
                AddView(imgView);
            }
        }

        protected override void OnDetachedFromWindow()
        {
            // Wrapped so the collection request below runs even if detaching throws.
            try
            {
                base.OnDetachedFromWindow();
            }
            catch (Exception Exc)
            {
                CCommon.LogError("VStrikes.OnDetachedFromWindow", Exc);
            }

            CGarbageCollection.RequestGarbageCollection("VStrike.OnDetachedFromWindow()");
        }



    }   // eof
}
