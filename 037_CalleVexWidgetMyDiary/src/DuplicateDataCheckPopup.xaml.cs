/*
 * Shows a dialog about an item that already exists and records how the caller wants it handled.
 * The item constructor builds the message from the item's content, date and a type label. Popup
 * hosts the control in a MessageBoxFrame, shows it through WidgetEventAgent.PopupSubFrame and
 * returns DataProcessType. Within this class, only the OK and Cancel handlers set DataProcessType,
 * each just before closing the hosting SubFrame.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// Interaction logic for DuplicateDataCheckPopup.xaml
    /// </summary>
    public partial class DuplicateDataCheckPopup : UserControl
    {
        /// <summary>
        /// Null until a button handler assigns it; Popup returns this value to its caller.
        /// </summary>
        public SaveType DataProcessType { get; set; }

        /// <summary>
        /// Initializes a new instance of the DuplicateDataCheckPopup class.
        /// </summary>
        public DuplicateDataCheckPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateDataCheckPopup class.
        /// </summary>
        /// <param name="dupItem">Duplicated item</param>
        public DuplicateDataCheckPopup(TodayItem dupItem) : this()
        {
            String dupContentType = string.Empty;

            // Despart maps to the literal "D-day", and Birthday and Anniversary map to resource
            // strings; any other type leaves the label empty, so the formatted message gets an
            // empty third argument.
            switch (dupItem.Type)
            {
                case TodayType.Despart:
                    dupContentType = "D-day";
                    break;

                case TodayType.Birthday:
                    dupContentType = Res.MYD_TT_Calendar;
                    break;

                case TodayType.Anniversary:
                    dupContentType = Res.PHB_ANNIVERSARY;
                    break;

                default:
                    break;
            }

            // The date is formatted as a four-digit year, month and day joined by hyphens,
            // whatever the current culture's usual date pattern is.
            ui_tbxAlarmContent.Text = string.Format(Res.MYD_Exist_Same, dupItem.Content, dupItem.Date.ToString("yyyy-MM-dd"), dupContentType);
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {//아래 식에서 Bool? 타입을 해제하는 과정에서 실제 값이 null일 경우 에러가 발생하여 bool 타입을 변경하기 위해 Nullable<Bool>을 사용함.
            bool isApply;
            isApply = (bool)ui_cbkApplyAll.IsChecked;

            // The radio buttons are tested in the order add new, overwrite, skip; if none is
            // checked, DataProcessType keeps its previous value and the popup still closes.
            if ((ui_rbtAddNewItem.IsChecked ?? false) == true)
            {
                DataProcessType = new SaveType(ProcessType.AddNew, isApply); 
            }
            else if ((ui_rbtOverWirteItem.IsChecked ?? false) == true)
            {
                DataProcessType = new SaveType(ProcessType.OverWrite, isApply);
            }
            else if ((ui_rbtExcept.IsChecked ?? false) == true)
            {
                DataProcessType = new SaveType(ProcessType.Except, isApply);
            }          

            ClosePopupWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel always pairs ProcessType.Cancel with IsAll false, whatever the apply-all
            // check box shows.
            DataProcessType = new SaveType(ProcessType.Cancel, false);
            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            // Finds the SubFrame hosting this control through VisualTreeSearch and closes it,
            // which ends the popup opened in Popup.
            var subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame))
                as SubFrame;
            subFrame.Close();
        }

        /// <summary>
        /// Show MessageBox Popup
        /// </summary>
        /// <param name="owner">Owner view</param>
        /// <param name="dupItem">Duplicated item</param>
        /// <returns>
        /// Which processign you choose type.
        /// </returns>
        public static SaveType Popup(object owner, TodayItem dupItem)
        {
            var document = new DuplicateDataCheckPopup(dupItem);
            var subFrame = new MessageBoxFrame(document, Res.PHB_OverlapNumberPopupTitle);
            WidgetEventAgent.PopupSubFrame(owner, subFrame, true);
            // Read once PopupSubFrame returns, so the caller sees a choice only if a button
            // handler has set it by then.
            return document.DataProcessType;
        }
                                
        /// <summary>
        /// Pairs the chosen handling with the apply-all flag taken from the check box.
        /// </summary>
        public class SaveType
        {
            public ProcessType Type { get; set; }
            public bool IsAll { get; set; }

            public SaveType(ProcessType type, bool isall)
            {
                this.Type = type;
                this.IsAll = isall;
            }
        }

        /// <summary>
        /// None is never assigned in this class; the other four values come from the three radio
        /// buttons and the Cancel button.
        /// </summary>
        public enum ProcessType
        {
            None = 0,
            OverWrite = 1,
            AddNew = 2,
            Except = 3,
            Cancel = 4,
        }
    }
}
