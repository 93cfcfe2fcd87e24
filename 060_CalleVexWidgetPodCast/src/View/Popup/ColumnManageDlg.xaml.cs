/*
 * Shows a dialog with two list boxes that moves columns between a displayed list and a removed
 * list and reorders the displayed ones. Popup builds the dialog. The dialog's constructor copies
 * the given columns into new collections inside a static ColumnManageData. Popup then shows the
 * dialog in a MessageBoxFrame titled with the column-setting text and returns that same static
 * object. OnLoaded binds the list boxes to its collections, so the buttons edit the returned data
 * directly, and OK marks it accepted.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.PodCast.Common;
using CalleVex.Widget.PodCast.Controls;

namespace CalleVex.Widget.PodCast.View.Popup
{
    /// <summary>
    /// 컬럼 관리를 위한 dialog 입니다.
    /// </summary>
    public partial class ColumnManageDlg : UserControl
    {
        /// <summary>
        /// Shared by every instance and by Popup. Each call of the two-argument constructor
        /// replaces it, so Popup returns the object of the dialog it just built.
        /// </summary>
        private static ColumnManageData _columnManageData;
        /// <summary>
        /// 컬럼 관리를 위한 생성자입니다.
        /// </summary>
        public ColumnManageDlg()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(OnLoaded);
            // Binds to whatever the static field holds at load time. Because the collections are
            // observable, the list boxes follow every Add, Remove and Move.
            ui_lbxDisplay.ItemsSource = _columnManageData.DisplayColumn;
            ui_lbxRemove.ItemsSource = _columnManageData.RemoveColumn;
        }

        /// <summary>
        /// 컬럼 관리를 위한 생성자입니다.
        /// </summary>
        public ColumnManageDlg(ObservableCollection<ColumnManage> displayColumn, ObservableCollection<ColumnManage> removeColumn)
            : this()
        {
            
            _columnManageData = new ColumnManageData();

            if (displayColumn != null)
            {
                // A new collection holding the same ColumnManage objects, so moves here do not
                // reorder the caller's collections, though the items themselves are shared. A null
                // argument leaves the property null.
                _columnManageData.DisplayColumn = new ObservableCollection<ColumnManage>();

                foreach (ColumnManage item in displayColumn)
                {
                    _columnManageData.DisplayColumn.Add(item);
                }
            }

            if (removeColumn != null)
            {
                _columnManageData.RemoveColumn = new ObservableCollection<ColumnManage>();

                foreach (ColumnManage item in removeColumn)
                {
                    _columnManageData.RemoveColumn.Add(item);
                }
            }
        }

        private void OnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lbxDisplay.SelectedItem != null)
            {
                // Add comes before Remove because removing the selected item from the bound
                // collection clears the list box selection. SelectedItem would then be null for a
                // later Add.
                _columnManageData.RemoveColumn.Add(ui_lbxDisplay.SelectedItem as ColumnManage);
                _columnManageData.DisplayColumn.Remove(ui_lbxDisplay.SelectedItem as ColumnManage);
            }
        }

        private void OnDisplay_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lbxRemove.SelectedItem != null)
            {
                _columnManageData.DisplayColumn.Add(ui_lbxRemove.SelectedItem as ColumnManage);
                _columnManageData.RemoveColumn.Remove(ui_lbxRemove.SelectedItem as ColumnManage);
            }
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves IsPopupCloseOk false, although edits already made to the collections remain
            // in the returned object.
            PopupHelper.Close(this);
        }

        private void OnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 cannot move up. With index 2 selected, Move(2, 1) swaps it with the item
            // above.
            if (ui_lbxDisplay.SelectedItem != null && ui_lbxDisplay.SelectedIndex > 0)
            {
                _columnManageData.DisplayColumn.Move(ui_lbxDisplay.SelectedIndex, ui_lbxDisplay.SelectedIndex - 1);
            }
        }

        private void OnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            // Items.Count mirrors DisplayColumn, which is the ItemsSource. With 4 columns, index 3
            // is the last one and is not moved.
            if (ui_lbxDisplay.SelectedItem != null && ui_lbxDisplay.SelectedIndex < ui_lbxDisplay.Items.Count -1)
            {
                _columnManageData.DisplayColumn.Move(ui_lbxDisplay.SelectedIndex, ui_lbxDisplay.SelectedIndex + 1);
            }
        }

        
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The caller reads this flag on the returned data, and Cancel leaves it false.
            _columnManageData.IsPopupCloseOk = true;

            PopupHelper.Close(this);
        }

        /// <summary>
        /// 컬럼 관리 팝업을 표시합니다.
        /// </summary>
        /// <param name="owner">owner를 설정합니다.</param>
        /// <param name="displayColumn">표시할 컬럼 정보를 설정합니다.</param>
        /// <param name="removeColumn">제거된 컬럼 정보를 설정합니다.</param>
        /// <returns>설정정보를 리턴합니다.</returns>
        public static ColumnManageData Popup(object owner, ObservableCollection<ColumnManage> displayColumn, ObservableCollection<ColumnManage> removeColumn)
        {
            ColumnManageDlg dialog = new ColumnManageDlg(displayColumn, removeColumn);
            MessageBoxFrame messageBoxFrame = new MessageBoxFrame(dialog, PodcastConstFactory.COLUMNSETTING);

            WidgetEventAgent.PopupSubFrame(owner, messageBoxFrame,true);
            
            // Returns the static object set by the constructor above, including the edits made
            // through the list boxes.
            return _columnManageData;
        }
    }

    /// <summary>
    /// 컬럼 관리를 위한 data Object입니다.
    /// </summary>
    public class ColumnManageData
    {
        private bool _isPopupCloseOk;

        private ObservableCollection<ColumnManage> _displayColumn;

        private ObservableCollection<ColumnManage> _removeColumn;

        /// <summary>
        /// 팝업을 확인으로 닫았는지를 확인합니다.
        /// </summary>
        public bool IsPopupCloseOk
        {
            // False by default. Only the OK handler sets it.
            get { return _isPopupCloseOk; }
            set { _isPopupCloseOk = value; }
        }

        /// <summary>
        /// 컬럼 설정을 관리합니다.
        /// </summary>
        public ObservableCollection<ColumnManage> DisplayColumn
        {
            get { return _displayColumn; }
            set { _displayColumn = value; }
        }

        /// <summary>
        /// 컬럼을 제거에 대한 정보를 관리합니다.
        /// </summary>
        public ObservableCollection<ColumnManage> RemoveColumn
        {
            get { return _removeColumn; }
            set { _removeColumn = value; }
        }


    }
}
