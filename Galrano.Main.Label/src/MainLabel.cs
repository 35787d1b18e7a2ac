/*
 * Entry point that logs a startup marker, then initializes and runs an AppManagerLabel with the
 * command-line arguments, showing a localized error dialog and logging the exception if either
 * step throws.
 */
using System;
using System.Windows.Forms;
using Galrano.Utils;
using Galrano.AppManager;
using Galrano.UI_Utils;

namespace Galrano.Main.Label
{
    public class MainLabel
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread, which also covers
        /// the MessageBox below.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Logger.Instance().Log(Logger.Severity.Debug, "-------------------------------------------------------------------");
            Logger.Instance().Log(Logger.Severity.Debug, "MainLabel::Main()");

            AppManagerLabel appManager = new AppManagerLabel();

            try
            {
                // If Init throws, Run is skipped and control goes straight to the catch block.
                appManager.Init();
                appManager.Run(args);
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(UITextRes.Instance().GetValue("msg_ErrorTextBT"), UITextRes.Instance().GetValue("msg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                Logger.Instance().Log(Logger.Severity.Error, string.Format("{0}: Exception: \"{1}\"", "MainLabel::Main()", exception.ToString()));
            }
        }
    }
}
