/*
 * Holds description and extension pairs for file filters, and converts folder paths between
 * backslash form and a '>'-separated display form. The binding Convert maps a List<string> one
 * element at a time. The single-string Convert does the same for one path, and the single-string
 * ConvertBack rebuilds the backslash form.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;


namespace Kies.Plugin.DeviceHost
{ 
	public class fileFilter
	{
		public fileFilter(string desc, string ext)
		{
			Desc = desc;
			Ext = ext;
		}

		public string Ext { get; private set; }
		public string Desc { get; private set; }
	}
    #region OutlookFolderConverter

    public class OutlookFolderConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (!(value is ICollection))
                return null;

            // An ICollection that is not a List<string> gives null here.
            List<string> OutlookFolderList = value as List<string>;

            if (OutlookFolderList == null)
                return null;

            List<string> DisplayOutLookFolderList = new List<string>();

            foreach (string outlookfolder in OutlookFolderList)
            {
                string Folder = outlookfolder;
                // Removing every doubled backslash first stops the leading pair from becoming
                // '>>'. For example, \\Personal Folders\Contacts becomes Personal
                // Folders>Contacts.
                Folder = Folder.Replace("\\\\", "");
                Folder = Folder.Replace("\\", ">");
                DisplayOutLookFolderList.Add(Folder);
            }

            return DisplayOutLookFolderList;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return null;
        }

        public string Convert(object value)
        {
            if (!(value is string))
                return null;

            string OutlookFolder = value as string;

            // A null, empty or non-string value gives null rather than an empty path.
            if (string.IsNullOrEmpty(OutlookFolder))
                return null;

            string Folder = OutlookFolder;

            Folder = Folder.Replace("\\\\", "");
            Folder = Folder.Replace("\\", ">");
            
            return Folder;
        }

        public string ConvertBack(object value)
        {
            if (!(value is string))
                return null;

            string OutlookFolder = value as string;

            if (string.IsNullOrEmpty(OutlookFolder))
                return null;

            string Folder = OutlookFolder;
            Folder = Folder.Replace(">", "\\");
            // Only the leading pair is put back, so Personal Folders>Contacts becomes \\Personal
            // Folders\Contacts. A doubled backslash that was inside the path comes back as a
            // single one.
            Folder = "\\\\" + Folder;
            return Folder;

        }
    }
    #endregion
}
