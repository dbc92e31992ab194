/*
 * Runs as an installer custom action: after the base install, it launches cacls three times in
 * turn to give Everyone full control of the Delicer and Updater log files and the Download folder
 * under the install directory. Each run finishes before the next starts. Any exception is logged
 * to the install context rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;

namespace Delicer.SetupActions
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling find this class and run it.
    /// </summary>
    [RunInstaller(true)]
    public class DelicerInstaller : Installer
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
        }
        #endregion
        public DelicerInstaller()
        {
            InitializeComponent();
        }

        public override void Install(System.Collections.IDictionary savedState)
        {
            // targetDir is joined directly to the relative paths below, so it must end in a path
            // separator: "C:\App\" yields "C:\App\Logs\Delicer.log".
            String targetDir = Context.Parameters["targetDir"];
            base.Install(savedState);
            Process cacls = null;
            try
            {
                cacls = new Process();
                cacls.StartInfo.FileName = "cacls.exe";
                cacls.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                cacls.StartInfo.CreateNoWindow = true;
                cacls.StartInfo.UseShellExecute = true;
                // /E edits the existing access list instead of replacing it, and /G everyone:F
                // adds a full-control grant.
                cacls.StartInfo.Arguments = string.Format("\"{0}Logs\\Delicer.log\" /E /G everyone:F", targetDir);
                cacls.Start();

                // Polls once a second until cacls exits, so the same Process object is not started
                // again while the previous run is still going.
                do
                {
                    if (!cacls.HasExited)
                    {
                        //Refresh the current process property values.
                        cacls.Refresh();
                    }
                }
                while (!cacls.WaitForExit(1000));

                cacls.StartInfo.Arguments = string.Format("\"{0}Logs\\Updater.log\" /E /G everyone:F", targetDir);
                cacls.Start();

                do
                {
                    if (!cacls.HasExited)
                    {
                        //Refresh the current process property values.
                        cacls.Refresh();
                    }
                }
                while (!cacls.WaitForExit(1000));

                cacls.StartInfo.Arguments = string.Format("\"{0}Download\" /E /G everyone:F", targetDir);
                cacls.Start();

                do
                {
                    if (!cacls.HasExited)
                    {
                        //Refresh the current process property values.
                        cacls.Refresh();
                    }
                }
                while (!cacls.WaitForExit(1000));

            }
            catch (Exception ex)
            {
                // Logging without rethrowing lets the install complete even if a grant fails.
                this.Context.LogMessage(ex.ToString());
            }
            finally
            {
                cacls.Dispose();
            }
        }
    }
}
