/*
 * Code-behind for a popup that shows a message and a list of strings and closes its hosting
 * SubFrame when OK is clicked. The constructor fills the text block and list box once. ClosePopup
 * finds the SubFrame through a dependency property on this control and closes it on the
 * application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// Interaction logic for MyDiaryListPopup.xaml
    /// </summary>
    public partial class MyDiaryListPopup
        : UserControl
    {
        #region Ctor.
        /// <summary>
        /// Constructor
        /// </summary>
        public MyDiaryListPopup(List<string> items, string message)
        {
            // This must run first so the named elements exist before they are assigned.
            this.InitializeComponent();
            ui_tbkMessage.Text = message;
            // Copying into a new list keeps later changes to the caller's list out of the display;
            // a null list throws here.
            ui_listbox.ItemsSource = new List<string>(items);
        }

        #endregion Ctor.

        #region Method.
        private void ClosePopup()
        {
            // If MainSubFrameProperty was never set on this control, this yields null and nothing
            // is closed.
            SubFrame sub = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            // CurrentDispatcher belongs to the calling thread, so this test is true off the UI
            // thread, and the close is then queued asynchronously rather than run inline.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
            {
                // Call UI's Dispatcher.
               Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    (Action)(() =>
                    {
                        if (sub != null)
                        {
                            sub.Close();
                        }
                    }));
            }
            else
            {
                if (sub != null)
                {
                    sub.Close();
                }
            }
        }
        #endregion

        #region Event Handler.
        /// <summary>
        /// OK 버튼 클릭시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }
        #endregion Event Handler.
    }
}
