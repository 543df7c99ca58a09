/*
 * Shows the player's past games, achievements and images in one screen, switched by a row of
 * toggle buttons that act as a single-choice group. OnCreate sizes the header and buttons from the
 * display, connects the three list views, checks the difficulty button for the saved game
 * difficulty, and then restores any saved selection. Every selection change runs through
 * delayShow: it hides the lists and shows a loading message, and when the delay completes show()
 * reads which toggle is checked and fills just that list. The lists report back through
 * PopulateCompleted, which replaces or removes the message in the panMessages container.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace TorraNex.Android_Platform
{
	[Activity(Label = "CydaDex Detective: Game History", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", LaunchMode = LaunchMode.SingleTop)]
	public class actGameHistory : Activity
	{
		/// <summary>
		/// Bundle key under which the index from getButtonCheckedIndex is saved across recreation.
		/// </summary>
		private const string KEY_BUTTON_CHECKED = "btnc";
		//Note: If you increase the number of margin to fit then you must change the buttons to EACH
		//		to CLOSE-PACK.
		private const int MARGIN_OF_PARENT_CONTAINER_PX = 0;
		private const int MARGIN_BETWEEN_EACH_UNIT_PX = 0;
		/// <summary>
		/// The three list views share one panel, and show() keeps only one of them visible and
		/// populated at a time.
		/// </summary>
		private VHistoryCategory _hcHistory;
		private VAchievements _achAchievements;
		private VImages _imgImages;
		/// <summary>
		/// The message currently in panMessages, or null when none is shown; addMessage and
		/// removeMessage keep at most one.
		/// </summary>
		private LinearLayout _vMessage;
		private CPixels _pixels;
		/// <summary>
		/// Non-null only while a delayed show is pending; delayShow uses it to ignore repeat
		/// requests.
		/// </summary>
		private CDelay _delay;


		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//************************************
			CPlatform.SetDefaultOrientation(this);
			//-----------------------------------
			CConfiguration oConfig = CNavigation.ActivityToConfig(this);
			//************************************

			SDisplayInfo dimensions = CCommon.GetDisplayInfo(WindowManager);
			_pixels = new CPixels(dimensions);

			SetContentView(Resource.Layout.History);


			using (ImageView iv = FindViewById<ImageView>(Resource.Id.btnHeader))
			{
				// The header height is tied to screen width, so at 1080 px wide it becomes
				// Math.Round(204.5...) = 205 px.
				int height = (int)Math.Round(dimensions.WidthPixels / 5.28f);
				iv.SetHeight(height);
			}//Using

			using (ImageView iv = FindViewById<ImageView>(Resource.Id.btnHeaderIcon))
			{
				//Height
				int iHeight = dimensions.HeightPixels / 16;

				//Width
				iv.Visibility = ViewStates.Visible;
				// The icon width is 2.5 times its height: on a 1920 px tall screen the height is
				// 1920 / 16 = 120 and the width is Ceiling(300) = 300.
				int iWidth = (int)Math.Ceiling(iHeight * 2.5f);
				iv.SetSize(iWidth, iHeight, bCreateNew: false);
			}

			using (ImageView iv = FindViewById<ImageView>(Resource.Id.btnCustomIcon))
			{
				//Don't show as may not be set.
				iv.Visibility = ViewStates.Gone;
			}

			using (ImageButton btnClose = FindViewById<ImageButton>(Resource.Id.btnClose))
			{
				// When the configuration hides the back button, it is removed from layout (Gone)
				// instead of being sized.
				if (oConfig.IsShowBackButton)
				{
					int height = CHelper.CalculateBackButtonHeight(this);
					btnClose.SetHeight(height);
				}
				else { btnClose.Visibility = ViewStates.Gone; }
			}

			// The five always-present units share the width, and the images button adds a sixth
			// only when images are enabled, so the buttons shrink to fit.
			int iButtonCount = 5;
			if (oConfig.IsShowImages) { iButtonCount++; }
			int iButtonSizePx = CCommon.Platform.CalculateUnitSizeToPX(dimensions, iButtonCount,
				MarginOfParentContainerPX: MARGIN_OF_PARENT_CONTAINER_PX,
				MarginBetweenEachUnitPX: MARGIN_BETWEEN_EACH_UNIT_PX,
				Side: enSide.Width, Trim: 0);

			// The images button is sized even when it stays hidden; only its visibility depends on
			// IsShowImages.
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
			{
				btn.LayoutParameters.Width = iButtonSizePx;
				btn.LayoutParameters.Height = iButtonSizePx;
				if (oConfig.IsShowImages) { btn.Visibility = ViewStates.Visible; }
			}//using
			
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
			{
				btn.LayoutParameters.Width = iButtonSizePx;
				btn.LayoutParameters.Height = iButtonSizePx;
			}//using

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
			{
				btn.LayoutParameters.Width = iButtonSizePx;
				btn.LayoutParameters.Height = iButtonSizePx;
			}//using

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
			{
				btn.LayoutParameters.Width = iButtonSizePx;
				btn.LayoutParameters.Height = iButtonSizePx;
			}//using

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
			{
				btn.LayoutParameters.Width = iButtonSizePx;
				btn.LayoutParameters.Height = iButtonSizePx;
			}//using

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
			{
				btn.LayoutParameters.Width = iButtonSizePx;
				btn.LayoutParameters.Height = iButtonSizePx;
			}//using



			// PopulateCompleted from all three lists goes to a single handler that manages the
			// shared message panel.
			_hcHistory = FindViewById<VHistoryCategory>(Resource.Id.vHistoryCategory);
			_hcHistory.Replay += hcHistory_Replay;
			_hcHistory.PopulateCompleted += populateCompletedHandler;

			_achAchievements = FindViewById<VAchievements>(Resource.Id.vAchievements);
			_achAchievements.PopulateCompleted += populateCompletedHandler;

			_imgImages = FindViewById<VImages>(Resource.Id.vImages);
			_imgImages.PopulateCompleted += populateCompletedHandler;


			// configure must run before the saved index is restored, because it sets the initial
			// visible list and checks the button for the configured difficulty.
			configure();
			addMessage(Resource.Layout.LayoutLoadingCircular);



			// After recreation (for example a rotation), the toggle that was saved in
			// OnSaveInstanceState is checked again, and -1 checks nothing.
			if (bundle != null)
			{
                setButtonCheckedIndex(bundle.GetInt(KEY_BUTTON_CHECKED, -1));
			}//if

			// The first fill of a list goes through the same delayed path as a button click.
			delayShow();

		}// OnCreate();..


		protected override void OnResume()
		{
			base.OnResume();

			// Click handlers are attached only while the activity is resumed and are detached in
			// OnPause, so each add is matched by one remove.
			addEventHandlers();
		} //.. OnResume()


		protected override void OnPause()
		{
			base.OnPause();

			removeEventHandlers();
		} //.. OnPause()

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Saves the checked toggle as a small index so OnCreate can restore it.
			outState.PutInt(KEY_BUTTON_CHECKED, getButtonCheckedIndex());
		}//..OnSaveInstanceState();


		/// <summary>
		/// Maps the first checked toggle, in order, to an index: Easy 0, Medium 1, Hard 2,
		/// Ludicrous 3, Achievements 4, Images 5, and returns -1 when none is checked.
		/// setButtonCheckedIndex must use the same numbering.
		/// </summary>
		private int getButtonCheckedIndex()
		{

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
			{
				if (btn.Checked) { return 0; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
			{
				if (btn.Checked) { return 1; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
			{
				if (btn.Checked) { return 2; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
			{
				if (btn.Checked) { return 3; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
			{
				if (btn.Checked) { return 4; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
			{
				if (btn.Checked) { return 5; }
			}

			return -1;

		}//..getButtonCheckedIndex();


		/// <summary>
		/// Inverse of getButtonCheckedIndex; it only sets one toggle to checked and leaves the
		/// others as they are. Any value outside 0 to 5, including -1, does nothing.
		/// </summary>
		private void setButtonCheckedIndex(int iIndex)
		{

			switch(iIndex)
			{
				case 0:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
					{
						btn.Checked = true;
					}
					break;

				case 1:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
					{
						btn.Checked = true;
					}
					break;

				case 2:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
					{
						btn.Checked = true;
					}
					break;

				case 3:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
					{
						btn.Checked = true;
					}
					break;

				case 4:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
					{
						btn.Checked = true;
					}
					break;

				case 5:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
					{
						btn.Checked = true;
					}
					break;

			}//Switch

		}//..setButtonCheckedIndex();


		protected override void OnDestroy()
		{
			// Removes the message view first, then unsubscribes the list events that OnCreate
			// added, before the base class tears down the activity.
			removeMessage();

			_hcHistory.Replay -= hcHistory_Replay;
			_hcHistory.PopulateCompleted -= populateCompletedHandler;

			_achAchievements.PopulateCompleted -= populateCompletedHandler;
			_imgImages.PopulateCompleted -= populateCompletedHandler;

			base.OnDestroy();

			// Each garbage collection call passes the class and method name as a tag to
			// CGarbageCollection.
			CGarbageCollection.Disable(nameof(actGameHistory) + ".OnDestroy()");
		}// OnDestroy()


		public override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();

			// Once the window is detached, collection is re-enabled and a collection is requested,
			// both tagged with this activity's name.
			CGarbageCollection.RequestEnable(nameof(actGameHistory) + ".OnDetachedFromWindow()");
			CGarbageCollection.RequestGarbageCollection(nameof(actGameHistory) + ".OnDetachedFromWindow()");
		}//..OnDetachedFromWindow();


		private void addEventHandlers()
		{
			using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.btnClose))
			{
				// The three difficulty toggles share btn_Click, while Images and Achievements have
				// their own handlers with the same steps.
				btn.Click += btnClose_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
			{
				btn.Click += btnImages_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
			{
				btn.Click += btnAchievements_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
			{
				btn.Click += btn_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
			{
				btn.Click += btn_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
			{
				btn.Click += btn_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
			{
				btn.Click += btn_Click;
			}

		}//..addEventHandlers();


		private void removeEventHandlers()
		{
			using (ImageButton btn = FindViewById<ImageButton>(Resource.Id.btnClose))
			{
				btn.Click -= btnClose_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
			{
				btn.Click -= btnImages_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
			{
				btn.Click -= btnAchievements_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
			{
				btn.Click -= btn_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
			{
				btn.Click -= btn_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
			{
				btn.Click -= btn_Click;
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
			{
				btn.Click -= btn_Click;
			}


		}//..removeEventHandlers();


		private void configure()
		{
			// Reads the stored game parameters from the configuration file so the history opens on
			// the difficulty last used.
			CGameParameters oGameParameters = new CGameParameters(new CFileSystem(CCommon.CONFIG_FILE, true), false);

			// Starts with only the history list visible.
			_imgImages.Visibility = ViewStates.Gone;
			_achAchievements.Visibility = ViewStates.Gone;
			_hcHistory.Visibility = ViewStates.Visible;

			switch(oGameParameters.Difficulty)
			{
				case CGameParameters.enDifficulty.Easy:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
					{
						btn.Checked = true;
					}
					break;

				case CGameParameters.enDifficulty.Medium:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
					{
						btn.Checked = true;
					}
					break;

				case CGameParameters.enDifficulty.Hard:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
					{
						btn.Checked = true;
					}
					break;

				case CGameParameters.enDifficulty.Ludicrous:
					using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
					{
						btn.Checked = true;
					}
					break;

				default:
					// Any difficulty value without a matching toggle stops the activity with an
					// exception.
					throw new Exception("Unhandled difficulty");
			}


		}//..configure();


		/// <summary>
		/// Inflates the given layout as the single message, sizes its icon and text from the large
		/// pixel sizes in _pixels, and appends it to panMessages. Calling removeMessage first keeps
		/// at most one message in the panel.
		/// </summary>
		private void addMessage(int iResourceID)
		{
			removeMessage();

			_vMessage = CHelper.CreateLayoutViaInflater(this, iResourceID);

			using (ImageView iv = _vMessage.FindViewById<ImageView>(Resource.Id.imgMessageIcon))
			{
				iv.SetSize((int)Math.Round(_pixels.fLargeImagePx));
			}

			using (TextView tv = _vMessage.FindViewById<TextView>(Resource.Id.txtMessageText))
			{
				tv.SetFontSizeInPX(_pixels.fLargeTextPx);
			}

			using (LinearLayout p = FindViewById<LinearLayout>(Resource.Id.panMessages))
			{
				p.AddView(_vMessage);
			}

		}//..addMessage();


		private void removeMessage()
		{
			// Calling this with no message showing is a no-op, so it can run from OnDestroy and
			// addMessage at any time.
			if (_vMessage == null) { return; }

			using (LinearLayout p = FindViewById<LinearLayout>(Resource.Id.panMessages))
			{
				p.RemoveView(_vMessage);
			}
			// The view is detached from the panel before it is disposed, and the field is cleared
			// so the next call sees no message.
			_vMessage.Dispose();
			_vMessage = null;

		}//..removeMessage();


		/// <summary>
		/// Unchecks every toggle except the one given, so the six buttons behave as a single-choice
		/// group.
		/// </summary>
		private void uncheckAllExcept(ToggleButton btnException)
		{
			//Pictures
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
			{
				if (btn != btnException) { btn.Checked = false; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
			{
				if (btn != btnException) { btn.Checked = false; }
			}

			//Histories
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
			{
				if (btn != btnException) { btn.Checked = false; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
			{
				if (btn != btnException) { btn.Checked = false; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
			{
				if (btn != btnException) { btn.Checked = false; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
			{
				if (btn != btnException) { btn.Checked = false; }
			}

		}//..uncheckAllExcept();

		
		private void delayShow()
		{
			// A pending delay already exists, so this request is dropped; the toggle state has
			// already changed, and show() will read it when the pending delay completes.
			if (_delay != null) { return; }

			// The lists are hidden and the loading message shown right away, before the list is
			// refilled.
			hideLists();
			addMessage(Resource.Layout.LayoutLoadingCircular);

			// A zero sleep still defers show() to the Completed callback instead of running it
			// inline.
			_delay = new CDelay(this, SleepInMilliseconds: 0);
			_delay.Completed += _delay_Completed;
			_delay.Start();
		}//..delayShow();

		private void _delay_Completed(object sender, object result)
		{
			// Guards against a completion arriving after the delay has already been cleared.
			if (_delay == null) { return; }

			// The delay is unhooked and cleared before show(), so the next click can start a new
			// one.
			_delay.Completed -= _delay_Completed;
			_delay.Dispose();
			_delay = null;

			show();
		}//.._delay_Completed();


		private void hideLists()
		{
			_imgImages.Visibility = ViewStates.Gone;
			_hcHistory.Visibility = ViewStates.Gone;
			_achAchievements.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Chooses the list from the toggles in priority order: Achievements first, then Images,
		/// and otherwise the history for the checked difficulty. The other lists are cleared so
		/// only the visible one holds data.
		/// </summary>
		private void show()
		{
			bool bAchievements;
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnAchievements))
			{
				bAchievements = btn.Checked;
			}

			bool bImages;
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnImages))
			{
				bImages = btn.Checked;
			}

			//Show Achievements?
			if (bAchievements)
			{
				_imgImages.Visibility = ViewStates.Gone;
				_hcHistory.Visibility = ViewStates.Gone;
				_achAchievements.Visibility = ViewStates.Visible;

				_imgImages.Clear();
				_hcHistory.Clear();
				_achAchievements.Populate();
				return;
			}


			//Show Images?
			if (bImages)
			{
				_hcHistory.Visibility = ViewStates.Gone;
				_achAchievements.Visibility = ViewStates.Gone;
				_imgImages.Visibility = ViewStates.Visible;

				_achAchievements.Clear();
				_hcHistory.Clear();
				_imgImages.Populate();
				return;
			}


			//--If Here--
			_imgImages.Visibility = ViewStates.Gone;
			_achAchievements.Visibility = ViewStates.Gone;
			_hcHistory.Visibility = ViewStates.Visible;

			_imgImages.Clear();
			_achAchievements.Clear();
			_hcHistory.Populate(getDifficulty());

		}//..show();

        /// <summary>
        /// Returns the difficulty of the first checked difficulty toggle, and falls back to Easy
        /// when none is checked, for example while Achievements or Images is selected.
        /// </summary>
        private CGameParameters.enDifficulty getDifficulty()
		{
			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnEasy))
			{
				if (btn.Checked) { return CGameParameters.enDifficulty.Easy; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnMedium))
			{
				if (btn.Checked) { return CGameParameters.enDifficulty.Medium; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnHard))
			{
				if (btn.Checked) { return CGameParameters.enDifficulty.Hard; }
			}

			using (ToggleButton btn = FindViewById<ToggleButton>(Resource.Id.btnLudicrous))
			{
				if (btn.Checked) { return CGameParameters.enDifficulty.Ludicrous; }
			}

			return CGameParameters.enDifficulty.Easy;
		}//..getDifficulty();

		/// <summary>
		/// A list reports -1 when no message is needed, which removes the loading message; any
		/// other value is a layout ID that becomes the new message.
		/// </summary>
		private void populateCompletedHandler(object sender, int ResourceLayoutID)
		{
			if (ResourceLayoutID == -1) { removeMessage(); return; }
			addMessage(ResourceLayoutID);
		}

		#region Event Handlers

		/// <summary>
		/// Closes this screen and hands the chosen game's configuration and parameters back to the
		/// caller so it can be replayed.
		/// </summary>
		private void hcHistory_Replay(object sender, CConfiguration Config, CGameStaticstic GameStaticstic)
		{
			CNavigation.FinishAndReturnResult(this, Config, GameStaticstic.GameParameters);
		}

		private void btn_Click(object sender, EventArgs e)
		{
			ToggleButton btnSender = (ToggleButton)sender;
			// A click on a ToggleButton flips its state, so it is forced back to checked; clicking
			// the active button keeps it selected.
			btnSender.Checked = true;

			uncheckAllExcept(btnSender);

			delayShow();
		}


		private void btnAchievements_Click(object sender, EventArgs e)
		{
			ToggleButton btnSender = (ToggleButton)sender;
			btnSender.Checked = true;

			uncheckAllExcept(btnSender);

			delayShow();
		}

		private void btnImages_Click(object sender, EventArgs e)
		{
			ToggleButton btnSender = (ToggleButton)sender;
			btnSender.Checked = true;

			uncheckAllExcept(btnSender);

			delayShow();
		}

		/// <summary>
		/// Closes the screen without returning a result.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			Finish();
		}

		#endregion

	}//Activity Class..
}//Namespace..
