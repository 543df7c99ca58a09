/*
 * A horizontal row of rating icons: the first RankOf5 icons are drawn fully opaque and the rest
 * faded up to five. Each Populate overload clears the row, optionally replaces the icon size
 * (given in dp, whole pixels or rounded float pixels) and rebuilds it. A size set by one call
 * persists for later calls that don't pass one.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    public class VRating
        : LinearLayout
    {

        /// <summary>
        /// Icon size in pixels used until an attribute or a Populate overload replaces it.
        /// </summary>
        private const int DEFAULT_IMAGE_SIZE_PIXELS = 50;
        private const int PADDING_IMAGE = 3;

        private int _iImageSizePixels = DEFAULT_IMAGE_SIZE_PIXELS;

        public VRating(Context context)
            : base(context)
        {
            Initialize();
        }
        public VRating(Context context, IAttributeSet attrs)
         : base(context, attrs)
        {
            using (var styled = context.ObtainStyledAttributes(attrs, Resource.Styleable.VRating, 0, 0))
            {
                // Takes the XML icon size as a plain pixel integer, with no dp conversion.
                _iImageSizePixels = styled.GetInteger(Resource.Styleable.VRating_ImageSize, DEFAULT_IMAGE_SIZE_PIXELS);
            }

            Initialize();
        }
        public VRating(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }
        private void Initialize()
        {
            this.SetPadding(0, 0, 0, 0);
        }


        public void Populate(CGameStaticstic GameStaticstic)
        {
            // use guage image size
            Clear();
            addImages(GameStaticstic); // not designer friendly
            this.RequestLayout();
        }

        public void Populate(CGameStaticstic GameStaticstic, int ImageSizeDP)
        {
            // use guage image size
            Clear();
            // Converts the dp size to pixels before the icons are built.
            _iImageSizePixels = (int)CHelper.DpToPx(base.Context, ImageSizeDP, enValueType.DensityDPI);
            addImages(GameStaticstic); // not designer friendly
            this.RequestLayout();
        }

        public void PopulateUsingPixels(CGameStaticstic GameStaticstic, int ImageSizePixels)
        {
            // use guage image size
            Clear();
            _iImageSizePixels = ImageSizePixels;
            addImages(GameStaticstic); // not designer friendly
            this.RequestLayout();
        }


        public void Populate(int RankOf5)
        {
            Clear();
            addImages(RankOf5);
            this.RequestLayout();
        }
        public void Populate(int RankOf5, float ImageSizePx)
        {

            Clear();
            // Rounds to the nearest whole pixel; for example, 47.6 becomes 48.
            _iImageSizePixels = (int)Math.Round(ImageSizePx);
            addImages(RankOf5);
            this.RequestLayout();
        }




        /// <summary>
        /// Removes every icon; the size field is left as it is.
        /// </summary>
        public void Clear()
        {
            this.RemoveAllViews();
        }

        private void addImages(CGameStaticstic gs)
        {
            addImages(gs.RankOf5);
        }

        /// <summary>
        /// For RankOf5 from 0 to 5 this adds five icons in total; for example, 3 gives three full
        /// and two faded. Values above 5 give that many full icons with none faded, and negative
        /// values give 5 - RankOf5 faded icons.
        /// </summary>
        private void addImages(int RankOf5)
        {
            // full ratings get black
            for (int i = 0; i < RankOf5; i++)
            {
                ImageView iv = CHelper.CreateImageView(base.Context, _iImageSizePixels, CImageCategories.RatingID,PADDING_IMAGE);

                this.AddView(iv);
            }

            // missed ratings - shown faded
            for (int i = RankOf5; i < 5; i++)
            {
                ImageView iv = CHelper.CreateImageView(base.Context, _iImageSizePixels, CImageCategories.RatingID, PADDING_IMAGE);

                this.AddView(iv);
                // Alpha is set after AddView on a 0 to 255 scale.
                iv.SetImageAlpha(38); // 15% - so that its not noticeably different - but can use the icon
            }
        }






        /// <summary>
        /// Only the base call is guarded; its errors are logged and a garbage collection is
        /// requested afterwards regardless.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {

            try
            {
                base.OnDetachedFromWindow();
            }
            catch (Exception ex)
            {
                CCommon.LogError("VRating.OnDetachedFromWindow", ex, false);
            }

            CGarbageCollection.RequestGarbageCollection("VRating.OnDetachedFromWindow()");
        }

    }

 
}
