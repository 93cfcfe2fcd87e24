/*
 * A folder node of a directory tree that loads its subfolders lazily. Populate fills a node with
 * one child per visible subfolder. Expanding a node populates each of its children, so the tree is
 * loaded one level deeper than the user has opened, and each child's expander can show whether it
 * has subfolders. A root node only gets children once something calls Populate on it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CalleVex.UI.Common
{
    public class DirectoryTreeViewItem : ImagedTreeViewItem
    {
        private readonly DirectoryInfo _dir;
        
        public DirectoryInfo DirectoryInfo
        {
            get
            {
                return this._dir;
            }
        }
        
        public void Populate()
        {
            this.Items.Clear();
            
            DirectoryInfo[] dirs;
            // A folder that cannot be listed leaves the node empty instead of throwing, because
            // the Clear above has already run.
            try
            {
                dirs = this._dir.GetDirectories();
            }
            catch
            {
                return;
            }
            
            foreach (DirectoryInfo dir in dirs)
            {
                // Any folder marked System or Hidden is skipped, since either flag makes the OR of
                // the masked bits non-zero.
                if ((((dir.Attributes & FileAttributes.System) | (dir.Attributes & FileAttributes.Hidden)) != 0))
                {
                    continue;
                }
                
                DirectoryTreeViewItem item = new DirectoryTreeViewItem(dir);
                this.Items.Add(item);
            }
        }
        
        public DirectoryTreeViewItem(DirectoryInfo dir)
        {
            this._dir = dir;
            this.Text = dir.Name;
            this.SelectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/folder_o.png"));
            this.UnselectedImage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png"));
        }
        
        protected override void OnExpanded(RoutedEventArgs e)
        {
            base.OnExpanded(e);
            
            foreach (object item in this.Items)
            {
                DirectoryTreeViewItem dirViewItem = item as DirectoryTreeViewItem;
                if (dirViewItem != null)
                {
                    dirViewItem.Populate();
                }
            }
        }
    }
}
