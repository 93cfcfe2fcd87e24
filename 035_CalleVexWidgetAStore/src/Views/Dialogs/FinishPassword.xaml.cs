/*
 * When sign-in is clicked, finds the enclosing FindInfo with VisualTreeSearch.FindByParentType and
 * calls its OnAStoreFindInfoCallBack with that FindInfo.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class FinishPassword
    {
        public FinishPassword()
        {
            InitializeComponent();
        }

        private void BtnSignIn_Click(object sender, RoutedEventArgs e)
        {
            FindInfo findInfo = VisualTreeSearch.FindByParentType(this, typeof(FindInfo)) as FindInfo;
            findInfo.OnAStoreFindInfoCallBack(findInfo);
        }
    }
}
