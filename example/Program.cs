// Stands in for the setup (or InstallUtil) that hosts DelicerInstaller on Windows:
// it creates the installer, hands it an install context and calls Install.
using System.Collections;
using System.Configuration.Install;
using Delicer.SetupActions;

class Program
{
    static void Main(string[] args)
    {
        DelicerInstaller installer = new DelicerInstaller();
        installer.Context = new InstallContext(null, new string[] { "LogToConsole=true" });
        installer.Context.Parameters["targetDir"] = args[0];
        installer.Install(new Hashtable());
    }
}
