/*
 * A composite menu button showing an icon beside a caption on a clickable button, sized from the
 * space Android offers. Every constructor ends in Initialize, which inflates the MenuButton layout
 * and adds it as this view's only child; the attribute constructor first reads caption, image and
 * optional sizes from XML. Sizes left at CALCULATE are derived from the measured width and height
 * in configureUsingMeasurement, which OnMeasure calls before measuring the inflated layout at
 * exact dimensions. Clicks on the inner Button are re-raised as ButtonClick with this view as
 * sender.
 */
using System;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    // for a menu button that has an image and caption
    //
    // README iv   : for a max upport of resolution and screens. See the following examples for how to define a layout:
    //               1. Games/TorraNex/Resources/layout/AboutCydaDex.axml
    public class VMenuButton : LinearLayout
    {
        /// <summary>
        /// Raised from Button_Click with a fresh EventArgs and this view as sender, not the inner
        /// Button.
        /// </summary>
        public event EventHandler ButtonClick;
        private void On_Click(EventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(this, e);
        }



        /// <summary>
        /// Sentinel meaning derive from measurement; because it is -1, an explicit attribute value
        /// of -1 cannot be requested.
        /// </summary>
        private const int CALCULATE = -1;
        /// <summary>
        /// With CALCULATE overlap, a 100px image gives Round(100 × 0.15) = 15px, used as the
        /// button's top and bottom margin.
        /// </summary>
        private const double OVERLAP_FACTOR = 0.15;
        /// <summary>
        /// With CALCULATE offset, a 100px image gives an offset of -15px, which becomes a left
        /// margin of +15px on the button.
        /// </summary>
        private const double OFFSET_FACTOR = 0.15;
        /// <summary>
        /// With CHAR_SIZE_FACTOR this turns the caption's free width into a font size: free width /
        /// 7 × 1.5.
        /// </summary>
        private const double AVERAGE_CHARS_WIDE = 7.0;           // from initial testing on a S4 viewing about us, OnUiReady
        private const double CHAR_SIZE_FACTOR = 1.5;             // used as a multiplication to bring text size in line with screen
        
        private const int DEFAULT_WIDTH_VD = 200;                    // DEFAULT_HEIGHT_DP = <the height of the controlment determines its size/px>
        private const int TEXT_MARGIN_RIGHT_VD = 17;
        /// <summary>
        /// Negative, so the caption's left margin pulls it leftwards; Math.Ceiling rounds the
        /// negative pixel value toward zero.
        /// </summary>
        private const int TEXT_MARGIN_LEFT_VD = -17;
        private const int DEFAULT_IMAGE_ID = Resource.Drawable.transparent;
        private const string DEFAULT_CAPTION = "Caption";


        /// <summary>
        /// These hold virtual-unit sizes from XML or CALCULATE and are converted to pixels only
        /// inside configureUsingMeasurement.
        /// </summary>
        private int _iImageSizeVD = CALCULATE;
        private int _iImageOverlapVD = CALCULATE;
        private int _iImageLeftOffsetVD = CALCULATE;
        private int _iTextSizeVD = CALCULATE;
        private int _iImageID = DEFAULT_IMAGE_ID;
        private string _sCaption = DEFAULT_CAPTION;

        /// <summary>
        /// Image size from the last configure pass; 0 until configureUsingMeasurement first runs,
        /// and used as the provisional height when the height spec is unspecified.
        /// </summary>
        private int _iHeightOfThisViewPX;

        #region Constructor Code for a FrameLayout with Images

        private FrameLayout _viewMenuButton;
        private TextView _txtCaption;
        private ImageView _ivIcon;
        private Button _btn;

        public VMenuButton(Context Context) : base(Context) { Initialize(); }
        public VMenuButton(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet)
        {
            // An exception while reading is logged and later fields keep their defaults; the
            // TypedArray is disposed either way and Initialize still builds the views.
            TypedArray a = Context.ObtainStyledAttributes(AttributeSet,
                    Resource.Styleable.VMenuButton, 0, 0);
            try
            {
                _sCaption = a.GetString(Resource.Styleable.VMenuButton_Caption);
                _iImageID = a.GetResourceId(Resource.Styleable.VMenuButton_Image, DEFAULT_IMAGE_ID);
                _iImageSizeVD = a.GetInteger(Resource.Styleable.VMenuButton_ImageSize, CALCULATE);
                _iImageOverlapVD = a.GetInteger(Resource.Styleable.VMenuButton_ImageOverlapText, CALCULATE);
                _iImageLeftOffsetVD = a.GetInteger(Resource.Styleable.VMenuButton_ImageLeftOffset, CALCULATE);
                _iTextSizeVD = a.GetInteger(Resource.Styleable.VMenuButton_TextSize, CALCULATE);
            }
            catch (Exception Exc)
            {
                CCommon.LogError("VMenuButton.VMenuButton()", Exc);
            }
            finally
            {
                a.Dispose();
            }

            Initialize();

        }   // eof
        public VMenuButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Initialize(); }

        private void Initialize()
        {
            // Inflated without a parent and then added as the single child, so OnMeasure measures
            // it directly.
            _viewMenuButton = (FrameLayout)LayoutInflater.From(Context)
                .Inflate(Resource.Layout.MenuButton, null);

            _txtCaption = _viewMenuButton.FindViewById<TextView>(Resource.Id.txtCaption);
            _ivIcon = _viewMenuButton.FindViewById<ImageView>(Resource.Id.ivIcon);
            _btn = _viewMenuButton.FindViewById<Button>(Resource.Id.btnCaption);
            _btn.Click += Button_Click;

            this.AddView(_viewMenuButton);

        }   // eof

        /// <summary>
        /// Turns width and height into pixel margins, sizes and font size for the three inner
        /// views; it must run before _viewMenuButton is measured so the measurement reflects them.
        /// </summary>
        private void configureUsingMeasurement(int iWidthPX, int iHeightPX)
        {
            // returns in PX as strange results if you setimage size in px as  pxInst = DPToPixels(iImageSizeVirtualPX); 
            // over, say, 100px. So instead everything is calulated in virtual pixels and only the final result is changed
            // into real pixels
            int iMarginFromRightPX = (int)Math.Ceiling(calcPX(TEXT_MARGIN_RIGHT_VD, enValueType.ScaledVirtualScreenWidth));
            int iMarginFromLeftPX = (int)Math.Ceiling(calcPX(TEXT_MARGIN_LEFT_VD, enValueType.ScaledVirtualScreenWidth));

            
            int iImageSizePX;
            // By default the icon is as tall as the view; an explicit size is scaled by screen
            // height instead.
            if (_iImageSizeVD == CALCULATE)
                iImageSizePX = iHeightPX;
            else
            {
                iImageSizePX = (int)Math.Round(calcPX(_iImageSizeVD, enValueType.ScaledVirtualScreenHeight));
            }

            int iImageOverlapPX;
            if (_iImageOverlapVD == CALCULATE)
                iImageOverlapPX = (int)Math.Round(iImageSizePX * OVERLAP_FACTOR);
            else
            {
                iImageOverlapPX = (int)Math.Round(calcPX(_iImageOverlapVD, enValueType.ScaledVirtualScreenHeight));
            }


            int iImageLeftOffsetPX;
            if (_iImageLeftOffsetVD == CALCULATE)
                iImageLeftOffsetPX = -(int)Math.Round(iImageSizePX * OFFSET_FACTOR);
            else
            {
                iImageLeftOffsetPX = (int)Math.Round(calcPX(_iImageLeftOffsetVD, enValueType.ScaledVirtualScreenWidth));
            }


            // Kept for the next unspecified-height pass in OnMeasure.
            _iHeightOfThisViewPX = iImageSizePX;

            // The button is inset by the overlap at top and bottom, so the image extends past it
            // by that amount.
            int iTxtToImageMarginTopPX = iImageOverlapPX;
            int iTxtToImageMarginBottomPX = iImageOverlapPX;
            
            float fTextSizePX;
            // Example: width 400, image 100, offset -15, right margin 34 gives 400 - 86 - 34 = 280
            // free, then 280 / 7 × 1.5 = 60px.
            if (_iTextSizeVD == CALCULATE)
                fTextSizePX = (float)(((iWidthPX - (iImageSizePX + iImageLeftOffsetPX + 1) - iMarginFromRightPX) / AVERAGE_CHARS_WIDE) * CHAR_SIZE_FACTOR);
            else
            {
                int iTextSizeVD = _iTextSizeVD;      // this should really be calc to a height but there's no such mwthod in the API so go with W.
                fTextSizePX = calcPX(iTextSizeVD, enValueType.ScaledVirtualScreenWidth);
            }

            // Negating turns the default negative offset into a positive left margin.
            _btn.SetMarginLeft(-(iImageLeftOffsetPX));
            _btn.SetMarginTop(iTxtToImageMarginTopPX);
            _btn.SetMarginBottom(iTxtToImageMarginBottomPX);

            _txtCaption.SetFontSizeInPX(fTextSizePX);
            _txtCaption.Text = _sCaption;
            _txtCaption.SetMarginRight(iMarginFromRightPX);
            _txtCaption.SetMarginLeft(iMarginFromLeftPX);

            _ivIcon.SetImageResource(_iImageID);
            _ivIcon.SetSize(iImageSizePX);

        }   // eof


        private float calcPX(int iDP, enValueType valueType)
        {
            return CHelper.DpToPx(Context, iDP, valueType);
        }

        #endregion

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int iWidth;
            int iHeight;
            int iSpecWidth = MeasureSpec.GetSize(widthMeasureSpec);
            int iSpecHeight = MeasureSpec.GetSize(heightMeasureSpec);
            MeasureSpecMode modeW = MeasureSpec.GetMode(widthMeasureSpec);
            MeasureSpecMode modeH = MeasureSpec.GetMode(heightMeasureSpec);

            // AtMost and Exactly both take the full offered size, so wrap_content fills the space
            // given; only an unspecified width falls back to 200 virtual units scaled by screen
            // width.
            if (modeW == MeasureSpecMode.AtMost)
                iWidth = iSpecWidth;
            else if (modeW == MeasureSpecMode.Exactly)
                iWidth = iSpecWidth;
            else
                iWidth = (int)Math.Round(CHelper.DpToPx(Context, DEFAULT_WIDTH_VD, enValueType.ScaledVirtualScreenWidth));

            // An unspecified height is found by configuring with the last image size, measuring
            // the child with the caller's spec and taking its measured height.
            if (modeH == MeasureSpecMode.AtMost)
                iHeight = iSpecHeight;
            else if (modeH == MeasureSpecMode.Exactly)
                iHeight = iSpecHeight;
            else
            {
                // unspecified: as tall as the caption and the image need
                configureUsingMeasurement(iWidth, _iHeightOfThisViewPX);
                _viewMenuButton.Measure(MeasureSpec.MakeMeasureSpec(iWidth, MeasureSpecMode.Exactly), heightMeasureSpec);
                iHeight = _viewMenuButton.MeasuredHeight;
            }

            // Configured again with the final size, since the unspecified branch used a
            // provisional height.
            configureUsingMeasurement(iWidth, iHeight);


            int wms = MeasureSpec.MakeMeasureSpec(iWidth, MeasureSpecMode.Exactly);
            int hms = MeasureSpec.MakeMeasureSpec(iHeight, MeasureSpecMode.Exactly);
            // The child is measured at exact sizes before SetMeasuredDimension, which every
            // OnMeasure override must call.
            _viewMenuButton.Measure(wms, hms);
            this.SetMeasuredDimension(iWidth, iHeight);


        }

        void Button_Click(object sender, EventArgs e)
        {
            On_Click(new EventArgs());
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            // Passes a label naming the caller to CGarbageCollection.
            CGarbageCollection.RequestGarbageCollection("VMenuButton.OnDetachedFromWindow()");
        }




    }
}
