/*
 * Keeps the phonebook's list of recently opened contact files. RecentlyOpenedFile wraps one file
 * path as a playlist tree entry with a display name, a date and a Delete context menu.
 * RecentlyOpenedFiles is an observable collection of these entries that validates, deduplicates
 * and caps additions at nine, and it copies every change into a shared playlist list and into
 * application settings. Load rebuilds entries from a backup file of paths under the user's
 * documents folder, and Save writes the paths back, one per line. Display names that collide
 * across different paths get a numeric suffix such as "(1)".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.IO;
using System.Collections.Specialized;
using System.Windows.Controls;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.Interface.Multimedia;
using Kies.Interface.Framework;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// Holds one file path as a playlist entry. When it is built without force and the file is
    /// missing, the constructor returns early and FullPath, DisplayName, Date and ContextMenu all
    /// stay null.
    /// </summary>
    [Serializable]
    public class RecentlyOpenedFile : ViewModelBase, IPluginPlaylist
    {
        private string _fullPath;
        public string FullPath
        {
            get { return _fullPath; }
        }

        private string _displayName;
        public override string DisplayName
        {
            get { return _displayName; }

        }

        string _date;
        public string Date
        {
            get { return _date; }
        }

        public RecentlyOpenedFile(string fullPath, ICommand deleteCommand)
            : this(fullPath, deleteCommand, false)
        {


        }

        public RecentlyOpenedFile(string fullPath, ICommand deleteCommand, bool isForceAdd)
        {


            // A forced entry is dated now and need not exist on disk. Otherwise a missing file
            // stops construction before any field is set, and the resulting null FullPath makes
            // Add reject the entry.
            if (isForceAdd)
            {
                _date = DateTime.Now.ToString();
            }
            else
            {

                if (false == File.Exists(fullPath))
                {
                    return;
                }

                _date = File.GetLastWriteTime(fullPath).ToString();
            }


            _fullPath = fullPath;
            // The tree shows the bare file name, so C:\data\home.csv appears as home.csv. Name
            // collisions are resolved later by the collection.
            _displayName = Path.GetFileName(fullPath);

            ContextMenu ctxMenu = new ContextMenu();

            MenuItem deleteMenu = new MenuItem();
            deleteMenu.Header = Res.MNU_Delete;
            deleteMenu.MinWidth = 80;
            deleteMenu.Command = deleteCommand;
            // The entry passes itself as the command parameter, so the delete command receives the
            // exact entry to remove.
            deleteMenu.CommandParameter = this;

            ctxMenu.Items.Add(deleteMenu);

            this.ContextMenu = ctxMenu;
        }


        /// <summary>
        /// Renames the entry and rebuilds the cached PlaylistProperty, which captures the display
        /// name only when it is created; without the rebuild the old name would stay there. The
        /// notifications also cover Name, because Name mirrors DisplayName.
        /// </summary>
        public void ChangeDisplayName(string newName)
        {
            _displayName = newName;

            _property = new PlaylistProperty(this.DisplayName, EContentsType.Phone, this.PlaylistType);

            OnPropertyChanged("DisplayName");
            OnPropertyChanged("Name");
            OnPropertyChanged("PlaylistType");
        }

        #region IPluginPlaylist Members

        /// <summary>
        /// Name mirrors DisplayName and assignments to it are ignored, so any rename has to go
        /// through ChangeDisplayName.
        /// </summary>
        public string Name
        {
            get
            {
                return this.DisplayName; ;
            }
            set
            {
            }
        }


        /// <summary>
        /// Explicit interface implementation that exposes the same path as the public FullPath; the
        /// interface setter is ignored.
        /// </summary>
        string IPluginPlaylist.FullPath
        {
            get
            {
                return this.FullPath;
            }
            set
            {
            }
        }

        /// <summary>
        /// Every recent file reports the same playlist type, and the setter is ignored.
        /// </summary>
        public EPlaylistType PlaylistType
        {
            get
            {
                return EPlaylistType.USER_DUMMY;
            }
            set
            {
            }
        }

        public ContextMenu ContextMenu
        {
            get;
            set;
        }

        private PlaylistProperty _property;
        /// <summary>
        /// Created on first read from the current display name and then cached. ChangeDisplayName
        /// replaces the cached value, and the setter is ignored.
        /// </summary>
        public PlaylistProperty PlaylistProperty
        {
            get 
            {
                if (null == _property)
                {
                    _property = new PlaylistProperty(this.DisplayName, EContentsType.Phone, this.PlaylistType);
                }

                return _property;

            }

            set
            { }
        }


        /// <summary>
        /// The selected and unselected tree states use the same icon, and both setters are ignored.
        /// </summary>
        public string TreeIconPath
        {
            get
            {
                return @"pack://application:,,,/Kies.Theme;component/Images/Contact/Contact_file_icon.png";
            }

            set
            { }
        }

        public string TreeIconSelectedPath
        {
            get
            {
                return @"pack://application:,,,/Kies.Theme;component/Images/Contact/Contact_file_icon.png" ;
            }

            set
            { }
        }

        #endregion
    }

    /// <summary>
    /// Inserts, moves, trims and removals go to both this collection and the plugin's playlist list.
    /// Trimming by index relies on both holding the same order.
    /// </summary>
    public class RecentlyOpenedFiles : ObservableCollection<RecentlyOpenedFile>
    {
        /// <summary>
        /// Add and RemovePath call into this list, so the collection needs a non-null list passed
        /// to its constructor.
        /// </summary>
        ObservableCollection<IPluginPlaylist> _pluginRecentList;

        /// <summary>
        /// Extensions are stored in upper case, and Add upper-cases the file's extension before
        /// comparing, so .csv and .Csv also pass.
        /// </summary>
        private List<string> _allowedExtension = new List<string>() { ".SPB", ".CSV" };

        public RecentlyOpenedFiles(ObservableCollection<IPluginPlaylist> recentList)
        {
            if (recentList != null)
            {
                _pluginRecentList = recentList;

                foreach (IPluginPlaylist item in recentList)
                {
                    // Only RecentlyOpenedFile items are copied, and they go through base.Add. That
                    // skips the validation, reordering and settings write done by this class's
                    // Add.
                    if (item is RecentlyOpenedFile)
                    {
                        base.Add(item as RecentlyOpenedFile);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the path of the backup file that Load reads and Save writes, under the user's
        /// Personal folder. Any exception yields null, which Load treats as having no file.
        /// </summary>
        private static string GetBackupFilePath()
        {
            try
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\quavilor\Kies\PIMS";
                return path + @"\PhonebookRecentlyOpenedFiles.tmp";
            }
            catch (Exception)
            {
                return null;
            }


        }

        /// <summary>
        /// Upper bound on the number of entries kept; Add removes anything at index 9 or beyond.
        /// </summary>
        static int maxCapa = 9;

        /// <summary>
        /// Returns a new playlist list built from the backup file, one path per line, kept in file
        /// order. Blank lines and paths whose files no longer exist are skipped, and a missing
        /// backup file gives an empty list.
        /// </summary>
        public static ObservableCollection<IPluginPlaylist> Load(ICommand deletePlaylistCommand)
        {
            ObservableCollection<IPluginPlaylist> recentList = new ObservableCollection<IPluginPlaylist>();

            string backupPath = GetBackupFilePath();

            if (string.IsNullOrEmpty(backupPath) || !File.Exists(backupPath))
            {
                return recentList;   // empty list
            }

            string[] fileList = File.ReadAllLines(backupPath);
            if (fileList == null && fileList.Length == 0)
            {
                return recentList; // empty list
            }

            foreach (string path in fileList)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (File.Exists(path))
                    {
                        RecentlyOpenedFile recentlyFile = new RecentlyOpenedFile(path, deletePlaylistCommand);

                        // Finds the lowest free suffix for the display name among entries with a
                        // different path, and restarts the scan after each hit. For example, if
                        // home.csv and home.csv(1) are already taken, suffix goes from 0 to 1 to 2
                        // and the entry becomes home.csv(2).
                        int suffix = 0;
                        bool isDup = false;
                        do
                        {
                            isDup = false;

                            foreach (RecentlyOpenedFile item in recentList)
                            {
                                if (item.DisplayName == (suffix > 0 ? string.Format("{0}({1})", recentlyFile.DisplayName, suffix) : recentlyFile.DisplayName) && item.FullPath != recentlyFile.FullPath)
                                {
                                    isDup = true;
                                    suffix++;
                                    break;
                                }
                            }//End of for loop

                        } while (isDup);

                        if (suffix > 0)
                        {
                            recentlyFile.ChangeDisplayName(string.Format("{0}({1})", recentlyFile.DisplayName, suffix));
                        }

                        recentList.Add(recentlyFile);
                    }//End of if clause of File.Exists(path)
                }//End of if clause of (string.IsNullOrEmpty(path))
            }//End of foreach loop of (string file in fileList)

            return recentList;
        }

        /// <summary>
        /// Overwrites the backup file with each entry's full path in collection order, which is the
        /// format Load reads back.
        /// </summary>
        public static void Save(RecentlyOpenedFiles list)
        {
            string backupPath = GetBackupFilePath();

            string[] saveList = new string[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                saveList[i] = list[i].FullPath;
            }

            File.WriteAllLines(backupPath, saveList);
        }


        /// <summary>
        /// Hides the inherited Add so that a plain add inserts at the front, requires an existing
        /// file and updates the settings.
        /// </summary>
        public new void Add(RecentlyOpenedFile item)
        {
            this.Add(item, true);
        }

        public void Add(RecentlyOpenedFile item, bool isInsertFirst)
        {
            this.Add(item, isInsertFirst, false);
        }

        /// <summary>
        /// Validates the entry, then either moves an existing entry with the same path to the front
        /// or stores the new one. It then renames on display-name collisions, trims to maxCapa and
        /// rewrites the settings list.
        /// </summary>
        public void Add(RecentlyOpenedFile item, bool isInsertFirst, bool isForceAdd)
        {

            System.IO.FileInfo fileInfo;
            // Without force the file must exist on disk; with force only a non-empty path and an
            // allowed extension are required.
            if (!isForceAdd)
            {
                if (String.IsNullOrEmpty(item.FullPath))
                {
                    return;
                }

                if (!File.Exists(item.FullPath))
                {
                    return;
                }


              fileInfo = new System.IO.FileInfo(item.FullPath);

              if (!_allowedExtension.Contains(fileInfo.Extension.ToUpper()))
              {
                  return;          //skip add to recent list 
              }
            }
            else
            {
                if (String.IsNullOrEmpty(item.FullPath))
                {
                    return;
                }

                if (!_allowedExtension.Contains(System.IO.Path.GetExtension(item.FullPath).ToUpper()))
                {
                    return;
                }

            }



            bool isDupExist = false;
            RecentlyOpenedFile dupItem = null;


            foreach (RecentlyOpenedFile obj in this)
            {
                if (item.FullPath == obj.FullPath)
                {
                    isDupExist = true;
                    dupItem = obj;
                    break;
                }
            }

            // For a path that is already listed, the new object is not stored. It takes the
            // existing entry's name, and the existing entry moves to index 0 in both lists, so the
            // plugin list must hold that same entry object.
            if (isDupExist && dupItem != null)
            {
                item.ChangeDisplayName(dupItem.DisplayName);

                this.MoveItem(this.IndexOf(dupItem), 0);
                _pluginRecentList.Move(_pluginRecentList.IndexOf(dupItem), 0);
            }
            else
            {
                if (isInsertFirst)
                {
                    this.InsertItem(0, item);
                    _pluginRecentList.Insert(0, item);
                }
                else
                {
                    base.Add(item);
                    _pluginRecentList.Add(item);
                }




                // This is the same suffix search that Load uses. The just-inserted item is skipped
                // by the path check, so it never collides with itself.
                int suffix = 0;
                bool isDup = false;
                do
                {
                    isDup = false;

                    foreach (RecentlyOpenedFile obj in this)
                    {
                        if (obj.DisplayName == (suffix > 0 ? string.Format("{0}({1})", item.DisplayName, suffix) : item.DisplayName) && obj.FullPath != item.FullPath)
                        {
                            isDup = true;
                            suffix++;
                            break;
                        }
                    }//End of for loop

                } while (isDup);

                if (suffix > 0)
                {
                    item.ChangeDisplayName(string.Format("{0}({1})", item.DisplayName, suffix));
                }
            }




            // Drops entries past the cap from both lists at the same index. With nine entries
            // already present and isInsertFirst false, the appended item itself sits at index 9
            // and is removed again.
            while (this.Count > maxCapa)
            {
                this.RemoveAt(maxCapa);
                _pluginRecentList.RemoveAt(maxCapa);
            }



            // Every call that passes validation replaces the persisted path list with the current
            // order, even when a duplicate only moved, and then saves the settings.
            if (global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles == null)
            {
                global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles = new StringCollection();
            }

            if (global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles != null)
            {
                global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles.Clear();

                foreach (RecentlyOpenedFile newItem in this)
                {
                    global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles.Add(newItem.FullPath);
                }

            }

            global::Phonebook.Properties.Settings.Default.Save();

        }

        /// <summary>
        /// Removes the first entry whose FullPath equals path exactly, with a case-sensitive
        /// comparison, from both lists. It then rewrites and saves the settings list as Add does,
        /// and an unknown path still triggers the rewrite and save.
        /// </summary>
        public void RemovePath(string path)
        {
            RecentlyOpenedFile removeFile = null;

            foreach (RecentlyOpenedFile item in this)
            {
                if (item.FullPath == path)
                {
                    removeFile = item;
                    break;
                }
            }

            if (removeFile != null)
            {
                this.Remove(removeFile);
                _pluginRecentList.Remove(removeFile);
            }


            if (global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles == null)
            {
                global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles = new StringCollection();
            }

            if (global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles != null)
            {
                global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles.Clear();

                foreach (RecentlyOpenedFile newItem in this)
                {
                    global::Phonebook.Properties.Settings.Default.RecentlyOpenedFiles.Add(newItem.FullPath);
                }

            }

            global::Phonebook.Properties.Settings.Default.Save();
        }
    }
}
