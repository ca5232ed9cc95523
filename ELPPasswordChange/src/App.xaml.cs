using System.Windows;

namespace ELPPasswordChange
{
    public partial class App : Application
    {
    }
}
