/*
 * Fills a tree view with starting folders: the desktop, the personal documents folder, and the
 * fixed and removable drives, each with a label and an icon. Every node is a DirectoryTreeViewItem
 * that loads its children through Populate. SetStartFolder rebuilds the tree, then walks down
 * toward a path, populating and expanding each ancestor node until it selects the folder itself.
 * GetSelectedFolders searches the loaded nodes for the selected one and returns its path.
 * GetAllFolders separately lists the root paths of fixed drives.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Controls;
using System.Windows;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// Directory tree view.
    /// </summary>
    public class DirectoryTreeView : TreeView
    {
        public DirectoryTreeView()
        {

        }


        
        /// <summary>
        /// Re-create tree view.
        /// </summary>
        public void RefreshTree()
        {

            // Set no update
            this.BeginInit();
            // Clear items
            this.Items.Clear();

            // Set root
            DirectoryTreeViewItem itemDesk = new DirectoryTreeViewItem(
                                                new DirectoryInfo(
                                                    Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)));
            // The node's Text is a localized name rather than the folder path.
            itemDesk.Text = CalleVex.Common.Resources.Res.SBR_Desktop;
            this.Items.Add(itemDesk);
            itemDesk.Populate();

            // Personal folder
            DirectoryTreeViewItem itemMyDoc = new DirectoryTreeViewItem(
                        new DirectoryInfo(
                            Environment.GetFolderPath(Environment.SpecialFolder.Personal)));

            itemMyDoc.Text = CalleVex.Common.Resources.Res.SBR_MyDocument;
            this.Items.Add(itemMyDoc);
            itemMyDoc.Populate();

            // All Drives
            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives)
            {

                // Drive letters A and B never get a volume label and are never populated.
                char index = drive.Name.ToUpper()[0];
                DirectoryTreeViewItem item = new DirectoryTreeViewItem(drive.RootDirectory);
                
                // IsReady is tested before VolumeLabel because reading the label of a drive that
                // isn't ready throws an IOException. Short-circuit evaluation keeps that order.
                if (
                    index != 'A' &&
                    index != 'B' &&
                    drive.IsReady &&
                    drive.VolumeLabel.Length > 0
                    )
                {
                    // Name.Remove(2, 1) drops the trailing separator. For example, a drive labeled
                    // "Data" named "D:\" shows as "Data(D:)".
                    item.Text = string.Format("{0}({1})", drive.VolumeLabel, drive.Name.Remove(2, 1));
                }
                else
                {
                    string sType = "";
                    switch (drive.DriveType)
                    {
                        case DriveType.Fixed:
                            sType = "Local Disk";
                            break;
                        case DriveType.CDRom:
                            sType = "CD/DVD Rom";
                            break;
                        case DriveType.Network:
                            sType = "Network Drive";
                            break;
                    }
                    // Types other than the three listed fall back to the enum name. For example,
                    // an unlabeled removable drive "E:\" shows as "Removable(E:)".
                    if (sType.Length > 0)
                        item.Text = string.Format("{0}({1})", sType, drive.Name.Remove(2, 1));
                    else
                        item.Text = string.Format("{0}({1})", drive.DriveType, drive.Name.Remove(2, 1));
                }
                
                // CD-ROM drives get their own icon. All others, including A and B, use the drive
                // icon.
                if (index == 'A' || index == 'B')
                    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(
                                new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                else
                {
                    if (drive.DriveType == DriveType.CDRom)
                        item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(
                                    new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png"));
                    else
                        item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(
                                    new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }
                // Add in "This Computer"
                if (drive.DriveType == DriveType.Fixed || drive.DriveType == DriveType.Removable)
                    this.Items.Add(item);
                // Populate item if drive is ready
                if (index != 'A' && index != 'B' && drive.IsReady)
                {
                    item.Populate();
                }
            }
            // Restore Update
            this.EndInit();
        }
        
        /// <summary>
        /// Returns all hard disk for this computer.
        /// </summary>
        public ArrayList GetAllFolders()
        {
            // Non-generic list of strings, each a root path such as "C:\".
            ArrayList arrRet = new ArrayList();
            // All drives
            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives)
            {

                char index = drive.Name.ToUpper()[0];
                
                // Unlike RefreshTree, this leaves out removable drives.
                if (
                    drive.DriveType == DriveType.Fixed &&
                    index != 'A' && index != 'B'
                )
                {
                    arrRet.Add(drive.RootDirectory.FullName);
                }
            }
            return arrRet;
        }

        public string GetSelectedFolders()
        {
            // Stays null when no loaded node is selected.
            string strResult = null;
            GetSelectedFoldersInChildTreeitem(this.Items, ref strResult);
            return strResult;
        }

        /// <summary>
        /// Searches depth-first over nodes already in the tree, so children that haven't been
        /// populated aren't searched. It stops at the first selected node and returns true with
        /// strResult set to that node's full path. The foreach cast assumes every item is a
        /// DirectoryTreeViewItem.
        /// </summary>
        public bool GetSelectedFoldersInChildTreeitem(ItemCollection items, ref string strResult)
        {
            foreach (DirectoryTreeViewItem item in items)
            {
                if (item.IsSelected)
                {
                    strResult = item.DirectoryInfo.FullName;
                    return true;
                }

                if (item.HasItems == true)
                {
                    if (GetSelectedFoldersInChildTreeitem(item.Items, ref strResult) == true)
                        return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Add/Expand the node and select it.
        /// </summary>
        /// <param name="items">Tree view items.</param>
        /// <param name="folderPath">Target folder.</param>
        public bool SetFolderSelect(ItemCollection items, string folderPath)
        {
            
            // Matches by case-insensitive prefix: a node whose full path starts the target path is
            // treated as an ancestor, so it is populated, expanded and searched next. For
            // "C:\Videos\Clips", "C:\" matches, then "C:\Videos", and then the target itself is
            // selected. Nodes with paths longer than the target are skipped before Substring,
            // which would otherwise throw.
            foreach (DirectoryTreeViewItem item in items)
            {
                // If child node is itself or root
                if (item.DirectoryInfo.FullName.Length > folderPath.Length)
                    continue;
                string str = folderPath.Substring(0, item.DirectoryInfo.FullName.Length);
                // Parent and child match
                if (string.Equals(item.DirectoryInfo.FullName.ToLower(), str.ToLower()))
                {
                    // Select item and return
                    if (item.DirectoryInfo.FullName.ToLower() == folderPath.ToLower())
                    {
                        item.IsSelected = true;
                        return true;
                    }
                    // Re-create child itetms.
                    item.Populate();
                    // Expanding after Populate shows the freshly built children on the way down to
                    // the target.
                    item.IsExpanded = true;
                    // Next selection
                    if (SetFolderSelect(item.Items, folderPath))
                        return true;

                }
            }
            return false;
        }




        public void SetStartFolder(string fullPath, string deviceName)
        {
            // Rebuilding first discards any earlier selection and expansion.
            this.RefreshTree();
            // If the path doesn't exist, the rebuilt tree is left with nothing selected.
            if (System.IO.Directory.Exists(fullPath))
            {
                this.SetFolderSelect(this.Items, fullPath);
            }
        }
    }
}
