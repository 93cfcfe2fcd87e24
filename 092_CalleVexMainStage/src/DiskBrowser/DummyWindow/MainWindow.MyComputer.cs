/*
 * Hosts the MyComputer user control, whose visible content is built entirely from its XAML; both
 * constructors end in InitializeComponent, which creates that content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;


namespace CalleVex.MainStage.DiskBrowser.DummyWindow
{
    /// <summary>
    /// Interaction logic for MyComputer.xaml
    /// </summary>
    public partial class MyComputer : System.Windows.Controls.UserControl
    {
        public MyComputer(string initPath)
            : this()
        {
        }

        public MyComputer()
        {
            this.InitializeComponent();
        }
    }
}
