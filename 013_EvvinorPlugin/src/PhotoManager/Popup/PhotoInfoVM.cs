/*
 * View model for the single-photo information popup. The constructor reads a DataRowView, fills
 * the basic file properties from it, and then asks the host's MetadataManager for detailed
 * metadata on the file path. EXIF and GPS properties are filled only when that lookup succeeds.
 * Sizes and tick counts are turned into display strings on the way. ConfirmCommand renames the
 * file through the parent PhotoManagerVM when the edited FileName differs, and then closes the
 * PhotoInfoView passed as the command parameter. CloseCommand closes that view without renaming
 * anything.
 */
using System;
using System.Windows.Input;
using System.Data;
using Kies.Interface.Framework;
using Kies.Interface.Database;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Multimedia;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.PhotoManager.Popup
{
    public class PhotoInfoVM : ViewModelBase
    {
        private IPluginHost _pluginHost;
        private IMediaDB _mediaDB;
        /// <summary>
        /// Row this popup describes; its FilePath and FileName columns are the source for display
        /// values and renaming.
        /// </summary>
        private DataRowView _dataRow;
        private string _fileName;

        /// <summary>
        /// FileName is the only property here that raises change notification.
        /// ConfirmCommand_Execute compares its value with the name in FileFullPath to detect a
        /// rename.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                OnPropertyChanged("FileName");
            }
        }
        /// <summary>
        /// These properties are assigned only from the constructor's Show* calls and do not raise
        /// change notification.
        /// </summary>
        public string FileFullPath { get; set; }
        public string FileExtention { get; set; }
        public string FilePath { get; set; }
        public string MediaType { get; set; }
        public string FileSize { get; set; }
        public string ImageSize { get;  set; }
        public string ImageDimmension { get; set; }
        public string DateAdded { get; set; }
        public string DateModified { get; set; }
        public string DatePictured { get; set; }
        public string DateCreated { get; set; }
        public string Tag { get; set; }

        public bool IsExif { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Orientation { get; set; }
        public string MaxApertureValue { get; set; }
        public string FocalLength { get; set; }
        public string ShutterSpeed { get; set; }
        public string Aperture { get; set; }
        public string ExposureCompensation { get; set; }
        public string ExposureProgram { get; set; }
        public string Photometry { get; set; }
        public string ISOSpeed { get; set; }
        public string WhiteBalance { get; set; }
        public string Flash { get; set; }
        public string FlashMode { get; set; }
        public string RedEyeReduction { get; set; }
        public string ColorSpace { get; set; }
        public string CaptureType { get; set; }
        public string ExifVersion { get; set; }

        public bool IsLocation { get; set; }
        public string Location { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string GPSBasis { get; set; }
        public string GPSTagVersion { get; set; }

        /// <summary>
        /// Parent view model that performs the actual rename and owns the row data that gets
        /// updated afterwards.
        /// </summary>
        PhotoManagerVM Parent { get; set; }

        public PhotoInfoVM(IPluginHost pluginHost, IMediaDB mediaDB, System.Data.DataRowView obj, PhotoManagerVM parent)
        {
            _pluginHost = pluginHost;
            _mediaDB = mediaDB;
            _dataRow = obj;
            Parent = parent;

            // Basic info is filled first so that file properties are set even when no metadata is
            // found.
            ShowBasicInfo(_dataRow);

            string filepath = _dataRow["FilePath"].ToString();
            ImageMetadata metadata = null;
            // The EXIF and GPS sections are filled only when this returns true; otherwise IsExif
            // and IsLocation keep their default of false.
            bool hasMetadata = _pluginHost.MetadataManager.GetDetailImageMetadata(filepath, out metadata);

            if (hasMetadata == true)
            {
                ShowExifInfo(metadata);
                ShowLocationInfo(metadata);
            }
        }

        /// <summary>
        /// Returns false when the row has no string FileName, or when File.Move throws an
        /// ArgumentException (the message is shown first). It returns true when the name is
        /// unchanged or the move succeeds. Other exception types are not caught here.
        /// </summary>
        private bool ReNameFile(string newName)
        {
            string currentName = _dataRow["FileName"] as string;
            if (currentName != null )
            {
                if( !currentName.Equals(newName) )
                {
                    String currentPath = _dataRow["FilePath"] as string;
                    if (currentPath != null)
                    {
                        // Builds the new path by replacing the current name's text inside the full
                        // path string.
                        String newPath = currentPath.Replace(currentName, newName);
                        try
                        {
                            System.IO.File.Move(currentPath, newPath);
                        }
                        catch (ArgumentException ea)
                        {
                            Kies.UI.Dialogs.KiesMessageBox.Show(ea.Message, Kies.Locale.Resources.Res.MNU_Confirm, System.Windows.MessageBoxButton.OK);
                            return false;
                        }

                        // Both updates look the row up by the old path, so FileName is written
                        // before FilePath changes to newPath.
                        Parent.SetDataRowValue(currentPath, "FileName", newName);
                        Parent.SetDataRowValue(currentPath, "FilePath", newPath);
                    }
                }
                return true;
            }
            return false;
        }

        private void ShowBasicInfo(DataRowView row)
        {
            FileFullPath = row["FilePath"].ToString();
            FileName = System.IO.Path.GetFileNameWithoutExtension(FileFullPath);
            FilePath = FilePathParser(FileFullPath, FileName);
            FileExtention = System.IO.Path.GetExtension(FileFullPath);
            // Enum.Parse accepts the stored member name or its numeric text; a value matching
            // neither throws.
            EMediaType type = (EMediaType)Enum.Parse(typeof(EMediaType), row["MediaType"].ToString());
            MediaType = _pluginHost.FileFormatManager.GetMediaTypeString(type);
            FileSize = FileSizeParser(row["FileSize"].ToString());
            // For example, Width 4000 and Height 3000 give "4000 X 3000".
            ImageSize = row["Width"].ToString() + " X " + row["Height"].ToString();

            // A default DateTime is 0001-01-01 00:00, so adding the stored tick count rebuilds the
            // stored date.
            DateTime date_added = new DateTime();
            date_added = date_added.AddTicks(long.Parse(row["DateAdded"].ToString()));
            DateTime date_modified = new DateTime();
            date_modified = date_modified.AddTicks(long.Parse(row["DateModified"].ToString()));
            DateTime date_created = new DateTime();
            date_created = date_created.AddTicks(long.Parse(row["DateCreated"].ToString()));
            DateTime date_picture = new DateTime();
            date_picture = date_picture.AddTicks(Int64.Parse(row["DatePicturedFromExif"].ToString()));

            // A stored value of 0 ticks yields year 1, which is below 1900, so DatePictured is
            // left blank rather than showing that date.
            if (date_picture.Year < 1900)
            {
                DatePictured = "";
            }
            else
            {
                DatePictured = date_picture.ToString();
            }

            DateAdded = date_added.ToString();
            DateModified = date_modified.ToString();
            DateCreated = date_created.ToString();
            Tag = row["Tag"].ToString();
        }

        private void ShowExifInfo(ImageMetadata metadata)
        {
            // With no EXIF block, the DPI text below is skipped as well.
            if (metadata.Exif == null)
            {
                IsExif = false;
                return;
            }

            // IsExif becomes true if any of these twelve fields is non-empty. ShutterSpeed,
            // ISOSpeedRatings, WhiteBalance and ScreenCaptureType are copied below but do not
            // count toward this test.
            if (string.IsNullOrEmpty(metadata.Exif.Model) &&
                string.IsNullOrEmpty(metadata.Exif.Manufacturer) &&
                string.IsNullOrEmpty(metadata.Exif.Orientation) &&
                string.IsNullOrEmpty(metadata.Exif.MaxApertureValue) &&
                string.IsNullOrEmpty(metadata.Exif.FocalLength) &&
                string.IsNullOrEmpty(metadata.Exif.FNumber) &&
                string.IsNullOrEmpty(metadata.Exif.ExposureBias) &&
                string.IsNullOrEmpty(metadata.Exif.ExposureProgram) &&
                string.IsNullOrEmpty(metadata.Exif.MeteringMode) &&
                string.IsNullOrEmpty(metadata.Exif.Flash) &&
                string.IsNullOrEmpty(metadata.Exif.ColorSpace) &&
                string.IsNullOrEmpty(metadata.Exif.ExifVersion))
            {
                IsExif = false;
            }
            else
            {
                IsExif = true;
            }

            if (IsExif)
            {
                Manufacturer = metadata.Exif.Manufacturer;
                Model = metadata.Exif.Model;
                Orientation = metadata.Exif.Orientation;
                MaxApertureValue = metadata.Exif.MaxApertureValue;
                FocalLength = metadata.Exif.FocalLength;
                ShutterSpeed = metadata.Exif.ShutterSpeed;
                Aperture = metadata.Exif.FNumber;
                ISOSpeed = metadata.Exif.ISOSpeedRatings;
                WhiteBalance = metadata.Exif.WhiteBalance;
                ExposureCompensation = metadata.Exif.ExposureBias;
                ExposureProgram = metadata.Exif.ExposureProgram;
                Photometry = metadata.Exif.MeteringMode;
                Flash = metadata.Exif.Flash;
                ColorSpace = metadata.Exif.ColorSpace;
                CaptureType = metadata.Exif.ScreenCaptureType;
                ExifVersion = metadata.Exif.ExifVersion;
            }

            // For example, an ImageDPIInfo of "72" gives "72dpi".
            if (!string.IsNullOrEmpty(metadata.ImageDPIInfo))
            {
                ImageDimmension = metadata.ImageDPIInfo + "dpi";
            }
        }

        private void ShowLocationInfo(ImageMetadata metadata)
        {
            if (metadata.Exif == null)
            {
                IsLocation = false;
                return;
            }

            // IsLocation is true when any of these four GPS fields has text; GPSProcessingMethod
            // is copied but not tested.
            if (string.IsNullOrEmpty(metadata.Exif.GPSAreaInformation) &&
                string.IsNullOrEmpty(metadata.Exif.GPSLongitude) &&
                string.IsNullOrEmpty(metadata.Exif.GPSLatitude) &&
                string.IsNullOrEmpty(metadata.Exif.GPSVersionID))
            {
                IsLocation = false;
            }
            else
            {
                IsLocation = true;
            }

            if (IsLocation)
            {
                Location = metadata.Exif.GPSAreaInformation;
                Latitude = metadata.Exif.GPSLatitude;
                Longitude = metadata.Exif.GPSLongitude;
                GPSBasis = metadata.Exif.GPSProcessingMethod;
                GPSTagVersion = metadata.Exif.GPSVersionID;
            }
        }

        /// <summary>
        /// Returns the folder part without the trailing separator. For "C:\Photos\a.jpg", the
        /// length is 15 and the name is 5 characters, so filename_idx is 10 and Substring(0, 9)
        /// gives "C:\Photos". For "C:\a.jpg" the result is "C:".
        /// </summary>
        private string FilePathParser(string filepath, string filename)
        {
            int len = filepath.Length;
            int filename_idx = len - System.IO.Path.GetFileName(filepath).Length;
            return filepath.Substring(0, filename_idx - 1);
        }

        /// <summary>
        /// Treats playLength as seconds and returns minutes:seconds without zero padding. For
        /// example, 125 gives "2:5".
        /// </summary>
        private string GetDurationString(long playLength)
        {
            int totalsecond = (int)playLength / 60;
            return totalsecond.ToString() + ":" + ((int)playLength % 60).ToString();
        }

        /// <summary>
        /// Units switch only when strictly above a boundary. 2500000 gives "2.38 MB" and 1500 gives
        /// "1.46 KB". Exactly 1024 stays "1024 B", and exactly 1048576 gives "1024 KB".
        /// </summary>
        private string FileSizeParser(string filesize)
        {
            float temp = float.Parse(filesize);
            
            if (temp / 1048576 > 1)
            {
                return string.Format("{0:0.##} MB", temp / 1048576);
            }
            else if (temp / 1024 > 1)
            {
                return string.Format("{0:0.##} KB", temp / 1024);
            }
            else
            {
                return string.Format("{0:0.##} B", temp); 
            }
        }

        #region CloseCommand

        /// <summary>
        /// Created on first access and reused afterwards; its CanExecute always returns true.
        /// </summary>
        RelayCommand _CloseCommand;
        public ICommand CloseCommand
        {
            get
            {
                if (_CloseCommand == null)
                {
                    _CloseCommand = new RelayCommand(param => this.CloseCommand_Execute(param),
                                                       param => true);
                }
                return _CloseCommand;
            }
        }

        /// <summary>
        /// The command parameter must be the PhotoInfoView; any other value leaves the popup open.
        /// </summary>
        public void CloseCommand_Execute(object sender)
        {
            PhotoInfoView frame = sender as PhotoInfoView;
            if (frame != null)
            {
                frame.Close();
            }
        }
        #endregion

        #region ConfirmCommand

        /// <summary>
        /// Created lazily like CloseCommand, and always executable.
        /// </summary>
        RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand(param => this.ConfirmCommand_Execute(param),
                                                       param => true);
                }
                return _ConfirmCommand;
            }
        }

        public void ConfirmCommand_Execute(object sender)
        {
            string changedFilePath = FileFullPath;
            // A rename happens only when the edited name differs from the name in FileFullPath and
            // is not blank or whitespace.
            if (!System.IO.Path.GetFileNameWithoutExtension(FileFullPath).Equals(FileName) && !FileName.Trim().Equals(""))
            {
                // If the parent reports failure, the method returns before closing, so the popup
                // stays open with the edited name.
                if (!Parent.ReplaceFileName(FileFullPath, FileName, out changedFilePath))
                {
                    return;
                }
                // The row is looked up by the path the parent returned, and the extension is
                // appended again. For example, "trip" plus ".jpg" is stored as "trip.jpg".
                Parent.SetDataRowValue(changedFilePath, "FileName", FileName +FileExtention);
            }

            PhotoInfoView frame = sender as PhotoInfoView;
            if (frame != null)
            {
                frame.Close();
            }
        }
        #endregion
    }
    
}
