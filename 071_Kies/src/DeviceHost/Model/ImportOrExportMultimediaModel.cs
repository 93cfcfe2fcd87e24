/*
 * Extends the PIMS import/export model with support flags for each direction, which swap the help
 * text between a normal message and a not-supported message. It also adds an optional check box
 * whose supported flag follows its label. Each support setter writes ImportHelpMsg or
 * ExportHelpMsg and then calls RefreshBaseModel, which copies the active tab's message into the
 * bound HelpMsg. The four message properties must therefore be filled before either flag is set.
 */
using Kies.MVVM;
using Kies.Locale.Resources;

namespace DeviceHost.Model
{
    public class ImportOrExportMultimediaModel : ImportOrExportPimsModel
    {
        bool _isImportSupported;
        bool _isExportSupported;
        bool _isChecked;
        bool _isCheckBoxSupported;
        string _checkBoxContent = string.Empty;

        public ImportOrExportMultimediaModel()
        {
        }

        public string NormalImportHelpMsg { get; set; }
        public string NormalExportHelpMsg { get; set; }
        public string NotSupportedImportHelpMsg { get; set; }
        public string NotSupportedExportHelpMsg { get; set; }

        /// <summary>
        /// Setting false copies NotSupportedImportHelpMsg into ImportHelpMsg. If IsImportTab is
        /// true, the refresh shows it as HelpMsg at once. Otherwise the refresh rebuilds the export
        /// side, and the new text appears only once the import tab is selected.
        /// </summary>
        public bool IsImportSupported
        {
            get { return _isImportSupported; }
            set
            {
                _isImportSupported = value;
                if (_isImportSupported)
                {
                    ImportHelpMsg = NormalImportHelpMsg;
                }
                else
                {
                    ImportHelpMsg = NotSupportedImportHelpMsg;
                }
                RefreshBaseModel();
                OnPropertyChanged("IsImportSupported");
            }
        }

        /// <summary>
        /// Same as IsImportSupported for the export side: the chosen message lands in ExportHelpMsg
        /// and reaches HelpMsg only while the export tab is active.
        /// </summary>
        public bool IsExportSupported
        {
            get { return _isExportSupported; }
            set
            {
                _isExportSupported = value;
                if (_isExportSupported)
                {
                    ExportHelpMsg = NormalExportHelpMsg;
                }
                else
                {
                    ExportHelpMsg = NotSupportedExportHelpMsg;
                }
                RefreshBaseModel();
                OnPropertyChanged("IsExportSupported");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsCheckBoxSupported
        {
            get { return _isCheckBoxSupported; }
            set
            {
                _isCheckBoxSupported = value;
                OnPropertyChanged("IsCheckBoxSupported");
            }
        }

        /// <summary>
        /// The check box counts as supported exactly when its label is non-empty. Null or an empty
        /// string sets IsCheckBoxSupported false, and any other text sets it true. That change is
        /// raised before CheckBoxContent's own change notice.
        /// </summary>
        public string CheckBoxContent
        {
            get { return _checkBoxContent; }
            set
            {
                _checkBoxContent = value;
                if (string.IsNullOrEmpty(_checkBoxContent))
                {
                    IsCheckBoxSupported = false;
                }
                else
                {
                    IsCheckBoxSupported = true;
                }
                OnPropertyChanged("CheckBoxContent");
            }
        }
    }
}
