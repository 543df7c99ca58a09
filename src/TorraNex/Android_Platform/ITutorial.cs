/*
 * Defines a disposable step-by-step tutorial shown in a LinearLayout. ConfigureNextStep returns
 * Ready or Finish, and events report layout changes and clicks.
 */
using System;

using Android.Content;
using Android.Widget;

namespace TorraNex.Android_Platform
{
    public interface ITutorial : IDisposable
    {
        event EventHandler LayoutChanged;
        event EventHandler TutorialClicked;

        LinearLayout llTutorial { get; }

        void Create(Context Context);
        enState ConfigureNextStep();
    }

    public enum enState {  Ready, Finish };
}
