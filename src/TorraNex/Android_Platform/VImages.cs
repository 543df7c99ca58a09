/*
 * Builds a scrollable vertical list with one row for each image in every image category, showing
 * its 1-based index, the category name and the image. Initialize creates a ScrollView holding a
 * vertical LinearLayout and calls Configure, which derives every size from the screen width in dp.
 * Populate clears the list, adds the rows category by category, then raises PopulateCompleted with
 * -1. When a populated view is detached, its scroll view and list are disposed and set to null.
 * OnAttachedToWindow rebuilds them when it finds _ll null.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using TorraNex;

namespace TorraNex.Android_Platform
{
	public class VImages : FrameLayout
	{
		#region Delegates
		public delegate void PopulateCompletedEvent(object sender, int ResourceLayoutID);
		#endregion

		#region Events
		public event PopulateCompletedEvent PopulateCompleted;

		protected void On_PopulateCompleted(int ResourceLayoutID)
		{
			if (PopulateCompleted != null)
			{
				PopulateCompleted(this, ResourceLayoutID);
			}
		}
		#endregion

		#region Fields
		private const int PADDING_DP = 4;

		private ScrollView _sv;
		private LinearLayout _ll;

		private int _iPaddingPixels;
		private int _iImageDP;
		private int _iTextStatsDP;
		private int _iTextStatsHeaderDP;
		private int _iSmallStatsImageDP;
		private int _iTextMessageDP;

		private float _fTextTitleDP;
		private float _fTextDescriptionDP;
		private float _fTextPointsDP;

		private int _iMessageImagePixels;
		private int _iTrophyImagePixels;

		/// <summary>
		/// Set by Populate; OnDetachedFromWindow tears down the inner views only when this is true.
		/// </summary>
		private bool _bIsPopulated;
		#endregion

		#region Constructors
		public VImages(Context Context) : base(Context)
		{
			Initialize();
		}

		public VImages(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public VImages(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Initialize();
		}
		#endregion

		#region Public Methods
		void Initialize()
		{
			_sv = Context.CreateScrollView(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.MatchParent);
			_ll = Context.CreateLayout(Orientation.Vertical);
			_ll.SetGravity(GravityFlags.Center);
			_sv.AddView(_ll);
			this.AddView(_sv);
			Configure();
		}

		public void Configure()
		{
			SDisplayInfo dInfo = CHelper.getDisplayInfo(Context);
			int iScreenDP = (int)System.Math.Round(CHelper.PxToDp(Context, dInfo.WidthPixels, enValueType.DensityDPI));
			// Example: a 360 dp wide screen gives an image size of 72, stats text 28 (72/2.5
			// truncated), header 23, title 28.8, description 21.6, points 57.6 and message 36. The
			// message and trophy images are 144 and 108 dp, converted to pixels.
			_iImageDP = iScreenDP / 5;
			_iTextStatsDP = (int)(_iImageDP / 2.5);
			_iSmallStatsImageDP = (_iTextStatsDP);
			_iTextStatsHeaderDP = (int)(_iTextStatsDP / 1.2);
			_fTextTitleDP = _iImageDP * 0.4f;
			_fTextDescriptionDP = _iImageDP * 0.3f;
			_fTextPointsDP = _iImageDP * 0.8f;
			_iTextMessageDP = (int)(_iImageDP * 0.5);
			_iMessageImagePixels = (int)System.Math.Round(CHelper.DpToPx(Context, _iImageDP * 2, enValueType.DensityDPI));
			_iTrophyImagePixels = (int)System.Math.Round(CHelper.DpToPx(Context, _iImageDP * 1.5f, enValueType.DensityDPI));
			_iPaddingPixels = (int)System.Math.Round(CHelper.DpToPx(Context, PADDING_DP, enValueType.DensityDPI));
			_ll.SetPadding(_iPaddingPixels, _iPaddingPixels, _iPaddingPixels, _iPaddingPixels);
		}

		public void Populate()
		{
			_bIsPopulated = true;
			Clear();

			// Enum.GetValues returns the categories in order of their underlying values, so rows
			// are grouped by category in that order.
			foreach (CGameParameters.enImageCategory enImageCategory in Enum.GetValues(typeof(CGameParameters.enImageCategory)))
			{
				int[] imageIDs = CImageCategories.GetCategory(enImageCategory, true);
				for (int i = 0; i <= imageIDs.Length - 1; i++)
				{
					addResource(enImageCategory.ToString(), i, imageIDs[i]);
				}
			}

			// -1 is sent as the layout id because this population has no single layout to report.
			On_PopulateCompleted(-1);
			RequestLayout();
		}

		private void addResource(string sCategoryName, int iIndex, int iResourceID)
		{
			using (LinearLayout ll = Context.CreateLayout(Orientation.Horizontal))
			{
				ll.SetLayoutParm(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
				ll.SetPadding(2, 2, 2, 2);
				// Each row inflates Resource.Layout.Images, which must contain txtTitle,
				// txtCategoryName and imgSecret for the FindViewById calls below.
				using (LinearLayout llInflated = Context.CreateLayoutViaInflater(Resource.Layout.Images))
				{
					llInflated.SetLayoutParm(CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);

					using (TextView headerTitle = llInflated.FindViewById<TextView>(Resource.Id.txtTitle))
					{
						headerTitle.Text = (iIndex + 1).ToString();
						headerTitle.SetFontSizeInDP(_fTextTitleDP);
					}

					using (TextView headerText = llInflated.FindViewById<TextView>(Resource.Id.txtCategoryName))
					{
						headerText.Text = sCategoryName;
						headerText.SetFontSizeInDP(_fTextDescriptionDP);
					}

					using (ImageView headerImage = llInflated.FindViewById<ImageView>(Resource.Id.imgSecret))
					{
						headerImage.SetImageResource(iResourceID);
					}
					ll.AddView(llInflated);
				}
				_ll.AddView(ll);
			}
		}

		public void Clear()
		{
			try
			{
				// Clear can run after teardown has nulled the fields; in that case it simply
				// returns, and any other exception is logged rather than thrown.
				if (_ll == null || _sv == null)
				{
					return;
				}
				_ll.RemoveAllViews();
				// Scrolls back to the top so that a fresh population starts at the first row.
				_sv.SmoothScrollTo(0, 0);
			}
			catch (Exception ex)
			{
				CCommon.LogError("VImages.Clear()", ex, false);
			}
		}
		#endregion

		#region CleanUp
		#region Dispose and Collect
		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();
			// _ll is null only after a populated view was detached; rebuilding also reruns
			// Configure, so sizes follow the current screen.
			if (_ll == null)
			{
				RemoveAllViews();	// the scroll view released when last detached
				Initialize();
			}
		}

		protected override void OnDetachedFromWindow()
		{
			// A view that was never populated keeps its scroll view and list across detach and
			// reattach.
			if (_bIsPopulated)
			{
				Clear();
				if (_ll != null)
				{
					_ll.Dispose();
					_ll = null;
				}
				if (_sv != null)
				{
					_sv.Dispose();
					_sv = null;
				}
			}
			base.OnDetachedFromWindow();
			CGarbageCollection.RequestGarbageCollection("VImages.OnDetachedFromWindow()");	
		}
		#endregion
		#endregion
	}
}
