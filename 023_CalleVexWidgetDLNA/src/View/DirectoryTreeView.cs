/*
 * Shows the machine's drives and their folders in a tree built from DirectoryTreeViewItem nodes.
 * RefreshTree rebuilds the top level from the current drive list. SetStartFolder calls it and then
 * walks down from the matching drive, populating and expanding each level until the given folder
 * is selected. GetSelectedFolders searches the tree depth first for the selected node's path, and
 * GetAllFolders lists fixed-drive roots without touching the tree.
 */
namespace CalleVex.Widget.DLNA.View
{
    using System.Windows.Controls;
    using System.IO;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Common;
    using System.Windows.Media.Imaging;
    using System;

    public class DirectoryTreeView : TreeView
    {
        public DirectoryTreeView()
        {
        }

        public void RefreshTree()
        {
            // BeginInit and EndInit bracket the rebuild, so the control handles the cleared and
            // re-added items as one batch.
            this.BeginInit();
            this.Items.Clear();

            // Get the logical drives and insert them into the tree view
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo driveInfo in allDrives)
            {
                char cLabel = driveInfo.Name.ToUpper()[0];
                DirectoryTreeViewItem item = new DirectoryTreeViewItem(driveInfo.RootDirectory);
                // VolumeLabel is read only after the A/B and IsReady checks pass, because reading
                // it on a drive that is not ready throws. Name looks like "C:\", and Remove(2, 1)
                // strips the backslash, giving for example "Data(C:)".
                if (cLabel != 'A' && cLabel != 'B' && driveInfo.IsReady == true && driveInfo.VolumeLabel.Length > 0)
                    item.Text = string.Format("{0}({1})", driveInfo.VolumeLabel, driveInfo.Name.Remove(2, 1));
                else
                {
                    string str = "";
                    switch (driveInfo.DriveType)
                    {
                        case DriveType.Fixed:
                            str = "Local Disk";
                            break;
                        case DriveType.CDRom:
                            str = "CD/DVD Rom";
                            break;
                        case DriveType.Network:
                            str = "Network Drive";
                            break;
                        default:
                            break;
                    }
                    if (str.Length > 0)
                    {
                        item.Text = string.Format("{0}({1})", str, driveInfo.Name.Remove(2, 1));
                    }
                    else
                    {
                        // Drive types without a fixed label fall back to the enum name, so an
                        // unlabelled removable drive E:\ shows as "Removable(E:)".
                        item.Text = string.Format("{0}({1})", driveInfo.DriveType, driveInfo.Name.Remove(2, 1));
                    }
                }

                if (cLabel == 'A' || cLabel == 'B')
                {
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(
                        new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png")
                    );
                }
                else if (driveInfo.DriveType == DriveType.CDRom)
                {
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(
                        new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png")
                    );
                }
                else
                {
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(
                        new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png")
                    );
                }
                // An item is built for every drive, but only fixed and removable ones are added to
                // the tree.
                if (driveInfo.DriveType == DriveType.Fixed || driveInfo.DriveType == DriveType.Removable)
                    this.Items.Add(item);

                // Populate is skipped for drives A and B and for drives that are not ready, such
                // as an empty card reader.
                if (cLabel != 'A' && cLabel != 'B' && driveInfo.IsReady)
                {
                    item.Populate();
                }
            }
            this.EndInit();
        }
        public System.Collections.ArrayList GetAllFolders()
        {
            System.Collections.ArrayList arResult = new System.Collections.ArrayList();

            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo driveInfo in allDrives)
            {
                char cLabel = driveInfo.Name.ToUpper()[0];
                // Lists only fixed drives other than A and B, as root paths such as "C:\".
                if (driveInfo.DriveType == DriveType.Fixed && cLabel != 'A' && cLabel != 'B')
                {
                    arResult.Add(driveInfo.RootDirectory.FullName);
                }
            }
            return arResult;
        }
        public string GetSelectedFolders()
        {
            string strResult = null;
            GetSelectedFoldersInChildTreeitem(this.Items, ref strResult);
            return strResult;
        }
        /// <summary>
        /// Pre-order depth-first search: a node is checked before its children, and the first
        /// selected node wins. strResult is left untouched, null when called from
        /// GetSelectedFolders, if nothing is selected. The foreach casts each item to
        /// DirectoryTreeViewItem, so an item of any other type throws.
        /// </summary>
        public bool GetSelectedFoldersInChildTreeitem(System.Windows.Controls.ItemCollection items, ref string strResult)
        {
            foreach (DirectoryTreeViewItem dirTreeItem in items)
            {
                if (dirTreeItem.IsSelected)
                {
                    strResult = dirTreeItem.DirectoryInfo.FullName;
                    return true;
                }
                if (dirTreeItem.HasItems)
                {
                    if (GetSelectedFoldersInChildTreeitem(dirTreeItem.Items, ref strResult))
                        return true;
                }
            }
            return false;
        }
        public bool SetFolderSelect(System.Windows.Controls.ItemCollection items, string folderPath)
        {
            string sFolder;
            foreach (DirectoryTreeViewItem dirTreeItem in items)
            {
                // Nodes whose path is longer than the target cannot lead to it and are skipped,
                // which also keeps the Substring below in range.
                if (dirTreeItem.DirectoryInfo.FullName.Length > folderPath.Length)
                    continue;

                sFolder = folderPath.Substring(0, dirTreeItem.DirectoryInfo.FullName.Length);

                // Case-insensitive prefix test. For the target "C:\Users\Me", root "C:\" matches
                // and is populated and expanded; the search then continues in "C:\Users" and
                // reaches "C:\Users\Me", which is selected. A sibling such as "C:\User" also
                // passes the prefix test, so its subtree is searched, and when that finds nothing
                // the loop moves on.
                if (string.Equals(dirTreeItem.DirectoryInfo.FullName.ToLower(), sFolder.ToLower()))
                {
                    if (dirTreeItem.DirectoryInfo.FullName.ToLower() == folderPath.ToLower())
                    {
                        dirTreeItem.IsSelected = true;
                        return true;
                    }
                    else
                    {
                        dirTreeItem.Populate();
                        dirTreeItem.IsExpanded = true;
                        if (SetFolderSelect(dirTreeItem.Items, folderPath))
                            return true;
                    }
                }
            }
            return false;
        }

        public void SetStartFolder(string fullPath, string deviceName)
        {
            this.RefreshTree();

            // A path that does not exist leaves the refreshed tree with nothing newly selected.
            if (Directory.Exists(fullPath))
            {
                SetFolderSelect(this.Items, fullPath);
            }
        }
    }
}
