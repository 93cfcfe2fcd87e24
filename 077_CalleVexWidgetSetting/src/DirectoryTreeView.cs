/*
 * Shows local drives and their folders in a WPF TreeView built from DirectoryTreeViewItem nodes.
 * RefreshTree rebuilds the roots from DriveInfo.GetDrives, labelling each drive and populating
 * ready ones. SetStartFolder instead adds one root per character of a drive-letter string.
 * Selection is read and set by recursive walks over Items: the getter returns the first selected
 * node's full path in depth-first order, and the setter matches a path one backslash segment at a
 * time, expanding each matched node. GetAllFolders lists fixed-drive root paths without touching
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalleVex.Widget.Setting
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public class DirectoryTreeView : TreeView
    {
        public DirectoryTreeView()
        {
        }

        public void RefreshTree()
        {
            // BeginInit and EndInit bracket the rebuild so the item changes are applied as one
            // batch.
            BeginInit();
            Items.Clear();
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                // First letter of the drive name in upper case, e.g. "c:\" gives 'C'; A and B are
                // kept out of label reading and population.
                char name = drive.Name.ToUpper()[0];
                DirectoryTreeViewItem item = new DirectoryTreeViewItem(drive.RootDirectory);
                if (
                 !((name == 'A') || (name == 'B'))
                 && (drive.IsReady && (drive.VolumeLabel.Length > 0))
                )
                {
                    // Remove(2, 1) drops the backslash, so "C:\" becomes "C:" and a label "System"
                    // gives "System(C:)".
                    item.Text = string.Format("{0}({1})", drive.VolumeLabel, drive.Name.Remove(2, 1));
                }
                else
                {
                    // 드라이브 이름이 없는경우 Local/cd/dvd/Network 명을 표시
                    string volumeName = "";
                    switch (drive.DriveType)
                    {
                        case DriveType.Fixed:
                            volumeName = "Local Disk";
                            break;
                        case DriveType.CDRom:
                            volumeName = "CD/DVD Rom";
                            break;
                        case DriveType.Network:
                            volumeName = "Network Drive";
                            break;
                    }
                    if (volumeName.Length > 0)
                    {
                        item.Text = string.Format("{0}({1})", volumeName, drive.Name.Remove(2, 1));
                    }
                    else
                    {
                        // Drive types without a fixed name show the enum name, e.g.
                        // "Removable(E:)".
                        item.Text = string.Format("{0}({1})", drive.DriveType, drive.Name.Remove(2, 1));
                    }
                }

                if ((name == 'A') || (name == 'B'))
                {
                    item.UnselectedImage = item.SelectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }
                else if (drive.DriveType == DriveType.CDRom)
                {
                    item.UnselectedImage = item.SelectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png"));
                }
                else
                {
                    item.UnselectedImage = item.SelectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }

                // Only fixed drives are added to the tree, although a label and icon are computed
                // for every drive.
                if (drive.DriveType == DriveType.Fixed)
                    Items.Add(item);

                // Only ready drives other than A and B are populated, so an unready fixed drive
                // appears without children.
                if (!((name == 'A') || (name == 'B')) && drive.IsReady)
                {
                    item.Populate();
                }
            }
            EndInit();
        }

        public ArrayList GetAllFolders()
        {
            ArrayList arrList = new ArrayList();

            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives)
            {
                char name = drive.Name.ToUpper()[0];

                if (drive.DriveType == DriveType.Fixed && (name != 'A' && name != 'B'))
                {
                    arrList.Add(drive.RootDirectory.FullName);
                }
            }

            return arrList;
        }

        public string GetSelectedFolders()
        {
            string selectedFolders = null;

            // Stays null when no node is selected.
            GetSelectedFoldersInChildTreeitem(this.Items, ref selectedFolders);

            return selectedFolders;
        }

        public void SetSelectedFolders(string strPath)
        {
            // A nonexistent path changes nothing. A trailing backslash is appended so the last
            // folder is also delimited; "C:\Data\Logs" becomes "C:\Data\Logs\".
            if (!Directory.Exists(strPath)) return;
            if (strPath.Substring(strPath.Length - 1, 1) != "\\") strPath += "\\";
            SetSelectedFoldersInChildTreeitem(Items, strPath, 0);
            if (SelectedItem as DirectoryTreeViewItem != null) (SelectedItem as DirectoryTreeViewItem).BringIntoView();
        }

        public void SetSelectedFoldersInChildTreeitem(ItemCollection items, string strPath, int nStartIndex)
        {
            if (!strPath.Contains("\\")) return;

            // Takes the prefix up to the next backslash at or after nStartIndex. For
            // "C:\Data\Logs\" starting at 0, 3 and 8 this yields "C:\", "C:\Data\" and
            // "C:\Data\Logs\". At 13 IndexOf gives -1 and the prefix is empty, ending the
            // recursion.
            string strCheckPath = strPath.Substring(0, strPath.IndexOf("\\", nStartIndex) + 1);

            if (string.IsNullOrEmpty(strCheckPath)) return;

            DirectoryInfo folderSelected = new DirectoryInfo(strCheckPath);

            foreach (DirectoryTreeViewItem treeitem in items)
            {
                // Compares only the last segment's name ("C:\" for a root, then "Data", "Logs").
                // Each matched node is selected and expanded, and the search descends; it stops at
                // the first unmatched level.
                if (treeitem.DirectoryInfo.Name == folderSelected.Name)
                {
                    treeitem.IsSelected = true;
                    if (treeitem.HasItems)
                    {
                        treeitem.IsExpanded = true;
                        SetSelectedFoldersInChildTreeitem(treeitem.Items, strPath, strCheckPath.Length);
                    }
                    return;
                }
            }
        }

        public bool GetSelectedFoldersInChildTreeitem(ItemCollection items, ref string strResult)
        {
            // Depth-first search that stops at the first selected node; strResult is written only
            // when one is found.
            foreach (DirectoryTreeViewItem treeitem in items)
            {
                if (treeitem.IsSelected)
                {
                    strResult = treeitem.DirectoryInfo.FullName;
                    return true;
                }

                if (treeitem.HasItems)
                {
                    if (GetSelectedFoldersInChildTreeitem(treeitem.Items, ref strResult))
                        return true;
                }
            }
            return false;
        }

        public void SetStartFolder(string fullPath, string deviceName)
        {
            // "MYCOM" rebuilds the full drive list. Any other string is read one character per
            // drive, so "CD" adds roots "C:\" and "D:\", both labelled "{deviceName}(C:)" style
            // with the same name and icon and populated without a readiness check.
            if (fullPath == "MYCOM")
                RefreshTree();
            else
            {
                for (int i = 0; i < fullPath.Length; i++)
                {
                    string key = string.Format("{0}:\\", fullPath.Substring(i, 1));
                    DirectoryInfo rootDirectory = new DirectoryInfo(key);
                    DirectoryTreeViewItem item = new DirectoryTreeViewItem(rootDirectory);

                    Items.Add(item);

                    item.Text = string.Format("{0}({1})", deviceName, key.Remove(2, 1));
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.Setting;component/Images/XP_Drive_Fixed.ico"));
                    item.Populate();
                }
            }
        }
    }

}
