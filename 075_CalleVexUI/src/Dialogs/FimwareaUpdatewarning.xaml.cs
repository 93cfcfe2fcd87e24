/*
 * A dialog body that shows a text list and closes its hosting SubFrame when its button is clicked.
 * The host must assign SubFrame before the button is used.
 */
using CalleVex.UI.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// FimwareaUpdatewarning.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FimwareaUpdatewarning : UserControl
    {
        public static DependencyProperty itemsListProperty =
          DependencyProperty.Register("itemsList", typeof(String),
          typeof(FimwareaUpdatewarning));


        public SubFrame SubFrame { get; set; }

        public String itemsList
        {
            get { return (String)this.GetValue(itemsListProperty); }
            set
            {
                this.SetValue(itemsListProperty, value);
                // Only this setter copies the text into ui_tbkList; a value set on
                // itemsListProperty through SetValue or a binding skips it, since no change
                // callback is registered.
                this.ui_tbkList.Text=value;
             }
        }


        public FimwareaUpdatewarning()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.SubFrame.Close();
        }
    }
}
