/*
 * Code-behind for the page frame user control, which has no logic of its own here; the constructor
 * only builds the element tree from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// PageFrameView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageFrameView : UserControl
    {
        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public PageFrameView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
