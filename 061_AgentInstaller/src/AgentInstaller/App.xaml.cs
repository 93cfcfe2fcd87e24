using System.Windows;

namespace AgentInstaller
{
    public partial class App : Application
    {
    }
}
