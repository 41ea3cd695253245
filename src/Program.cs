/*
 * Sets up visual styles, creates the shared UpdateManager, shows a startup progress message and
 * runs the main window until it closes.
 */
#pragma warning disable IDE1006

using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        UpdateManager application = new UpdateManager();
        application.ShowProgress(StringResources.GetString(2062140814), false);

        Application.Run(new MainWindow(application));
    }
}
