/*
 * Shows a scrollable history of finished games for one difficulty. Populate starts a background
 * job that reads the history, app statistics and configuration files, then filters and sorts the
 * games. When the job completes, populate builds an overall panel for the difficulty. It then adds
 * a header with grid statistics for each run of games with the same grid size, followed by a
 * VGameStatistic row per game. Replay events from the rows are re-raised by this view.
 * PopulateCompleted reports a layout id for the empty case or -1, and a new load is refused while
 * one is still running.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace TorraNex
{
	namespace Android_Platform
	{
		public class VHistoryCategory : FrameLayout
		{
			/// <summary>
			/// The scroll view holds _ll, and all generated content is added to _ll.
			/// </summary>
			private ScrollView _sv;
			private LinearLayout _ll;
			/// <summary>
			/// Non-null only while a background load is running. Populate uses it to refuse
			/// overlapping loads.
			/// </summary>
			CDataBackground _background;
			private CPixels _pixels;
			/// <summary>
			/// Set once populate has run. Detach disposes the layouts only when it is true.
			/// </summary>
			bool _bIsPopulated = false;

			public event ReplayEvent Replay;
			public delegate void ReplayEvent(Object sender, CConfiguration Config, CGameStaticstic GameStaticstic);
			protected void On_Replay(CConfiguration Config, CGameStaticstic GameStaticstic)
			{
				if (Replay != null)
				{
					Replay(this, Config, GameStaticstic);
				}
			}

			public event PopulateCompletedEvent PopulateCompleted;
			/// <summary>
			/// Receives the NothingAtAllToReport layout id when no games match, and -1 otherwise.
			/// </summary>
			public delegate void PopulateCompletedEvent(Object sender, int ResourceLayoutID);
			protected void On_PopulateCompleted(int ResourceLayoutID)
			{
				if (PopulateCompleted != null)
				{
					PopulateCompleted(this, ResourceLayoutID);
				}
			}

			public VHistoryCategory(Context Context)
				: base(Context)
			{
				Initialize();
			}

			public VHistoryCategory(Context context, IAttributeSet attrs) : base(context, attrs)
			{
				Initialize();
			}

			public VHistoryCategory(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
			{
				Initialize();
			}

			/// <summary>
			/// Shared by all three constructors. It builds _ll before calling Configure, because
			/// Configure pads _ll.
			/// </summary>
			private void Initialize()
			{
				_sv = CHelper.CreateScrollView(Context, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.MatchParent);

				_ll = CHelper.CreateLayout(Context, Orientation.Vertical);
				_ll.SetGravity(GravityFlags.Center);
				_sv.AddView(_ll);

				this.AddView(_sv);

				Configure();
			}

			/// <summary>
			/// Recomputes the pixel sizes from the current Context. Rows that were already built
			/// keep their old sizes until the next populate.
			/// </summary>
			public void Configure()
			{
				_pixels = new CPixels(Context);

				_ll.SetPadding(_pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels);
			}

			/// <summary>
			/// Carries the background job's results to populate on completion.
			/// </summary>
			private class CDataResults
			{
				public CConfiguration config;
				public CGameStaticstic[] lstGameStatistics;
				public CAppStaticstic appStats;
				public CGameParameters.enDifficulty difficulty;
			}

			private class CDataBackground : CBackground
			{
				public CDataBackground(View View, Object Parameter)
					: base(View, Parameter)
				{
				}

				/// <summary>
				/// Parameter must be a boxed enDifficulty, or the cast throws. The sort puts games
				/// with the same grid size next to each other, which populate relies on to start a
				/// new header only when the size changes. Larger X comes first, then larger Y, then
				/// higher score, then shorter time, then the newest end time. For example, 10x8
				/// games come before 8x8 games, and within 8x8 a score of 500 comes before 400. The
				/// difficulty key has no effect after the filter.
				/// </summary>
				public override object DoWork(object Parameter)
				{
					CGameParameters.enDifficulty difficulty = (CGameParameters.enDifficulty)Parameter;

					CHistoryManager hm = new CHistoryManager(new CFileSystem(CCommon.GAME_STATISTICS_FILE, true));
					CAppStaticstic appStats = new CAppStaticstic(new CFileSystem(CCommon.APP_STATISTICS_FILE, true));
					CConfiguration config = new CConfiguration(new CFileSystem(CCommon.CONFIG_FILE, true));

					CGameStaticstic[] lstGameStatistics = hm.GameStatistics
																.Where(x => x.GameParameters.Difficulty == difficulty)
																.OrderByDescending(x => x.GameParameters.XSize)
																	.ThenByDescending(x => x.GameParameters.YSize)
																	.ThenByDescending(x => x.GameParameters.Difficulty)
																	.ThenByDescending(x => x.ScoreTotal)
																	.ThenBy(x => x.AccumitiveTimePlayed)
																	.ThenByDescending(x => x.GameEnded)
																	.ToArray();

					CDataResults resData = new CDataResults();
					resData.config = config;
					resData.difficulty = difficulty;
					resData.lstGameStatistics = lstGameStatistics;
					resData.appStats = appStats;

					return resData;
				}
			}

			private void populate(CDataResults datResults)
			{
				// Set before Clear so that a later detach knows these layouts need disposing.
				_bIsPopulated = true;

				Clear();

				// These hold the grid size of the previous game, which decides when a new header
				// is needed.
				bool bFirstSection = true;
				int iUpdateX = 0;
				int iUpdateY = 0;

				// The overall difficulty panel comes first and is the only one drawn with
				// difficulty panel colours.
				CAppDifficultyStaticstic stats = datResults.appStats.GetAppDifficultyStaticstic(datResults.difficulty);

				LinearLayout llHistory = CHelper.CreateLayout(Context, Orientation.Horizontal);
				LinearLayout llAppStats = CHelper.CreateLayoutViaInflater(Context, Resource.Layout.GridStats);

				CHelper.SetLayoutParm(llHistory, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
				CHelper.SetLayoutParm(llAppStats, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);

				_ll.AddView(llHistory);
				llHistory.AddView(llAppStats);
				llHistory.SetBackgroundResource(Resource.Drawable.validate_good);

				populateGridStats(llAppStats, stats, true);

				foreach (CGameStaticstic gs in datResults.lstGameStatistics)
				{
					// A header is added for the first game and whenever X or Y differs from the
					// previous game. For example, sizes 10x8, 10x8, 8x8 produce two headers.
					if (bFirstSection || iUpdateX != gs.GameParameters.XSize || iUpdateY != gs.GameParameters.YSize)
					{
						string szHeader = createHeaderText(gs);
						TextView tvHeader = CHelper.CreateTextViewViaInflater(Context, Resource.Layout.ExperimentalHistoryHeader);
						tvHeader.Text = szHeader;
						tvHeader.SetPadding(_pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels, _pixels.iPaddingPixels);

						CExtensionMethods.SetFontSizeInPX(tvHeader, _pixels.fLargeTextPx);

						LinearLayout llDifficultySection = CHelper.CreateLayout(Context, Orientation.Horizontal);

						// The first section gets double top padding, and later sections use the
						// header padding.
						if (bFirstSection)
						{
							llDifficultySection.SetPadding(0, (_pixels.iPaddingPixels * 2), 0, _pixels.iPaddingPixels);
						}
						else
						{
							llDifficultySection.SetPadding(0, _pixels.iPaddingHeaderPixels, 0, _pixels.iPaddingPixels);
						}

						LinearLayout llHeaderGridStats = CHelper.CreateLayout(Context, Orientation.Horizontal);
						CHelper.SetLayoutParm(llHeaderGridStats, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
						llHeaderGridStats.SetBackgroundResource(Resource.Drawable.validate_difficulty);

						llHeaderGridStats.AddView(tvHeader);

						llHeaderGridStats.SetPadding(0, _pixels.iPaddingPixels, _pixels.iPaddingPixels, 0);

						CHelper.SetGravity(llHeaderGridStats, GravityFlags.Center);

						LinearLayout llAppStatsTMP = CHelper.CreateLayoutViaInflater(Context, Resource.Layout.GridStats);
						CHelper.SetLayoutParm(llAppStatsTMP, CHelper.enLayoutParm.MatchParent, CHelper.enLayoutParm.WrapContent);
						llHeaderGridStats.AddView(llAppStatsTMP);

						CAppGridStaticstic appGridStats = stats.GetAppGridStatisctic(gs.GameParameters.XSize, gs.GameParameters.YSize);
						populateGridStats(llAppStatsTMP, appGridStats, false);

						llDifficultySection.AddView(llHeaderGridStats);
						_ll.AddView(llDifficultySection);

						bFirstSection = false;
					}

					iUpdateX = gs.GameParameters.XSize;
					iUpdateY = gs.GameParameters.YSize;

					VGameStatistic vgs = new VGameStatistic(Context);
					// Small images are used for the rating and strikes, tiny images for checks,
					// and normal images for the category and replay button.
					vgs.Configure(_pixels.fNormalTextPx, _pixels.fSmallImagePx, _pixels.fSmallImagePx, _pixels.fTinyImagePx, _pixels.fNormalImagePx, _pixels.fNormalImagePx);
					_ll.AddView(vgs);
					vgs.Populate(datResults.config, gs);
					vgs.SetPadding(0, _pixels.iPaddingPixels, 0, _pixels.iPaddingPixels);

					// This subscription is removed again in Clear before the row is discarded.
					vgs.Replay += vgs_Replay;
				}

				if (datResults.lstGameStatistics.Count() == 0)
				{
					On_PopulateCompleted(Resource.Layout.NothingAtAllToReport);
				}
				else
				{
					On_PopulateCompleted(-1);
				}

				this.RequestLayout();
			}

			/// <summary>
			/// Fills an inflated GridStats layout from either the difficulty statistics or the
			/// per-grid statistics. The rating is perfect games divided by completed games, times
			/// 5, rounded with Math.Round's default to-even rule. For example, 3 of 4 gives 3.75,
			/// which rounds to 4, and 1 of 2 gives 2.5, which rounds to 2. When no games are
			/// completed, the rating is 0, which avoids dividing by zero.
			/// </summary>
			private void populateGridStats(LinearLayout llAppStats, IAppStatistics stats, bool bUseDifficultyPanelColors)
			{
				TextView tvWonScore = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesScore);
				TextView tvGamesWon = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesGamesWon);
				TextView tvGamesLost = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesGamesLost);
				TextView tvAccumulativeTime = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesAccumulativeTime);
				VRating ratingWons = llAppStats.FindViewById<VRating>(Resource.Id.ratingWons);

				TextView tvWonScoreH = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesScoreH);
				TextView tvGamesWonH = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesGamesWonH);
				TextView tvGamesLostH = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesGamesLostH);
				TextView tvAccumulativeTimeH = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesAccumulativeTimeH);
				TextView tvTitle = llAppStats.FindViewById<TextView>(Resource.Id.tvAllTimesTitle);

				tvWonScore.Text = stats.TotalGamesCompleted.ToString();
				tvGamesWon.Text = stats.TotalGamesWon.ToString();
				tvGamesLost.Text = stats.TotalGamesLost.ToString();
				tvAccumulativeTime.Text = CCommon.FormatTimeSpanHHMMSS(stats.TotalTimePlayed);

				CExtensionMethods.SetFontSizeInPX(tvWonScore, _pixels.fNormalTextPx);
				CExtensionMethods.SetFontSizeInPX(tvGamesWon, _pixels.fNormalTextPx);
				CExtensionMethods.SetFontSizeInPX(tvGamesLost, _pixels.fNormalTextPx);
				CExtensionMethods.SetFontSizeInPX(tvAccumulativeTime, _pixels.fNormalTextPx);
				CExtensionMethods.SetFontSizeInPX(tvTitle, _pixels.fSmallTextPx);

				CExtensionMethods.SetFontSizeInPX(tvWonScoreH, _pixels.fSmallTextPx);
				CExtensionMethods.SetFontSizeInPX(tvGamesWonH, _pixels.fSmallTextPx);
				CExtensionMethods.SetFontSizeInPX(tvGamesLostH, _pixels.fSmallTextPx);
				CExtensionMethods.SetFontSizeInPX(tvAccumulativeTimeH, _pixels.fSmallTextPx);

				double d;
				if (stats.TotalGamesCompleted == 0)
				{
					d = 0;
				}
				else
				{
					d = (double)stats.TotalPerfectGames / (double)stats.TotalGamesCompleted * 5;
				}

				ratingWons.Populate((int)Math.Round(d), _pixels.fSmallImagePx);

				// Only the overall difficulty panel gets these colours. Per-grid panels keep the
				// layout's own colours.
				if (bUseDifficultyPanelColors)
				{
					tvWonScoreH.SetColor(Resource.Color.HighlightDifficultyScorePanelBackground);
					tvGamesWonH.SetColor(Resource.Color.HighlightDifficultyScorePanelBackground);
					tvGamesLostH.SetColor(Resource.Color.HighlightDifficultyScorePanelBackground);
					tvAccumulativeTimeH.SetColor(Resource.Color.HighlightDifficultyScorePanelBackground);
					tvTitle.SetColor(Resource.Color.HighlightDifficultyScorePanelBackground);

					tvWonScore.SetColor(Resource.Color.DifficultyScorePanelBackground);
					tvGamesWon.SetColor(Resource.Color.DifficultyScorePanelBackground);
					tvGamesLost.SetColor(Resource.Color.DifficultyScorePanelBackground);
					tvAccumulativeTime.SetColor(Resource.Color.DifficultyScorePanelBackground);
				}

				// Disposes only the managed wrappers, and the Java views remain in the layout.
				tvWonScore.Dispose();
				tvGamesWon.Dispose();
				tvGamesLost.Dispose();
				tvAccumulativeTime.Dispose();
				tvWonScoreH.Dispose();
				tvGamesWonH.Dispose();
				tvGamesLostH.Dispose();
				tvAccumulativeTimeH.Dispose();
				tvTitle.Dispose();
			}

			/// <summary>
			/// Returns at once while a load is in progress. Otherwise it clears the list and starts
			/// the job with the difficulty as its parameter. The handler is subscribed before Start
			/// so that a completion cannot be missed.
			/// </summary>
			public void Populate(CGameParameters.enDifficulty Difficulty)
			{
				if (_background != null)
				{
					return;
				}

				Clear();

				_background = new CDataBackground(this, Difficulty);
				_background.Completed += _background_Completed;
				this.RequestLayout();
				_background.Start();
			}

			private String createHeaderText(CGameStaticstic gameStat)
			{
				return String.Format("{0}x{1}", gameStat.GameParameters.XSize, gameStat.GameParameters.YSize);
			}

			/// <summary>
			/// Returns early once detach has disposed the layouts. Garbage collection is disabled
			/// while the children are unhooked and removed, then re-enabled and requested.
			/// Exceptions are logged and not rethrown.
			/// </summary>
			public void Clear()
			{
				try
				{
					if (_ll == null || _sv == null)
					{
						return;
					}

					CGarbageCollection.Disable("VHistoryCategory.Clear()");

					// Only VGameStatistic rows carry Replay subscriptions and button handlers, so
					// header and statistics layouts are skipped.
					for (int i = 0; i < _ll.ChildCount; i++)
					{
						View v = _ll.GetChildAt(i);

						if (v is VGameStatistic)
						{
							VGameStatistic vgs = (VGameStatistic)v;
							vgs.Replay -= vgs_Replay;
							vgs.Clear();
						}
					}

					_ll.RemoveAllViews();

					// Scrolls back to the top so that the next content starts in view.
					_sv.SmoothScrollTo(0, 0);

					CGarbageCollection.RequestEnable("VHistoryCategory.Clear()");
					CGarbageCollection.RequestGarbageCollection("VHistoryCategory.Clear()");
				}
				catch(Exception ex)
				{
					CCommon.LogError("VHistoryCategory.Clear()", ex, false);
				}
			}

			protected override void OnDetachedFromWindow()
			{
				// A view that was never populated keeps its layouts and skips disposal.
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
				CGarbageCollection.RequestGarbageCollection("VHistoryCategory.OnDetachedFromWindow()");
			}

			#region Processing Event
			private void _background_Completed(object sender, Object result)
			{
				// Unsubscribes before building the rows. After populate, the job is disposed and
				// nulled so that Populate can start another load.
				_background.Completed -= _background_Completed;

				CDataResults datResults = (CDataResults)result;

				populate(datResults);

				_background.Dispose();
				_background = null;
			}
			#endregion

			//Replay is triggered by the user pressing on the replay button in the statistics panel.
			void vgs_Replay(object sender, CConfiguration Config, CGameStaticstic GameStaticstic)
			{
				// Re-raises the event with this view as the sender, so listeners see the history
				// view rather than the row.
				On_Replay(Config, GameStaticstic);
			}
		}
	}

}
