/**
 * @file	plugin/DiscRipping/DiscRipping_Option.cs
 * @brief	Defines the DiscRipping_Option class.
 */

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace Kies.Plugin.DiscRipping
{
    /**
     * @class	DiscRipping_Option
     *
     * @brief	Defines the DiscRipping_Option class.
     * 
     * @sa	System.Windows.Controls.UserControl
     * @sa	IPopupFrame
     * @sa	IComponentConnector
     */

    public partial class DiscRipping_Option : UserControl, IPopupFrame
    {
        #region field
        /// <summary>
        /// Raised through Close so the hosting popup frame can dismiss this control.
        /// </summary>
        private event Kies.UI.Dialogs.Close ev_Close;

        public event Kies.UI.Dialogs.Close Closed
        {
            add { ev_Close += value; }
            remove { ev_Close -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void Close()
        {
            if (ev_Close != null)
            {
                this.ev_Close();
            }
        }


        public bool DialogResult { get; set; }
        #endregion

        #region title
        /// <summary>
        /// Lets this control ask its host to change the popup title through SetTitle.
        /// </summary>
        private event SetTitle ev_Title;
        public event SetTitle TitleChange
        {
            add { ev_Title += value; }
            remove { ev_Title -= value; }
        }

        public void SetTitle(string title)
        {
            if (ev_Title != null)
            {
                this.ev_Title(title);
            }
        }

        #endregion

        #region Property
        private DiscRipping_OptionVM ViewModel { get; set; }
        #endregion

        #region contructor
        /// <summary>
        /// DataContext takes whatever ViewModel holds at construction time and is not updated if
        /// ViewModel changes later.
        /// </summary>
        public DiscRipping_Option()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DiscRipping_Option_Loaded);
            this.DataContext = ViewModel;
        }

        /// <summary>
        /// Focus waits for Loaded because the button cannot take focus before the control is in the
        /// visual tree.
        /// </summary>
        private void DiscRipping_Option_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
        }
        #endregion
    }
}
