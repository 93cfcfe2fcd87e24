using Kies.UI.Dialogs;
using System.Windows.Controls;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// Asks whether the text files among the dropped files are converted to e-books before they
    /// are added; DialogResult is true for Yes.
    /// </summary>
    public partial class ConvertFileDialog : UserControl, IPopupFrame
    {
        public ConvertFileDialog()
        {
            InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }
    }
}
