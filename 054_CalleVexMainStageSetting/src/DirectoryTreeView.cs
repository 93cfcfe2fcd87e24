/*
 * Shows the machine's drives and folders as a WPF tree of DirectoryTreeViewItem nodes, and maps
 * between the selected node and a filesystem path. RefreshTree or SetStartFolder fills the root
 * level with drive nodes and asks each node to load its children. GetSelectedFolders searches the
 * tree depth-first for the selected node. SetSelectedFolders walks down one path segment at a
 * time, selecting and expanding the matching nodes. Both walks cast every item to
 * DirectoryTreeViewItem, so the tree must hold only that type.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;

namespace CalleVex.MainStage.Setting
{
    public class DirectoryTreeView : TreeView
    {
        public DirectoryTreeView()
        {
        }


        public void RefreshTree()
        {
            // BeginInit and EndInit bracket the rebuild, so the control defers its initialisation
            // processing until all drive nodes are in place.
            BeginInit();
            //Clear items
            this.Items.Clear();

            //Get all drives
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            char deviceSymbol;
            DirectoryTreeViewItem item;
            string strDeviceType;
            foreach (DriveInfo drive in allDrives)
            {
                // Takes the drive letter from a name such as "c:\" and upper-cases it, so the A
                // and B checks are case-independent.
                deviceSymbol = drive.Name.ToUpper()[0];
                //Calc every driver's Icon
                item = new DirectoryTreeViewItem(drive.RootDirectory);
                // Because of the short-circuit, VolumeLabel is read only after IsReady passes. A
                // and B always fall through to the drive-type labels. A drive "C:\" labelled
                // "System" gets "System(C:)", since Remove(2, 1) drops the trailing backslash.
                if (deviceSymbol != 'A' && deviceSymbol != 'B' && drive.IsReady && drive.VolumeLabel.Length > 0)
                {
                    item.Text = string.Format("{0}({1})", drive.VolumeLabel, drive.Name.Remove(2, 1));
                }
                else
                {
                    // Types other than Fixed, CDRom and Network leave this empty, so the enum name
                    // is shown instead, e.g. "Removable(E:)".
                    strDeviceType = "";
                    switch (drive.DriveType)
                    {
                        case DriveType.Fixed:
                            strDeviceType = "Local Disk";
                            break;
                        case DriveType.CDRom:
                            strDeviceType = "CD/DVD Rom";
                            break;
                        case DriveType.Network:
                            strDeviceType = "Network Drive";
                            break;
                    }

                    if (strDeviceType.Length > 0)
                    {
                        item.Text = string.Format("{0}({1})", strDeviceType, drive.Name.Remove(2, 1));
                    }
                    else
                    {
                        item.Text = string.Format("{0}({1})", drive.DriveType, drive.Name.Remove(2, 1));
                    }
                }
                // Only CD drives get their own icon; A, B and every other type share Drive.png.
                if (deviceSymbol == 'A' || deviceSymbol == 'B')
                {
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }
                else if (drive.DriveType == DriveType.CDRom)
                {
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png"));
                }
                else
                {
                    item.SelectedImage = item.UnselectedImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
                }
                // Only fixed drives are added to the tree; items built for other drive types are
                // not shown.
                if (drive.DriveType == DriveType.Fixed)
                {
                    this.Items.Add(item);
                }
                //Populate computer automatically 
                if (deviceSymbol != 'A' && deviceSymbol != 'B' && drive.IsReady)
                {
                    // Children are loaded for every ready drive other than A or B, whether or not
                    // its item was added above.
                    item.Populate();
                }
            }

            EndInit();
        }

        /// <summary>
        /// Returns the root paths of fixed drives other than A and B, such as "C:\". They are read
        /// from the system, not from the tree's items.
        /// </summary>
        public ArrayList GetAllFolders()
        {
            ArrayList list = new ArrayList();
            DriveInfo[] allDrivers = DriveInfo.GetDrives();
            char deviceSymbol;
            foreach (DriveInfo di in allDrivers)
            {
                deviceSymbol = di.Name.ToUpper()[0];
                if (di.DriveType == DriveType.Fixed && (deviceSymbol != 'A' && deviceSymbol != 'B'))
                {
                    list.Add(di.RootDirectory.FullName);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the FullName of the first selected node found depth-first, or null when nothing
        /// is selected.
        /// </summary>
        public string GetSelectedFolders()
        {
            string strSelectedFolder = null;
            GetSelectedFoldersInChildTreeitem(this.Items, ref strSelectedFolder);
            return strSelectedFolder;
        }

        public void SetSelectedFolders(string strPath)
        {
            // A path that does not exist is ignored, and the selection stays unchanged.
            if (!Directory.Exists(strPath)) return;

            // The trailing backslash makes every segment, including the last, end in a separator,
            // which the segment walk looks for.
            if (!strPath.EndsWith(@"\"))
            {
                strPath += @"\";
            }

            SetSelectedFoldersInChildTreeitem(this.Items, strPath, 0);
            if (this.SelectedItem is DirectoryTreeViewItem)
            {
                (this.SelectedItem as DirectoryTreeViewItem).BringIntoView();
            }
        }

        /// <summary>
        /// Each call handles one level: strName is the path up to the first backslash at or after
        /// nStartIndex. For "C:\Data\Logs\", successive calls take "C:\", "C:\Data\" and
        /// "C:\Data\Logs\". At start 13 no backslash is found, Substring gives "" and the walk
        /// stops. The walk only descends into nodes that already have children.
        /// </summary>
        public void SetSelectedFoldersInChildTreeitem(ItemCollection items, string strPath, int nStartIndex)
        {
            if (!strPath.Contains(@"\")) return;

            string strName = strPath.Substring(0, strPath.IndexOf(@"\", nStartIndex) + 1);
            if (string.IsNullOrEmpty(strName)) return;

            DirectoryInfo di = new DirectoryInfo(strName);
            foreach (DirectoryTreeViewItem item in items)
            {
                // Matching uses only DirectoryInfo.Name, so a drive root compares as "C:\" and a
                // folder by its bare name. The first match at each level wins.
                if (item.DirectoryInfo.Name == di.Name)
                {
                    // Each matched ancestor is selected in turn, so the deepest match reached
                    // stays selected.
                    item.IsSelected = true;

                    if (item.HasItems)
                    {
                        item.IsExpanded = true;
                        SetSelectedFoldersInChildTreeitem(item.Items, strPath, strName.Length);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the selected node's FullName into strResult and returns true. A node's children
        /// are searched only when the node itself is not selected.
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
                if (item.HasItems)
                {
                    if (GetSelectedFoldersInChildTreeitem(item.Items, ref strResult))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Set start folder depends on the receiving fullPath
        /// valid format:
        /// 1. FullPath: "CDEF" deviceName:"TestName" Every letter is shown as one drive node
        /// 2. Fullpath: "MYCOM" deviceName: "TestName" Default Computer Setting To Show
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="deviceName"></param>
        public void SetStartFolder(string fullPath, string deviceName)
        {
            // "MYCOM" rebuilds the full drive list; any other value is read as a string of drive
            // letters.
            if (fullPath == "MYCOM")
            {
                RefreshTree();
                return;
            }
            for (int i = 0; i < fullPath.Length; i++)
            {
                // Each character becomes one root node. With deviceName "TestName", "CD" adds
                // "C:\" and "D:\" labelled "TestName(C:)" and "TestName(D:)". The nodes are
                // appended to the existing items without clearing them.
                string realPath = string.Format(@"{0}:\", fullPath.Substring(i, 1));
                DirectoryInfo di = new DirectoryInfo(realPath);
                DirectoryTreeViewItem item = new DirectoryTreeViewItem(di);
                this.Items.Add(item);
                item.Text = string.Format("{0}({1})", deviceName, realPath.Remove(2, 1));

                item.SelectedImage = item.UnselectedImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.MainStage.Setting;component/Images/XP_Drive_Fixed.ico"));
                item.Populate();
            }
        }
    }

}
