/*
 * Chooses which of two prepared configurations, import or export, drives the shared button panel
 * of the base model, and tracks import progress flags. Callers fill the plain import and export
 * properties first. Setting IsImportTab or IsMVP then calls RefreshBaseModel, which copies the
 * chosen side's command, label, help text, images and title into the bound base properties.
 * Changing an import or export property afterwards has no visible effect until one of those
 * setters, or a derived setter that refreshes, runs again.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Kies.Locale.Resources;
using Kies.MVVM;
using System.Windows;
using DeviceHost.Pims;

namespace DeviceHost.Model
{
    public class ImportOrExportPimsModel : ImportOrExportOrTransferBaseModel
    {
        int _importedTotalCount;
        bool _hasImportedOnce;
        bool _isImporting;
        bool _isExporting;
        bool _isImportTab;
        bool _IsMVP;

        public ImportOrExportPimsModel()
            : base()
        {
        }


        #region Import&Export 정보
        public ICommand ImportCommand { get; set; }

        public ICommand ImportFolderCommmnad { get; set; }

        public ICommand ExportCommand { get; set; }

        public string ImportHelpMsg { get; set; }
        public string ExportHelpMsg { get; set; }

        public string ImportNormalImage { get; set; }
        public string ImportDisabledImage { get; set; }

        public string ExportNormalImage { get; set; }
        public string ExportDisabledImage { get; set; }

        public string ImportTitle { get; set; }
        public string ExportTitle { get; set; }
        #endregion

        /// <summary>
        /// Any assignment, including 0, marks HasImportedOnce true, so the flag tells "never
        /// reported" apart from "imported zero items". That change is raised before the count's own
        /// notice.
        /// </summary>
        public int ImportedTotalCount
        {
            get { return _importedTotalCount; }
            set
            {
                _importedTotalCount = value;
                if (!HasImportedOnce) HasImportedOnce = true;
                OnPropertyChanged("ImportedTotalCount");
            }
        }

        public bool HasImportedOnce
        {
            get { return _hasImportedOnce; }
            set
            {
                _hasImportedOnce = value;
                OnPropertyChanged("HasImportedOnce");
            }
        }

        public bool IsImporting
        {
            get { return _isImporting; }
            set
            {
                _isImporting = value;
                OnPropertyChanged("IsImporting");
            }
        }

        public bool IsExporting
        {
            get { return _isExporting; }
            set
            {
                _isExporting = value;
                OnPropertyChanged("IsExporting");
            }
        }


        /// <summary>
        /// The refresh reads IsMVP and the current import and export values at the moment this is
        /// set, so those must already hold what the panel should show.
        /// </summary>
        public bool IsImportTab
        {
            get { return _isImportTab; }
            set
            {
                _isImportTab = value;
                RefreshBaseModel();
                OnPropertyChanged("IsImportTab");
            }
        }

        public bool IsMVP
        {
            get { return _IsMVP; }
            set
            {
                _IsMVP = value;
                RefreshBaseModel();
                OnPropertyChanged("IsMVP");
            }
        }



        /// <summary>
        /// On the import tab with IsMVP false, the button reads Res.MNU_Import2. With IsMVP true,
        /// it reads Res.MSG_SyncImportFiles, and the folder button also gets
        /// Res.MSG_SyncImportFolder and ImportFolderCommmnad. The export tab uses ExportCommand and
        /// Res.MNU_Export. In the non-MVP import branch and the export branch, the folder button
        /// values are left as they were.
        /// </summary>
        protected void RefreshBaseModel()
        {
            if (IsImportTab)
            {
                ButtonCommand = ImportCommand;
                if (!IsMVP)
                {
                    ButtonContent = Res.MNU_Import2;
                }
                else
                {
                    ButtonContent = Res.MSG_SyncImportFiles;
                    FolderButtonContent = Res.MSG_SyncImportFolder;
                    FolderButtonCommand = ImportFolderCommmnad;
                }

                HelpMsg = ImportHelpMsg;

                NormalImage = ImportNormalImage;
                DisabledImage = ImportDisabledImage;

                Title = ImportTitle;

                // The phonebook-added message is always hidden on the import tab.
                CurrentPhonebookAddedMessageVisibility = Visibility.Collapsed;

            }
            else
            {
                ButtonCommand = ExportCommand;
                ButtonContent = Res.MNU_Export;

                HelpMsg = ExportHelpMsg;

                NormalImage = ExportNormalImage;
                DisabledImage = ExportDisabledImage;

                // When the title does not contain the contact label,
                // CurrentPhonebookAddedMessageVisibility keeps whatever value it already had.
                Title = ExportTitle;
                // 폰북 - Export 의 제목이 컨택 일 때, 폰북에 추가되었습니다. 라는 문구를 볼 수 있게 합니다.
                if (Title.Contains(Res.MNU_Contact))
                {
                    CurrentPhonebookAddedMessageVisibility = PhonebookAddedMessageVisibility;
                }
                
            }
        }
    }
}
