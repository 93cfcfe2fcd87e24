/*
 * Holds the CD-ripping options that a widget binds to and persists them as strings under a
 * per-user registry key. The constructor first fills fixed option lists: table columns, file-name
 * parts, encoder and quality presets, and delimiters. It then loads saved values, which pick the
 * current preset and delimiter and overwrite flags and positions on list items. Loading maps each
 * stored string to an enum and then to a list item, falling back to a default item for unknown or
 * missing values. SaveRegistry writes the same keys back, and LoadRegistry calls it to seed the
 * key when any file-name value is missing.
 */
using System;
using System.Collections.Generic;
using AMG.Lasso;
using CalleVex.Common.Resources;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Microsoft.Win32;
using RocketDivision.StarBurnX;

namespace CalleVex.Widget.CDRip
{
    public class RippingConfiguration : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Order matters: LoadRegistry looks up items in the lists that Initialize fills, and the
        /// preset lookup indexes the first ripping item.
        /// </summary>
        public RippingConfiguration()
        {
            Initialize();
            LoadRegistry();          
        }

        /// <summary>
        /// Filled once by Initialize and exposed through the list properties; replacing a list
        /// through its setter raises a change but does not reapply the saved settings.
        /// </summary>
        List<RippingTypeItem> rippingTypeList = new List<RippingTypeItem>();
        List<FileNameTypeItem> filenameTypeList = new List<FileNameTypeItem>();
        List<DelimiterItem> delimiterList = new List<DelimiterItem>();
        List<ColumnItem> columnList = new List<ColumnItem>();

        private string filename;
        private bool isRegistContentManager;
        private RippingTypeItem currentRippingTypeItem;
        private DelimiterItem currentDelimiterItem;

        #region Save Setting Value

        /// <summary>
        /// The chosen preset; LoadRegistry sets it from the stored type and quality, and
        /// SaveRegistry reads it without a null check.
        /// </summary>
        public RippingTypeItem CurrentRippingTypeItem
        {
            get { return currentRippingTypeItem; }
            set
            {
                currentRippingTypeItem = value;
                OnPropertyChanged("CurrentRippingTypeItem");
            }
        }

        /// <summary>
        /// Type, Quality and DelimiterType read through the current items and throw if those are
        /// still null, for example when LoadRegistry failed before assigning them.
        /// </summary>
        public MusicType Type
        {
            get { return CurrentRippingTypeItem.Type;  }                           
        }

        public MusicQuality Quality
        {
            get { return CurrentRippingTypeItem.Quality; }
        }

        public string DelimiterType
        {
            get { return CurrentDelimiterItem.Value; }      
        }

        public string FileName
        {
            get { return filename; }
            set
            {
                filename = value;
                OnPropertyChanged("FileName");
            }
        }

        public bool IsRegistContentManager
        {
            get { return isRegistContentManager; }
            set
            {
                isRegistContentManager = value;
                OnPropertyChanged("IsRegistContentManager");
            }
        }
        #endregion

        #region Common Data

        public DelimiterItem CurrentDelimiterItem
        {
            get { return currentDelimiterItem; }
            set
            {
                currentDelimiterItem = value;
                OnPropertyChanged("CurrentDelimiterItem");
            }
        }

        public List<RippingTypeItem> RippingTypeList
        {
            get { return rippingTypeList; }
            set
            {
                rippingTypeList = value;
                OnPropertyChanged("RippingTypeList");
            }
        }

        public FileNameTypeItem CurrentFileNameTypeItem { get; set; }

        public List<FileNameTypeItem> FileNameTypeList
        {
            get { return filenameTypeList; }
            set
            {
                filenameTypeList = value;
                OnPropertyChanged("FileNameTypeList");
            }
        }

        public List<DelimiterItem> DelimiterList
        {
            get { return delimiterList; }
            set
            {
                delimiterList = value;
                OnPropertyChanged("DelimiterList");
            }
        }

        public List<ColumnItem> ColumnList
        {
            get { return columnList; }
            set
            {
                columnList = value;
                OnPropertyChanged("ColumnList");
            }
        }
        #endregion

        #region Initalize

        private void Initialize()
        {            
            // Column positions start as 0 to 3 in this order; LoadRegistry later replaces each
            // Index with the position of the matching entry in the saved ColumnValue.
            columnList.Add(new ColumnItem(ColumnType.Track, Res.CMN_Track, 0, true));
            columnList.Add(new ColumnItem(ColumnType.Title, Res.CMN_Title, 1, true));
            columnList.Add(new ColumnItem(ColumnType.Artist, Res.CTM_MusicArtist, 2, true));
            columnList.Add(new ColumnItem(ColumnType.Time, Res.CMN_Duration, 3, true));

            // The last argument is the list count before each add, so the seven items get indexes
            // 0 to 6 in the order written; only TrackNo and Title pass true as the third argument.
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.AlbumArtist, Res.CMN_Artist, false, true, filenameTypeList.Count));
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.TrackArtist, Res.CTM_MusicArtist, false, true, filenameTypeList.Count));
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.AlbumTitle, Res.CMN_Album, false, true, filenameTypeList.Count));
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.TrackNo, Res.CMN_TrackNo, true, true, filenameTypeList.Count));
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.Title, Res.CMN_Title, true, true, filenameTypeList.Count));
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.Genre, Res.CMN_Genre, false, true, filenameTypeList.Count));
            filenameTypeList.Add(new FileNameTypeItem(FileNameType.Bitrate, Res.CMN_Bitrate, false, true, filenameTypeList.Count));

            // Every listed type except WAV has four qualities, and WAV has only LOW; AAC and MP3HD
            // have no item at all, so GetRippingTypeItem falls back to the first entry, MP3 LOW,
            // for them.
            rippingTypeList.Add(new RippingTypeItem(MusicType.MP3, MusicQuality.LOW, string.Format("MP3/128kbps({0})", Res.CDR_Low_Quality)));
            rippingTypeList.Add(new RippingTypeItem(MusicType.MP3, MusicQuality.NORMAL,string.Format("MP3/192kbps")));
            rippingTypeList.Add(new RippingTypeItem(MusicType.MP3, MusicQuality.HIGH1, string.Format("MP3/256kbps")));
            rippingTypeList.Add(new RippingTypeItem(MusicType.MP3, MusicQuality.HIGH2, string.Format("MP3/320kbps({0})", Res.CDR_Heigh_Quality)));
            rippingTypeList.Add(new RippingTypeItem(MusicType.WMA, MusicQuality.LOW,   string.Format("WMA/128kbps({0})", Res.CDR_Low_Quality)));
            rippingTypeList.Add(new RippingTypeItem(MusicType.WMA, MusicQuality.NORMAL,string.Format("WMA/192kbps")));
            rippingTypeList.Add(new RippingTypeItem(MusicType.WMA, MusicQuality.HIGH1, string.Format("WMA/256kbps")));
            rippingTypeList.Add(new RippingTypeItem(MusicType.WMA, MusicQuality.HIGH2, string.Format("WMA/320kbps({0})", Res.CDR_Heigh_Quality)));
            rippingTypeList.Add(new RippingTypeItem(MusicType.OGG, MusicQuality.LOW, string.Format("OGG/128kbps({0})", Res.CDR_Low_Quality)));
            rippingTypeList.Add(new RippingTypeItem(MusicType.OGG, MusicQuality.NORMAL, string.Format("OGG/192kbps")));
            rippingTypeList.Add(new RippingTypeItem(MusicType.OGG, MusicQuality.HIGH1, string.Format("OGG/256kbps")));
            rippingTypeList.Add(new RippingTypeItem(MusicType.OGG, MusicQuality.HIGH2, string.Format("OGG/320kbps({0})", Res.CDR_Heigh_Quality)));
            rippingTypeList.Add(new RippingTypeItem(MusicType.WAV, MusicQuality.LOW, string.Format("WAV/1411.2kbps({0})", Res.CDR_Lossless)));

            // The third argument is the literal separator saved under the Delimiter key;
            // GetDelimiter maps these same five strings back, so the two must stay in step.
            delimiterList.Add(new DelimiterItem(Delimiter.Sapce,        string.Format(" ({0})", Res.CDR_TT_Space),          " "));
            delimiterList.Add(new DelimiterItem(Delimiter.Dash,         string.Format("- ({0})", Res.CDR_TT_Hyphen),        "-"));            
            delimiterList.Add(new DelimiterItem(Delimiter.Period,       string.Format(". ({0})", Res.CDR_TT_Period),        "."));
            delimiterList.Add(new DelimiterItem(Delimiter.Underscore,   string.Format("_ ({0})", Res.MSW_TIP_Underline),    "_"));
            delimiterList.Add(new DelimiterItem(Delimiter.None,         string.Format("({0})", Res.CTM_NotAvailable),       ""));            
        }      
 
        #endregion

        #region Load & Save Registry

        public void SetSettingValue(string strKey, string strVal)
        {
            // Registry.SetValue creates the key if it does not exist yet, so the first save needs
            // no setup.
            string regKey = "HKEY_CURRENT_USER\\Software\\ExampleVendor\\ExampleSuite\\Widgets\\CalleVex.Widget.CDRip.CDRipWidget";  
            Registry.SetValue(regKey, strKey, strVal);  
        }

        public string GetSettingValue(string strKey)  
        {
            string regKey = "HKEY_CURRENT_USER\\Software\\ExampleVendor\\ExampleSuite\\Widgets\\CalleVex.Widget.CDRip.CDRipWidget";
           
            // Registry.GetValue returns the given default when the value is absent and null when
            // the key itself is absent; the null-coalescing operator turns both into an empty
            // string, so callers never receive null.
            string strValue = (string)Registry.GetValue(regKey, strKey, "") ?? "";
            return strValue;
        }

        private MusicType GetMusicType(string val)
        {
            MusicType type;

            // The cases match MusicType.ToString as written by SaveRegistry; an unknown or empty
            // string becomes MP3.
            switch (val)
            {
                case "MP3":     type = MusicType.MP3;    break;
                case "OGG":     type = MusicType.OGG;    break;
                case "WAV":     type = MusicType.WAV;    break;
                case "WMA":     type = MusicType.WMA;    break;
                case "AAC":     type = MusicType.AAC;    break;
                case "MP3HD":   type = MusicType.MP3HD;  break;
                default:        type = MusicType.MP3;    break;
            }

            return type;
        }

        private MusicQuality GetMusicQuality(string val)
        {
            MusicQuality quality;

            // Unknown or empty text becomes LOW, so together with GetMusicType a fresh key yields
            // MP3 with LOW quality.
            switch (val)
            {
                case "LOW":     quality = MusicQuality.LOW;   break;
                case "NORMAL":  quality = MusicQuality.NORMAL;break;
                case "HIGH1":   quality = MusicQuality.HIGH1; break;
                case "HIGH2":   quality = MusicQuality.HIGH2; break;
                default:        quality = MusicQuality.LOW;   break;
            }

            return quality;        
        }
        
        private Delimiter GetDelimiter(string val)
        {
            Delimiter delimiter;

            // Empty, missing and unknown values all map to None, whose item carries an empty
            // separator.
            switch (val)
            {                
                case "":    delimiter = Delimiter.None;        break;
                case " ":   delimiter = Delimiter.Sapce;       break;
                case "-":   delimiter = Delimiter.Dash;        break;
                case "_":   delimiter = Delimiter.Underscore;  break;
                case ".":   delimiter = Delimiter.Period;      break;
                default:    delimiter = Delimiter.None;        break;
            }

            return delimiter;        
        }

        private RippingTypeItem GetRippingTypeItem(MusicType type, MusicQuality quality)
        {
            // Starts from the first item, so a pair with no match, such as WAV with HIGH2, returns
            // MP3 LOW rather than null; an empty list would throw here.
            RippingTypeItem item = RippingTypeList[0];

            foreach (RippingTypeItem rippingTypeItem in rippingTypeList)
            {
                if (rippingTypeItem.Type == type && rippingTypeItem.Quality == quality)
                {
                    item = rippingTypeItem;
                    break;
                }
            }
            return item;           
        }

        private DelimiterItem GetDelimiterItem(Delimiter delimiter)
        {
                        
            // Falls back to the first item, the space, only when no item has the given type; None
            // matches the last entry.
            DelimiterItem item = DelimiterList[0];

            foreach (DelimiterItem delimiterItem in DelimiterList)
            {
                if (delimiterItem.Type == delimiter)
                {
                    item = delimiterItem;
                    break;
                }
            }
            return item;
        }

        private FileNameTypeItem GetFileNameTypeItem(FileNameType type)
        {
            // Returns null when no item has the type, and SetFileNameTypeItem checks for that
            // case.
            FileNameTypeItem item = null;

            foreach (FileNameTypeItem filenameTypeItem in FileNameTypeList)
            {
                if (filenameTypeItem.Type == type)
                {
                    item = filenameTypeItem;
                    break;
                }
            }
            return item;
        }

        private void SetFileNameTypeItem(FileNameType type, string value)
        {
            FileNameTypeItem item = GetFileNameTypeItem(type);
            // An empty stored value leaves the item's Initialize defaults in place; the flag and
            // the index are both parsed from the same stored string.
            if (item != null && !string.IsNullOrEmpty(value))
            {
               item.IsChecked = FileNameTypeItem.ValueOfBool(value);
               item.Index = FileNameTypeItem.ValueOfIndex(value);
            }
        }
       
        private ColumnItem GetColumnItem(ColumnType type)
        {
            ColumnItem item = null;

            foreach (ColumnItem columnItem in ColumnList)
            {
                if (columnItem.Type == type)
                {
                    item = columnItem;
                    break;
                }
            }
            return item;
        }

        private void SetColumnItem(ColumnType type, string value, int index)
        {
            ColumnItem item = GetColumnItem(type);
            
            // Empty entries are skipped; index is the entry's position in the comma-separated
            // list, not a number parsed from the entry.
            if (item != null && !string.IsNullOrEmpty(value))
            {
                item.Visible = ColumnItem.ValueOfBool(value);
                item.Index = index;
            }
        }

        // Save Registry
        public bool SaveRegistry()
        {
            try
            {
                // bool.ToString gives True or False, which LoadRegistry compares
                // case-insensitively.
                SetSettingValue("IsRegistContentManager", IsRegistContentManager.ToString());
                SetSettingValue("MusicType", CurrentRippingTypeItem.Type.ToString());
                SetSettingValue("MusicQuality", CurrentRippingTypeItem.Quality.ToString());
                              
                // Each file-name item goes to its own key; TrackNo is stored as Tracknum, the same
                // name LoadRegistry reads back.
                foreach (FileNameTypeItem itemType in FileNameTypeList)
                {
                    if (itemType.Type == FileNameType.AlbumArtist)
                        SetSettingValue("AlbumArtist", itemType.GetSettingValue());
                    if (itemType.Type == FileNameType.TrackArtist)
                        SetSettingValue("TrackArtist", itemType.GetSettingValue());
                    if (itemType.Type == FileNameType.AlbumTitle)
                        SetSettingValue("AlbumTitle", itemType.GetSettingValue());
                    if (itemType.Type == FileNameType.TrackNo)
                        SetSettingValue("Tracknum", itemType.GetSettingValue());
                    if (itemType.Type == FileNameType.Title)
                        SetSettingValue("Title", itemType.GetSettingValue());
                    if (itemType.Type == FileNameType.Genre)
                        SetSettingValue("Genre", itemType.GetSettingValue());
                    if (itemType.Type == FileNameType.Bitrate)
                        SetSettingValue("Bitrate", itemType.GetSettingValue());
                }

                // Built in the backing field, so no ColumnValue change is raised. Track adds no
                // leading comma and the others add one, giving comma-joined entries in list order,
                // four when all four columns are present.
                columnValue = string.Empty;

                foreach (ColumnItem columnItem in ColumnList)
                {
                    if (columnItem.Type == ColumnType.Track)
                        columnValue += columnItem.GetSettingValue();
                    if (columnItem.Type == ColumnType.Title)
                        columnValue += "," + columnItem.GetSettingValue();
                    if (columnItem.Type == ColumnType.Artist)
                        columnValue += "," + columnItem.GetSettingValue();
                    if (columnItem.Type == ColumnType.Time)
                        columnValue += "," + columnItem.GetSettingValue();
                }

                SetSettingValue("ColumnValue", columnValue);
            
                // Stores the literal separator character rather than the enum name, matching the
                // cases in GetDelimiter.
                SetSettingValue("Delimiter", CurrentDelimiterItem.Value.ToString());
                SetSettingValue("ColumnValue", ColumnValue.ToString());
            }
            catch
            {

            }

            // The result is true in every case; any exception thrown in the try block is
            // discarded.
            return true;
        }

        // Load Registry
        public bool LoadRegistry()
        {
            try
            {
                // Set when any of the seven file-name keys is empty or absent, which on a first
                // run is all of them; it triggers a save at the end so the current values get
                // written.
                bool emptyRegistery = false;

                if (string.IsNullOrEmpty(this.GetSettingValue("Tracknum").ToUpper()) ||
                    string.IsNullOrEmpty(this.GetSettingValue("AlbumArtist").ToUpper()) ||
                    string.IsNullOrEmpty(this.GetSettingValue("TrackArtist").ToUpper()) ||
                    string.IsNullOrEmpty(this.GetSettingValue("AlbumTitle").ToUpper()) ||
                    string.IsNullOrEmpty(this.GetSettingValue("Title").ToUpper()) ||
                    string.IsNullOrEmpty(this.GetSettingValue("Genre").ToUpper()) ||
                    string.IsNullOrEmpty(this.GetSettingValue("Bitrate").ToUpper()))
                {
                    emptyRegistery = true;
                }
                               
                // Load FileName Type
                this.SetFileNameTypeItem(FileNameType.AlbumArtist, GetSettingValue("AlbumArtist"));
                this.SetFileNameTypeItem(FileNameType.TrackArtist, GetSettingValue("TrackArtist"));
                this.SetFileNameTypeItem(FileNameType.AlbumTitle,  GetSettingValue("AlbumTitle"));
                this.SetFileNameTypeItem(FileNameType.TrackNo,     GetSettingValue("Tracknum"));
                this.SetFileNameTypeItem(FileNameType.Title,       GetSettingValue("Title"));
                this.SetFileNameTypeItem(FileNameType.Genre,       GetSettingValue("Genre"));
                this.SetFileNameTypeItem(FileNameType.Bitrate,     GetSettingValue("Bitrate"));

                // Load Rippng Type
                this.CurrentDelimiterItem = GetDelimiterItem(GetDelimiter(GetSettingValue("Delimiter")));

                // Missing MusicType and MusicQuality keys give MP3 and LOW, which selects the
                // first preset in the list.
                this.CurrentRippingTypeItem = GetRippingTypeItem(GetMusicType(GetSettingValue("MusicType")),
                                                                 GetMusicQuality(GetSettingValue("MusicQuality"))
                                                                );                

                // Any stored text other than true, in any letter case, gives false; this includes
                // an empty value.
                this.IsRegistContentManager = GetSettingValue("IsRegistContentManager").ToUpper() == "TRUE" ? true : false;
                this.ColumnValue = GetSettingValue("ColumnValue");
                // A missing or empty value falls back to all four columns, each with flag 1, in
                // the default order.
                if (string.IsNullOrEmpty(this.ColumnValue))
                    this.ColumnValue = "Track:1,Title:1,Artist:1,Time:1";
                // With the default string, the entries Track:1, Title:1, Artist:1 and Time:1 land
                // at positions 0 to 3, so each column's Index equals its position; matching uses
                // Contains, so an entry applies to every column name it contains.
                string[] value = ColumnValue.Split(',');
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i].Contains("Track"))
                        SetColumnItem(ColumnType.Track, value[i], i);
                    if (value[i].Contains("Title"))
                        SetColumnItem(ColumnType.Title, value[i], i);
                    if (value[i].Contains("Artist"))
                        SetColumnItem(ColumnType.Artist, value[i], i);
                    if (value[i].Contains("Time"))
                        SetColumnItem(ColumnType.Time, value[i], i);

                }

                // Seeds the key with the values now held, so the next load finds every file-name
                // key present.
                if (emptyRegistery)
                    this.SaveRegistry();

             }
            catch ( Exception e )
            {
                 // A failure is only traced and the method still returns true; items assigned
                 // before the failure keep their new values.
                 Trace.WriteLine(e);
            }
            
            return true;
        }

        #endregion

        #region ICloneable 멤버

        public object Clone()
        {
            // Shallow copy: the lists, their items and the current selections are shared with the
            // original, and the PropertyChanged delegate is copied as well, so editing list items
            // through the clone also changes the original.
            return this.MemberwiseClone();
        }

        #endregion

        string columnValue;

        public string ColumnValue
        {
            get { return columnValue; }
            set { columnValue = value; OnPropertyChanged("ColumnValue"); }
        }        

        #region INotifyPropertyChanged 멤버

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {

            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));  
            }
        }

        #endregion
    }
}
