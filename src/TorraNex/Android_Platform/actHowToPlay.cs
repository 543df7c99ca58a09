/*
 * Shows the how-to-play pages in a swipeable pager, with a dot indicator that follows the current
 * page. OnCreate builds the pager and adapter, restores the page after recreation, and sizes the
 * indicator to the adapter's page count. The back-button and page-change handlers are attached in
 * OnResume and removed in OnPause. The current page is saved in OnSaveInstanceState and read back
 * in OnCreate under the same key.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System;

namespace TorraNex.Android_Platform
{
	[Activity(Label = "CydaDex Detective: How To Play")]
	public class actHowToPlay : FragmentActivity
	{
		private const string KEY_PREFIX = "HowP.";
		/// <summary>
		/// Bundle key for the pager's current page index.
		/// </summary>
		private const string KEY_CURRENT_ITEM = KEY_PREFIX + "CI.";
		private CHowToPlayPagerAdapter _pageAdapter;
		private ViewPager _viewPager;
		private VPageIndicator _pi;


		private void addEventHandlers()
		{
			using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.btnBack))
			{
				btn.Click += btnBack_Click;
			}

			// Keeps the indicator's active dot in step with the page the user swipes to.
			_viewPager.PageSelected += viewPager_PageSelected;
		}


		private void removeEventHandlers()
		{
			using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.btnBack))
			{
				btn.Click -= btnBack_Click;
			}

			_viewPager.PageSelected -= viewPager_PageSelected;
		}

		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			CPlatform.SetDefaultOrientation(this);
			Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
			SetContentView(Resource.Layout.HowToPlay);

			SDisplayInfo dimensions = CHelper.getDisplayInfo(this);


			using (ImageView iv = FindViewById<ImageView>(Resource.Id.btnHeader))
			{
				// Same header rule as the history screen: screen width / 5.28, rounded.
				int height = (int)Math.Round(dimensions.WidthPixels / 5.28f);
				iv.SetHeight(height);
			}//Using

			CConfiguration oConfig = new CConfiguration(new CFileSystem(CCommon.CONFIG_FILE, true));

			using (ImageButton oClose = FindViewById<ImageButton>(Resource.Id.btnBack))
			{
				oClose.Visibility = (oConfig.IsShowBackButton ? ViewStates.Visible : ViewStates.Gone);
				// The height is set even when the button is hidden.
				oClose.SetHeight(CHelper.CalculateBackButtonHeight(this));
			}

			// Instantiate a ViewPager and a PagerAdapter.
			_pageAdapter = new CHowToPlayPagerAdapter(SupportFragmentManager);

			_viewPager = FindViewById<ViewPager>(Resource.Id.howtoplay_viewpager);
			_viewPager.Adapter = _pageAdapter;

			// For viewing device rotation
			if (bundle != null)
			{
				CBundle oBundle = new CBundle(bundle);
				// Restores the page shown before recreation, or the first page (0) when nothing
				// was saved.
				_viewPager.CurrentItem = oBundle.GetInt(KEY_CURRENT_ITEM, 0);
			}

			_pi = FindViewById<VPageIndicator>(Resource.Id.pi);
			// One dot per adapter page, with the active dot set after any restored page has been
			// applied.
			_pi.NumberOfDots = _pageAdapter.Count;
			_pi.ActiveDot = _viewPager.CurrentItem;

		}//..OnCreate();


		private void viewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			if (_pi != null) { _pi.ActiveDot = e.Position; }
		}


		protected override void OnResume()
		{
			base.OnResume();

			addEventHandlers();
		} //.. OnResume()


		protected override void OnPause()
		{
			base.OnPause();

			removeEventHandlers();
		} //.. OnPause()


		protected override void OnDestroy()
		{
			base.OnDestroy();

			CGarbageCollection.Disable(nameof(actHowToPlay) + ".OnDestroy()");
		}//..OnDestroy();


		public override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();

			CGarbageCollection.RequestEnable(nameof(actHowToPlay) + ".OnDetachedFromWindow()");
			CGarbageCollection.RequestGarbageCollection(nameof(actHowToPlay) + ".OnDetachedFromWindow()");
		}//..OnDetachedFromWindow()


		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// For viewing device rotation
			if (_viewPager != null)
			{
				int iCurrentItem = 0;
				CBundle oBundle = new CBundle(outState);

				iCurrentItem = _viewPager.CurrentItem;
				// Any exception from writing the page index is swallowed, so saving state does not
				// throw.
				try
				{
					oBundle.PutInt(KEY_CURRENT_ITEM, iCurrentItem);
				}
				catch (Exception) { }
			}
		}//..OnSaveInstanceState();


		void btnBack_Click(object sender, EventArgs e)
		{
			// Finishes with Result.Ok through the shared navigation helper.
			CNavigation.FinishAndReturnResult(this, Result.Ok);
		}


	}//Class..
}//Namespace..
