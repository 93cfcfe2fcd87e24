/*
 * A ripping settings dialog: it binds to a RippingConfiguration and lets the user choose the
 * output type, the delimiter, and which file-name fields appear and in what order. It also
 * previews the resulting file name from a sample track. Each selection, check and reorder handler,
 * once it has made its change, calls RefreshPreFileName. That method runs FormatRippingName over
 * config.FileNameTypeList and writes the result into config.FileName. OK saves the config to the
 * registry, gives the view model config.Clone() and closes the enclosing SubFrame; Cancel only
 * closes it.
 */
using System;
using CalleVex.Common.Util;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.CDRip {
    public partial class RippingSetting : UserControl {

		/// <summary>
		/// Set from the constructor's sender via an "as" cast, so it is null when sender is not a
		/// CDRipMainWindow; UserControl_Loaded reads it without a check.
		/// </summary>
		public CDRipMainWindow _MainWindow;

        public CDRipMainWindowViewModel viewModel { get; set; }
        public SubFrame SubFrameInstance { get; set; }
        /// <summary>
        /// The track used only to build the preview file name; UserControl_Loaded overwrites
        /// whatever the constructor stored here.
        /// </summary>
        private RippingItem _sampleItem = null;
        /// <summary>
        /// Also the DataContext, so the XAML bindings edit this instance directly.
        /// </summary>
        private RippingConfiguration config = null;

        public RippingSetting(object sender, CDRipMainWindowViewModel vm, RippingConfiguration config, RippingItem item) {
            this.InitializeComponent();
			this._MainWindow = sender as CDRipMainWindow;
            this.viewModel = vm;
            this._sampleItem = item;
            this.config = config;
            this.DataContext = config;
        
        }

        /// <summary>
        /// Writing config.FileName relies on binding to update the preview shown in the dialog.
        /// </summary>
        private void RefreshPreFileName() {
            config.FileName = FormatRippingName(_sampleItem);           
        }

        /// <summary>
        /// Maps a quality level to its bitrate label; any value not listed gives an empty string.
        /// </summary>
        private string GetBitrate(MusicQuality _musicQuality)   {
            string bitrate = string.Empty;
            switch (_musicQuality) {
                case MusicQuality.LOW: bitrate = "128K"; break;
                case MusicQuality.NORMAL: bitrate = "192K"; break;
                case MusicQuality.HIGH1: bitrate = "256K"; break;
                case MusicQuality.HIGH2: bitrate = "320K"; break;
            }
            return bitrate;
        }

        /// <summary>
        /// For WAV the label is fixed at "1411.2K" whatever the quality. Every other type, MP3HD
        /// included, uses the quality mapping.
        /// </summary>
        private string GetBitrate(RippingTypeItem _typeItem) {
            string bitrate = string.Empty;
            if (MusicType.WAV == _typeItem.Type) {
                bitrate = "1411.2K";
            } else {
                switch (_typeItem.Quality) {
                case MusicQuality.LOW: bitrate = "128K"; break;
                case MusicQuality.NORMAL: bitrate = "192K"; break;
                case MusicQuality.HIGH1: bitrate = "256K"; break;
                case MusicQuality.HIGH2: bitrate = "320K"; break;
            }
            }
            return bitrate;
        }

        /// <summary>
        /// MP3HD maps to ".wav" here, the same extension as WAV. An unlisted type gives an empty
        /// extension.
        /// </summary>
        private string GetAudioFormat(MusicType type) {
            string format = string.Empty;
            switch (type) {
                case MusicType.MP3: format = ".mp3"; break;
                case MusicType.AAC: format = ".aac"; break;
                case MusicType.OGG: format = ".ogg"; break;
                case MusicType.WAV: format = ".wav"; break;
                case MusicType.WMA: format = ".wma"; break;
                case MusicType.MP3HD: format = ".wav"; break;
            }
            return format;
        }

        /// <summary>
        /// Builds the preview name by walking FileNameTypeList in its current order, so the Up/Down
        /// buttons change the field order. Only checked items are added, joined by the current
        /// delimiter, and the current type's extension is appended. Example: TrackNo then Title
        /// checked, delimiter "-", track 3 titled "Song", type MP3 gives "3-Song.mp3". A null item
        /// gives "" with no extension.
        /// </summary>
        private string FormatRippingName(RippingItem item) {
            
            if (item == null) return "";
            string preStr = string.Empty;

            foreach (FileNameTypeItem _typeItem in config.FileNameTypeList) {                

                // AlbumArtist and TrackArtist both read item.Artist, so checking both puts the
                // artist in twice.
                if (_typeItem.Type == FileNameType.AlbumArtist && _typeItem.IsChecked == true) {
                    preStr += MakeString(preStr, item.Artist, config.CurrentDelimiterItem.Value);
                }

                if (_typeItem.Type == FileNameType.TrackArtist && _typeItem.IsChecked == true) {
                       preStr += MakeString(preStr, item.Artist, config.CurrentDelimiterItem.Value);
                }

                if (_typeItem.Type == FileNameType.TrackNo && _typeItem.IsChecked == true) {
                       preStr += MakeString(preStr, item.TrackNumber.ToString(), config.CurrentDelimiterItem.Value);
                }

                if (_typeItem.Type == FileNameType.AlbumTitle && _typeItem.IsChecked == true) {
                        preStr += MakeString(preStr,item.AlbumTitle, config.CurrentDelimiterItem.Value);
                }
                if (_typeItem.Type == FileNameType.Title && _typeItem.IsChecked == true) {
                    preStr += MakeString(preStr,item.Title,config.CurrentDelimiterItem.Value);
                }
                if (_typeItem.Type == FileNameType.Genre && _typeItem.IsChecked == true) {
                    preStr += MakeString(preStr, item.Genre, config.CurrentDelimiterItem.Value);
                }
                if (_typeItem.Type == FileNameType.Bitrate && _typeItem.IsChecked == true) {
                    // The Bitrate field takes its value from the selected ripping type, not from
                    // the track.
                    preStr += MakeString(preStr, GetBitrate(config.CurrentRippingTypeItem), config.CurrentDelimiterItem.Value);
                }
            }
            return preStr + GetAudioFormat(config.CurrentRippingTypeItem.Type) ;
        }

        /// <summary>
        /// Returns just the text to append. An empty or null field gives "", so it adds no stray
        /// delimiter. The delimiter is put in front only when something is already in preStr, so
        /// the name never starts with one.
        /// </summary>
        private string MakeString(string preStr, string item, string delimiter) { 
            if (string.IsNullOrEmpty(item)) {
                return string.Empty;
            } else if (!preStr.Equals("")) {
                return string.Format("{0}{1:s}", delimiter, item);
            } 
            else{
                return string.Format("{0:s}",item);
            }
        }

        /// <summary>
        /// Maps a delimiter character to its enum value; empty or unknown text gives
        /// Delimiter.None. GetDelimiterString below does the reverse.
        /// </summary>
        private Delimiter GetDelimiter(string val) {
            switch (val) {
                case "":  return Delimiter.None;
                case " ":  return Delimiter.Sapce;
                case "-":  return Delimiter.Dash;
                case "_": return Delimiter.Underscore;
                case ".": return Delimiter.Period;
            }
            return Delimiter.None;
        }

        private string GetDelimiterString(Delimiter delimiter) {
            string Str=string.Empty;
            switch (delimiter) {
                case Delimiter.None: Str= "";break;
                case Delimiter.Sapce: Str=" "; break;
                case Delimiter.Dash: Str = "-"; break;
                case Delimiter.Period: Str = "."; break;
                case Delimiter.Underscore:  Str = "_"; break;
                default: Str = ""; break;
            }
            return Str;
        }

        /// <summary>
        /// Assumes the control sits inside a SubFrame in the visual tree; if none is found,
        /// subframe is null and Close throws.
        /// </summary>
        private void CloseWindow() {
            SubFrame subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subframe.Close();
        }

        /// <summary>
        /// Counts items whose IsChecked is exactly true. The Unchecked handler uses this count to
        /// keep at least one field selected.
        /// </summary>
        private int CheckItemCount() {    
            int result=0;
            foreach (FileNameTypeItem _typeItem in config.FileNameTypeList) {
                if (_typeItem.IsChecked == true) {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the first item in the main window's rip list as the preview sample, or a blank
        /// RippingItem when that list is empty.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (_MainWindow._rippingItems.Count > 0) {
                _sampleItem = _MainWindow._rippingItems[0];
            } 
            else {
                _sampleItem = new RippingItem();
            }           
        }

        private void ui_cbTypeofRipping_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            RefreshPreFileName();
        }

        private void ui_cbxDelimiter_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            RefreshPreFileName();
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e) {
            // The registry save comes before the clone, and the view model gets config.Clone()
            // rather than the instance this dialog is bound to.
            config.SaveRegistry();
            viewModel.Config = config.Clone() as RippingConfiguration;
            CloseWindow();
        }

        /// <summary>
        /// Cancel calls neither SaveRegistry nor the view-model update.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e) {
            CloseWindow();
        }

        private void ui_chbFileNameTypeItem_Checked(object sender, RoutedEventArgs e) {
            RefreshPreFileName();
        }

        private void ui_chbFileNameTypeItem_Unchecked(object sender, RoutedEventArgs e) {
            // When the last checked field is unchecked, the user is told to keep at least one. The
            // ListViewItem that holds the clicked checkbox is then found from OriginalSource and
            // its item is checked again.
            if(CheckItemCount() == 0){
                string message = Res.CDR_OneMoreItem_Choice;
                WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.INFORM, message, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                ListViewItem lvi = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;
                if (lvi != null) {
                    FileNameTypeItem item = lvi.DataContext as FileNameTypeItem;
                    item.IsChecked = true;
                }
            }
            RefreshPreFileName();
        }

        /// <summary>
        /// Swaps Index values with the next item, then sorts by Index. This assumes each item's
        /// Index equals its position in the list. Example: the current item has Index 2, so the
        /// item at position 3 takes Index 2 and the current item takes 3. The sort then swaps their
        /// places.
        /// </summary>
        private void ui_btnDown_Click(object sender, RoutedEventArgs e) {          
            FileNameTypeItem currentFileNameTypeItem = config.CurrentFileNameTypeItem;
            if (currentFileNameTypeItem == null) {return;}
            // The last item cannot move down; without this check, FileNameTypeList[i + 1] would be
            // out of range.
            if (currentFileNameTypeItem.Index == (config.FileNameTypeList.Count - 1)) { return; }
            for (int i = 0; i < config.FileNameTypeList.Count; i++) {
                if (currentFileNameTypeItem.Equals(config.FileNameTypeList[i])) {
                    config.FileNameTypeList[i + 1].Index = currentFileNameTypeItem.Index;
                    currentFileNameTypeItem.Index = currentFileNameTypeItem.Index + 1;
                }
            }
            config.FileNameTypeList.Sort(delegate(FileNameTypeItem first, FileNameTypeItem second) {
                return first.Index.CompareTo(second.Index);
            });
            // The in-place sort changes the order without the list view redrawing, so Refresh
            // makes it read the items again.
            ui_lsvFileNameList.Items.Refresh();
            RefreshPreFileName();
        }

        /// <summary>
        /// Mirror of ui_btnDown_Click. The item above takes the current Index and the current
        /// item's Index drops by one. Index 0 returns early, which keeps i - 1 in range.
        /// </summary>
        private void ui_btnUp_Click(object sender, RoutedEventArgs e) {
            FileNameTypeItem currentFileNameTypeItem = config.CurrentFileNameTypeItem;
            if (currentFileNameTypeItem == null) { return; }
            if (currentFileNameTypeItem.Index == 0) { return; }
            for (int i = 0; i < config.FileNameTypeList.Count; i++) {
                if (currentFileNameTypeItem.Equals(config.FileNameTypeList[i])) {
                    config.FileNameTypeList[i - 1].Index = currentFileNameTypeItem.Index;
                    currentFileNameTypeItem.Index = currentFileNameTypeItem.Index - 1;
                }
            }
            config.FileNameTypeList.Sort(delegate(FileNameTypeItem first, FileNameTypeItem second) {
                return first.Index.CompareTo(second.Index);
            });
            ui_lsvFileNameList.Items.Refresh();
            RefreshPreFileName();
        }

    }
}
