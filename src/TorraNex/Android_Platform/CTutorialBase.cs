/*
 * Shared base for the tutorial overlays shown over actGame. It inflates the overlay layout and
 * exposes the game's puzzle, rules and game-bar views to subclasses. It also turns layout changes
 * and taps on the overlay into LayoutChanged and TutorialClicked events. _iTutorialIndex starts at
 * 0 and is the step counter subclasses advance. Dispose unhooks the handlers and releases the
 * layout.
 */
using Android.App;
using Android.Widget;
using System;
using Android.Content;
using Android.Views;

namespace TorraNex.Android_Platform
{
	public class CTutorialBase : IDisposable
	{
		// events
		public event EventHandler LayoutChanged;	// if device rotates, this is raised
		private void On_LayoutChanged(EventArgs e)
		{
			if (LayoutChanged != null)
				LayoutChanged(this, e);
		}

		public event EventHandler TutorialClicked;
		protected void On_TutorialClicked(EventArgs e)
		{
			if (TutorialClicked != null)
				TutorialClicked(this, e);
		}

		// parameter
		protected actGame _actGame;
		protected LinearLayout _llTutorial;
		protected SDisplayInfo _di;
		protected int _iTutorialIndex;

		// properties
		protected VPuzzle _vPuzzle { get { return _actGame._vPuzzle; } }
		protected VCanidateButton _vPrune { get { return _vPuzzle.vPrune; } }
		protected VRules _vRules { get { return _actGame._vRules; } }
		protected VGameBar _vGameBar { get { return _actGame._vGameBar; } }
		public LinearLayout llTutorial { get { return _llTutorial; } }
		protected int SPACER_HEIGHT_IN_PIXELS = 10;

		// creator
		public CTutorialBase(actGame actGame, SDisplayInfo di, int ResourceLayoutID)
		{
			_actGame = actGame;
			_di = di;
			_llTutorial = CHelper.CreateLayoutViaInflater(_actGame, ResourceLayoutID);

			// Older devices listen on the global-layout observer and newer ones on the view's
			// LayoutChange. Dispose takes the same branch so it unhooks the matching handler.
			if (CPlatform.IsOlderDevice() == true)
				_llTutorial.ViewTreeObserver.GlobalLayout += ViewTreeObserver_GlobalLayout;
			else
				_llTutorial.LayoutChange += _llTutorial_LayoutChange;

			// This is a virtual call, so a subclass override runs here, before the subclass's own
			// constructor body.
			Configure_OnTutorialClicked();
		}

		#region handlers
		private void ViewTreeObserver_GlobalLayout(object sender, EventArgs e)
		{
			// Returns early once Dispose has cleared the layout.
			if (_llTutorial == null) return;
			OnLayoutChanged();
			On_LayoutChanged(new EventArgs());
		}
		private void _llTutorial_LayoutChange(object sender, View.LayoutChangeEventArgs e)
		{
			OnLayoutChanged();
			On_LayoutChanged(new EventArgs());
		}

		/// <summary>
		/// Hook that runs before LayoutChanged is raised, letting a subclass adjust its views
		/// before listeners react.
		/// </summary>
		protected virtual void OnLayoutChanged()
		{

		}
		#endregion

		#region action
		protected virtual void Configure_OnTutorialClicked()
		{
			_llTutorial.Click += _llTutorial_Click;
		}

		protected virtual void CleanUp_OnTutorialClicked()
		{
			_llTutorial.Click -= _llTutorial_Click;
		}

		private void _llTutorial_Click(object sender, EventArgs e)
		{
			On_TutorialClicked(new EventArgs());
		}
		#endregion


		public virtual void Dispose()
		{
			if (CPlatform.IsOlderDevice() == true)
				_llTutorial.ViewTreeObserver.GlobalLayout -= ViewTreeObserver_GlobalLayout;
			else
				_llTutorial.LayoutChange -= _llTutorial_LayoutChange;

			CleanUp_OnTutorialClicked();

			_llTutorial.Dispose();
			_llTutorial = null;
		}
	}
}
