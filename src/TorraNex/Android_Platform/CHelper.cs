/*
 * Builds and adjusts Android views in code, converts screen units through CPlatform, scales
 * bitmaps and assembles alert dialogs, all with static methods that keep no state between calls.
 * The factory overloads mostly chain down to one base overload that constructs the view, then
 * layer layout parameters, background and padding on top. Layout parameters follow one pattern
 * throughout: parameters the view already has are resized in place, and only a view without them
 * gets a new object, whose type (AbsListView, RelativeLayout, LinearLayout or plain ViewGroup)
 * depends on the helper. That type decides whether the margin and gravity helpers later have any
 * effect.
 */
using System;
using Android.App;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using System.IO;
using Android.Graphics.Drawables;
using Android.Content;
using Java.Lang;
using Android.Runtime;
using Android.Graphics;
using Android.Util;
using Android.Preferences;
using Android.Support.V4.Graphics;
using Android.Support.V4.Widget;
using Android.Support.V4.Content;
using Java.Util;

namespace TorraNex.Android_Platform
{
	public class CHelper
	{
		/// <summary>
		/// The members take Android's own constants, so casting one to int gives a value the
		/// LayoutParams constructors accept directly.
		/// </summary>
		public enum enLayoutParm
		{
			MatchParent = Android.Views.ViewGroup.LayoutParams.MatchParent,
			WrapContent = Android.Views.ViewGroup.LayoutParams.WrapContent,
		}

		/// <summary>
		/// Walks the tree depth first in pre-order and includes the starting view itself when it is
		/// a T. There is no depth limit, and each level builds its own list, which the parent
		/// appends. A view that is neither a T nor a ViewGroup yields an empty list.
		/// </summary>
		public static List<T> GetAllChildren<T>(Android.Views.View view) where T : Android.Views.View
		{
			List<T> lst = new List<T>();

			if (view is T)
			{
				lst.Add((T)view);
			}
			if (view is Android.Views.ViewGroup)
			{
				Android.Views.ViewGroup vg = (Android.Views.ViewGroup)view;

				for (int i = 0; i < vg.ChildCount; i++)
				{
					var child = vg.GetChildAt(i);
					var lst2 = GetAllChildren<T>(child);

					lst.AddRange(lst2);
				}
			}

			return lst;
		}

		/// <summary>
		/// Unlike the overload above, this one never tests Parent itself, T is unconstrained, and
		/// all matches go into one shared list. Example: MaxDepth 1 collects only Parent's direct
		/// children, and MaxDepth 2 adds the grandchildren. With 0 or a negative value the direct
		/// children are still collected, because the check only gates descending.
		/// </summary>
		public static List<T> GetAllChildren<T>(ViewGroup Parent, int MaxDepth)
		{
			List<T> lst = new List<T>();

			GetAllChildren<T>(Parent, MaxDepth, lst);

			return lst;
		}

		private static void GetAllChildren<T>(ViewGroup Parent, int MaxDepth, List<T> lst)
		{
			// Decrementing before the loop makes MaxDepth count levels including the direct
			// children. Tracing MaxDepth 2: it becomes 1 here, so children are collected and the
			// recursion runs; inside it becomes 0, so grandchildren are collected but nothing
			// deeper.
			MaxDepth--;

			for (int i = 0; i < Parent.ChildCount; i++)
			{
				object mView = Parent.GetChildAt(i);

				if (mView is T)
				{
					lst.Add((T)mView);
				}
				if (mView is ViewGroup)
				{
					if (MaxDepth > 0)
					{
						GetAllChildren<T>((ViewGroup)mView, MaxDepth, lst);
					}
				}
			}
		}

		/// <summary>
		/// Reads the context's current DisplayMetrics on every call, so results follow rotation or
		/// configuration changes without any caching.
		/// </summary>
		public static SDisplayInfo getDisplayInfo(Context Context)
		{
			return CPlatform.GetDisplayInfo(Context.Resources.DisplayMetrics);
		}

		/// <summary>
		/// Liefert die Pixelanzahl, die der Dichte-Angabe in dp entspricht.
		/// Standard ist DensityDPI.
		/// </summary>
		public static float DpToPx(Context Context, float DevicePixels, enValueType ValueType = enValueType.DensityDPI)
		{
			// A fresh CPlatform is made per call and the conversion is delegated to ValueToPixel
			// with the chosen value type.
			CPlatform Platform = new CPlatform();
			SDisplayInfo di = getDisplayInfo(Context);

			return (Platform.ValueToPixel(di, DevicePixels, ValueType));
		}

		/// <summary>
		/// Liefert die Dichte-Angabe in dp, die der Pixelanzahl entspricht.
		/// Standard ist DensityDPI.
		/// </summary>
		public static float PxToDp(Context Context, float Pixels, enValueType ValueType = enValueType.DensityDPI)
		{
			// Mirror of DpToPx, delegating to PixelToValue with the same display info.
			CPlatform Platform = new CPlatform();
			SDisplayInfo di = getDisplayInfo(Context);

			return (Platform.PixelToValue(di, Pixels, ValueType));
		}

		/// <summary>
		/// Liefert die Pixelanzahl, die dem Wert in Inches entspricht.
		/// Standard ist ScaledVirtualScreenWidth.
		/// </summary>
		public static float InchToPx(Context Context, float Inches, enValueType ValueType = enValueType.ScaledVirtualScreenWidth)
		{
			CPlatform Platform = new CPlatform();
			SDisplayInfo di = getDisplayInfo(Context);
			float fPixelsPerInch;

			// Width pixels per inch apply to every value type except ScaledVirtualScreenHeight.
			// Example: 2 inches at a WidthPixelsPerInch of 400 gives 800 px.
			fPixelsPerInch = di.WidthPixelsPerInch;
			if (ValueType == enValueType.ScaledVirtualScreenHeight)
			{
				fPixelsPerInch = di.HeightPixelsPerInch;
			}

			return (Inches * fPixelsPerInch);
		}

		/// <summary>
		/// Liefert die Dichte-Angabe in dp, die der Inches-Angabe  entspricht.
		/// Standard ist ScaledVirtualScreenWidth.
		/// </summary>
		public static float InchToDp(Context Context, float Inches, enValueType ValueType = enValueType.ScaledVirtualScreenWidth)
		{
			// The ValueType only selects the inch axis; the pixel-to-dp step always uses PxToDp's
			// default DensityDPI.
			return (PxToDp(Context, InchToPx(Context, Inches, ValueType)));
		}

		/// <summary>
		/// Calculate a height for the back button based on the screen density/resolution. It should be 6.0 mm for iPhone 6s, which is the underlying recommendation. Since I have no device to test it with any other devices, I use PPI as a primary scale factor and ration the result against the screen real-estate.
		/// If the calculated button height is less than 1/11th of the total screen width, 1/11th of the screen width is taken as the back button size.
		/// </summary>
		/// <returns>Calculated back button height in pixels.</returns>
		public static int CalculateBackButtonHeight(Context Context)
		{
			SDisplayInfo _displayInfo = getDisplayInfo(Context);

			// Roughly a fixed physical size: for example, 450 pixels per inch vertically gives 100
			// px. Math.Round works on the widened double, so exact halves round to even.
			int height = (int)System.Math.Round(_displayInfo.HeightPixelsPerInch / 4.5f);
			// Calculated height is less than 1/11 of the screen width. Use the bigger touch area.
			int maxWidth = _displayInfo.WidthPixels / 11;

			// The 1/11 of the width is a lower bound, not a cap. With WidthPixels 1080, integer
			// division gives 98, so 100 stays. With 1440 the bound is 130, and 130 is returned.
			if (height < maxWidth) height = maxWidth;

			return height;
		}

		/// <summary>
		/// The three ScrollView overloads chain: background on top of padding on top of the base,
		/// and the plain one passes padding 0.
		/// </summary>
		public static ScrollView CreateScrollView(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int BackgroundResourceID, int Padding)
		{
			ScrollView mView = CreateScrollView(Context, LayoutParmWidth, LayoutParmHeight, Padding);

			mView.SetBackgroundResource(BackgroundResourceID);

			return mView;
		}

		public static ScrollView CreateScrollView(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int Padding)
		{
			ScrollView mView = new ScrollView(Context);

			// A new ScrollView has no layout parameters yet, so SetLayoutParm creates plain
			// ViewGroup.LayoutParams for it.
			SetLayoutParm(mView, LayoutParmWidth, LayoutParmHeight);
			mView.SetPadding(Padding, Padding, Padding, Padding);

			return mView;
		}

		public static ScrollView CreateScrollView(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight)
		{
			return CreateScrollView(Context, LayoutParmWidth, LayoutParmHeight, 0);
		}

		public static TableLayout CreateTableLayout(Context Context)
		{
			return new TableLayout(Context);
		}

		public static TableLayout CreateTableLayoutViaInflater(Context Context, int ResourceLayoutID)
		{
			// Inflating with a null root means the layout's root attributes produce no
			// LayoutParameters. The cast throws if the root element is not a TableLayout.
			return (TableLayout)LayoutInflater.From(Context).Inflate(ResourceLayoutID, null);
		}

		/// <summary>
		/// Defaults give a row that fills the width, wraps its content height and centres children
		/// on both axes.
		/// </summary>
		public static TableRow CreateTableRow(Context Context, enLayoutParm LayoutParmWidth = enLayoutParm.MatchParent, 
			enLayoutParm LayoutParmHeight = enLayoutParm.WrapContent, GravityFlags Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical)
		{
			TableRow TableRow = new TableRow(Context);

			TableRow.SetGravity(Gravity);
			SetLayoutParm(TableRow, LayoutParmWidth, LayoutParmHeight);

			return TableRow;
		}

		#region RelativeLayout

		/// <summary>
		/// The RelativeLayout overloads repeat the steps instead of chaining. Each new layout gets
		/// plain ViewGroup.LayoutParams from SetLayoutParm.
		/// </summary>
		public static RelativeLayout CreateRelativeLayout(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight)
		{
			RelativeLayout rl = new RelativeLayout(Context);
			SetLayoutParm(rl, LayoutParmWidth, LayoutParmHeight);
			return rl;
		}

		public static RelativeLayout CreateRelativeLayout(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int Padding)
		{
			RelativeLayout rl = new RelativeLayout(Context);
			SetLayoutParm(rl, LayoutParmWidth, LayoutParmHeight);
			rl.SetPadding(Padding, Padding, Padding, Padding);
			return rl;
		}

		public static RelativeLayout CreateRelativeLayout(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int BackgroundResourceID, int Padding)
		{
			RelativeLayout rl = new RelativeLayout(Context);
			SetLayoutParm(rl, LayoutParmWidth, LayoutParmHeight);
			// Background before padding, as in SetBackgroundResource, so the explicit padding is
			// the value that remains.
			rl.SetBackgroundResource(BackgroundResourceID);
			rl.SetPadding(Padding, Padding, Padding, Padding);
			return rl;
		}
		#endregion

		#region LinearLayout

		/// <summary>
		/// Chains 6 → 5 → 4 → 2 arguments: the base creates the layout, then size, background and
		/// finally padding are applied in that order.
		/// </summary>
		public static LinearLayout CreateLayout(Context Context, Orientation Orientation, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int BackgroundResourceID, int Padding)
		{
			LinearLayout LinearLayout = CreateLayout(Context, Orientation, LayoutParmWidth, LayoutParmHeight, BackgroundResourceID);

			LinearLayout.SetPadding(Padding, Padding, Padding, Padding);

			return LinearLayout;
		}

		public static LinearLayout CreateLayout(Context Context, Orientation Orientation, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int BackgroundResourceID)
		{
			LinearLayout LinearLayout;

			LinearLayout = CreateLayout(Context, Orientation, LayoutParmWidth, LayoutParmHeight);
			LinearLayout.SetBackgroundResource(BackgroundResourceID);

			return LinearLayout;
		}

		public static LinearLayout CreateLayout(Context Context, Orientation Orientation, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight)
		{
			LinearLayout LinearLayout;

			LinearLayout = CreateLayout(Context, Orientation);
			// A LinearLayout without parameters receives LinearLayout.LayoutParams here, which
			// support margins and the gravity set by SetLayoutGravity.
			SetLayoutParm(LinearLayout, LayoutParmWidth, LayoutParmHeight);

			return LinearLayout;
		}

		public static LinearLayout CreateLayout(Context Context, Orientation Orientation = Orientation.Vertical)
		{
			LinearLayout LinearLayout;

			LinearLayout = new LinearLayout(Context)
			{
				Orientation = Orientation
			};

			// The base overload explicitly clears padding, so every chained overload starts from
			// zero.
			LinearLayout.SetPadding(0, 0, 0, 0);

			return LinearLayout;
		}

		/// <summary>
		/// This overload and the one below set no LayoutParameters, so the view has none until a
		/// parent supplies them.
		/// </summary>
		public static LinearLayout CreateLayout(Context Context, Orientation Orientation, int BackgroundResourceID)
		{
			return (CreateLayout(Context, Orientation, BackgroundResourceID, 0));
		}

		public static LinearLayout CreateLayout(Context Context, Orientation Orientation, int BackgroundResourceID, int Padding)
		{
			LinearLayout LinearLayout = new LinearLayout(Context)
			{
				Orientation = Orientation
			};

			LinearLayout.SetBackgroundResource(BackgroundResourceID);
			LinearLayout.SetPadding(Padding, Padding, Padding, Padding);

			return (LinearLayout);
		}

		public static LinearLayout CreateLayoutViaInflater(Context Context, int ResourceLayoutID)
		{
			return (LinearLayout)LayoutInflater.From(Context).Inflate(ResourceLayoutID, null);
		}

		public static T CreateLayoutViaInflater<T>(Context Context, int ResourceLayoutID) where T : ViewGroup
		{
			// The cast throws if the inflated root is not a T, and the result has no
			// LayoutParameters because no root is passed.
			return (T)LayoutInflater.From(Context).Inflate(ResourceLayoutID, null);
		}

		public static void SetGravity(LinearLayout LinearLayout, GravityFlags GravityFlags)
		{
			LinearLayout.SetGravity(GravityFlags);
		}

		#endregion

		#region FrameLayout

		public static FrameLayout CreateFrameLayout(Context Context)
		{
			return new FrameLayout(Context);
		}

		public static FrameLayout CreateFrameLayout(Context Context, int BackgroundResourceID)
		{
			FrameLayout FrameLayout = new FrameLayout(Context);
			FrameLayout.SetBackgroundResource(BackgroundResourceID);

			return (FrameLayout);
		}

		/// <summary>
		/// Background and padding go through SetBackgroundResource; no layout parameters are set.
		/// </summary>
		public static FrameLayout CreateFrameLayout(Context Context, int BackgroundResourceID, int Padding)
		{
			FrameLayout FrameLayout = new FrameLayout(Context);
			SetBackgroundResource(FrameLayout, BackgroundResourceID, Padding);

			return (FrameLayout);
		}

		public static FrameLayout CreateFrameLayout(Context Context, int Width, int Height, int BackgroundResourceID, int Padding)
		{
			FrameLayout FrameLayout = new FrameLayout(Context);
			SetBackgroundResource(FrameLayout, BackgroundResourceID, Padding);

			// Width and Height are raw pixel values or the MatchParent/WrapContent constants.
			// Plain ViewGroup.LayoutParams hold no margins, so the SetMargin helpers leave such a
			// view unchanged.
			FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(Width, Height);

			return (FrameLayout);
		}

		public static FrameLayout CreateFrameLayout(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int BackgroundResourceID, int Padding)
		{
			FrameLayout FrameLayout = new FrameLayout(Context);
			SetBackgroundResource(FrameLayout, BackgroundResourceID, Padding);

			FrameLayout.LayoutParameters = new ViewGroup.LayoutParams((int)LayoutParmWidth, (int)LayoutParmHeight);

			return (FrameLayout);
		}

		/// <summary>
		/// No background is set here. Padding defaults to 0 and is applied after the parameters.
		/// </summary>
		public static FrameLayout CreateFrameLayout(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int Padding = 0)
		{
			FrameLayout FrameLayout = new FrameLayout(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams((int)LayoutParmWidth, (int)LayoutParmHeight),
			};

			FrameLayout.SetPadding(Padding, Padding, Padding, Padding);

			return (FrameLayout);
		}
		#endregion
		public static Drawable GetDrawable(Context Context, int ResourceID)
		{
			// ContextCompat resolves the drawable against the context's theme on every API level.
			return ContextCompat.GetDrawable(Context, ResourceID);
		}

		public static ImageView CreateImageView(Context Context, int Size, int ResourceID, int Padding)
		{
			ImageView iv;

			// Size and a uniform padding go through the six-argument overload, which also sets
			// FitCenter, before the image is assigned.
			iv = CreateImageView(Context, Size, Padding, Padding, Padding, Padding);

			iv.SetImageResource(ResourceID);

			return (iv);

		}

		public static ImageView CreateImageViewFromConstantState(Context Context, int Size, int ResourceID, int Padding)
		{
			// The view gets a new Drawable created from the resource's ConstantState rather than
			// the instance ContextCompat returned.
			using (Drawable d = ContextCompat.GetDrawable(Context, ResourceID))
			{
				using (Drawable.ConstantState st = d.GetConstantState())
				{
					using (Drawable nd = st.NewDrawable())
					{
						return CreateImageView(Context, Size, nd, Padding);
					}
				}
			}
		}

		public static ImageView CreateImageView(Context Context, int Size, Drawable Drawable, int Padding)
		{
			ImageView iv;

			iv = CreateImageView(Context, Size, Padding, Padding, Padding, Padding);

			iv.SetImageDrawable(Drawable);

			return (iv);

		}

		public static ImageView CreateImageView(Context Context, int Size, Bitmap Bitmap, int Padding)
		{
			ImageView iv;

			iv = CreateImageView(Context, Size, Padding, Padding, Padding, Padding);

			iv.SetImageBitmap(Bitmap);

			return (iv);

		}

		/// <summary>
		/// Unlike the Size-based overloads, this one leaves the scale type unchanged and sizes
		/// through SetLayoutParm.
		/// </summary>
		public static ImageView CreateImageView(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int ResourceID, int Padding)
		{
			ImageView mView = new ImageView(Context);

			mView.SetImageResource(ResourceID);
			SetLayoutParm(mView, LayoutParmWidth, LayoutParmHeight);

			mView.SetPadding(Padding, Padding, Padding, Padding);

			return mView;
		}

		public static ImageView CreateImageView(Context Context, int Size, int PaddingLeft, int PaddingTop,
										int PaddingRight, int PaddingBottom)
		{
			ImageView iv = new ImageView(Context);

			// Size first, then padding and scale type. The two steps are independent, so their
			// order has no effect.
			AdjustImageView(iv, Size, PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);

			return (iv);
		}

		public static void AdjustImageView(ImageView iv, int Size, int PaddingLeft, int PaddingTop,
										int PaddingRight, int PaddingBottom)
		{
			AdjustImageView(iv, Size);
			AdjustImageView(iv, PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);
		}

		/// <summary>
		/// Existing parameters keep their type, and therefore their margins or rules, and are only
		/// resized. Without them, list-item parameters of Size × Size are created.
		/// </summary>
		public static void AdjustImageView(ImageView iv, int Size)
		{
			if (iv.LayoutParameters != null)
			{
				iv.LayoutParameters.Height = Size;
				iv.LayoutParameters.Width = Size;
			}
			else
			{
				AbsListView.LayoutParams lp;

				lp = new AbsListView.LayoutParams(Size, Size);
				iv.LayoutParameters = lp;
			}
		}

		public static void AdjustImageViewHeight(ImageView iv, int Height)
		{
			if (iv.LayoutParameters != null)
			{
				iv.LayoutParameters.Height = Height;
			}
			else
			{
				AbsListView.LayoutParams lp;

				// A new object sizes only the height; the width wraps the content.
				lp = new AbsListView.LayoutParams(ViewGroup.LayoutParams.WrapContent, Height);
				iv.LayoutParameters = lp;
			}
		}

		/// <summary>
		/// With bCreateNew the existing parameters, including any rules or margins, are replaced by
		/// RelativeLayout.LayoutParams. Note that a call with two ints, such as AdjustImageView(iv,
		/// 10, 20), binds here as width and height, not to the padding overload.
		/// </summary>
		public static void AdjustImageView(ImageView iv, int Width, int Height, bool bCreateNew = false)
		{
			if (iv.LayoutParameters != null && bCreateNew == false)
			{
				iv.LayoutParameters.Width = Width;
				iv.LayoutParameters.Height = Height;
			}
			else
			{
				RelativeLayout.LayoutParams lp;

				lp = new RelativeLayout.LayoutParams(Width, Height);
				iv.LayoutParameters = lp;
			}
		}

		public static void AdjustImageView(ImageView iv, int PaddingLeft, int PaddingTop,
											int PaddingRight, int PaddingBottom)
		{
			// FitCenter scales the image to fit inside the padded area while keeping its aspect
			// ratio.
			iv.SetScaleType(ImageView.ScaleType.FitCenter);
			iv.SetPadding(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);
		}

		public static TextView CreateTextView(Context Context, int Width, int Height)
		{
			TextView mView = new TextView(Context);
			// AbsListView.LayoutParams are what list and grid adapters expect for item views.
			AbsListView.LayoutParams lpTextView = new AbsListView.LayoutParams(Width, Height);
			mView.LayoutParameters = lpTextView;

			return mView;
		}

		public static TextView CreateTextView(Context Context)
		{
			return new TextView(Context);
		}

		public static TextView CreateTextView(Context Context, int StyleID)
		{
			TextView TextView = new TextView(Context);

			// The Context argument plays no part; TextViewCompat chooses the text-appearance call
			// that suits the API level.
			SetStyle(TextView, Context, StyleID);

			return TextView;
		}

		public static TextView CreateTextViewViaInflater(Context Context, int ResourceID)
		{
			return (TextView)LayoutInflater.From(Context).Inflate(ResourceID, null);
		}

		public static void SetStyle(TextView TextView, Context Context, int StyleID)
		{
			TextViewCompat.SetTextAppearance(TextView, StyleID);
		}

		/// <summary>
		/// Setzt die Schriftgröße auf die als DP übergebene Schriftgröße.
		/// </summary>
		public static void SetTextSizeInDP(TextView TextView, float SizeDP)
		{
			// Dip sizes scale with screen density but ignore the user's font-size setting, unlike
			// sp. Example: 14 dp on a density-2.0 screen is 28 px.
			TextView.SetTextSize(ComplexUnitType.Dip, SizeDP);
		}

		/// <summary>
		/// Setzt die Schriftgröße auf die als Pixel übergebene Schriftgröße.
		/// </summary>
		public static void SetTextSizeInPX(TextView TextView, float SizePX)
		{
			TextView.SetTextSize(ComplexUnitType.Px, SizePX);
		}

		public static void SetTextColor(TextView TextView, int ResourceID)
		{
			// The color resolves through the application context, so the TextView's own context
			// and theme are not consulted.
			Color mColor = new Color(ContextCompat.GetColor(Android.App.Application.Context, ResourceID));
			TextView.SetTextColor(mColor);
		}

		#region Button

		public static Button CreateButton(Context Context, int Width, int Height)
		{
			Button mView = new Button(Context);
			AbsListView.LayoutParams lpButton = new AbsListView.LayoutParams(Width, Height);
			mView.LayoutParameters = lpButton;

			return mView;
		}

		public static Button CreateButtonViaInflater(Context Context, int ResourceID)
		{
			return (Button)LayoutInflater.From(Context).Inflate(ResourceID, null);
		}

		public static Button CreateButton(Context Context, int Width, int Height, int StyleResourceID)
		{
			// The style is passed as the default style resource, so its attributes apply before
			// any later changes.
			Button mView = new Button(Context, null, 0, StyleResourceID);

			// A new Button has no parameters, so this creates ViewGroup.LayoutParams of Width ×
			// Height.
			SetLayoutParm(mView, Width, Height, false);

			return mView;
		}
		#endregion
		#region ImageButton

		public static ImageButton CreateImageButton(Context Context, int Size, int ResourceImageID, int Padding)
		{
			ImageButton ib = CreateImageButton(Context, Size, Padding);

			ib.SetImageResource(ResourceImageID);

			return (ib);
		}

		public static ImageButton CreateImageButtonViaInflater(Context Context, int ResourceViewID)
		{
			return (ImageButton)LayoutInflater.From(Context).Inflate(ResourceViewID, null);
		}

		public static ImageButton CreateImageButtonViaInflater(Context Context, int ResourceID, int LayoutWidth, int LayoutHeight)
		{
			ImageButton btn = (ImageButton)LayoutInflater.From(Context).Inflate(ResourceID, null);

			// The inflated root has no LayoutParameters because no root is passed, so
			// SetLayoutParm always creates new ones here.
			SetLayoutParm(btn, LayoutWidth, LayoutHeight, false);

			return (btn);
		}

		public static ImageButton CreateImageButton(Context Context, int Size, int Padding)
		{
			ImageButton ib = new ImageButton(Context);

			AdjustImageButton(ib, Size, Padding);

			return (ib);
		}

		public static ImageButton CreateImageButtonWithStyle(Context Context, int ResourceImageID, int ResourceStyleID)
		{
			// Only the style and image are applied; size and padding stay as the style defines
			// them.
			ImageButton ib = new ImageButton(Context, null, 0, ResourceStyleID);
			ib.SetImageResource(ResourceImageID);

			return (ib);
		}

		/// <summary>
		/// Note the argument order: the image resource comes before Size here, but after Size in
		/// the four-argument CreateImageButton.
		/// </summary>
		public static ImageButton CreateImageButton(Context Context, int ResourceImageID, int Size, int Padding, int ResourceStyleID)
		{
			ImageButton ib = CreateImageButtonWithStyle(Context, ResourceImageID, ResourceStyleID);
			AdjustImageButton(ib, Size, Padding);

			return (ib);
		}

		public static void AdjustImageButton(ImageButton btn, int Size, int Padding)
		{
			AdjustImageButton(btn, Size);

			// FitXy stretches the image to fill the padded square and ignores its aspect ratio,
			// unlike the FitCenter used for ImageViews.
			btn.SetScaleType(ImageView.ScaleType.FitXy);
			btn.SetPadding(Padding, Padding, Padding, Padding);
			// A transparent background replaces whatever background the style supplied, leaving
			// only the image visible.
			btn.SetBackgroundColor(Android.Graphics.Color.Transparent);
		}

		public static void AdjustImageButton(ImageButton btn, int Size)
		{
			if (btn.LayoutParameters != null)
			{
				btn.LayoutParameters.Width = Size;
				btn.LayoutParameters.Height = Size;
			}
			else
			{
				AbsListView.LayoutParams lp;

				lp = new AbsListView.LayoutParams(Size, Size);
				btn.LayoutParameters = lp;
			}
		}

		public static void SetEnable(ImageButton btn, bool bIsEnable)
		{
			btn.Enabled = bIsEnable;

			// 0xFF is fully opaque. 0x26 is 38 of 255, about 15 %, so a disabled button shows a
			// faint image while clicks are blocked.
			var alpha = bIsEnable ? 0xFF : 0x26;

			btn.SetImageAlpha(alpha);
		}
		#endregion
		/// <summary>
		/// Padding is set after the background, so the given value is the one that stays even if
		/// the drawable brings padding of its own.
		/// </summary>
		public static void SetBackgroundResource(View View, int BackgroundResourceID, int Padding)
		{
			View.SetBackgroundResource(BackgroundResourceID);
			View.SetPadding(Padding, Padding, Padding, Padding);
		}

		public static void SetBackgroundColor(View View, Color color)
		{
			View.SetBackgroundColor(color);
		}

		public static void ClearBackgroundResource(View View)
		{
			// Resource ID 0 removes the background entirely.
			View.SetBackgroundResource(0);
		}

		public static void SetLayoutParm(View View, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight)
		{
			SetLayoutParm(View, (int)LayoutParmWidth, (int)LayoutParmHeight);
		}

		/// <summary>
		/// Existing parameters are resized in place without a RequestLayout call. The type of a new
		/// object follows the view's own class, not its parent's: a LinearLayout gets
		/// margin-capable parameters, while every other view gets plain ViewGroup.LayoutParams.
		/// </summary>
		public static void SetLayoutParm(View View, int Width, int Height, bool bCreateNew = false)
		{
			if (View.LayoutParameters != null && bCreateNew == false)
			{
				View.LayoutParameters.Width = Width;
				View.LayoutParameters.Height = Height;
			}
			else
			{
				if (View is LinearLayout)
				{
					View.LayoutParameters = new LinearLayout.LayoutParams(Width, Height);
				}
				else
				{
					View.LayoutParameters = new ViewGroup.LayoutParams(Width, Height);
				}
			}
		}

		public static void SetLayoutParm(View View, int Width, enLayoutParm LayoutParmHeight)
		{
			SetLayoutParm(View, Width, (int)LayoutParmHeight);
		}

		public static void SetLayoutParm(View View, enLayoutParm LayoutParmWidth, int Height)
		{
			SetLayoutParm(View, (int)LayoutParmWidth, Height);
		}

		public static void AdjustViewHeight(View View, int Height)
		{
			if (View.LayoutParameters != null)
			{
				View.LayoutParameters.Height = Height;
			}
			else
			{
				AbsListView.LayoutParams lp;

				// A new object makes the view as wide as its parent, with the requested height.
				lp = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, Height);
				View.LayoutParameters = lp;
			}
		}

		public static void SetMarginTop(View View, int Top)
		{
			// Changes only views whose parameters already support margins; a view with plain
			// ViewGroup.LayoutParams or none at all is silently left unchanged. The change is made
			// in place, without a RequestLayout call.
			if (View.LayoutParameters != null && View.LayoutParameters is ViewGroup.MarginLayoutParams)
			{
				ViewGroup.MarginLayoutParams lp = (ViewGroup.MarginLayoutParams)View.LayoutParameters;

				lp.TopMargin = Top;
			}
		}

		public static void SetMarginBottom(View View, int Bottom)
		{
			if (View.LayoutParameters != null && View.LayoutParameters is ViewGroup.MarginLayoutParams)
			{
				ViewGroup.MarginLayoutParams lp = (ViewGroup.MarginLayoutParams)View.LayoutParameters;

				lp.BottomMargin = Bottom;
			}
		}

		public static void SetMarginLeft(View View, int Left)
		{
			if (View.LayoutParameters != null && View.LayoutParameters is ViewGroup.MarginLayoutParams)
			{
				ViewGroup.MarginLayoutParams lp = (ViewGroup.MarginLayoutParams)View.LayoutParameters;

				lp.LeftMargin = Left;
			}
		}

		public static void SetMarginRight(View View, int Right)
		{
			if (View.LayoutParameters != null && View.LayoutParameters is ViewGroup.MarginLayoutParams)
			{
				ViewGroup.MarginLayoutParams lp = (ViewGroup.MarginLayoutParams)View.LayoutParameters;

				lp.RightMargin = Right;
			}
		}

		public static void SetMargin(View View, int Margin)
		{
			// Each side is checked separately, but all four share the same parameter object, so
			// they either all apply or all do nothing.
			SetMarginTop(View, Margin);
			SetMarginBottom(View, Margin);
			SetMarginLeft(View, Margin);
			SetMarginRight(View, Margin);
		}

		public static void SetLayoutGravity(View View, GravityFlags GravityFlags)
		{
			LinearLayout.LayoutParams lp;
			lp = View.LayoutParameters as LinearLayout.LayoutParams;
			// Other parameter types keep their width and height but lose any margins. A view with
			// no parameters gets full width and content height.
			if (lp == null && View.LayoutParameters != null) lp = new LinearLayout.LayoutParams(View.LayoutParameters.Width, View.LayoutParameters.Height);
			if (lp == null) lp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			// Gravity on LinearLayout.LayoutParams positions the child inside a LinearLayout
			// parent. Reassigning LayoutParameters below makes the view lay itself out again.
			lp.Gravity = GravityFlags;
			View.LayoutParameters = lp;
		}

		#region View

		public static View CreateView(Context Context, int iWidth, int iHeight)
		{
			// The View overloads all use plain ViewGroup.LayoutParams, which carry no margins.
			return new View(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(iWidth, iHeight),
			};
		}

		public static View CreateView(Context Context, enLayoutParm LayoutParmWidth, int iHeight)
		{
			return new View(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams((int)LayoutParmWidth, iHeight),
			};
		}

		public static View CreateView(Context Context, int iWidth, enLayoutParm LayoutParmHeight)
		{
			return new View(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(iWidth, (int)LayoutParmHeight),
			};
		}

		public static View CreateView(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight, int BackgroundResourceID, int Padding)
		{
			View mView = new View(Context);

			// A new View has no parameters, so SetLayoutParm creates them before the background
			// and padding are applied.
			SetLayoutParm(mView, LayoutParmWidth, LayoutParmHeight);
			SetBackgroundResource(mView, BackgroundResourceID, Padding);

			return mView;
		}

		public static View CreateView(Context Context, enLayoutParm LayoutParmWidth, enLayoutParm LayoutParmHeight)
		{
			View mView = new View(Context);
			SetLayoutParm(mView, LayoutParmWidth, LayoutParmHeight);
			return mView;
		}

		public static View CreateView(Context Context, int Width, enLayoutParm LayoutParmHeight, int BackgroundResourceID, int Padding)
		{
			View mView = new View(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(Width, (int)LayoutParmHeight),
			};

			SetBackgroundResource(mView, BackgroundResourceID, Padding);

			return mView;
		}

		public static View CreateView(Context Context, enLayoutParm LayoutParmWidth, int Height, int BackgroundResourceID, int Padding)
		{
			View mView = new View(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams((int)LayoutParmWidth, Height),
			};

			SetBackgroundResource(mView, BackgroundResourceID, Padding);

			return mView;
		}

		public static View CreateView(Context Context, int Width, int Height, int BackgroundResourceID, int Padding)
		{
			View mView = new View(Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(Width, Height),
			};

			SetBackgroundResource(mView, BackgroundResourceID, Padding);

			return mView;
		}

		#endregion

		public static void Redraw(View View)
		{
			// Invalidate only schedules a redraw; it does not measure or lay out again.
			View.Invalidate();
		}

		/// <summary>
		/// Erstellt eine auf die übergebene Höhe und Breite skalierte Kopie der Bitmap.
		/// </summary>
		/// <param name="image">Die Ausgangs-Bitmap.</param>
		/// <param name="newHeight">Die neue Höhe in Pixeln.</param>
		/// <param name="newWidth">Die neue Breite in Pixeln.</param>
		/// <returns>Die skalierte Bitmap.</returns>
		public static Bitmap CreateResizedBitmap(Bitmap image, int newHeight, int newWidth)
		{
			// The height parameter comes before the width. Each axis is scaled separately, so the
			// aspect ratio is not kept. Example: 200×100 to width 100 and height 100 gives factors
			// 0.5 and 1.0.
			int width = image.Width;
			int height = image.Height;
			float scaleWidth;
			float scaleHeight;

			/// scale the width, we do not want squared images
			scaleWidth = ((float)newWidth) / width;
			scaleHeight = ((float)newHeight) / height;

			/// create Matrix for manipulation
			Matrix mMatrix = new Matrix();
			mMatrix.PostScale(scaleWidth, scaleHeight);

			/// recreate the new Bitmap
			return Bitmap.CreateBitmap(image, 0, 0, width, height, mMatrix, false);
		}

		#region AlertDialogs
		/// <summary>
		/// Setzt das Alert Dialog Fenster aus dem übergebenen Layout zusammen.
		/// </summary>
		/// <returns>Ein AlertDialog-Objekt.</returns>
		public static AlertDialog CreateAlertDialog(Context Context, int ResourceLayoutID)
		{
			// The cast inside CreateLayoutViaInflater requires the layout's root to be a
			// LinearLayout. Disposing v releases only the managed wrapper; the dialog still holds
			// the Java view.
			using (View v = CreateLayoutViaInflater(Context, ResourceLayoutID))
			{
				return CreateAlertDialog(Context, v);
			}
		}

		public static AlertDialog CreateAlertDialog(Context Context, View View)
		{
			// The dialog is created but not shown; the caller must call Show. The builder is
			// disposed once Create has returned.
			AlertDialog.Builder builder = new AlertDialog.Builder(Context);

			// setup the scrollable view
			builder.SetView(View);

			// create the dialog box
			AlertDialog adAlert = builder.Create();
			builder.Dispose();


			return (adAlert);
		}
		#endregion // AlertDialogs
	}
}
