using System.Windows;

namespace BRANELOR.Thunder.Update
{
    /// <summary>
    /// Main window of the update program; the first commit holds none of its code, so it is the
    /// plainest working form: the brand passed on the command line as its title, and a wait
    /// indicator.
    /// </summary>
    public partial class UpdateAgentMainWindow : Window
    {
        public UpdateAgentMainWindow(string appBrand)
        {
            InitializeComponent();
            Title = appBrand;
        }
    }
}
