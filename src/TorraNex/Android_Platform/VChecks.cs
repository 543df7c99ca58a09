/*
 * Shows a row of five check images, fully visible for each counted unit and faded for the rest,
 * plus a star when the count is above five. Every Populate variant clears the row, sets the image
 * size in pixels, adds the images and requests layout. The size comes from a 48 px default, an XML
 * attribute, a dp conversion or a raw pixel value. Populate(int, int) remembers the last count and
 * size so it can skip drawing identical content. Clear forgets them.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace TorraNex.Android_Platform
{
	public class VChecks : LinearLayout
	{
		#region Consts
		private const int DEFAULT_IMAGE_SIZE_PIXELS = 48;
		private const int PADDING_IMAGE = 3;
		#endregion
		#region Fields
		private int _iImageSizePixels = DEFAULT_IMAGE_SIZE_PIXELS;
		/// <summary>
		/// -1 means nothing is cached, so the next Populate(int, int) always draws.
		/// </summary>
		private int _iLastRankOf5 = -1;
		#endregion
		#region Constructor
		public VChecks(Context Context) : base(Context)
		{
		}

		public VChecks(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet)
		{
			// We get the XML attribute value associated with "ImageSizeDP"
			var cAttribute = Context.ObtainStyledAttributes(AttributeSet, Resource.Styleable.VRating, 0, 0);
			try
			{
				// The value is read from the VRating styleable and stored as pixels, falling back
				// to 48.
				_iImageSizePixels = cAttribute.GetInteger(Resource.Styleable.VRating_ImageSize, DEFAULT_IMAGE_SIZE_PIXELS);
			}
			finally
			{
				cAttribute.Dispose();
			}
			Initialize();
		}

		public VChecks(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		#endregion
		#region Initialize
		private void Initialize()
		{
			SetPadding(0, 0, 0, 0);
		}
		#endregion
		#region Populate
		#region Default
		public void Populate(CGameStaticstic GameStaticstic)
		{
			Clear();
			addImages(GameStaticstic);
			RequestLayout();
		}
		#endregion
		#region DP
		public void Populate(CGameStaticstic GameStaticstic, int ImageSizeDP)
		{
			Clear();
			_iImageSizePixels = (int)CHelper.DpToPx(Context, ImageSizeDP, enValueType.DensityDPI);
			addImages(GameStaticstic);
			RequestLayout();
		}
		#endregion
		#region Pixels
		public void PopulateUsingPixels(CGameStaticstic GameStaticstic, int ImageSizePixels)
		{
			Clear();
			_iImageSizePixels = ImageSizePixels;
			addImages(GameStaticstic);
			RequestLayout();
		}
		#endregion
		#region ShortCut - RankOf5
		public void Populate(int RankOf5)
		{
			Clear();
			addImages(RankOf5);
			RequestLayout();
		}

		public void Populate(int RankOf5, int ImageSizeDP)
		{
			//Dont re-draw if we have already drawn this
			int iImageSizePixels = (int)CHelper.DpToPx(Context, ImageSizeDP, enValueType.DensityDPI);
			// Example: calling Populate(3, 24) twice returns early on the second call, because
			// rank 3 and the converted pixel size both match.
			if (_iLastRankOf5 == RankOf5 && _iImageSizePixels == iImageSizePixels)
			{
				return;
			}
			Clear();
			_iLastRankOf5 = RankOf5;
			_iImageSizePixels = iImageSizePixels;
			addImages(RankOf5);
			RequestLayout();
		}
		#endregion
		#endregion
		#region Clear
		public void Clear()
		{
			_iLastRankOf5 = -1;	// the cached rank no longer matches what is shown
			RemoveAllViews();
		}
		#endregion
		#region Shared Private Methods
		private void addImages(CGameStaticstic gs)
		{
			// We add the images representing the extra checks acquired
			addImages(gs.NoOfExtraChecks);
		}

		private void addImages(int RankOf5)
		{
			// Draw used
			for (int i = 0; i < System.Math.Min(RankOf5, 5); i++)
			{
				// The first min(RankOf5, 5) images stay opaque; e.g. rank 3 gives three opaque
				// checks, and rank 7 gives five.
				using (var image = Context.CreateImageView(_iImageSizePixels, CImageCategories.CheckID, PADDING_IMAGE))
				{
					AddView(image);
				}
			}
			// Fills the row up to five with faded checks, at alpha 38 of 255; rank 3 adds two, and
			// rank 5 or more adds none.
			for (int i = RankOf5; i < 5; i++)
			{
				using (var image = Context.CreateImageView(_iImageSizePixels, CImageCategories.CheckID, PADDING_IMAGE))
				{
					AddView(image);
					image.SetImageAlpha(38);
				}
			}
			// Only one star is added, however far the count goes above five.
			if (RankOf5 > 5)
			{
				using (var image = Context.CreateImageView(_iImageSizePixels, Resource.Drawable.SmallStar, PADDING_IMAGE))
				{
					//Add extra star
					AddView(image);
				}
			}
		}
		#endregion
		#region CleanUp
		protected override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();
			CGarbageCollection.RequestGarbageCollection("VChecks.OnDetachedFromWindow()");
		}
		#endregion
	}
}
