/*
 * View model for a popup that edits metadata text fields (artist, album artist, album, composer,
 * release date, genre) and album art. Each text setter ignores a repeated value or a single space.
 * The Is* flags are recomputed from the current text on every read. Album art is kept as raw bytes
 * in AlbumArt and decoded into a new BitmapImage each time AlbumArtImage is read. The add and
 * delete commands change those bytes and raise the AlbumArtImage notification. Confirm and cancel
 * set DialogResult on the popup passed as the command parameter, then close it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Kies.MVVM;
using Kies.Interface.Framework;
using Kies.UI.Dialogs;



namespace Kies.Plugin.MusicManager.Popup
{
    public class MultiSelectedRegistrationInfoVM : ViewModelBase
    {
        /// <summary>
        /// Set only by the constructor; GenreList and AddFilesCommand_Execute dereference it, so
        /// the host passed in must not be null.
        /// </summary>
        private IPluginHost PluginHost { get; set; }

        private string _Artist = "";
        public string Artist
        {
            get
            {
                return _Artist;
            }

            // A value equal to the current one raises no notification, and a single space " " is
            // dropped. For example, with Artist = "Foo", assigning " " leaves "Foo", and assigning
            // "Bar" stores it and raises "Artist". The same rule holds for every text property
            // below.
            set
            {
                if (_Artist != value && value != " ")
                {
                    _Artist = value;
                    OnPropertyChanged("Artist");
                }
            }
        }
        private string _AlbumArtist = "";
        public string AlbumArtist
        {
            get
            {
                return _AlbumArtist;
            }
            set
            {
                if (_AlbumArtist != value && value != " ")
                {
                    _AlbumArtist = value;
                    OnPropertyChanged("AlbumArtist");
                }
            }
        }
        private string _Album = "";
        public string Album
        {
            get
            {
                return _Album;
            }
            set
            {
                if (_Album != value && value != " ")
                {
                    _Album = value;
                    OnPropertyChanged("Album");
                }
            }
        }
        private string _Composer = "";
        public string Composer
        {
            get
            {
                return _Composer;
            }
            set
            {
                if (_Composer != value && value != " ")
                {
                    _Composer = value;
                    OnPropertyChanged("Composer");
                }
            }
        }
        private string _DateReleased = string.Empty;
        public string DateReleased
        {
            get
            {
                return _DateReleased;
            }

            set
            {
                if (_DateReleased != value && value != " ")
                {
                    _DateReleased = value;
                    OnPropertyChanged("DateReleased");
                }
            }
        }
        /// <summary>
        /// Starts as null rather than "" like the other fields; IsGenre is false in both cases.
        /// </summary>
        private string _Genre;
        public string Genre
        {
            get
            {
                return _Genre;
            }
            set
            {
                if (_Genre != value && value != " ")
                {
                    _Genre = value;
                    OnPropertyChanged("Genre");
                }
            }
        }

        /// <summary>
        /// Read through the host on each access rather than cached.
        /// </summary>
        public List<string> GenreList
        {
            get
            {
                return PluginHost.MetadataManager.GenreManager.GenreList;
            }
        }

        public byte[] AlbumArt
        {
            get;
            set;
        }

        /// <summary>
        /// Decodes on every read and has no stored image. It returns null when AlbumArt is null,
        /// when it is an empty array, or when decoding fails.
        /// </summary>
        public BitmapImage AlbumArtImage
        {
            get
            {
                BitmapImage result = null;
                if (AlbumArt != null)
                {
                    result = ByteToBitmapImage(AlbumArt);
                }
                return result;
            }
        }

        public bool IsEditable
        {
            get;
            set;
        }
        /// <summary>
        /// These flags are computed from the current string each time they are read; null and ""
        /// both give false.
        /// </summary>
        public bool IsAlbum
        {
            get
            {
                return !string.IsNullOrEmpty(Album);
            }
        }
        public bool IsArtist
        {
            get
            {
                return !string.IsNullOrEmpty(Artist);
            }
        }
        public bool IsAlbumArtist
        {
            get
            {
                return !string.IsNullOrEmpty(AlbumArtist);
            }
        }
        public bool IsComposer
        {
            get
            {
                return !string.IsNullOrEmpty(Composer);
            }
        }
        public bool IsDateReleased
        {
            get
            {
                return !string.IsNullOrEmpty(DateReleased);
            }
        }
        public bool IsGenre
        {
            get
            {
                return !string.IsNullOrEmpty(Genre);
            }
        }
        /// <summary>
        /// Plain flag: AddFilesCommand_Execute sets it to true and DeleteAlbumArtCommand_Execute
        /// sets it to false.
        /// </summary>
        public bool IsAlbumArt
        {
            get;
            set;
        }

        public MultiSelectedRegistrationInfoVM(IPluginHost pluginHost)
        {
            PluginHost = pluginHost;
        }

        /// <summary>
        /// Returns null for a zero-length array, and catches and traces any decode error, also
        /// returning null.
        /// </summary>
        private BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage resultImg = null;

            try
            {
                if (bytes.Length > 0)
                {
                    resultImg = new BitmapImage();
                    MemoryStream ImgStream = new MemoryStream(bytes);
                    // The stream already wraps the same array, so this writes the same bytes over
                    // themselves. It leaves Position at the end, which is why the next line resets
                    // it.
                    ImgStream.Write(bytes, 0, bytes.Length);
                    // Without this reset, decoding would start at the end of the stream and find
                    // no data.
                    ImgStream.Position = 0;

                    resultImg.BeginInit();
                    // The decoder ignores any color profile embedded in the image.
                    resultImg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;

                    // The MemoryStream is not disposed here; it stays referenced as StreamSource,
                    // which BitmapImageToByte reads back.
                    resultImg.StreamSource = ImgStream;
                    resultImg.EndInit();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                resultImg = null;
            }

            return resultImg;
        }

        /// <summary>
        /// Reads back the bytes behind an image's StreamSource. It returns null for a null image, a
        /// missing or empty stream, or any exception.
        /// </summary>
        private byte[] BitmapImageToByte(BitmapImage image)
        {
            byte[] result = null;
            if (image == null)
                return result;

            try
            {
                if (image.StreamSource != null)
                {
                    // The using block disposes the image's source stream once the bytes are read,
                    // so the stream cannot be read a second time afterwards.
                    using (Stream stream = image.StreamSource)
                    {
                        if (stream != null && stream.Length > 0)
                        {
                            using (var br = new System.IO.BinaryReader(stream))
                            {
                                stream.Position = 0;
                                // The length is cast to int, so a stream longer than int.MaxValue
                                // bytes cannot be read in one call.
                                result = br.ReadBytes((int)stream.Length);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Loads a whole file into a byte array sized to the file length. Any exception, such as a
        /// missing file, is traced and the method returns null.
        /// </summary>
        private byte[] ImageToBinary(string imagePath)
        {
            byte[] buffer = null;
            try
            {
                FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)fs.Length);
                fs.Close();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return buffer;
        }

        #region ConfirmCommand
        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    // Each command is created on first access and then reused; its can-execute
                    // check always returns true.
                    _ConfirmCommand = new RelayCommand(ConfirmCommand_Execute, (object canexecute) => { return true; });
                }
                return _ConfirmCommand;
            }
        }

        /// <summary>
        /// The parameter is expected to be the popup itself. Any other object, or null, does
        /// nothing, and exceptions from closing are shown in a message box.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            try
            {
                MultiSelectedRegistrationInfo frame = sender as MultiSelectedRegistrationInfo;
                if (frame != null)
                {
                    // DialogResult is set before Close, so handlers that run on close already see
                    // the accepted result.
                    frame.DialogResult = true;
                    frame.Close();
                }
            }
            catch (Exception ex)
            {
                KiesMessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region CancelCommand
        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(CancelCommand_Execute, (object canexecute) => { return true; });
                }
                return _CancelCommand;
            }
        }

        /// <summary>
        /// Mirrors ConfirmCommand_Execute with DialogResult false, but has no exception handling.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            MultiSelectedRegistrationInfo frame = sender as MultiSelectedRegistrationInfo;

            if (frame != null)
            {
                frame.DialogResult = false;
                frame.Close();
            }
        }
        #endregion

        #region AddFilesCommand
        private RelayCommand _AddFilesCommand;
        public ICommand AddFilesCommand
        {
            get
            {
                if (_AddFilesCommand == null)
                {
                    _AddFilesCommand = new RelayCommand(AddFilesCommand_Execute, (object canexecute) => { return true; });
                }

                return _AddFilesCommand;
            }
        }

        public void AddFilesCommand_Execute(object sender)
        {
            // The default photo folder is created if it is missing.
            string sCurrentFolder = PluginHost.EnvironVar.DefaultPhotoFolder;
            if (!Directory.Exists(sCurrentFolder))
            {
                Directory.CreateDirectory(sCurrentFolder);
            }
            var dialog = PluginHost.CommonDialog.OpenFileDlg;
            dialog.Filter = "Image Files (*.bmp, *.jpg,*.gif,*.png)|*.bmp;*.jpg;*.gif;*.png";
            // Only one image can be picked.
            dialog.IsMultiSelect = false;
            if (dialog.ShowDialog())
            {
                string imagePath = dialog.FileName;

                // The result is null if the file could not be read.
                AlbumArt = ImageToBinary(imagePath);
                IsAlbumArt = true;

                // AlbumArt is an auto-property that raises no change notification itself, so this
                // raise makes bindings re-read AlbumArtImage and decode the new bytes.
                OnPropertyChanged("AlbumArtImage");
            }
        }
        #endregion AddFilesCommand

        #region DeleteAlbumArtCommand
        private RelayCommand _DeleteAlbumArtCommand;
        public ICommand DeleteAlbumArtCommand
        {
            get
            {
                if (_DeleteAlbumArtCommand == null)
                {
                    _DeleteAlbumArtCommand = new RelayCommand(DeleteAlbumArtCommand_Execute, (object canexecute) => { return true; });
                }

                return _DeleteAlbumArtCommand;
            }
        }

        /// <summary>
        /// Clears the bytes and raises the notification, so the bound image reads null.
        /// </summary>
        public void DeleteAlbumArtCommand_Execute(object sender)
        {
            AlbumArt = null;
            OnPropertyChanged("AlbumArtImage");
            IsAlbumArt = false;
        }
        #endregion DeleteAlbumArtCommand
    }
}
