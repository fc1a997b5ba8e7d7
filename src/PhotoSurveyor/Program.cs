using System;
using System.Windows.Forms;
using Dialogs;

namespace PhotoSurveyor
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Startup preparation finishes before MainForm is constructed and the message loop
            // starts.
            AppStartup.Initialize();
            Application.Run(new MainForm());
        }
    }
}
