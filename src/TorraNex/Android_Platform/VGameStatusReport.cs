/*
 * Shows a VStrikes and a VChecks side by side and re-populates both from the engine's game
 * statistics whenever a strike happens or a validation completes. Configure creates the two
 * children and subscribes to the engine; it must run before any event arrives, and
 * OnDetachedFromWindow removes the subscriptions.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    // the strikes and extra checks of the current game, shown beside the rule controls
    public class VGameStatusReport : LinearLayout
    {
        // members
        private CEngine _eng;
        private int _iImageSizeDP;
        private VStrikes _vStrikes;
        private VChecks _vChecks;

        public VGameStatusReport(Context Context) : base(Context) { Initialize(); }
        public VGameStatusReport(Context Context, IAttributeSet AttributeSet) : base(Context, AttributeSet) { Initialize(); }
        public VGameStatusReport(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Initialize(); }

        private void Initialize()
        {
            this.Orientation = Orientation.Horizontal;
            this.SetPadding(0, 0, 0, 0);
            this.SetGravity(GravityFlags.CenterVertical);
        }

        public void Configure(CEngine Engine, int ImageSizeDP)
        {
            _eng = Engine;
            // The size is kept because each refresh passes it to both children again.
            _iImageSizeDP = ImageSizeDP;

            _vStrikes = new VStrikes(Context);
            _vChecks = new VChecks(Context);
            this.AddView(_vStrikes);
            this.AddView(_vChecks);

            _eng.StrikeOccured += _eng_StrikeOccured;
            _eng.ValidationCompleted += _eng_ValidationCompleted;

            // Draws the current state before any event arrives.
            refresh();
        }

        /// <summary>
        /// Calls Populate on both children with the current statistics on every event, whichever of
        /// the two events fired.
        /// </summary>
        private void refresh()
        {
            _vStrikes.Populate(_eng.GameStaticstic, _iImageSizeDP);
            _vChecks.Populate(_eng.GameStaticstic, _iImageSizeDP);
        }

        void _eng_StrikeOccured(object sender, int iStrikeCount) { refresh(); }
        void _eng_ValidationCompleted(object sender, int NumberOfErrors, bool IsGameOver) { refresh(); }

        /// <summary>
        /// Removes both handlers and clears _eng, so a second detach skips them; errors are logged
        /// and not rethrown, and garbage collection is requested either way.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            try
            {
                if (_eng != null)
                {
                    _eng.StrikeOccured -= _eng_StrikeOccured;
                    _eng.ValidationCompleted -= _eng_ValidationCompleted;
                    _eng = null;
                }

                base.OnDetachedFromWindow();
            }
            catch (Exception Exc)
            {
                CCommon.LogError("VGameStatusReport.OnDetachedFromWindow", Exc);
            }

            CGarbageCollection.RequestGarbageCollection("VGameStatusReport.OnDetachedFromWindow()");
        }
    }
}
