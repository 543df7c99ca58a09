/*
 * Builds one row of a finished game's statistics: a category image (with an optional cheat badge
 * and game number), a rating with the score and end time, strike and check icons with the time
 * played, and a replay button. The constructor sets default pixel sizes from dp values, and
 * Configure can replace them. The sizes take effect only when Populate next builds the child
 * views. Populate keeps the configuration and statistic it was given, so that a click on the
 * replay button can raise Replay with them. Clear and OnDetachedFromWindow detach the button's
 * click handler.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Graphics;
using Android.Util;

namespace TorraNex
{
	namespace Android_Platform
	{
		public class VGameStatistic : TableLayout
		{
			/// <summary>
			/// Default sizes in dp. The constructor converts each one to pixels, and Configure
			/// takes pixel values that replace them.
			/// </summary>
			private const int DEFAULT_RATING_IMAGE_VRT_SIZE_DP = 20;
			private const int DEFAULT_STRIKE_IMAGE_VRT_SIZE_DP = 20;
			private const int DEFAULT_CHECKS_IMAGE_VRT_SIZE_DP = 20;
			private const int DEFAULT_CATEGORY_IMAGE_VRT_SIZE_DP = 40;
			private const int DEFAULT_REPLAY_BUTTON_SIZE_DP = 60;
			private const int DEFAULT_TEXT_SIZE_DP = 20;

			private int _iImageSizeRatingPixel;
			private int _iImageSizeStrikesPixel;
			private int _iImageSizeChecksPixel;
			private int _iImageSizeCategoryPixel;
			private int _iButtonSizePixel;
			private float _fTextSizePixel;
			private float _fSmallTextSizePixel;
			/// <summary>
			/// Passed as raw pixels to every image view, with no density scaling.
			/// </summary>
			private const int PADDING_IMAGE_PIXELS = 3;

			private CGameStaticstic _gameStaticstic;
			private CConfiguration _config;
			private ImageButton _btn;

			/// <summary>
			/// Raised with the configuration and statistic stored by the most recent Populate call.
			/// </summary>
			public event ReplayEvent Replay;
			public delegate void ReplayEvent(Object sender, CConfiguration Config, CGameStaticstic GameStaticstic);
			protected void On_Replay(CConfiguration Config, CGameStaticstic GameStaticstic)
			{
				if (Replay != null)
				{
					Replay(this, Config, GameStaticstic);
				}
			}

			public VGameStatistic(Context Context)
				: base(Context)
			{

				// Each default is converted with the display density, so the same dp value gives
				// more pixels on denser screens.
				Configure(CHelper.DpToPx(Context, DEFAULT_TEXT_SIZE_DP, enValueType.DensityDPI),
						  CHelper.DpToPx(Context, DEFAULT_RATING_IMAGE_VRT_SIZE_DP, enValueType.DensityDPI),
						  CHelper.DpToPx(Context, DEFAULT_STRIKE_IMAGE_VRT_SIZE_DP, enValueType.DensityDPI),
						  CHelper.DpToPx(Context, DEFAULT_CHECKS_IMAGE_VRT_SIZE_DP, enValueType.DensityDPI),
						  CHelper.DpToPx(Context, DEFAULT_CATEGORY_IMAGE_VRT_SIZE_DP, enValueType.DensityDPI),
						  CHelper.DpToPx(Context, DEFAULT_REPLAY_BUTTON_SIZE_DP, enValueType.DensityDPI));
			}

			/// <summary>
			/// All arguments are already in pixels. Image and button sizes are rounded to whole
			/// pixels, so 19.6 becomes 20. The small text size is half the main one, so 40 px text
			/// gives 20 px small text.
			/// </summary>
			public void Configure(float TextSizePx, float RatingImageSizePx, float StrikeImageSizePx, float ChecksImageSizePx, float CategoryImageSizePx, float ReplayButtonSizePx)
			{
				_fTextSizePixel = TextSizePx;
				_fSmallTextSizePixel = _fTextSizePixel / 2;
				_iImageSizeRatingPixel = (int)Math.Round(RatingImageSizePx);
				_iImageSizeStrikesPixel = (int)Math.Round(StrikeImageSizePx);
				_iImageSizeChecksPixel = (int)Math.Round(ChecksImageSizePx);
				_iImageSizeCategoryPixel = (int)Math.Round(CategoryImageSizePx);
				_iButtonSizePixel = (int)Math.Round(ReplayButtonSizePx);

				SetGravity(GravityFlags.Center);
			}


			public void Populate(CConfiguration Config, CGameStaticstic GameStaticstic)
			{
				_gameStaticstic = GameStaticstic;
				_config = Config;

				// Clearing first keeps repeated Populate calls from stacking rows. It also
				// unsubscribes the previous replay button.
				Clear();

				TableRow trh = CHelper.CreateTableRow(Context, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent, GravityFlags.Center);
				trh.SetBackgroundResource(Resource.Drawable.PaperBackgroundDoubleSmall);
				this.AddView(trh);

				LinearLayout llGameNumberSection = constructGameInfoSection();
				// The four children share the row width by weights of 0.4, 2.5, 2.0 and 0.4.
				llGameNumberSection.SetLayoutWeight(0.4, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				trh.AddView(llGameNumberSection);

				LinearLayout llScoreSection = costructScoreSection(GameStaticstic);
				llScoreSection.SetLayoutWeight(2.5, 0, ViewGroup.LayoutParams.WrapContent);
				llScoreSection.SetGravity(GravityFlags.Center);
				trh.AddView(llScoreSection);

				LinearLayout llInfoSection = constructInfoSection(GameStaticstic);
				llInfoSection.SetLayoutWeight(2.0, 0, ViewGroup.LayoutParams.WrapContent);
				llInfoSection.SetGravity(GravityFlags.Center);
				trh.AddView(llInfoSection);

				// The button is square at the configured pixel size. Its handler is attached here
				// so that removeButtonHandlers can detach it later.
				_btn = CHelper.CreateImageButtonViaInflater(Context, Resource.Layout.ReplayFromStatisticsImageButton);
				_btn.SetLayoutWeight(0.4, _iButtonSizePixel, _iButtonSizePixel);
				trh.AddView(_btn);
				_btn.Click += btn_Click;

				this.RequestLayout();
			}

			private ImageView constructImageCategory(CGameStaticstic gs)
			{
				int iImageID = CImageCategories.GetCategoryImageID(gs.GameParameters.ImageCategory);

				// A value of -1 means no locked image, so the category image is kept. Any other
				// value replaces it.
				if (gs.FirstLockedImageID != -1)
				{
					iImageID = gs.FirstLockedImageID;
				}

				return CHelper.CreateImageView(Context, _iImageSizeCategoryPixel, iImageID, PADDING_IMAGE_PIXELS);
			}

			private LinearLayout constructInfoSection(CGameStaticstic gs)
			{
				LinearLayout llInfo = CHelper.CreateLayout(Context, Orientation.Horizontal);
				LinearLayout ll = CHelper.CreateLayout(Context, Orientation.Vertical);

				LinearLayout llStrikesChecks = CHelper.CreateLayout(Context, Orientation.Horizontal);

				LinearLayout llStrikes = constructStrikes(gs);
				LinearLayout llChecks = constructChecks(gs);

				llChecks.SetLayoutGravity(GravityFlags.Center);

				// The gap is a quarter of the check icon size, so a 20 px icon gives a 5 px
				// margin.
				llChecks.SetMarginLeft(_iImageSizeChecksPixel / 4);

				llStrikesChecks.AddView(llStrikes);
				llStrikesChecks.AddView(llChecks);

				ll.AddView(llStrikesChecks);

				TextView tvElapsed = createElapsed(gs);
				ll.AddView(tvElapsed);

				llInfo.AddView(ll);

				return llInfo;
			}

			private LinearLayout constructStrikes(CGameStaticstic gs)
			{
				LinearLayout ll = CHelper.CreateLayout(Context, Orientation.Horizontal);

				// Draws earned strikes as opaque icons, then fills up to the maximum with faded
				// icons at alpha 38 of 255. For example, 2 strikes out of 5 gives 2 opaque and 3
				// faded. When strikes reach or exceed the maximum, the second loop does not run.
				for (int i = 0; i < gs.NoOfStrikes; i++)
				{
					ImageView iv = CHelper.CreateImageView(Context, _iImageSizeStrikesPixel, CImageCategories.StrikeID, PADDING_IMAGE_PIXELS);
					ll.AddView(iv);
				}

				for (int i = gs.NoOfStrikes; i < gs.GameParameters.MaxNumberOfStrikes; i++)
				{
					ImageView iv = CHelper.CreateImageView(Context, _iImageSizeStrikesPixel, CImageCategories.StrikeID, PADDING_IMAGE_PIXELS);
					iv.SetImageAlpha(38);
					ll.AddView(iv);
				}

				return ll;
			}

			private LinearLayout constructChecks(CGameStaticstic gs)
			{
				LinearLayout ll = CHelper.CreateLayout(Context, Orientation.Horizontal);

				// Opaque checks are capped at the maximum, and faded icons fill the rest. When
				// extra checks exceed the maximum, one more-check icon is appended. With a maximum
				// of 3, 1 extra check gives 1 opaque and 2 faded, and 5 extra checks give 3 opaque
				// plus the more-check icon.
				int iMinChecks = Math.Min(gs.NoOfExtraChecks, gs.GameParameters.MaxNumberOfChecks);
				for (int i = 0; i < iMinChecks; i++)
				{
					ImageView iv = CHelper.CreateImageView(Context, _iImageSizeChecksPixel, CImageCategories.CheckID, PADDING_IMAGE_PIXELS);
					ll.AddView(iv);
				}

				for (int i = gs.NoOfExtraChecks; i < gs.GameParameters.MaxNumberOfChecks; i++)
				{
					ImageView iv = CHelper.CreateImageView(Context, _iImageSizeChecksPixel, CImageCategories.CheckID, PADDING_IMAGE_PIXELS);
					iv.SetImageAlpha(38);
					ll.AddView(iv);
				}

				if (gs.NoOfExtraChecks > gs.GameParameters.MaxNumberOfChecks)
				{
					ImageView iv = CHelper.CreateImageView(Context, _iImageSizeChecksPixel, Resource.Drawable.one_more_check, PADDING_IMAGE_PIXELS);
					ll.AddView(iv);
				}

				return ll;
			}

			private LinearLayout constructGameInfoSection()
			{
				int iPaddingPx = (int)CHelper.DpToPx(Context, 2, enValueType.DensityDPI);

				LinearLayout llNumber = CHelper.CreateLayout(Context, Orientation.Vertical);

				LinearLayout llCategoryGrid = CHelper.CreateLayout(Context, Orientation.Horizontal, CHelper.enLayoutParm.WrapContent, CHelper.enLayoutParm.WrapContent);
				llCategoryGrid.SetLayoutGravity(GravityFlags.Center);
				llCategoryGrid.SetBackgroundResource(Resource.Drawable.paper_back_finished_statistics_double);

				llCategoryGrid.SetPadding(iPaddingPx, iPaddingPx, iPaddingPx, iPaddingPx);

				// In cheat games a frame layout stacks the badge on top of the category image at
				// the same size.
				if (_gameStaticstic.GameParameters.IsCheat)
				{
					FrameLayout fl = CHelper.CreateFrameLayout(Context, CHelper.enLayoutParm.WrapContent, CHelper.enLayoutParm.WrapContent);
					ImageView iv1 = constructImageCategory(_gameStaticstic);
					CHelper.SetLayoutParm(iv1, _iImageSizeCategoryPixel, _iImageSizeCategoryPixel, false);

					fl.AddView(iv1);

					ImageView iv2 = CHelper.CreateImageView(Context, _iImageSizeCategoryPixel, Resource.Drawable.cheat_badge, PADDING_IMAGE_PIXELS);
					fl.AddView(iv2);
					llCategoryGrid.AddView(fl);
				}
				else
				{

					ImageView iv = constructImageCategory(_gameStaticstic);
					CHelper.SetLayoutParm(iv, _iImageSizeCategoryPixel, _iImageSizeCategoryPixel, false);
					llCategoryGrid.AddView(iv);
				}

				llNumber.AddView(llCategoryGrid);

				// The game number is shown in small text only when the configuration enables it.
				if (_config.IsGameNumber)
				{
					TextView tv = CHelper.CreateTextView(Context, Resource.Color.OrangeText);
					tv.SetTextSize(ComplexUnitType.Px, _fSmallTextSizePixel);
					tv.Gravity = GravityFlags.CenterHorizontal;
					tv.Text = CGameNumber.FormatGameNumber(_gameStaticstic.GameNumber, false);
					llNumber.AddView(tv);

				}

				return llNumber;
			}

			private LinearLayout costructScoreSection(CGameStaticstic gs)
			{
				LinearLayout llScore = CHelper.CreateLayout(Context, Orientation.Vertical);

				VRating rating = new VRating(Context);
				rating.PopulateUsingPixels(gs, _iImageSizeRatingPixel);

				rating.SetGravity(GravityFlags.Center);
				llScore.AddView(rating);

				LinearLayout ll = CHelper.CreateLayoutViaInflater(Context, Resource.Layout.VariationHistory);
				TextView tvScore = ll.FindViewById<TextView>(Resource.Id.tv);
				tvScore.Text = gs.ScoreTotal.ToString();
				tvScore.SetTextSize(ComplexUnitType.Px, _fTextSizePixel);

				TextView tvDate = ll.FindViewById<TextView>(Resource.Id.tv2);
				tvDate.SetTextSize(ComplexUnitType.Px, _fSmallTextSizePixel);

				// ts.Days < 1 means the game ended less than 24 hours ago, so the time is shown in
				// light blue. A game that ended 23 hours ago on the previous calendar day still
				// shows a time. Older games show the date in light green.
				TimeSpan ts = DateTime.Now - gs.GameEnded;
				if (ts.Days < 1)
				{
					tvDate.Text = gs.GameEnded.ToShortTimeString();
					Color color = new Color(Android.Support.V4.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.LightBlue));
					tvDate.SetTextColor(color);
				}
				else
				{
					tvDate.Text = gs.GameEnded.ToShortDateString();
					Color color = new Color(Android.Support.V4.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.LightGreen));
					tvDate.SetTextColor(color);
				}


				llScore.AddView(ll);


				return llScore;
			}

			private TextView createElapsed(CGameStaticstic gs)
			{
				// The time played uses the full text size, unlike the small date text.
				TextView tv = CHelper.CreateTextViewViaInflater(Context, Resource.Layout.GetHelpGiveItAnotherCheckLayout);

				tv.SetTextSize(ComplexUnitType.Px, _fTextSizePixel);
				tv.Text = CCommon.FormatTimeSpanHHMMSS(gs.AccumitiveTimePlayed);

				return tv;
			}

			/// <summary>
			/// Nulling _btn makes a second call do nothing, so Clear and detach can both call this.
			/// </summary>
			private void removeButtonHandlers()
			{
				if (_btn != null)
				{
					_btn.Click -= btn_Click;
					_btn = null;
				}

			}

			public void Clear()
			{
				removeButtonHandlers();

				this.RemoveAllViews();
			}


			/// <summary>
			/// Unsubscribes before the base detach, then asks for a garbage collection.
			/// </summary>
			protected override void OnDetachedFromWindow()
			{
				removeButtonHandlers();
				base.OnDetachedFromWindow();
				CGarbageCollection.RequestGarbageCollection("VGameStatistics.OnDetachedFromWindow()");
			}



			/// <summary>
			/// Forwards the configuration and statistic stored by Populate, not values read from
			/// the view.
			/// </summary>
			private void btn_Click(Object sender, EventArgs e)
			{
				On_Replay(_config, _gameStaticstic);
			}
		}
	}
}
