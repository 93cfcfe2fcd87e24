/*
 * Builds a WPF tree of drive roots and lets callers read or set the selected folder by its path.
 * RefreshTree clears the tree, makes one labelled, iconed DirectoryTreeViewItem per drive, adds
 * only the fixed and removable ones, and populates every ready drive other than A and B.
 * SetStartFolder rebuilds the tree, then SetFolderSelect walks down through nodes whose path is a
 * case-insensitive prefix of the target, populating and expanding each one until the exact match
 * is selected. GetSelectedFolders finds the first selected node depth-first, and GetAllFolders
 * lists fixed-drive roots without touching the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.Collections;

namespace CalleVex.UI.Common
{
	/// <summary>
	/// Summary description for DirectoryTreeView.
	/// </summary>
	public class DirectoryTreeView : TreeView
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DirectoryTreeView() : base()
		{
		}

		/// <summary>
		/// Refreshes the tree by cleaning up all nodes.
		/// Just call this method when the starting directory
		/// needs to be changed.
		/// </summary>
		public void RefreshTree()
		{
			// BeginInit and EndInit bracket the whole rebuild, and Items is cleared first so that
			// repeated calls don't duplicate the drives.
			this.BeginInit();
			Items.Clear();

            DriveInfo[] driveInfo = DriveInfo.GetDrives();

            foreach (var di in driveInfo)
            {
                // The letter is the first character of the name, so "c:\" gives 'C'. A and B never
                // have their volume label read and are never populated.
                char drive = di.Name.ToUpper()[0];

                // add root directory into tree control
                DirectoryTreeViewItem item = new DirectoryTreeViewItem(di.RootDirectory);

                // set text of the root direcotory to a friendly format
                if (drive != 'A' && drive != 'B' && di.IsReady && di.VolumeLabel.Length > 0)
                    item.Text = string.Format("{0}({1})", di.VolumeLabel, di.Name.Remove(2, 1));
                else
                {
                    // Without a usable label the text comes from the drive type, so a fixed "D:\"
                    // becomes "Local Disk(D:)". Remove(2, 1) drops the backslash. Types not listed
                    // fall back to the enum name, as in "Removable(E:)". With a label "Data" on
                    // "C:\", the line above gives "Data(C:)".
                    String driveType = "";
                    switch (di.DriveType)
                    {
                        case DriveType.Fixed: driveType = "Local Disk"; break;
                        case DriveType.CDRom: driveType = "CD/DVD Rom"; break;
                        case DriveType.Network: driveType = "Network Drive"; break;
                    }
                    if (driveType.Length > 0)
                        item.Text = string.Format("{0}({1})", driveType, di.Name.Remove(2, 1));
                    else
                        item.Text = string.Format("{0}({1})", di.DriveType, di.Name.Remove(2, 1));
                }

                // set icon of directory tree
                if (drive == 'A' || drive == 'B')
                {
                    // A and B share Drive.png with every other non-CD drive, so only CD drives get
                    // a different icon.
                    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }
                else if (di.DriveType == DriveType.CDRom)
                {
                    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png"));
                }
                else
                {
                    // Only fixed and removable drives are added below, but any ready drive other
                    // than A and B is still populated, even one that is not added.
                    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }

                // added drive into tree if the drive type is local drive or removable drive
                if (di.DriveType == DriveType.Fixed || di.DriveType == DriveType.Removable)
                    Items.Add(item);

                // now populate with own methods, due to possibly not be ready 
                // such Removeable Media Drive (A:)
                if (drive != 'A' && drive != 'B' && di.IsReady)
                    item.Populate();
            }
			
			// Ends the batch opened by BeginInit above.
			this.EndInit();
		}

        /// <summary>
        /// Returns root paths such as "C:\" as strings, for fixed drives only and never A or B. It
        /// reads DriveInfo directly and ignores the tree's contents.
        /// </summary>
        public System.Collections.ArrayList GetAllFolders()
        {
            System.Collections.ArrayList receivedList = new System.Collections.ArrayList();

            DriveInfo[] driveInfo = DriveInfo.GetDrives();

            foreach (var di in driveInfo)
            {
                char drive = di.Name.ToUpper()[0];

                if (di.DriveType == DriveType.Fixed && (drive != 'A' && drive != 'B'))
                {
                    receivedList.Add(di.RootDirectory.FullName);
                }
            }

            return receivedList;
        }

        /// <summary>
        /// The result is the full path of the first selected node found depth-first, or null when
        /// nothing is selected.
        /// </summary>
        public string GetSelectedFolders()
        {
            String strResult = null;

            GetSelectedFoldersInChildTreeitem(Items, ref strResult);

            return strResult;
        }

        /// <summary>
        /// strResult is written only on a hit, and a true return stops every outer loop at once.
        /// Each item is cast to DirectoryTreeViewItem, so any other item type throws
        /// InvalidCastException.
        /// </summary>
        public bool GetSelectedFoldersInChildTreeitem(ItemCollection items, ref string strResult)
        {
            foreach (DirectoryTreeViewItem item in items)
            {
                if (item.IsSelected == true)
                {
                    strResult = item.DirectoryInfo.FullName;
                    return true;
                }

                if (item.HasItems == true)
                {
                    if (GetSelectedFoldersInChildTreeitem(item.Items, ref strResult))
                        return true;
                }
            }

            return false;
        }


        /// <summary>
        /// A node is skipped when its path is longer than the target or is not a case-insensitive
        /// prefix of it. For "C:\Data\Docs", "C:\" matches as a prefix, so it is populated,
        /// expanded and searched, and the search goes on to "C:\Data" and finally selects
        /// "C:\Data\Docs".
        /// </summary>
        public bool SetFolderSelect(ItemCollection items, string folderPath)
        {
            foreach (DirectoryTreeViewItem item in items)
            {
                if (item.DirectoryInfo.FullName.Length > folderPath.Length)
                    continue;

                string sTemp = folderPath.Substring(0, item.DirectoryInfo.FullName.Length);

                if (String.Equals(item.DirectoryInfo.FullName.ToLower(), sTemp.ToLower()) == false)
                    continue;

                if (item.DirectoryInfo.FullName.ToLower() == folderPath.ToLower())
                {
                    item.IsSelected = true;
                    return true;
                }

                // Populate runs before the recursion so that the children exist to be searched.
                item.Populate();
                item.IsExpanded = true;

                if (SetFolderSelect(item.Items, folderPath))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The tree is always rebuilt, but selection is tried only when fullPath exists on disk.
        /// </summary>
        public void SetStartFolder(String fullPath, String deviceName)
        {
            RefreshTree();

            if (Directory.Exists(fullPath) == true)
                SetFolderSelect(this.Items, fullPath);
        }
	}
}
