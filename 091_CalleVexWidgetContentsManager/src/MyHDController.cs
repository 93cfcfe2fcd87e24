/*
 * Builds a checkbox folder tree of the local drives for choosing scan folders, and reads the
 * checked folders back. DirectoryTreeView creates one DirectoryTreeViewItem per drive and fills
 * each ready drive's first level of subfolders. Expanding an item then fills its children's
 * subfolders, so the tree stays one level ahead of what is open. GetSelectedFolders walks the
 * checked items and returns their paths, while GetAllFolders ignores the tree and returns the root
 * of each fixed drive other than A and B.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Widget.ContentsManager.PhotoEx;
using CalleVex.Media;
using System;
using CalleVex.Network;
using System.Windows.Media.Imaging;
using CalleVex.UI.Events;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Management;

namespace CalleVex.Widget.ContentsManager
{
	internal class DirectoryTreeViewItem : ImagedTreeViewItem
	{
		/// <summary>
		/// Directory this item stands for; its FullName is the string that GetSelectedFolders
		/// returns.
		/// </summary>
		readonly System.IO.DirectoryInfo _dir;
		public System.IO.DirectoryInfo DirectoryInfo
		{
			get { return _dir; }
		}

		public DirectoryTreeViewItem(System.IO.DirectoryInfo dir)
		{
			_dir = dir;
			Text = dir.Name;

			SelectedImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/folder_o.png"));
			UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png"));
		}

		public void Populate()
		{
			// Clearing first makes Populate repeatable; if listing the directory then fails, the
			// item is left with no children.
			this.Items.Clear();

            System.IO.DirectoryInfo[] dirs ;

            try
            {
                dirs = _dir.GetDirectories();
            }
            catch
            {
                return;
            }

			// 숨김 또는 Windows 폴더, Program files_폴더 이외의 폴더만 노출 한다.
			string winFolderPath = System.Environment.ExpandEnvironmentVariables("%WinDir%");
			string progFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
			// The path match uses plain Equals, which is ordinal and case-sensitive, unlike the
			// case-insensitive check in ScanWorker.ScanFolder.
			foreach (System.IO.DirectoryInfo dir in dirs)
			{
				if ((dir.Attributes & System.IO.FileAttributes.Hidden) == 0)
				{
					if (dir.FullName.Equals(winFolderPath) == false &&
						dir.FullName.Equals(progFolderPath) == false)
					{
						DirectoryTreeViewItem treeItem = new DirectoryTreeViewItem(dir);
                        // New children start with the parent's current check state.
                        treeItem.IsChecked = this.IsChecked;
						this.Items.Add(treeItem);
					}
				}
			}
		}

		protected override void OnExpanded(RoutedEventArgs e)
		{
			base.OnExpanded(e);
			// Only the children are populated, which gives the grandchildren their own expanders;
			// each expansion rebuilds these lists, so grandchild items are recreated with their
			// parent's current IsChecked.
			foreach (var item in this.Items)
			{
				var treeViewItem = item as DirectoryTreeViewItem;
				if (treeViewItem != null)
				{
					treeViewItem.Populate();
				}
			}
		}
	}

	internal class DirectoryTreeView : TreeView
	{
		public DirectoryTreeView()
		{
			// The tree is filled as soon as it is constructed.
			RefreshTree();
		}
        
		public void RefreshTree()
		{
			// BeginInit and EndInit bracket the rebuild so the control handles the batch of item
			// changes as one initialization.
			this.BeginInit();
			this.Items.Clear();
			System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
			foreach (System.IO.DriveInfo drive in drives)
			{
				char firstChar = drive.Name.ToUpper()[0];
				// A, B 드라이브는 제외시킨다.
				if (drive.DriveType != System.IO.DriveType.Network && firstChar != 'A' && firstChar != 'B')
				{
                    try
                    {
					    DirectoryTreeViewItem item = new DirectoryTreeViewItem(drive.RootDirectory);
					    // VolumeLabel is read only once IsReady is true, because &&
					    // short-circuits; drive name "C:\" with Remove(2, 1) becomes "C:", so a
					    // volume labelled Data shows as "Data(C:)".
					    if (firstChar != 'A' && firstChar != 'B' && drive.IsReady == true && drive.VolumeLabel.Length > 0)
						    item.Text = string.Format("{0}({1})", drive.VolumeLabel, drive.Name.Remove(2, 1));
					    else
					    {
						    string szDriveName = "";
						    switch (drive.DriveType)
						    {
							    case System.IO.DriveType.Fixed:
								    szDriveName = Res.CMN_LocalDisk;
								    break;

							    case System.IO.DriveType.CDRom:
								    szDriveName = Res.CMN_CDDVDROM;
								    break;

							    case System.IO.DriveType.Network:
								    szDriveName = Res.CMN_NetworkDrive;
								    break;
						    }

						    // Drive types with no resource name fall back to the enum name, so a
						    // removable drive E shows as "Removable(E:)".
						    if (szDriveName.Length > 0)
							    item.Text = string.Format("{0}({1})", szDriveName, drive.Name.Remove(2, 1));
						    else
							    item.Text = string.Format("{0}({1})", drive.DriveType, drive.Name.Remove(2, 1));
					    }

					    // 드라이브 아이콘 추가
					    if (firstChar == 'A' || firstChar == 'B')
					    {
						    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
					    }
					    else if (drive.DriveType == System.IO.DriveType.CDRom)
					    {
						    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png"));
					    }
					    else
					    {
						    item.SelectedImage = item.UnselectedImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png"));
					    }

					    this.Items.Add(item);

					    // Only ready drives are filled one level deep; a drive that is not ready,
					    // such as an empty optical drive, is listed without children.
					    if (firstChar != 'A' && firstChar != 'B'
						    && drive.IsReady == true)
						    item.Populate();
                    }
                    catch(Exception e)
                    {
                        // A failure on one drive is logged and the loop moves on to the next
                        // drive.
                        OBRARENLogger.Log("[CTM] AutoScan TreeView: " + e.ToString());
                    }
				}
			}
			this.EndInit();
            
		}

		/// <summary>
		/// Returns root paths such as "C:\" for fixed drives only, whatever is checked in the tree.
		/// </summary>
		public ArrayList GetAllFolders()
		{
			ArrayList arrListFolders = new ArrayList();
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();

			foreach (System.IO.DriveInfo drive in drives)
			{
                char firstChar = drive.Name.ToUpper()[0];
				if (drive.DriveType != System.IO.DriveType.Network && drive.DriveType == System.IO.DriveType.Fixed &&
                    firstChar != 'A' && firstChar != 'B') // A, B 드라이브는 제외시킨다.
				{
					arrListFolders.Add(drive.RootDirectory.FullName);
				}
			}

			return arrListFolders;
		}

		public ArrayList GetSelectedFolders()
		{
			ArrayList arrListFolders = new ArrayList();
            GetSelectedFoldersInChildTreeitem(this.Items, ref arrListFolders);
            
			return arrListFolders;
		}

		/// <summary>
		/// A checked item adds its own path and is not searched further, so its subfolders are not
		/// listed separately; an unchecked item is searched deeper, but only among children that
		/// Populate has already created. The foreach casts every item, so the collection may hold
		/// only DirectoryTreeViewItem objects.
		/// </summary>
		public void GetSelectedFoldersInChildTreeitem(ItemCollection items, ref ArrayList selectedFolders)
		{
            foreach (DirectoryTreeViewItem item in items)
            {
				if (item.IsChecked == true)
				{
					selectedFolders.Add(item.DirectoryInfo.FullName);
				}
				else if (item.HasItems == true)
				{
					GetSelectedFoldersInChildTreeitem(item.Items, ref selectedFolders);
				}
			}
		}



	}
}
