using System;
using System.Windows.Forms;

namespace EcholockUnInstallerSetup
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new echolockUninstaller());
        }
    }
}
