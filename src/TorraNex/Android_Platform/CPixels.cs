/*
 * Derives text, image and padding sizes in pixels from the display width, so layouts scale with
 * the screen. The normal text size fits eighteen characters across, and every other size is a
 * fixed factor of it or of the width. All values are computed once in the constructor and exposed
 * as public fields.
 */
using Android.Content;
using Android.Views;

using System;

namespace TorraNex.Android_Platform
{
    public class CPixels
    {
        public const int CHARACTERS_PER_WIDTH = 18;

        public const float IMAGE_FACTOR = 1.75f;
        public const float IMAGE_LARGE_FACTOR = 1.5f;
        public const float IMAGE_SMALL_FACTOR = 0.5f;
        public const float IMAGE_TINY_FACTOR = 0.25f;

        public const float TEXT_EXTRA_LARGE_FACTOR = 1.5f;
        public const float TEXT_LARGE_FACTOR = 1.2f;
        public const float TEXT_SMALL_FACTOR = 0.72f;

        public const float PADDING_FACTOR = 0.006f;
        public const float PADDING_HEADER_FACTOR = 0.05f;

        public int iPaddingPixels;
        public int iPaddingHeaderPixels;
        /// <summary>
        /// Only the medium image and the two paddings are rounded to whole pixels; the other sizes
        /// stay fractional.
        /// </summary>
        public int iMediumImagePixels;

        public float fNormalImagePx;
        public float fNormalTextPx;

        public float fTinyImagePx;
        public float fSmallTextPx;

        public float fSmallImagePx;
        public float fLargeTextPx;

        public float fLargeImagePx;
        public float fExtraLargeText;

        public CPixels(Context Context)
        {
            SDisplayInfo di = CHelper.getDisplayInfo(Context);
            initalize(di);
        }
        public CPixels(SDisplayInfo di)
        {
            initalize(di);
        }
        private void initalize(SDisplayInfo di)
        {
            // Example at 720 pixels wide: text 40, image 70 (medium 70), large 105, small 35, tiny
            // 17.5; text extra large 60, large 48, small 28.8; padding round(4.32)=4, header
            // padding 36.
            fNormalTextPx = di.WidthPixels / (float)CPixels.CHARACTERS_PER_WIDTH;

            fNormalImagePx = fNormalTextPx * IMAGE_FACTOR;
            fLargeImagePx = fNormalImagePx * IMAGE_LARGE_FACTOR;
            fSmallImagePx = fNormalImagePx * IMAGE_SMALL_FACTOR;
            fTinyImagePx = fNormalImagePx * IMAGE_TINY_FACTOR;
            iMediumImagePixels = (int)Math.Round(fNormalImagePx);

            fExtraLargeText = fNormalTextPx * TEXT_EXTRA_LARGE_FACTOR;
            fLargeTextPx = fNormalTextPx * TEXT_LARGE_FACTOR;
            fSmallTextPx = fNormalTextPx * TEXT_SMALL_FACTOR;

            iPaddingPixels = (int)Math.Round(di.WidthPixels * CPixels.PADDING_FACTOR);
            iPaddingHeaderPixels = (int)Math.Round(di.WidthPixels * CPixels.PADDING_HEADER_FACTOR);
        }
    }
}
