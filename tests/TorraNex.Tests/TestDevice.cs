using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Views;
using Android;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    /// <summary>Starts the game on the stand-in device as its user does, each time with a new empty HOME.</summary>
    internal static class TestDevice
    {
        public static string NewHome()
        {
            // "N" gives 32 hex digits without dashes, so every call names a new folder. The folder
            // is not created here.
            return Path.Combine(Path.GetTempPath(), "torranex-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Resets the device to a new HOME (or the given one) and starts the launcher activity.</summary>
        public static string Start(string Home = null)
        {
            Home = Home ?? NewHome();
            // Resets before launching, so the launch reads the new HOME.
            Device.Reset(Home);
            Device.Launch(typeof(actMain).Assembly);
            return Home;
        }

        /// <summary>Starts the game and presses Continue on the splash screen.</summary>
        public static string StartAtMenu(string Home = null)
        {
            Home = Start(Home);
            Assert.True(Device.Click("btnContinue"));
            Assert.IsType<actMenu>(Device.Top);
            return Home;
        }

        /// <summary>The engine of the game on the screen (actGame keeps it to itself).</summary>
        public static CEngine Engine
        {
            // Takes the most recent actGame; Last throws if none is open.
            get { return (CEngine)typeof(actGame).GetField("_eng", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Device.Activities.OfType<actGame>().Last()); }
        }

        /// <summary>Whether the view and all its parents are visible.</summary>
        public static bool Shown(string IdName)
        {
            View v = Device.Find(IdName);
            // Walks up to the root. A hidden view at any level stops the walk and makes the result
            // false, and an unknown id gives false.
            while (v != null && v.Visibility == ViewStates.Visible && v.Parent != null)
                v = v.Parent;
            return v != null && v.Visibility == ViewStates.Visible;
        }

        /// <summary>A child of the game bar by the name in its Tag.</summary>
        public static T Bar<T>(string Name) where T : View
        {
            // Single throws unless exactly one child has this Tag.
            return CHelper.GetAllChildren<T>(Device.Find("vGameBar")).Single(v => v.Tag?.ToString() == Name);
        }

        /// <summary>Waits out the game's loading screen and shuffle until its game bar shows.</summary>
        public static void WaitForBoard()
        {
            WaitFor(() => Device.Top is actGame && Shown("vGameBar"), 60000);
        }

        /// <summary>Lets time pass in small steps until the condition holds; fails after MaxMs.</summary>
        public static void WaitFor(Func<bool> Condition, int MaxMs = 30000)
        {
            // Polls in 250 ms steps, so the default 30000 allows at most 120 steps. The condition
            // is checked again after the last step.
            for (int i = 0; i < MaxMs / 250 && !Condition(); i++)
                Device.RunFor(250);
            Assert.True(Condition());
        }
    }
}
