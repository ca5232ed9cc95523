using System;
using System.Windows.Forms;

namespace EchoLockMultiLogin
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new EchoLockMultiLogin());
        }
    }
}
