/*
 * Adds extension methods over Android views, contexts and a CRule so callers can write layout,
 * sizing, colour and styling calls in fluent form. Most methods forward straight to the matching
 * static CHelper method; the rest build layout parameter objects or set Android properties
 * themselves. The CRule methods use the rule's Tag as the single slot linking a rule to its
 * LinearLayout, so set, get and clear all go through that one property. Several layout helpers
 * replace a view's LayoutParameters instead of editing them, so whichever of them is called last
 * decides the view's parameters.
 */
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V4.Content;
using Android.Views.InputMethods;
using Android.Text;
using Android.OS;
using TorraNex.Android_Platform;
using TorraNex;

namespace TorraNex.Android_Platform
{
    public static class CExtensionMethods
    {
        /// <summary>
        /// Casts whatever Tag holds, so it returns null before any SetRuleLinearLayout call or
        /// after ClearRuleLinearLayout, and throws InvalidCastException if Tag holds an object that
        /// is not a LinearLayout.
        /// </summary>
        public static LinearLayout GetRuleLinearLayout(this CRule rule)
        {

            return (LinearLayout)rule.Tag;
        }
        public static void SetRuleLinearLayout(this CRule rule, LinearLayout ll)
        {
            rule.Tag = ll;
        }
        public static void ClearRuleLinearLayout(this CRule rule)
        {
            rule.Tag = null;
        }
        /// <summary>
        /// Uses the left and top margins as coordinates, in pixels, to place the view at an
        /// absolute offset inside the RelativeLayout; for example ViewXPos 20 and ViewYPos 40 put
        /// the view's top-left corner 20 px right of and 40 px below the layout's top-left corner,
        /// since the new parameters carry no alignment rules.
        /// </summary>
        public static void AddView(this RelativeLayout rl, View View, int ViewWidth, int ViewHeight, int ViewXPos, int ViewYPos)
        {
            RelativeLayout.LayoutParams sp = new RelativeLayout.LayoutParams(ViewWidth, ViewHeight);
            sp.LeftMargin = ViewXPos;
            sp.TopMargin = ViewYPos;
            rl.AddView(View, sp);

        }
        /// <summary>
        /// Replaces any existing layout parameters with TableRow parameters that set only the
        /// column index, so width, height and margins set earlier are discarded; the column only
        /// has an effect when the view sits in a TableRow.
        /// </summary>
        public static void SetLayoutColumn(this View view, int Column)
        {
            TableRow.LayoutParams lp = new TableRow.LayoutParams(Column);
            view.LayoutParameters = lp;

        }
        /// <summary>
        /// The double weight is narrowed to float for TableRow.LayoutParams; with the defaults the
        /// view matches its parent's width, wraps its content's height and has weight 1, and any
        /// earlier parameters are replaced.
        /// </summary>
        public static void SetLayoutWeight(this View view, double Weight = 1.0, int Width = ViewGroup.LayoutParams.MatchParent, int Height = ViewGroup.LayoutParams.WrapContent)
        {
            TableRow.LayoutParams lp = new TableRow.LayoutParams(Width, Height, (float)Weight);
            view.LayoutParameters = lp;
        }
        /// <summary>
        /// Only width and height are carried from the existing parameters into the new TableRow
        /// parameters; a view with no parameters gets TableRow defaults before the gravity is
        /// applied.
        /// </summary>
        public static void SetLayoutGravity(this View view, GravityFlags gf)
        {
            TableRow.LayoutParams lp;
            if (view.LayoutParameters is object)
            {
                lp = new TableRow.LayoutParams(view.LayoutParameters.Width, view.LayoutParameters.Height);
            }
            else
            {
                lp = new TableRow.LayoutParams();
            }
            lp.Gravity = gf;
            view.LayoutParameters = lp;
        }
        public static void SetBackgroundColor(this View view, Android.Graphics.Color color)
        {
            CHelper.SetBackgroundColor(view, color);

        }
        /// <summary>
        /// Resolves the colour resource through the application context, so no activity context is
        /// needed; an unknown ResourceID makes ContextCompat.GetColor throw.
        /// </summary>
        public static void SetBackgroundColor(this View view, int ResourceID)
        {
            Android.Graphics.Color c = new Color(ContextCompat.GetColor(Android.App.Application.Context, ResourceID));
            CHelper.SetBackgroundColor(view, c);

        }
        public static void Redraw(this View View)
        {
            CHelper.Redraw(View);
        }
        public static void SetTextAlignment(this TextView tv, GravityFlags Gravity)
        {
            tv.Gravity = Gravity;
        }
        /// <summary>
        /// The text appearance is applied through TextViewCompat first, and then the same resource
        /// goes to CHelper.SetStyle with the caller's context, so whatever CHelper.SetStyle sets
        /// lands after the appearance.
        /// </summary>
        public static void SetStyle(this TextView tv, Context Context, int ResourceID)
        {

            TextViewCompat.SetTextAppearance(tv, ResourceID);
            CHelper.SetStyle(tv, Context, ResourceID);
        }
        public static void SetSize(this ImageView iv, int iSize)
        {
            CHelper.AdjustImageView(iv, iSize);
        }
        public static void SetHeight(this ImageView iv, int iHeight)
        {
            CHelper.AdjustImageViewHeight(iv, iHeight);
        }
        public static void SetSize(this ImageView iv, int iWidth, int iHeight, bool bCreateNew = false)
        {
            CHelper.AdjustImageView(iv, iWidth, iHeight, bCreateNew);
        }
        public static void SetSize(this ImageButton btn, int iSize, int Padding)
        {
            CHelper.AdjustImageButton(btn, iSize, Padding);
        }
        /// <summary>
        /// Edits the existing LayoutParameters in place, so the button must already have
        /// parameters, for example after being added to a layout; otherwise this throws
        /// NullReferenceException. Width and height both become iSize, which makes the button
        /// square.
        /// </summary>
        public static void SetSize(this ToggleButton btn, int iSize)
        {
            btn.LayoutParameters.Width = iSize;
            btn.LayoutParameters.Height = iSize;
        }
        /// <summary>
        /// Same rule as the ToggleButton overload: LayoutParameters must already exist, and both
        /// sides become iSize.
        /// </summary>
        public static void SetSize(this Button btn, int iSize)
        {
            btn.LayoutParameters.Width = iSize;
            btn.LayoutParameters.Height = iSize;
        }
        public static void SetFontSizeInDP(this TextView tv, float SizeDP)
        {
            CHelper.SetTextSizeInDP(tv, SizeDP);
        }
        public static void SetFontSizeInPX(this TextView tv, float SizePX)
        {
            CHelper.SetTextSizeInPX(tv, SizePX);
        }

        public static void SetMarginTop(this View v, int Top)
        {
            CHelper.SetMarginTop(v, Top);
        }
        public static void SetMarginBottom(this View v, int Bottom)
        {
            CHelper.SetMarginBottom(v, Bottom);
        }
        public static void SetMarginLeft(this View v, int Left)
        {
            CHelper.SetMarginLeft(v, Left);
        }
        public static void SetMarginRight(this View v, int Right)
        {
            CHelper.SetMarginRight(v, Right);
        }
        public static void SetMargin(this View v, int Margin)
        {
            CHelper.SetMargin(v, Margin);
        }
        public static void SetColor(this TextView v, int ResourceID)
        {
            CHelper.SetTextColor(v, ResourceID);

        }
        /// <summary>
        /// Chooses the call by SDK level: below 16 it uses the older SetAlpha(int), otherwise the
        /// ImageAlpha property. Both take 0 (transparent) to 255 (opaque), so 128 draws the image
        /// at about half opacity.
        /// </summary>
        public static void SetImageAlpha(this ImageView v, int ImageAlpha)
        {
            if ((int)Build.VERSION.SdkInt < 16)
            {
                //Implementation for API levels below 16
                v.SetAlpha(ImageAlpha);
            }
            else
            {
                //Implementation for Build.VERSION_CODES >= LEVEL 16
                v.ImageAlpha = ImageAlpha;
            }
        }
        public static ImageView CreateImageView(this Context Context, int Size, int ResourceID, int Padding)
        {
            return CHelper.CreateImageView(Context, Size, ResourceID, Padding);
        }
        public static ScrollView CreateScrollView(this Context Context, CHelper.enLayoutParm LayoutParmWidth, CHelper.enLayoutParm LayoutParmHeight)
        {
            return CHelper.CreateScrollView(Context, LayoutParmWidth, LayoutParmHeight);
        }
        public static LinearLayout CreateLayout(this Context Context, Orientation Orientation)
        {
            return CHelper.CreateLayout(Context, Orientation);
        }
        public static LinearLayout CreateLayoutViaInflater(this Context Context, int ResourceLayoutID)
        {
            return CHelper.CreateLayoutViaInflater(Context, ResourceLayoutID);
        }
        public static void SetLayoutParm(this View View, CHelper.enLayoutParm LayoutParmWidth, CHelper.enLayoutParm LayoutParmHeight)
        {
            CHelper.SetLayoutParm(View, LayoutParmWidth, LayoutParmHeight);
        }
        public static void SetLayoutParm(this View View, int Width, int Height, bool bCreateNew = false)
        {
            CHelper.SetLayoutParm(View, Width, Height, bCreateNew);
        }
        public static float PxToDp(this Context Context, float Pixels, enValueType ValueType)
        {
            return CHelper.PxToDp(Context, Pixels, ValueType);
        }
        public static float DpToPx(this Context Context, float DevicePixels, enValueType ValueType)
        {
            return CHelper.DpToPx(Context, DevicePixels, ValueType);
        }
        public static void SetBackgroundResource(this View View, int BackgroundResourceID, int Padding)
        {
            CHelper.SetBackgroundResource(View, BackgroundResourceID, Padding);
        }
        public static System.Collections.Generic.List<T> GetAllChildren<T>(this ViewGroup Parent, int MaxDepth) where T : View
        {
            return CHelper.GetAllChildren<T>(Parent, MaxDepth);
        }

        /// <summary>
        /// Renders every layer into a new ARGB_8888 bitmap at the drawable's intrinsic size, and
        /// the caller owns the returned bitmap. A drawable without an intrinsic size reports -1,
        /// which Bitmap.CreateBitmap rejects.
        /// </summary>
        public static Bitmap CreateBitmap(this LayerDrawable layerDrawable)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(layerDrawable.IntrinsicWidth,
                 layerDrawable.IntrinsicHeight,
                 Bitmap.Config.Argb8888);
            // The canvas is disposed once drawing is done, and the bitmap keeps the drawn pixels.
            using (Canvas canvas = new Canvas(bitmap))
            {
                // Bounds must be set before Draw, or the layers draw at their current bounds,
                // which may be empty or differ from the bitmap's size.
                layerDrawable.SetBounds(0, 0, layerDrawable.IntrinsicWidth, layerDrawable.IntrinsicHeight);
                layerDrawable.Draw(canvas);
            }
            return bitmap;
        }
    }
}
