/*
 * Wraps a WinForms save-file dialog for a WPF application and creates the underlying dialog on
 * first use. ShowDialog disables the main window while the modal dialog runs and pre-fills it with
 * DefaultFileName. Afterwards it re-enables the window only when no popup frames are open, clears
 * DefaultFileName and resets the working directory. The media-type overloads first turn the
 * FileFormat list into a filter string through GetFileDialogDefExt.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Kies.Common.Metadata;
using Kies.Common.Util;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using Kies.UI;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace Kies.Common.MainUI
{
	public class SaveFileDialog : ISaveFileDialog
	{
		private System.Windows.Forms.SaveFileDialog _saveFileDlg = null;

		private System.Windows.Forms.SaveFileDialog SaveFileDlg
		{
			get
			{
				// The dialog is created once and reused, so Filter and InitialDirectory set
				// earlier carry over to later calls.
				if (_saveFileDlg == null)
				{
					_saveFileDlg = new System.Windows.Forms.SaveFileDialog();
				}
				return _saveFileDlg;
			}
		}

        public string DefaultFileName { get; set; }
		public string FileName
		{
			get
			{
				if (SaveFileDlg != null)
				{
					return SaveFileDlg.FileName;
				}
				return string.Empty;
			}
		}

        public string InitialDirectory
        {
            get { return SaveFileDlg.InitialDirectory; }
            set
            {
                if (SaveFileDlg != null)
                {
                    SaveFileDlg.InitialDirectory = value;
                }
            }
        }

        public string Filter
		{
			get { return SaveFileDlg.Filter; }
			set { SaveFileDlg.Filter = value; }
		}

		public SaveFileDialog()
		{
            DefaultFileName = string.Empty;
		}

		public bool ShowDialog()
		{
			Application.Current.MainWindow.IsEnabled = false;
			SaveFileDlg.FileName = DefaultFileName;
			DialogResult dr = SaveFileDlg.ShowDialog();

			IPopupFrameCount mainUI = Application.Current.MainWindow as IPopupFrameCount;
			// If the main window does not implement IPopupFrameCount, or another popup is still
			// open, the window stays disabled here.
			if (mainUI != null && mainUI.GetPopupFrameCount == 0)
			{
				Application.Current.MainWindow.IsEnabled = true;
			}

            // Clearing this means each call starts with an empty name unless the caller sets
            // DefaultFileName again.
            DefaultFileName = string.Empty;

            //for Select ContentCopy
            Environment.CurrentDirectory = RegistryManager.WorkingFolder;

            // Any result other than OK, such as Cancel, reports false.
            if (dr != DialogResult.OK)
            {
                return false;
            }
            return true;
		}
	    public bool ShowDialog(EMediaType mediaType, EMediaType excludeMediaType)
		{
			Filter = GetFileDialogDefExt(mediaType, excludeMediaType);
            return ShowDialog();
		}
	    public bool ShowDialog(EMediaType mediaType)
		{
			// Passing NONE as the exclusion keeps every format, unless mediaType is itself NONE,
			// which yields an empty filter.
			return ShowDialog(mediaType, EMediaType.NONE);
		}


		/// <summary>
		/// Builds a filter made of description and pattern pairs: first an all-supported entry
		/// joining every matching extension, then one entry per format, for example "Desc|*a;*b|".
		/// </summary>
		internal static string GetFileDialogDefExt(EMediaType mediaType, EMediaType excludeMediaType)
		{
			FileFormat formatMedia = new FileFormat();
			System.Collections.Generic.IList<FileFormatInfo> mediaList = formatMedia.FileFormatList;
			String defExt = Res.MNU_AllSuportMediaType + "|";
			if (mediaType == excludeMediaType)
			{
				defExt = "";
				return string.Empty;
			}

            foreach (FileFormatInfo file in mediaList)
            {

                // A format is skipped when every bit of its CodecType is also set in
                // excludeMediaType.
                if ((file.CodecType & excludeMediaType) != file.CodecType)
                {
                    if (file.MediaType == mediaType && file.PerformPCScan)
                    {
                        foreach (string ext in file.ExtList)
                        {
                            defExt += "*";
                            defExt += ext;
                            defExt += ";";
                        }
                    }
                }
            }
			if (defExt.Length > 0)
			{
				// Drops the separator after the last pattern, turning "*a;*b;" into "*a;*b".
				defExt = defExt.TrimEnd(new[] { ';' });
			}

			defExt = defExt + "|";

			foreach (FileFormatInfo file in mediaList)
			{
				if ((file.CodecType & excludeMediaType) != file.CodecType)
				{
					if (file.MediaType == mediaType && file.PerformPCScan)
					{
						defExt += file.DialogDesc;
						defExt += "|";
						foreach (string ext in file.ExtList)
						{
							defExt += "*";
							defExt += ext;
							defExt += ";";
						}
						if (defExt.Length > 0)
						{
							defExt = defExt.TrimEnd(new[] { ';' });
						}
						defExt = defExt + "|";
					}
				}
			}
			defExt += "|";
			return defExt;
		}
	}
}
