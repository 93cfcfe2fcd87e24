/*
 * Defines a TreeView whose top-level entries are a fixed list of checkable data categories, chosen
 * by connectMode. Callers read back the checked entries as their label texts, and a helper lists
 * the local fixed drives.
 */
#region Using directives

using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace CalleVex.Widget.BackupRestore
{
	internal class DirectoryTreeViewItem : ImagedTreeViewItem
	{
		#region Constructor	

		public DirectoryTreeViewItem(String name)
		{
			Text = name;
		}
		#endregion

		public void Populate()
		{
		}

		/// <summary>
		/// Calls Populate on each child that is a DirectoryTreeViewItem and skips any other child
		/// type.
		/// </summary>
		protected override void OnExpanded(RoutedEventArgs e)
		{
			base.OnExpanded(e);
			
			//custom code to make sure the children of the children
			// are populated
			foreach (var child in Items)
			{
				var item = child as DirectoryTreeViewItem;
				if (item != null)
				{
					item.Populate();
				}
			}
		}
	}

	internal class DirectoryTreeView : TreeView
	{
		#region Constructor

		/// <summary>
		/// Initialize DirectoryTreeView with the appropriate tree item
		/// </summary>
		public DirectoryTreeView()
		{
			// connectMode is still 0 at this point, so a new tree starts with the first list. To
			// switch lists, set connectMode and then call RefreshTree again.
			RefreshTree();
			
		}
		
		private object GetTreeItem(string name)
		{
			var tvItem = new DirectoryTreeViewItem(name);
			return tvItem;
		}
		#endregion

		/// <summary>
		/// A value of 0 selects the first category list and 1 selects the second. Any other value
		/// leaves the tree empty.
		/// </summary>
		public int connectMode;

		public void RefreshTree()
		{
			BeginInit();
			
			Items.Clear();
			if (connectMode == 0)//IOS
			{
				Items.Add(GetTreeItem("User files from the phone memory (images,videos & music)"));
				Items.Add(GetTreeItem("Contacts"));
				Items.Add(GetTreeItem("Calendar"));
				Items.Add(GetTreeItem("Notes"));
				Items.Add(GetTreeItem("Messages (SMS, MMS, E-mail)"));
				Items.Add(GetTreeItem("Settings"));
				Items.Add(GetTreeItem("Bookmarks"));
			}
			else if (connectMode == 1)//android
			{
				Items.Add(GetTreeItem("User files from the phone memory (images,videos)"));
				Items.Add(GetTreeItem("PIMS (Contacts & Calendar)"));
				Items.Add(GetTreeItem("Messages (SMS, E-Mail)"));
				Items.Add(GetTreeItem("MMS"));
				Items.Add(GetTreeItem("Notes"));
			}

			EndInit();
		}

		public ArrayList GetAllFolders()
		{
			ArrayList rootDirs = new ArrayList();
			DriveInfo[] allDrives = DriveInfo.GetDrives();
			char firstLetter;
			foreach (DriveInfo d in allDrives)
			{
				firstLetter = d.Name.ToUpper()[0];
				if (d.DriveType != DriveType.Network)
				{
					// Keeps only fixed, non-network drives whose letter is not A or B. For
					// example, "C:\" is kept, while a removable or network drive is skipped.
					if (d.DriveType == DriveType.Fixed && firstLetter != 'A' && firstLetter != 'B')
					{
						rootDirs.Add(d.RootDirectory.FullName);
					}
				}
			}
			return rootDirs;
		}

		public ArrayList GetSelectedFolders()
		{
			ArrayList selectedFolders = new ArrayList();
			GetSelectedFoldersInChildTreeitem(this.Items, ref selectedFolders);
			return selectedFolders;
		}

		public void GetSelectedFoldersInChildTreeitem(ItemCollection items, ref ArrayList selectedFolders)
		{
			foreach (DirectoryTreeViewItem item in items)
			{
				// A checked item adds its Text, and its children are not visited because checking
				// already checks its whole subtree. Unchecked items are searched recursively.
				if (item.IsChecked)
				{
					selectedFolders.Add(item.Text);
				}
				else if (item.HasItems)
				{
					GetSelectedFoldersInChildTreeitem(item.Items, ref selectedFolders);
				}
			}
		}

	}
}
