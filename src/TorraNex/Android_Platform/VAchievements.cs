/*
 * An Android view that shows the player's achievements as a vertical, scrolling column of cards.
 * There are two ways to fill it. Populate() loads saved statistics and the achievement manager in
 * a CDataBackground job; its completion handler then calls populate, which adds a statistics
 * panel, a total-points card and one trophy card per achievement, and raises PopulateCompleted.
 * Populate(CAwardResults) instead runs synchronously and shows what a single finished game earned:
 * at most one speed-record card plus the newly earned achievements. The static PopulatePoints and
 * PopulateTrophy fill an inflated trophy layout, and every card builder reads the sizes that
 * Configure stores in _pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace TorraNex.Android_Platform
{
	/// <summary>
	/// A FrameLayout that hosts a ScrollView, which wraps the single vertical LinearLayout _ll that
	/// holds every card.
	/// </summary>
	public class VAchievements : FrameLayout
	{
		private const int 			PADDING_DP		= 4;
		/// <summary>
		/// Outer scroll container, created in Initialize; Clear scrolls it back to the top.
		/// </summary>
		private ScrollView 			_sv				= null;
		/// <summary>
		/// The column that every card and panel is appended to; Clear empties it with
		/// RemoveAllViews.
		/// </summary>
		private LinearLayout 		_ll				= null;
		/// <summary>
		/// Non-null only while a background load is pending; Populate() checks it so that only one
		/// load runs at a time.
		/// </summary>
		private CDataBackground		_background		= null;
		/// <summary>
		/// Pixel sizes for padding, text and images, created in Configure; populate, add and
		/// populateAppStats all read it, so Configure must run first.
		/// </summary>
		private CPixels				_pixels;
		/// <summary>
		/// Raised by populate once the cards are in place, with -1 when achievements were shown or
		/// the LayoutNoAchievements id when there were none.
		/// </summary>
		public  event 				PopulateCompletedEvent PopulateCompleted;

		public delegate void PopulateCompletedEvent (object sender, int ResourceLayoutID);

		/// <summary>
		/// Invokes the handlers only when at least one is subscribed.
		/// </summary>
		protected void On_PopulateCompleted (int ResourceLayoutID)
		{
			if (PopulateCompleted != null)
			{
				PopulateCompleted (this, ResourceLayoutID);
			}
		}

		/// <summary>
		/// Every constructor ends in Initialize, so the view hierarchy and _pixels exist whichever
		/// way the view is created.
		/// </summary>
		public VAchievements (Context Context) : base (Context)
		{
			Initialize ();
		}
		//*****************************************************************
		public VAchievements (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}
		//*****************************************************************
		public VAchievements (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
			Initialize ();
		}
		//*****************************************************************
		private void Initialize ()
		{
			_sv			= CHelper.CreateScrollView (Context, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.MatchParent);
			_ll			= CHelper.CreateLayout (Context, Orientation.Vertical);
			// Centre gravity keeps cards narrower than the column centred within it.
			_ll.SetGravity (GravityFlags.Center);
			_sv.AddView (_ll);
			AddView (_sv);
			Configure ();
		}
		//*****************************************************************
		public void Configure ()
		{
			CPixels pixels = new CPixels (Context);
			_pixels = pixels;
			_ll.SetPadding (pixels.iPaddingPixels, pixels.iPaddingPixels, pixels.iPaddingPixels, pixels.iPaddingPixels);
		}
		//*****************************************************************
		private void populate (CDataResults datResults)
		{
			Clear ();
			CAchievementsManager		achievementsManager		= datResults.achManager;
			CAppStaticstic				appStats				= datResults.appStats;
			// The horizontal container wraps the inflated statistics layout so the Border drawable
			// frames the panel.
			LinearLayout				llAppStatsContainer		= CHelper.CreateLayout (Context, Orientation.Horizontal);
			LinearLayout				llAppStats				= CHelper.CreateLayoutViaInflater (Context, Resource.Layout.LayoutAppStatistics);
			CHelper.SetLayoutParm (llAppStatsContainer, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
			CHelper.SetLayoutParm (llAppStats, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
			// This is a raw 2-pixel padding that CPixels does not scale, leaving a thin gap for
			// the border around the inflated panel.
			llAppStatsContainer.SetPadding (2, 2, 2, 2);
			_ll.AddView (llAppStatsContainer);
			llAppStatsContainer.AddView (llAppStats);
			llAppStatsContainer.SetBackgroundResource (Resource.Drawable.Border);
			populateAppStats (llAppStats, appStats);
			// -1 stays as the event value whenever achievement cards are shown, so subscribers can
			// tell that case from the empty one.
			int iLayoutID = -1;
			if (achievementsManager.Achievements.Count == 0)
			{
				iLayoutID = Resource.Layout.LayoutNoAchievements;
			}
			else
			{
				// Sorted with the highest points first; OrderByDescending is stable, so equal
				// points keep the manager's order. For example, points 10, 50, 25 become 50, 25,
				// 10.
				List<CAchievement>			lstAchs			= datResults.achManager.Achievements.OrderByDescending (i => i.Points).ToList ();
				//
				// Trophy for total number of trophies
				//
				int							iTotalPoints	= 0;
				// The sum appears on the total card; with the example above, 50 + 25 + 10 = 85,
				// shown beside a count of 3.
				foreach (CAchievement ach in lstAchs)
				{
					iTotalPoints += ach.Points;
				}
				using (LinearLayout llTrophyParent = CHelper.CreateLayout (Context, Orientation.Horizontal))
				{
					CHelper.SetLayoutParm (llTrophyParent, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
					llTrophyParent.SetPadding (_pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels);
					using (LinearLayout llTrophyTotal = CHelper.CreateLayoutViaInflater (Context, Resource.Layout.LayoutTrophy))
					{
						CHelper.SetLayoutParm (llTrophyTotal, CHelper.enLayoutParm.MatchParent , CHelper.enLayoutParm.WrapContent);
						// The total card reuses the LayoutTrophy layout, filled by PopulatePoints
						// rather than PopulateTrophy.
						PopulatePoints (llTrophyTotal, lstAchs.Count(), iTotalPoints, _pixels);
						//
						// Add
						//
						llTrophyParent.AddView (llTrophyTotal);
						// Only the total card gets the BorderInternal background; the cards added
						// by add(CAchievement) get none.
						llTrophyTotal.SetBackgroundResource (Resource.Drawable.BorderInternal);
					}
					_ll.AddView (llTrophyParent);
				}
				//
				// Trophies for earned achievements
				//
				add (lstAchs);
			}
			// Fires after all cards are added but before the layout pass that RequestLayout
			// schedules.
			On_PopulateCompleted (iLayoutID);
			RequestLayout ();
		}
		//*****************************************************************
		private void add (IEnumerable<CAchievement> lstAch)
		{
			foreach (CAchievement ach in lstAch)
			{
				add (ach);
			}
		}
		//*****************************************************************
		private void add (CAchievement ach)
		{
			using (LinearLayout llTrophyParent = CHelper.CreateLayout (Context, Orientation.Horizontal))
			{
				CHelper.SetLayoutParm (llTrophyParent, CHelper.enLayoutParm.MatchParent , CHelper.enLayoutParm.WrapContent);
				llTrophyParent.SetPadding (_pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels);
				using (LinearLayout llTrophy = CHelper.CreateLayoutViaInflater (Context, Resource.Layout.LayoutTrophy))
				{
					CHelper.SetLayoutParm (llTrophy, CHelper.enLayoutParm.MatchParent , CHelper.enLayoutParm.WrapContent);
					PopulateTrophy (llTrophy, ach, _pixels);
					llTrophyParent.AddView (llTrophy);
				}
				_ll.AddView (llTrophyParent);
			}
		}
		//*****************************************************************
		private enum enPeriod
		{
			AllTime,
			Last7Days,
			Last24Hours,
			LastHour
		}
		//*****************************************************************
		private void addTimeRecord (CAwardResults award, enPeriod period, bool bIsTie)
		{
			string					title;
			string					periodSuffix;
			TimeSpan				diff;
			string					formattedTime;
			switch (period)
			{
			case enPeriod.AllTime:
				title			= string.Format ("Personal All Time Speed Record of {0}", award.NewTimeRecordUltimate.ToShortText ());
				periodSuffix	= "";
				// The difference is old minus new, so a faster new time is a positive gain; old
				// 2:10 and new 1:55 give 15 seconds.
				diff			= award.OldTimeRecordUltimate.Subtract (award.NewTimeRecordUltimate);
				formattedTime	= award.NewTimeRecordUltimate.ToShortText ();
				break;
			case enPeriod.Last24Hours:
				title			= string.Format ("Last 24 Hours Speed Record of {0}", award.NewTimeRecord24Hours.ToShortText ());
				periodSuffix	= " for the last 24 hours";
				diff			= award.OldTimeRecord24Hours.Subtract (award.NewTimeRecord24Hours);
				formattedTime	= award.NewTimeRecord24Hours.ToShortText ();
				break;
			case enPeriod.Last7Days:
				title			= string.Format ("Last 7 Days Speed Record of {0}", award.NewTimeRecord7Days.ToShortText ());
				periodSuffix	= " for the last 7 days";
				diff			= award.OldTimeRecord7Days.Subtract (award.NewTimeRecord7Days);
				formattedTime	= award.NewTimeRecord7Days.ToShortText ();
				break;
			case enPeriod.LastHour:
				title			= string.Format ("Last Hour Speed Record of {0}", award.NewTimeRecordHour.ToShortText ());
				periodSuffix	= " for the last hour";
				diff			= award.OldTimeRecordHour.Subtract (award.NewTimeRecordHour);
				formattedTime	= award.NewTimeRecordHour.ToShortText ();
				break;
			default:
				// Any period value without a case throws before any card is built.
				throw new System.Exception("Unhandled timespan.");
			}
			if (bIsTie)
			{
				// A tie changes the title, e.g. "Tied the Last Hour Speed Record of ...".
				title = "Tied the " + title;
			}
			String difficulty = string.Empty;
			// The difficulty and board size become the phrase "{difficulty} {board}", such as "a
			// hard 4x4"; values without a case fall back to the literal text in each default.
			switch (award.Difficulty)
			{
				case CAchievement.enDifficulty.Easy:
					difficulty = "an easy";
					break;
				case CAchievement.enDifficulty.Medium:
					difficulty = "a medium";
					break;
				case CAchievement.enDifficulty.Hard:
					difficulty = "a hard";
					break;
				case CAchievement.enDifficulty.Ludicrous:
					difficulty = "a ludicrous";
					break;
				default:
					difficulty = "a unknown";
					break;
			}
			String boardsize = string.Empty;
			switch (award.BoardSize)
			{
				case CAchievement.enBoardSize.Board3x3:
					boardsize = "3x3";
					break;
				case CAchievement.enBoardSize.Board4x4:
					boardsize = "4x4";
					break;
				case CAchievement.enBoardSize.Board5x5:
					boardsize = "5x5";
					break;
				default:
					boardsize = "unknown";
					break;
			}
			string timeReach;
			// The wording follows the size of the gain. Under one minute gives seconds only, under
			// one hour gives minutes and seconds, and anything longer gives hours, minutes and
			// seconds. For example, 15 s uses FormatTimeSpanSS, 90 s (TotalMinutes 1.5) uses
			// FormatTimeSpanMMSS, and 2 h uses FormatTimeSpanHHMMSS. A zero or negative difference
			// also takes the seconds branch.
			if (diff.TotalHours < 1.0)
			{
				if (diff.TotalMinutes < 1.0)
				{
					timeReach = string.Format ("An improvement of {0} seconds", diff.FormatTimeSpanSS ());
				}
				else
				{
					timeReach = string.Format ("This smashes the old record by a whopping {0}", diff.FormatTimeSpanMMSS ());
				}
			}
			else
			{
				timeReach = string.Format ("An astounding record breaking improvement of {0}", diff.FormatTimeSpanHHMMSS ());
			}
			string description;
			if (bIsTie)
			{
				// A tie's description leaves out timeReach. The period suffix follows "board"
				// directly, e.g. "for a hard 4x4 board for the last 7 days."
				description	= String.Format ("Tied the game speed record of {0} for {1} {2} board{3}.", 
				                             formattedTime, difficulty, boardsize, periodSuffix);
			}
			else
			{
				description	= String.Format ("A game speed record of {0} has been achieved for {1} {2} board{3}. {4}.", 
				                             formattedTime, difficulty, boardsize, periodSuffix, timeReach);
			}
			// Zero points makes PopulateTrophy leave the points text empty; the difficulty is
			// passed through so the card also shows a difficulty marker.
			CAchievement ach = new CAchievement (CAchievement.enBase.TimeRecord, award.Difficulty, title, description, 0, null, false);
			add (ach);
		}
		//*****************************************************************
		public void Populate (CAwardResults results)
		{
			Clear ();
			if (results.IsNewUltimateTimeRecord)
			{
				addTimeRecord (results, enPeriod.AllTime, results.IsTieRecord);
			}
			else if (results.IsNewTimeRecord7Days)
			{
				addTimeRecord (results, enPeriod.Last7Days, results.IsTieRecord);
			}
			else if (results.IsNewTimeRecord24Hours)
			{
				addTimeRecord (results, enPeriod.Last24Hours, results.IsTieRecord);
			}
			else if (results.IsNewTimeRecordHour)
			{
				addTimeRecord (results, enPeriod.LastHour, results.IsTieRecord);
			}
			// With no newly earned achievements, only the record card, if any, is shown.
			if (results.lstNewlyEarnedAchievements.Count () > 0)
			{
				add (results.lstNewlyEarnedAchievements);
			}
		}
		//*****************************************************************
		public static void PopulatePoints (LinearLayout llTrophy, int iCount, int iTotalPoints, CPixels pixels)
		{
			using (FrameLayout frmTrophyBorder = llTrophy.FindViewById<FrameLayout> (Resource.Id.frmFrame))
			{
				// The frame is set to a square of fLargeImagePx rounded to whole pixels, so 95.6
				// gives 96 by 96.
				CHelper.SetLayoutParm (frmTrophyBorder, (int) Math.Round (pixels.fLargeImagePx), (int) Math.Round (pixels.fLargeImagePx), false);
				frmTrophyBorder.SetMargin (pixels.iPaddingPixels);
			}
			using (TextView tvTitle = llTrophy.FindViewById<TextView> (Resource.Id.tvTitle))
			{
				tvTitle.Text = String.Format("Total Number of Achievements is {0}", iCount);
				tvTitle.SetFontSizeInPX (pixels.fNormalTextPx);
				tvTitle.SetMargin (pixels.iPaddingPixels);
			}
			using (TextView tvDescription = llTrophy.FindViewById<TextView> (Resource.Id.tvDescription))
			{
				tvDescription.Text = String.Format ("Total number of achievements earned by playing CydaDex Detective is {0} with a total points of {1}.", iCount, iTotalPoints);
				tvDescription.SetFontSizeInPX (pixels.fSmallTextPx);
				tvDescription.SetMargin (pixels.iPaddingPixels);
			}
			using (TextView tvPoints = llTrophy.FindViewById<TextView> (Resource.Id.tvPoints))
			{
				tvPoints.Text = iTotalPoints.ToString ();
				tvPoints.SetFontSizeInPX (pixels.fExtraLargeText);
				tvPoints.SetMargin (pixels.iPaddingPixels);
			}
			using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgAppTrophyUltimate))
			{
				// Only this image's visibility is set here; the other images keep the visibility
				// the layout gives them.
				imgTrophy.Visibility = ViewStates.Visible;
			}
		}
		//*****************************************************************
		public static void PopulateTrophy (LinearLayout llTrophy, CAchievement ach, CPixels pixels)
		{
			using (FrameLayout frmTrophyBorder = llTrophy.FindViewById<FrameLayout> (Resource.Id.frmFrame))
			{
				CHelper.SetLayoutParm (frmTrophyBorder, (int) Math.Round (pixels.fLargeImagePx), (int) Math.Round (pixels.fLargeImagePx), false);
				frmTrophyBorder.SetMargin (pixels.iPaddingPixels);
			}
			using (TextView tvTitle = llTrophy.FindViewById<TextView> (Resource.Id.tvTitle))
			{
				tvTitle.Text = ach.Title;
				tvTitle.SetFontSizeInPX (pixels.fNormalTextPx);
				tvTitle.SetMargin (pixels.iPaddingPixels);
			}
			using (TextView tvDescription = llTrophy.FindViewById<TextView> (Resource.Id.tvDescription))
			{
				tvDescription.Text = ach.Description;
				tvDescription.SetFontSizeInPX (pixels.fSmallTextPx);
				tvDescription.SetMargin (pixels.iPaddingPixels);
			}
			using (TextView tvPoints = llTrophy.FindViewById<TextView> (Resource.Id.tvPoints))
			{
				// Zero points is shown as empty text rather than "0"; the time-record cards built
				// by addTimeRecord rely on this.
				if (ach.Points != 0)
				{
					tvPoints.Text = ach.Points.ToString ();
				}
				else
				{
					tvPoints.Text = "";
				}
				tvPoints.SetFontSizeInPX (pixels.fExtraLargeText);
				tvPoints.SetMargin (pixels.iPaddingPixels);
			}
			// A base value without a case here turns on no base image.
			switch (ach.Base)
			{
				case CAchievement.enBase.Board3x3:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyBoard3x3))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.Board4x4:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyBoard4x4))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.Board5x5:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyBoard5x5))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.Difficulty:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDifficulty))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.DifficultyEasy:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDifficultyEasy))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.DifficultyMedium:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDifficultyMedium))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.DifficultyHard:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDifficultyHard))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.DifficultyLudicrous:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDifficultyLud))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.InARow:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyInARow))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.In2ARow:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyIn2ARow))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.NumberOfWins:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyTotalWins))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enBase.TimeRecord:
					using (ImageView imgTrophy= llTrophy.FindViewById<ImageView> (Resource.Id.imgTimeRecord))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
			}
			// The four difficulty cases each show their own marker. Only when none matches does
			// the board-size switch below choose the marker instead.
			switch (ach.Difficulty)
			{
				case CAchievement.enDifficulty.Easy:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDiffEasy))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enDifficulty.Medium:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDiffMedium))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enDifficulty.Hard:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDiffHard))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enDifficulty.Ludicrous:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyDiffLud))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				default:
					// For example, an achievement on a 4x4 board whose difficulty matches no case
					// shows imgTrophyItemBoard4x4; a board size without a case shows no marker.
					switch (ach.BoardSize)
					{
						case CAchievement.enBoardSize.Board3x3:
							using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyItemBoard3x3))
							{
								imgTrophy.Visibility = ViewStates.Visible;
							}
							break;
						case CAchievement.enBoardSize.Board4x4:
							using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyItemBoard4x4))
							{
								imgTrophy.Visibility = ViewStates.Visible;
							}
							break;
						case CAchievement.enBoardSize.Board5x5:
							using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophyItemBoard5x5))
							{
								imgTrophy.Visibility = ViewStates.Visible;
							}
							break;
					}
					break;
			}
			// The default case comes first but still applies only to unmatched values; its return
			// has the same effect as break, because this switch is the last step.
			switch (ach.TrophyDecor)
			{
				default:
					return;
				case CAchievement.enTrophyDecor.Ach2:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy2))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach5:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy5))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach10:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy10))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach25:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy25))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach42:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy42))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach50:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy50))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach75:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy75))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach100:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy100))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach150:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy150))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach200:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy200))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach300:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy300))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach400:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy400))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach500:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy500))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach600:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy600))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach700:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy700))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach800:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy800))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach900:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy900))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
				case CAchievement.enTrophyDecor.Ach1000:
					using (ImageView imgTrophy = llTrophy.FindViewById<ImageView> (Resource.Id.imgTrophy1000))
					{
						imgTrophy.Visibility = ViewStates.Visible;
					}
					break;
			}
		}
		//*****************************************************************
		private void populateAppStats (LinearLayout llAppStats, IAppStatistics stats)
		{
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvGamesCompleted2))
			{
				txt.Text = stats.TotalGamesCompleted.ToString ();
				txt.SetFontSizeInPX (_pixels.fNormalTextPx);
				txt.SetColor (Resource.Color.TextSecondary);
			}
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvGamesWon2))
			{
				txt.Text = stats.TotalGamesWon.ToString ();
				txt.SetFontSizeInPX (_pixels.fNormalTextPx);
				txt.SetColor (Resource.Color.TextSecondary);
			}
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvGamesLost2))
			{
				txt.Text = stats.TotalGamesLost.ToString ();
				txt.SetFontSizeInPX (_pixels.fNormalTextPx);
				txt.SetColor (Resource.Color.TextSecondary);
			}
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvTotalTimePlayed2))
			{
				// The total time played is formatted as hours, minutes and seconds, the same as
				// the longest record gains.
				txt.Text = stats.TotalTimePlayed.FormatTimeSpanHHMMSS ();
				txt.SetFontSizeInPX (_pixels.fNormalTextPx);
				txt.SetColor (Resource.Color.TextSecondary);
			}
			using (TextView tb = llAppStats.FindViewById<TextView> (Resource.Id.tvGamesCompleted))
			{
				tb.SetFontSizeInPX (_pixels.fSmallTextPx);
				tb.SetColor (Resource.Color.TextPrimary);
			}
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvGamesWon))
			{
				txt.SetFontSizeInPX (_pixels.fSmallTextPx);
				txt.SetColor (Resource.Color.TextPrimary);
			}
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvGamesLost))
			{
				txt.SetFontSizeInPX (_pixels.fSmallTextPx);
				txt.SetColor (Resource.Color.TextPrimary);
			}
			using (TextView txt = llAppStats.FindViewById<TextView> (Resource.Id.tvTotalTimePlayed))
			{
				txt.SetFontSizeInPX (_pixels.fSmallTextPx);
				txt.SetColor (Resource.Color.TextPrimary);
			}
			using (TextView tb = llAppStats.FindViewById<TextView> (Resource.Id.tvTotalEfficiency))
			{
				tb.SetFontSizeInPX (_pixels.fSmallTextPx);
				tb.SetColor (Resource.Color.TextPrimary);
			}
			// The efficiency factor is scaled by five and rounded for the rating. For example,
			// 0.62 gives 3.1, which becomes 3. Math.Round rounds halves to even, so 0.5 gives 2.5,
			// which becomes 2.
			double rate = stats.TotalGamesEfficancyFactor * 5.0;
			VRating rating = llAppStats.FindViewById<VRating> (Resource.Id.rating);
			rating.Populate ((int)Math.Round (rate), _pixels.fSmallImagePx);
		}
		//*****************************************************************
		public void Populate ()
		{
			Clear ();
			if (_background != null)
			{
				return;
			}
			_background					= new CDataBackground (this, null);
			// The handler is attached before Start so the completion cannot be missed.
			_background.Completed 		+= _background_Completed;
			// The layout is requested right away so the cleared, empty column is shown while the
			// load runs.
			RequestLayout ();
			_background.Start ();
		}
		//*****************************************************************
		public void Clear ()
		{
			try
			{
				_ll.RemoveAllViews ();
				_sv.SmoothScrollTo (0, 0);
			}
			catch (System.Exception ex)
			{
				CCommon.LogError ("VAchievements.Clear()", ex, false);
			}
		}
		//*****************************************************************
		protected override void OnDetachedFromWindow ()
		{
			Clear ();
			if (_ll != null)
			{
				_ll.Dispose ();
			}
			if (_sv != null)
			{
				_sv.Dispose ();
			}
			base.OnDetachedFromWindow ();
			CGarbageCollection.RequestGarbageCollection ("VAchievements.OnDetachedFromWindow()");
		}
		//*****************************************************************
		void _background_Completed (object sender, object result)
		{
			_background.Completed -= _background_Completed;
			CDataResults datResults = (CDataResults) result;
			populate (datResults);
			_background = null;
		}
		//*****************************************************************
		private class CDataBackground : CBackground
		{
			public CDataBackground (View View, object Parameter) : base (View, Parameter)
			{
			}
			//*************************************************************
			public override object DoWork (object Parameter)
			{
				// Statistics are read from the file named by CCommon.APP_STATISTICS_FILE, and the
				// achievement manager is built from those statistics.
				CAppStaticstic appStats			= new CAppStaticstic (new CFileSystem (CCommon.APP_STATISTICS_FILE, true));
				CAchievementsManager achManager	= new CAchievementsManager (appStats, false);
				CDataResults datResults			= new CDataResults { 
					appStats					= appStats,
					achManager					= achManager
				};
				return datResults;
			}
		}
		//*****************************************************************
		private class CDataResults
		{
			public CAppStaticstic				appStats;
			public CAchievementsManager			achManager;
		}
	}
}
