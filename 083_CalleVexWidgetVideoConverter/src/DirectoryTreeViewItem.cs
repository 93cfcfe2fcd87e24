/*
 * Shows a folder as a tree node with open and closed folder images, and fills the tree lazily.
 * Populate lists one level of subdirectories. Expanding a node populates its children, so the tree
 * stays one level ahead of what is visible. A node's own children must be populated before it is
 * expanded.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;

namespace CalleVex.Widget.VideoConverter
{
    public class DirectoryTreeViewItem : ImagedTreeViewItem
    {
        private readonly DirectoryInfo _dir;
        public DirectoryInfo DirectoryInfo { get { return _dir; } }
       
        public DirectoryTreeViewItem(DirectoryInfo dir)
        {
            _dir = dir;
            Text = dir.Name;
            SelectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/folder_o.png"));
            UnselectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png"));
        }
        /// <summary>
        /// Clears the children first, so if listing subdirectories throws for any reason, the node
        /// is left empty.
        /// </summary>
        public void Populate()
        {
            Items.Clear();
            DirectoryInfo[] subDirs;
            try
            {
                subDirs = _dir.GetDirectories();
            }
            catch
            {
                return;
            }

            foreach (var subDir in subDirs)
            {
                var newDir = new DirectoryTreeViewItem(subDir);
                Items.Add(newDir);
            }
        }
        /// <summary>
        /// Each expansion rebuilds every child's subdirectory list from disk, replacing any nodes
        /// built before.
        /// </summary>
        protected override void OnExpanded(RoutedEventArgs e)
        {
            base.OnExpanded(e);

            foreach (var item in Items)
            {
                var dirTVI = item as DirectoryTreeViewItem;
                if (dirTVI != null)
                {
                    dirTVI.Populate();
                }
            }
        }
    }
}
