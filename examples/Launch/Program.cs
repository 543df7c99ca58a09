// The start: does the host's part of Android's launcher. It starts the game's launcher activity on the stand-in
// device, then takes one command a line from standard input and writes the screen after each.
using System;
using System.Reflection;

namespace Launch
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Android.Device.Run(Assembly.Load("TorraNex"), Console.In, Console.Out);
        }
    }
}
