/*
 * Holds the state of one smart-playlist condition row: the field being tested, the comparison, and
 * the value, all exposed as bindable properties and combo-box sources. Choosing a condition index
 * asks the parent SmartPlayListVM for a SmartPlayCondition. That change swaps the comparison list
 * by category, sets a validation pattern and calls CheckInputControl, which picks one InputType.
 * Setting InputControlType to any value but None makes one of fifteen editor visibility properties
 * Visible, and that property collapses the rest. Changing the comparison index reruns
 * CheckInputControl, which clears entered values only when an integer condition moves into or out
 * of its range entry. A row rebuilt from stored values sets the condition, then the comparison,
 * then the details, because the last step reads the editor type that the first two chose.
 */
using Kies.MVVM;
using System;
using System.Collections.ObjectModel;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// View model for one condition row. The compare list in CompareComboSource and the field type
    /// must agree: type names the category whose list is loaded, and SetConditionCompareComboBox
    /// reloads the list only when the category changes.
    /// </summary>
    public class ConditionStruct : ViewModelBase
    {
        /// <summary>
        /// Selects the editor shown for the value. Every member except None has one matching
        /// ...Visibility property and one case in InputControlVisiblity. A new member needs both,
        /// plus a branch in CheckInputControl, and one in SetInputControl if it takes stored
        /// values.
        /// </summary>
        public enum InputType
        {
            /// <summary>
            /// Starting value of _inputControlType. InputControlVisiblity has no case for it, so
            /// while a row stays at None its visibilities remain as they started.
            /// </summary>
            None = -1,
            Default = 0,
            DefaultRange,
            DateRange,
            Bitrate,
            BitrateRange,
            Rating,
            RatingRange,
            AlbumRating,
            AlbumRatingRange,
            FileSize,
            FileSizeRange,
            FilePath,
            FileFormat,
            Genre,
            DateType
        }

        /// <summary>
        /// Items for ConditionComboSource. The chosen position becomes
        /// SmartPlayConditionSelectedIndex, and the parent view model turns it into a
        /// SmartPlayCondition, so reordering entries changes which condition an index means.
        /// </summary>
        string[] strCondition = 
    {
        Res.MNU_Album,          // 앨범   			    0
        Res.MNU_Artist,         // 아티스트   			    1
        Res.MNU_AlbumArtist,    // 앨범아티스트			    2
        Res.MNU_Preference,     // 평가   			    3
        Res.MNU_Composer,       // 작곡가   			    4
        Res.MNU_Title,          // 제목   			    5
        Res.MNU_DiscInfoDiscNum,// 디스크      			    6
        Res.MNU_Year,           // 년도   			    7
        Res.MNU_BitRate,        // 비트율   			    8
        Res.MNU_EditDate,       // Edit Date   		    9
        Res.MNU_Genre,          // 장르   			    10
        Res.MNU_PlayingTime,    // 재생시간   			    11
        Res.MNU_PlayCount,      // 연주횟수   			    12
        Res.MNU_LastPlayDate,   // 최근에 재생한 날짜  	        13
        Res.MNU_AddedDate,      // 목록에 추가한 날짜   	        14
        Res.MNU_TrackNo,        // 트랙번호   			    15
        Res.MNU_PodcastFileSize,// File size   			    16
        Res.MNU_FileFormat      // File Format   		    17       
    };

        /// <summary>
        /// Comparisons loaded for integer conditions. Position 4 is the range entry:
        /// CompareComboBoxSelectedIndex and CheckInputControl test for index 4 while type is
        /// IntegerType, and that switches the row to the two-value range editors.
        /// </summary>
        string[] strIntConditionCompare = 
    {
        Res.MNU_Equal,          // 와 같음   			    0
        Res.MNU_Different,      // 와 다름   			    1
        Res.MNU_MoreLess,       // 서로 다름~   			    2
        Res.MNU_MoreBigger,     // 보다 큼   			    3
        Res.MNU_SetScope        // 범위 내에 있음   		    4
    };

        /// <summary>
        /// Comparisons for string conditions. Every constructor loads this list first, which
        /// matches the initial type of StringType.
        /// </summary>
        string[] strStrConditionCompare = 
    { 
        Res.MNU_Equal,          // 와 같음   			    0
        Res.MNU_Different,      // 와 다름   			    1
        Res.MNU_Inclusion,      // 포함   			    2
        Res.MNU_NotInclusion    // 포함 안함   		    3
    };

        /// <summary>
        /// Comparisons loaded when the condition is FilePath; positions 0 and 1 are the only ones
        /// this list offers.
        /// </summary>
        string[] strFilePathConditionCompare = 
    { 
        Res.MNU_Inclusion,      // 포함   			    0
        Res.MNU_NotInclusion    // 포함 안함   		    1
    };
        
        /// <summary>
        /// Comparisons for date conditions. Positions 4 and 5 make CheckInputControl choose the
        /// DateRange editor, where a count and a term from strTerm are entered instead of a date.
        /// </summary>
        string[] strDateConditionCompare = 
    {
        Res.MNU_Equal,          // 와 같음   			    0
        Res.MNU_Different,      // 와 다름   			    1
        Res.MNU_MoreLess,       // 서로 다름~   			    2
        Res.MNU_MoreBigger,     // 보다 큼   			    3
        Res.MNU_InScope,        // 최근 N월 동안   			    4
        Res.MNU_OutScope        // 최근 N일 동안   			    5
    };

        /// <summary>
        /// Genre names loaded into GenreComboSource. GenreSelectedItem holds the name itself rather
        /// than a position, and the constructors default it to "Unknown", entry 21 here.
        /// </summary>
        string[] strGenre = 
    { 
        "Blues",	                   // Genre 0
        "Ballad",	                   // Genre 1
        "Children's",	               // Genre 2
        "Classical",	               // Genre 3
        "Country",	                   // Genre 4
        "Easy Listening",	           // Genre 5
        "Electronic",                  // Genre 6
        "Folk",                        // Genre 7
        "Holiday",                     // Genre 8
        "Jazz",                        // Genre 9 
        "Latin",                       // Genre 10
        "Soundtrack",                  // Genre 11
        "Reggae",                      // Genre 12
        "Rock",                        // Genre 13
        "Vocal",                       // Genre 14
        "Comedy/Spoken",               // Genre 15
        "New Age",                     // Genre 16
        "World",                       // Genre 17
        "Religious",                   // Genre 18
        "R&B/Soul",                    // Genre 19
        "Rap/Hip Hop",                 // Genre 20
        "Unknown",                     // Genre 21
        "Pop",                         // Genre 22
        "Dance",                       // Genre 23
        "Trance",                      // Genre 24
        "House",                       // Genre 25
        "Alternative/Indie",           // Genre 26
        "Others"                       // Genre 27
    };

        /// <summary>
        /// Bitrate choices. BitrateSelectedItem1 and BitrateSelectedItem2 hold one of these strings
        /// and default to "128".
        /// </summary>
        string[] strBitrate = 
    { 
        "128", 
        "192", 
        "320"
    };

        /// <summary>
        /// Format names for FileFormatComboSource. FileFormatSelectedItem holds an integer
        /// position, which SetInputControl fills from a stored media type through MediaTypeToInt.
        /// </summary>
        string[] strFileFormat = 
        {
            "MP3",
            "WMA",
            "WAV",
            "ASF",
            "M4A",
            "FLC",
            "CDA",
            "AMR",
            "QCP",
            "MID",
            "MMF",
            "IMY",
            "MA2",
            "MA3",
            "MA5",
            "SMP"
        };

        /// <summary>
        /// Term choices for the DateRange editor. DateTermSelectedItem is a position in this list,
        /// and SetInputControl decodes it from the last digit of a stored value.
        /// </summary>
        string[] strTerm = 
    {
        Res.MNU_Month1,
        Res.MNU_Week,
        Res.MNU_Day
    };

        /// <summary>
        /// Owning view model. Only the two parameterized constructors set it. Any change of
        /// SmartPlayConditionSelectedIndex, the folder command and both delete methods all go
        /// through it, so a row made by the parameterless constructor must not reach those paths.
        /// </summary>
        private SmartPlayListVM parentVM
        {
            get;
            set;
        }

        /// <summary>
        /// Category of the compare list currently in CompareComboSource. It starts as StringType
        /// because every constructor loads strStrConditionCompare, and it also picks the branch
        /// taken in CheckInputControl.
        /// </summary>
        private CompareType type = CompareType.StringType;

        /// <summary>
        /// Starts as Artist, a string condition, which is consistent with the initial type.
        /// SmartCondition reacts only to a different value, so an index that maps to Artist does
        /// not rerun the setup steps.
        /// </summary>
        private Kies.Interface.Multimedia.SmartPlayCondition _smartCondition
            = Kies.Interface.Multimedia.SmartPlayCondition.Artist;

        /// <summary>
        /// Private because callers choose conditions by position through
        /// SmartPlayConditionSelectedIndex.
        /// </summary>
        private Kies.Interface.Multimedia.SmartPlayCondition SmartCondition
        {
            get
            {
                return _smartCondition;
            }
            set
            {
                // On a real change the three steps run in this order: reload the compare list for
                // the new category, set the validation pattern, then rebuild the editor with bInit
                // true so old values are cleared.
                if (this._smartCondition != value)
                {
                    this._smartCondition = value;
                    this.SetConditionCompareComboBox(this._smartCondition);
                    this.SetRegularEx(this._smartCondition);
                    // Still needed after SetConditionCompareComboBox resets the compare index.
                    // That reset runs CheckInputControl while type still holds the previous
                    // category, and within one category the index may already be 0, so nothing
                    // runs at all. This call settles the editor for the new condition and type.
                    CheckInputControl(true);
                }
            }
        }

        private string _validationRegEx;
        /// <summary>
        /// Validation pattern written by SetRegularEx. The setter notifies on every assignment,
        /// even when the value is the same.
        /// </summary>
        public string ValidationRegEx1
        {
            get { return _validationRegEx; }
            set
            {

                this._validationRegEx = value;
                OnPropertyChanged("ValidationRegEx1");
            }
        }

        private bool _IsShowBalloon = true;
        /// <summary>
        /// Starts true, and every change of DetailText1 or DetailText2 sets it back to true. No
        /// code in this class sets it to false.
        /// </summary>
        public bool IsShowBalloon
        {
            get { return this._IsShowBalloon; }
            set
            {
                if (this._IsShowBalloon != value)
                {
                    this._IsShowBalloon = value;
                    OnPropertyChanged("IsShowBalloon");
                }
            }
        }


        /// <summary>
        /// Holds the selected genre name as an object. It starts as boxed 0, and each constructor
        /// replaces it with "Unknown".
        /// </summary>
        private object _GenreSelectedItem = 0;
        public object GenreSelectedItem
        {
            get
            {
                return _GenreSelectedItem;
            }
            set
            {
                // On object operands != compares references, so an equal string from a different
                // instance still counts as a change and raises a notification.
                if (_GenreSelectedItem != value)
                {
                    _GenreSelectedItem = value;
                    OnPropertyChanged("GenreSelectedItem");
                }
            }
        }

        /// <summary>
        /// Selected bitrate for the single editor and the lower end of the range editor. After
        /// construction it holds a string from strBitrate, and SetInputControl writes stored detail
        /// strings here without checking them against that list.
        /// </summary>
        private object _BitrateSelectedItem1 = 0;
        public object BitrateSelectedItem1
        {
            get
            {
                return _BitrateSelectedItem1;
            }
            set
            {
                if (_BitrateSelectedItem1 != value)
                {
                    _BitrateSelectedItem1 = value;
                    OnPropertyChanged("BitrateSelectedItem1");
                }
            }
        }

        /// <summary>
        /// Upper end of the bitrate range. Only the BitrateRange branch of SetInputControl writes a
        /// stored value here.
        /// </summary>
        private object _BitrateSelectedItem2 = 0;
        public object BitrateSelectedItem2
        {
            get
            {
                return _BitrateSelectedItem2;
            }
            set
            {
                if (_BitrateSelectedItem2 != value)
                {
                    _BitrateSelectedItem2 = value;
                    OnPropertyChanged("BitrateSelectedItem2");
                }
            }
        }

        /// <summary>
        /// Each constructor fills this once from strCondition, and no code in this class changes it
        /// afterwards.
        /// </summary>
        public ObservableCollection<string> ConditionComboSource
        {
            get;
            set;
        }

        /// <summary>
        /// The only source list that this class changes after construction:
        /// SetConditionCompareComboBox clears and refills it when the condition category changes.
        /// </summary>
        public ObservableCollection<string> CompareComboSource
        {
            get;
            set;
        }

        public ObservableCollection<string> GenreComboSource
        {
            get;
            set;
        }

        public ObservableCollection<string> FileFormatComboSource
        {
            get;
            set;
        }

        public ObservableCollection<string> BitrateComboSource
        {
            get;
            set;
        }


        /// <summary>
        /// Filled from strTerm; DateTermSelectedItem is a position in it.
        /// </summary>
        public ObservableCollection<string> DateTermComboSource
        {
            get;
            set;
        }


        /// <summary>
        /// Builds a row without a parent view model. The six source lists are filled from the
        /// arrays, the genre and bitrate picks get their defaults, and the condition index is left
        /// as it was.
        /// </summary>
        public ConditionStruct()
        {
            // Each list starts empty and is filled below in array order, so list positions match
            // array positions.
            ConditionComboSource = new ObservableCollection<string>();
            CompareComboSource = new ObservableCollection<string>();
            GenreComboSource = new ObservableCollection<string>();
            BitrateComboSource = new ObservableCollection<string>();
            FileFormatComboSource = new ObservableCollection<string>();
            DateTermComboSource = new ObservableCollection<string>();

            foreach (var str in strCondition)
            {
                this.ConditionComboSource.Add(str);
            }

            foreach (var str in strStrConditionCompare)
            {
                this.CompareComboSource.Add(str);
            }

            foreach (var str in strGenre)
            {
                this.GenreComboSource.Add(str);
            }

            foreach (var str in strBitrate)
            {
                this.BitrateComboSource.Add(str);
            }

            foreach (var str in strFileFormat)
            {
                this.FileFormatComboSource.Add(str);
            }

            foreach (var str in strTerm)
            {
                this.DateTermComboSource.Add(str);
            }

            // Defaults taken from the lists: genre "Unknown", and "128" for both bitrate ends.
            GenreSelectedItem = "Unknown";
            BitrateSelectedItem1 = "128";
            BitrateSelectedItem2 = "128";

            // _SmartPlayConditionSelectedIndex is already 0, so this assignment changes nothing
            // and the null parentVM is never used. The row keeps Artist, the string compare list
            // and input type None, and the default editor stays visible because Visible is its
            // field's zero value.
            SmartPlayConditionSelectedIndex = 0;
        }

        /// <summary>
        /// Same setup with a parent. bEnableComboBox enables or disables both pickers together.
        /// </summary>
        public ConditionStruct(SmartPlayListVM vm, bool bEnableComboBox)
        {
            parentVM = vm;
            ConditionComboSource = new ObservableCollection<string>();
            CompareComboSource = new ObservableCollection<string>();
            GenreComboSource = new ObservableCollection<string>();
            BitrateComboSource = new ObservableCollection<string>();
            FileFormatComboSource = new ObservableCollection<string>();
            DateTermComboSource = new ObservableCollection<string>();

            foreach (var str in strCondition)
            {
                this.ConditionComboSource.Add(str);
            }

            foreach (var str in strStrConditionCompare)
            {
                this.CompareComboSource.Add(str);
            }

            foreach (var str in strGenre)
            {
                this.GenreComboSource.Add(str);
            }

            foreach (var str in strBitrate)
            {
                this.BitrateComboSource.Add(str);
            }

            foreach (var str in strFileFormat)
            {
                this.FileFormatComboSource.Add(str);
            }

            foreach (var str in strTerm)
            {
                this.DateTermComboSource.Add(str);
            }

            GenreSelectedItem = "Unknown";
            BitrateSelectedItem1 = "128";
            BitrateSelectedItem2 = "128";

            // Also a no-op for index 0, so a new row starts on Artist with the string comparisons
            // and the parent is not called.
            SmartPlayConditionSelectedIndex = 0;
            // The enable flags are set after the condition index, so the selection setup never
            // sees a disabled picker.
            IsEnabledConditonComboBox = bEnableComboBox;
            IsEnabledCompareComboBox = bEnableComboBox;
        }

        /// <summary>
        /// Rebuilds a row from stored values. The order of the last three steps matters. The
        /// condition index picks the category and the editor, and the compare index may switch to a
        /// range or date-range editor. Only after both can SetInputControl read InputControlType to
        /// decide how to parse detail1 and detail2.
        /// </summary>
        public ConditionStruct(SmartPlayListVM vm, int conditionIndex, int compareIndex, string detail1, string detail2, bool bEnableComboBox)
        {
            parentVM = vm;
            ConditionComboSource = new ObservableCollection<string>();
            CompareComboSource = new ObservableCollection<string>();
            GenreComboSource = new ObservableCollection<string>();
            BitrateComboSource = new ObservableCollection<string>();
            FileFormatComboSource = new ObservableCollection<string>();
            DateTermComboSource = new ObservableCollection<string>();

            foreach (var str in strCondition)
            {
                this.ConditionComboSource.Add(str);
            }

            foreach (var str in strStrConditionCompare)
            {
                this.CompareComboSource.Add(str);
            }

            foreach (var str in strGenre)
            {
                this.GenreComboSource.Add(str);
            }

            foreach (var str in strBitrate)
            {
                this.BitrateComboSource.Add(str);
            }

            foreach (var str in strFileFormat)
            {
                this.FileFormatComboSource.Add(str);
            }

            foreach (var str in strTerm)
            {
                this.DateTermComboSource.Add(str);
            }

            GenreSelectedItem = "Unknown";
            BitrateSelectedItem1 = "128";
            BitrateSelectedItem2 = "128";

            // A nonzero index goes through parentVM to a SmartPlayCondition. If the result is not
            // Artist, the row reloads the compare list, sets the pattern and clears the values
            // with CheckInputControl(true).
            SmartPlayConditionSelectedIndex = conditionIndex;
            // If this differs from the current index, it reruns CheckInputControl. For an integer
            // condition with index 4, for example, the editor becomes a range editor before the
            // details are applied.
            CompareComboBoxSelectedIndex = compareIndex;
            // Runs last so that the values written here are not wiped by the clearing that the two
            // selections above can trigger. With condition and compare index both 0,
            // InputControlType is still None, and the details go straight into DetailText1 and
            // DetailText2.
            SetInputControl(detail1, detail2);
            IsEnabledConditonComboBox = bEnableComboBox;
            IsEnabledCompareComboBox = bEnableComboBox;
        }


        private int _SmartPlayConditionSelectedIndex;
        /// <summary>
        /// Position chosen in ConditionComboSource. A change notifies first, then asks parentVM to
        /// convert the position into a SmartPlayCondition, which drives all further setup through
        /// SmartCondition.
        /// </summary>
        public int SmartPlayConditionSelectedIndex
        {
            get
            {
                return _SmartPlayConditionSelectedIndex;
            }
            set
            {
                // An unchanged index does nothing, which is why the constructors' assignment of 0
                // never reaches parentVM.
                if (_SmartPlayConditionSelectedIndex != value)
                {
                    _SmartPlayConditionSelectedIndex = value;
                    OnPropertyChanged("SmartPlayConditionSelectedIndex");
                    // Needs parentVM. The conversion runs after the notification, so at that
                    // moment listeners see the new index while SmartCondition and the editor still
                    // reflect the old condition.
                    this.SmartCondition = parentVM.IntToConvertSmartPlayCondition(_SmartPlayConditionSelectedIndex);
                }
            }
        }

        /// <summary>
        /// Swaps CompareComboSource to the comparisons of the condition's category: integer, file
        /// path, string or date. The list is rebuilt only when the category differs from type, so
        /// switching from Year to TrackNo keeps both the list and the chosen comparison. A
        /// condition that matches no case leaves the list and type unchanged.
        /// </summary>
        private void SetConditionCompareComboBox(SmartPlayCondition condition)
        {
            switch (condition)
            {
                // Numeric conditions. Bitrate, UserRating and Size are in this group even though
                // CheckInputControl gives them their own editors.
                case SmartPlayCondition.DiscNo:
                case SmartPlayCondition.Year:
                case SmartPlayCondition.Bitrate:
                case SmartPlayCondition.UserRating:
                case SmartPlayCondition.PlayCount:
                case SmartPlayCondition.Duration:
                case SmartPlayCondition.Size:
                case SmartPlayCondition.TrackNo:
                    {
                        if (type != CompareType.IntegerType)
                        {
                            this.CompareComboSource.Clear();
                            foreach (var str in strIntConditionCompare)
                            {
                                this.CompareComboSource.Add(str);
                            }
                            // Resets to the first comparison. This runs the
                            // CompareComboBoxSelectedIndex setter before type below is updated, so
                            // that setter's integer-range check still sees the previous category.
                            this.CompareComboBoxSelectedIndex = 0;
                            // Set after the refill. SmartCondition's setter then calls
                            // CheckInputControl(true), which reads this new value.
                            type = CompareType.IntegerType;
                        }
                    }
                    break;
                // FilePath has its own two-entry list, so moving between FilePath and a string
                // condition also rebuilds the list.
                case SmartPlayCondition.FilePath:
                    {
                        if (type != CompareType.FilePathType)
                        {
                            this.CompareComboSource.Clear();
                            foreach (var str in strFilePathConditionCompare)
                            {
                                this.CompareComboSource.Add(str);
                            }
                            this.CompareComboBoxSelectedIndex = 0;
                            type = CompareType.FilePathType;
                        }
                    }
                    break;
                // Genre and MediaType use string comparisons but get the genre and file-format
                // pickers as editors.
                case SmartPlayCondition.Album:
                case SmartPlayCondition.Artist:
                case SmartPlayCondition.AlbumArtist:
                case SmartPlayCondition.Composer:
                case SmartPlayCondition.Genre:
                case SmartPlayCondition.MediaType:
                case SmartPlayCondition.Title:
                    {
                        if (type != CompareType.StringType)
                        {
                            this.CompareComboSource.Clear();
                            foreach (var str in strStrConditionCompare)
                            {
                                this.CompareComboSource.Add(str);
                            }
                            this.CompareComboBoxSelectedIndex = 0;
                            type = CompareType.StringType;
                        }
                    }
                    break;
                // Date conditions; comparisons 4 and 5 of this list lead to the DateRange editor.
                case SmartPlayCondition.DateAdded:
                case SmartPlayCondition.LastPlayed:
                case SmartPlayCondition.ModifideDate:
                    {
                        if (type != CompareType.DateType)
                        {
                            this.CompareComboSource.Clear();
                            foreach (var str in strDateConditionCompare)
                            {
                                this.CompareComboSource.Add(str);
                            }
                            this.CompareComboBoxSelectedIndex = 0;
                            type = CompareType.DateType;
                        }
                    }
                    break;
            }
        }

        private int _FileFormatSelectedItem;
        /// <summary>
        /// Position in FileFormatComboSource, not a format name. SetInputControl sets it from a
        /// stored media type through MediaTypeToInt.
        /// </summary>
        public int FileFormatSelectedItem
        {
            get
            {
                return _FileFormatSelectedItem;
            }
            set
            {
                if (_FileFormatSelectedItem != value)
                {
                    _FileFormatSelectedItem = value;
                    OnPropertyChanged("FileFormatSelectedItem");
                }
            }
        }

        private int _DateTermSelectedItem;
        /// <summary>
        /// Position in DateTermComboSource. SetInputControl takes it from the last decimal digit of
        /// a stored DateRange value.
        /// </summary>
        public int DateTermSelectedItem
        {
            get
            {
                return _DateTermSelectedItem;
            }
            set
            {
                if (_DateTermSelectedItem != value)
                {
                    _DateTermSelectedItem = value;
                    OnPropertyChanged("DateTermSelectedItem");
                }
            }
        }

        private int _compareComboBoxSelectedIndex;
        /// <summary>
        /// Chosen position in CompareComboSource. A change reruns CheckInputControl, which clears
        /// values only when an integer condition enters or leaves the range entry at position 4.
        /// </summary>
        public int CompareComboBoxSelectedIndex
        {
            get
            {
                return _compareComboBoxSelectedIndex;
            }
            set
            {
                if (_compareComboBoxSelectedIndex != value)
                {
                    // The old index is kept so that leaving the range entry can be detected,
                    // because the range and single editors use the detail values differently.
                    int prevCompareComboBoxSelectedIndex = _compareComboBoxSelectedIndex;
                    _compareComboBoxSelectedIndex = value;
                    OnPropertyChanged("CompareComboBoxSelectedIndex");


                    bool bInit = true;
                    // For an integer condition, moving from 0 to 4 or from 4 to 1 gives true,
                    // while 1 to 3 gives false and keeps the typed value. For string, file path
                    // and date conditions the result is always false, so switching between their
                    // comparisons keeps the entered values.
                    if (this.type == CompareType.IntegerType && _compareComboBoxSelectedIndex == 4 ||
                        this.type == CompareType.IntegerType && prevCompareComboBoxSelectedIndex == 4)
                    {
                        bInit = true;
                    }
                    else
                    {
                        bInit = false;
                    }


                    // Picks the editor for the new comparison. With bInit false the existing
                    // DetailText values stay.
                    CheckInputControl(bInit);
                }
            }
        }



        private InputType _inputControlType = InputType.None;
        /// <summary>
        /// Editor kind for the value. Only a different value runs InputControlVisiblity, and None
        /// runs it but shows nothing. This setter raises no notification for InputControlType
        /// itself.
        /// </summary>
        public InputType InputControlType
        {
            get
            {
                return _inputControlType;
            }
            set
            {
                if (_inputControlType != value)
                {
                    _inputControlType = value;
                    InputControlVisiblity(_inputControlType);
                }
            }
        }

        private string _DetailText1 = "";
        /// <summary>
        /// First value box. Any change turns IsShowBalloon back on before notifying, so an edit
        /// re-enables the balloon even if it was switched off.
        /// </summary>
        public string DetailText1
        {
            get
            {
                return _DetailText1;
            }
            set
            {
                if (_DetailText1 != value)
                {
                    _DetailText1 = value;
                    this.IsShowBalloon = true;
                    OnPropertyChanged("DetailText1");
                }
            }
        }

        private string _DetailText2 = "";
        /// <summary>
        /// Second value box, written by the range defaults and by stored details; same balloon rule
        /// as DetailText1.
        /// </summary>
        public string DetailText2
        {
            get
            {
                return _DetailText2;
            }
            set
            {
                if (_DetailText2 != value)
                {
                    _DetailText2 = value;
                    this.IsShowBalloon = true;
                    OnPropertyChanged("DetailText2");
                }
            }
        }
        private string _DateText = "";
        /// <summary>
        /// Date for the DateType editor. Whenever this class writes it, the text is in yyyy-MM-dd
        /// form.
        /// </summary>
        public string DateText
        {
            get
            {
                return _DateText;
            }
            set
            {
                if (_DateText != value)
                {
                    _DateText = value;
                    OnPropertyChanged("DateText");
                }
            }
        }
        /// <summary>
        /// Rating values for the single and range rating editors. SetInputControl fills them with
        /// int.Parse of the stored details.
        /// </summary>
        private int _Rating1;
        public int Rating1
        {
            get
            {
                return _Rating1;
            }
            set
            {
                if (_Rating1 != value)
                {
                    _Rating1 = value;
                    OnPropertyChanged("Rating1");
                }
            }
        }
        private int _Rating2;
        public int Rating2
        {
            get
            {
                return _Rating2;
            }
            set
            {
                if (_Rating2 != value)
                {
                    _Rating2 = value;
                    OnPropertyChanged("Rating2");
                }
            }
        }
        /// <summary>
        /// Album rating values. Only the AlbumRating branches of SetInputControl write them.
        /// </summary>
        private int _AlbumRating1;
        public int AlbumRating1
        {
            get
            {
                return _AlbumRating1;
            }
            set
            {
                if (_AlbumRating1 != value)
                {
                    _AlbumRating1 = value;
                    OnPropertyChanged("AlbumRating1");
                }
            }
        }
        private int _AlbumRating2;
        public int AlbumRating2
        {
            get
            {
                return _AlbumRating2;
            }
            set
            {

                if (_AlbumRating2 != value)
                {
                    _AlbumRating2 = value;
                    OnPropertyChanged("AlbumRating2");
                }
            }
        }

        /// <summary>
        /// Length values for the first box. When CheckInputControl clears, it resets both to -1,
        /// their starting value. It sets 4 for Year and 3 for DiscNo and TrackNo.
        /// </summary>
        private int _DetailTextLength1 = -1;
        public int DetailTextLength1
        {
            get
            {
                return _DetailTextLength1;
            }
            set
            {
                if (_DetailTextLength1 != value)
                {
                    _DetailTextLength1 = value;
                    OnPropertyChanged("DetailTextLength1");
                }
            }
        }

        private int _DetailTextLength2 = -1;
        public int DetailTextLength2
        {
            get
            {
                return _DetailTextLength2;
            }
            set
            {
                if (_DetailTextLength2 != value)
                {
                    _DetailTextLength2 = value;
                    OnPropertyChanged("DetailTextLength2");
                }
            }
        }

        /// <summary>
        /// Label text for the row. It starts as a fixed literal and keeps it until something sets
        /// this property.
        /// </summary>
        private string _ConditionTextNumber = "조건 1";
        public string ConditionTextNumber
        {
            get
            {
                return _ConditionTextNumber;
            }
            set
            {
                if (_ConditionTextNumber != value)
                {
                    _ConditionTextNumber = value;
                    OnPropertyChanged("ConditionTextNumber");
                }
            }
        }

        private Visibility _DefaultInputTypeVisibility;
        /// <summary>
        /// One of fifteen editor visibilities. Its backing field has no initializer, so it starts
        /// Visible, the zero value of Visibility, while the other fourteen start Collapsed.
        /// </summary>
        public Visibility DefaultInputTypeVisibility
        {
            get
            {
                return _DefaultInputTypeVisibility;
            }
            set
            {
                if (_DefaultInputTypeVisibility != value)
                {
                    _DefaultInputTypeVisibility = value;
                    OnPropertyChanged("DefaultInputTypeVisibility");

                    // Showing one editor collapses the other fourteen. The nested setters do not
                    // cascade further, because they receive Collapsed and only Visible starts the
                    // loop. Setting any editor to Collapsed never shows another one.
                    if (Visibility.Visible == _DefaultInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        private Visibility _DefaultRangeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.DefaultRange, the two-box editor used by integer range comparisons.
        /// The exclusive rule is the same as for DefaultInputTypeVisibility.
        /// </summary>
        public Visibility DefaultRangeInputTypeVisibility
        {
            get
            {
                return _DefaultRangeInputTypeVisibility;
            }
            set
            {
                if (_DefaultRangeInputTypeVisibility != value)
                {
                    _DefaultRangeInputTypeVisibility = value;
                    OnPropertyChanged("DefaultRangeInputTypeVisibility");

                    if (Visibility.Visible == _DefaultRangeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        private Visibility _DateRangeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.DateRange, reached by date comparisons 4 and 5. SetInputControl
        /// fills it through DetailText1 and DateTermSelectedItem.
        /// </summary>
        public Visibility DateRangeInputTypeVisibility
        {
            get
            {
                return _DateRangeInputTypeVisibility;
            }
            set
            {
                if (_DateRangeInputTypeVisibility != value)
                {
                    _DateRangeInputTypeVisibility = value;
                    OnPropertyChanged("DateRangeInputTypeVisibility");

                    if (Visibility.Visible == _DateRangeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        private Visibility _BitrateInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.Bitrate. SetInputControl writes stored values for this editor into
        /// BitrateSelectedItem1.
        /// </summary>
        public Visibility BitrateInputTypeVisibility
        {
            get
            {
                return _BitrateInputTypeVisibility;
            }
            set
            {
                if (_BitrateInputTypeVisibility != value)
                {
                    _BitrateInputTypeVisibility = value;
                    OnPropertyChanged("BitrateInputTypeVisibility");

                    if (Visibility.Visible == _BitrateInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        private Visibility _BitrateRangeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.BitrateRange. SetInputControl writes stored values into
        /// BitrateSelectedItem1 and BitrateSelectedItem2.
        /// </summary>
        public Visibility BitrateRangeInputTypeVisibility
        {
            get
            {
                return _BitrateRangeInputTypeVisibility;
            }
            set
            {
                if (_BitrateRangeInputTypeVisibility != value)
                {
                    _BitrateRangeInputTypeVisibility = value;
                    OnPropertyChanged("BitrateRangeInputTypeVisibility");

                    if (Visibility.Visible == _BitrateRangeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _RatingInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.Rating, chosen when UserRating uses a comparison other than the
        /// range entry.
        /// </summary>
        public Visibility RatingInputTypeVisibility
        {
            get
            {
                return _RatingInputTypeVisibility;
            }
            set
            {
                if (_RatingInputTypeVisibility != value)
                {
                    _RatingInputTypeVisibility = value;
                    OnPropertyChanged("RatingInputTypeVisibility");

                    if (Visibility.Visible == _RatingInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        private Visibility _RatingRangeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.RatingRange, chosen when UserRating uses comparison 4.
        /// </summary>
        public Visibility RatingRangeInputTypeVisibility
        {
            get
            {
                return _RatingRangeInputTypeVisibility;
            }
            set
            {
                if (_RatingRangeInputTypeVisibility != value)
                {
                    _RatingRangeInputTypeVisibility = value;
                    OnPropertyChanged("RatingRangeInputTypeVisibility");

                    if (Visibility.Visible == _RatingRangeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _AlbumRatingInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.AlbumRating. It collapses the other editors like every sibling does.
        /// </summary>
        public Visibility AlbumRatingInputTypeVisibility
        {
            get
            {
                return _AlbumRatingInputTypeVisibility;
            }
            set
            {
                if (_AlbumRatingInputTypeVisibility != value)
                {
                    _AlbumRatingInputTypeVisibility = value;
                    OnPropertyChanged("AlbumRatingInputTypeVisibility");

                    if (Visibility.Visible == _AlbumRatingInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.AlbumRatingRange, whose stored values go to AlbumRating1 and
        /// AlbumRating2.
        /// </summary>
        public Visibility AlbumRatingRangeInputTypeVisibility
        {
            get
            {
                return _AlbumRatingRangeInputTypeVisibility;
            }
            set
            {
                if (_AlbumRatingRangeInputTypeVisibility != value)
                {
                    _AlbumRatingRangeInputTypeVisibility = value;
                    OnPropertyChanged("AlbumRatingRangeInputTypeVisibility");

                    if (Visibility.Visible == _AlbumRatingRangeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _FileSizeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.FileSize, chosen when Size uses a comparison other than the range
        /// entry.
        /// </summary>
        public Visibility FileSizeInputTypeVisibility
        {
            get
            {
                return _FileSizeInputTypeVisibility;
            }
            set
            {
                if (_FileSizeInputTypeVisibility != value)
                {
                    _FileSizeInputTypeVisibility = value;
                    OnPropertyChanged("FileSizeInputTypeVisibility");

                    if (Visibility.Visible == _FileSizeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.FileSizeRange, chosen when Size uses comparison 4.
        /// </summary>
        public Visibility FileSizeRangeInputTypeVisibility
        {
            get
            {
                return _FileSizeRangeInputTypeVisibility;
            }
            set
            {
                if (_FileSizeRangeInputTypeVisibility != value)
                {
                    _FileSizeRangeInputTypeVisibility = value;
                    OnPropertyChanged("FileSizeRangeInputTypeVisibility");

                    if (Visibility.Visible == _FileSizeRangeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _FilePathInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.FilePath, whose value FileOpenCommand_Execute writes into
        /// DetailText1.
        /// </summary>
        public Visibility FilePathInputTypeVisibility
        {
            get
            {
                return _FilePathInputTypeVisibility;
            }
            set
            {
                if (_FilePathInputTypeVisibility != value)
                {
                    _FilePathInputTypeVisibility = value;
                    OnPropertyChanged("FilePathInputTypeVisibility");

                    if (Visibility.Visible == _FilePathInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _FileFormatInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.FileFormat, chosen for MediaType; it works with the position in
        /// FileFormatSelectedItem.
        /// </summary>
        public Visibility FileFormatInputTypeVisibility
        {
            get
            {
                return _FileFormatInputTypeVisibility;
            }
            set
            {
                if (_FileFormatInputTypeVisibility != value)
                {
                    _FileFormatInputTypeVisibility = value;
                    OnPropertyChanged("FileFormatInputTypeVisibility");

                    if (Visibility.Visible == _FileFormatInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private Visibility _GenreInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.Genre, chosen for the Genre condition; it works with the name in
        /// GenreSelectedItem.
        /// </summary>
        public Visibility GenreInputTypeVisibility
        {
            get
            {
                return _GenreInputTypeVisibility;
            }
            set
            {
                if (_GenreInputTypeVisibility != value)
                {
                    _GenreInputTypeVisibility = value;
                    OnPropertyChanged("GenreInputTypeVisibility");

                    if (Visibility.Visible == _GenreInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        DateTypeInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }


        private Visibility _DateTypeInputTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for InputType.DateType, chosen for date comparisons 0 to 3; it works with
        /// DateText.
        /// </summary>
        public Visibility DateTypeInputTypeVisibility
        {
            get
            {
                return _DateTypeInputTypeVisibility;
            }
            set
            {
                if (_DateTypeInputTypeVisibility != value)
                {
                    _DateTypeInputTypeVisibility = value;
                    OnPropertyChanged("DateTypeInputTypeVisibility");

                    if (Visibility.Visible == _DateTypeInputTypeVisibility)
                    {
                        //선택 다른 컨트롤 visibility 변경
                        DefaultInputTypeVisibility = Visibility.Collapsed;
                        DefaultRangeInputTypeVisibility = Visibility.Collapsed;
                        DateRangeInputTypeVisibility = Visibility.Collapsed;
                        BitrateInputTypeVisibility = Visibility.Collapsed;
                        BitrateRangeInputTypeVisibility = Visibility.Collapsed;
                        RatingInputTypeVisibility = Visibility.Collapsed;
                        RatingRangeInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingInputTypeVisibility = Visibility.Collapsed;
                        AlbumRatingRangeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeInputTypeVisibility = Visibility.Collapsed;
                        FileSizeRangeInputTypeVisibility = Visibility.Collapsed;
                        FilePathInputTypeVisibility = Visibility.Collapsed;
                        FileFormatInputTypeVisibility = Visibility.Collapsed;
                        GenreInputTypeVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private bool _IsEnabledConditonComboBox = true;
        /// <summary>
        /// Enables the condition picker. The parameterized constructors set this flag and
        /// IsEnabledCompareComboBox from one argument.
        /// </summary>
        public bool IsEnabledConditonComboBox
        {
            get { return _IsEnabledConditonComboBox; }
            set
            {
                if (this._IsEnabledConditonComboBox != value)
                {
                    this._IsEnabledConditonComboBox = value;
                    this.OnPropertyChanged("IsEnabledConditonComboBox");
                }
            }
        }

        private bool _IsEnabledCompareComboBox = true;
        public bool IsEnabledCompareComboBox
        {
            get { return _IsEnabledCompareComboBox; }
            set
            {
                if (this._IsEnabledCompareComboBox != value)
                {
                    this._IsEnabledCompareComboBox = value;
                    this.OnPropertyChanged("IsEnabledCompareComboBox");
                }
            }
        }



        /// <summary>
        /// Chooses the editor for the current condition, type and comparison. With bInit true it
        /// also clears the values and writes defaults for the new editor. Checks run in a fixed
        /// order, and the first match wins.
        /// </summary>
        private void CheckInputControl(bool bInit)
        {
            // Clearing texts through the DetailText setters also turns IsShowBalloon on whenever a
            // text was not already empty.
            if (bInit)
            {
                DetailText1 = "";
                DetailText2 = "";

                DetailTextLength1 = -1;
                DetailTextLength2 = -1;
            }

            // Range branch: only integer conditions with the range comparison at position 4 reach
            // it.
            if (this.type == CompareType.IntegerType && _compareComboBoxSelectedIndex == 4)//범위 내에 있을 때.. (range control ok)
            {
                if (SmartCondition == SmartPlayCondition.Bitrate)
                {
                    InputControlType = InputType.BitrateRange;
                }
                else if (SmartCondition == SmartPlayCondition.Duration)
                {
                    // Duration ranges start at 0:00 in both boxes, which fits the [0-9:] pattern
                    // that SetRegularEx gives Duration.
                    InputControlType = InputType.DefaultRange;
                    if (bInit)
                    {
                        DetailText1 = "0:00";
                        DetailText2 = "0:00";
                    }
                }
                else if (SmartCondition == SmartPlayCondition.Year)
                {
                    InputControlType = InputType.DefaultRange;
                    if (bInit)
                    {
                        // Both ends default to the current year as four digits, and each box gets
                        // a length of 4.
                        DateTime dateVal = DateTime.Now;
                        this.DetailText1 = dateVal.Year.ToString();
                        this.DetailText2 = dateVal.Year.ToString();

                        DetailTextLength2 = 4;
                        DetailTextLength1 = 4;
                    }
                }
                else if (SmartCondition == SmartPlayCondition.UserRating)
                {
                    InputControlType = InputType.RatingRange;
                }
                else if (SmartCondition == SmartPlayCondition.Size)
                {
                    InputControlType = InputType.FileSizeRange;
                }
                else if (SmartCondition == SmartPlayCondition.DiscNo || SmartCondition == SmartPlayCondition.TrackNo)
                {
                    // Set on every call, not only when bInit is true.
                    DetailTextLength1 = 3;
                    DetailTextLength2 = 3;
                    InputControlType = InputType.DefaultRange;
                }
                else
                {
                    // PlayCount, and any other integer condition without its own branch, gets the
                    // plain two-box range.
                    InputControlType = InputType.DefaultRange;
                }
            }
            else
            {
                // Date rows check their two period comparisons first. The early return skips every
                // later branch, so no date default is written for them.
                if (this.type == CompareType.DateType)
                {
                    if (_compareComboBoxSelectedIndex == 4 || _compareComboBoxSelectedIndex == 5)//최근 N월/N일동안
                    {
                        InputControlType = InputType.DateRange;
                        return;
                    }
                }
                // Single-value branch, reached by every case that is not an integer range. Order
                // matters here: Bitrate and Year are tested first, then the DateType test catches
                // date comparisons 0 to 3 before the condition-specific tests.
                if (SmartCondition == SmartPlayCondition.Bitrate)
                {
                    InputControlType = InputType.Bitrate;
                }
                else if (SmartCondition == SmartPlayCondition.Year)
                {
                    // Year gets the current year and a length of 4, for the first box only.
                    InputControlType = InputType.Default;
                    if (bInit)
                    {
                        DateTime dateVal = DateTime.Now;
                        DetailText1 = dateVal.Year.ToString();
                        DetailTextLength1 = 4;
                    }
                }
                else if (this.type == CompareType.DateType)
                {
                    if (bInit)
                    {
                        // Today's date in yyyy-MM-dd form is written only when clearing, so a
                        // compare change within date comparisons 0 to 3 keeps the entered date.
                        this.DateText = System.DateTime.Now.ToString("yyyy-MM-dd");
                    }
                    InputControlType = InputType.DateType;
                }
                else if (SmartCondition == SmartPlayCondition.UserRating)
                {
                    InputControlType = InputType.Rating;
                }
                else if (SmartCondition == SmartPlayCondition.Size)
                {
                    InputControlType = InputType.FileSize;
                }
                else if (SmartCondition == SmartPlayCondition.FilePath)
                {
                    // FilePath uses the folder editor. FileOpenCommand_Execute treats an empty
                    // DetailText1 as having no folder and starts from the default audio folder.
                    if (bInit)
                    {
                        DetailText1 = "";
                    }
                    InputControlType = InputType.FilePath;
                }
                else if (SmartCondition == SmartPlayCondition.MediaType)
                {
                    InputControlType = InputType.FileFormat;
                }
                else if (SmartCondition == SmartPlayCondition.Genre)
                {
                    InputControlType = InputType.Genre;
                }
                else if (SmartCondition == SmartPlayCondition.Duration)
                {
                    // A single Duration value defaults to 0:00 on reset.
                    InputControlType = InputType.Default;
                    if (bInit)
                    {
                        DetailText1 = "0:00";
                    }
                }
                else if (SmartCondition == SmartPlayCondition.DiscNo || SmartCondition == SmartPlayCondition.TrackNo)
                {
                    // The single-value editor sets the length of the first box only.
                    DetailTextLength1 = 3;

                    InputControlType = InputType.Default;
                }
                else
                {
                    // Album, Artist, AlbumArtist, Composer, Title, and PlayCount outside the range
                    // comparison fall through to the plain text box.
                    InputControlType = InputType.Default;
                }
            }
        }

        /// <summary>
        /// Makes the editor for the given InputType Visible, and that property's setter collapses
        /// the rest. Inside this method the parameter named type hides the CompareType field of the
        /// same name.
        /// </summary>
        private void InputControlVisiblity(InputType type)
        {
            // None has no case, so it leaves every visibility as it is.
            switch (type)
            {
                case InputType.Default:
                    DefaultInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.DefaultRange:
                    DefaultRangeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.DateRange:
                    DateRangeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.Bitrate:
                    BitrateInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.BitrateRange:
                    BitrateRangeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.Rating:
                    RatingInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.RatingRange:
                    RatingRangeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.AlbumRating:
                    AlbumRatingInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.AlbumRatingRange:
                    AlbumRatingRangeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.FileSize:
                    FileSizeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.FileSizeRange:
                    FileSizeRangeInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.FilePath:
                    FilePathInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.FileFormat:
                    FileFormatInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.Genre:
                    GenreInputTypeVisibility = Visibility.Visible;
                    break;
                case InputType.DateType:
                    DateTypeInputTypeVisibility = Visibility.Visible;
                    break;
            }
        }


        /// <summary>
        /// Sets the character pattern for the value box from the condition. The pattern is cleared
        /// first, so every condition outside the two groups below, such as Bitrate, UserRating or
        /// the string conditions, ends with an empty pattern.
        /// </summary>
        private void SetRegularEx(SmartPlayCondition condition)
        {
            ValidationRegEx1 = "";

            if (condition == SmartPlayCondition.DiscNo || condition == SmartPlayCondition.Year ||
                condition == SmartPlayCondition.PlayCount || condition == SmartPlayCondition.TrackNo ||
                condition == SmartPlayCondition.DateAdded || condition == SmartPlayCondition.LastPlayed ||
                condition == SmartPlayCondition.ModifideDate || condition == SmartPlayCondition.Size)
            {
                // A one-character class of digits. The date conditions and Size are in this group
                // too.
                ValidationRegEx1 = @"[0-9]";
            }
            else if (condition == SmartPlayCondition.Duration)
            {
                // Duration also allows the colon used in values such as 0:00.
                ValidationRegEx1 = @"[0-9:]";
            }
        }

        /// <summary>
        /// Writes stored detail strings into the properties of the editor chosen by
        /// InputControlType, so it must run after the condition and compare index are set. Number
        /// fields use int.Parse, which throws on text that is not an integer, and the exception
        /// then leaves the constructor.
        /// </summary>
        private void SetInputControl(string detail1, string detail2)
        {
            if (InputControlType == InputType.Rating)
            {
                this.Rating1 = int.Parse(detail1);
            }
            else if (InputControlType == InputType.RatingRange)
            {
                this.Rating1 = int.Parse(detail1);
                this.Rating2 = int.Parse(detail2);
            }
            else if (InputControlType == InputType.AlbumRating)
            {
                this.AlbumRating1 = int.Parse(detail1);
            }
            else if (InputControlType == InputType.AlbumRatingRange)
            {
                this.AlbumRating1 = int.Parse(detail1);
                this.AlbumRating2 = int.Parse(detail2);
            }
            else if (InputControlType == InputType.Genre)
            {
                // Genre and bitrate picks take the stored string as it is, with no check that it
                // appears in the source list.
                this.GenreSelectedItem = detail1;
            }
            else if (InputControlType == InputType.Bitrate)
            {
                this.BitrateSelectedItem1 = detail1;
            }
            else if (InputControlType == InputType.BitrateRange)
            {
                this.BitrateSelectedItem1 = detail1;
                this.BitrateSelectedItem2 = detail2;
            }
            else if (InputControlType == InputType.FileFormat)
            {
                // detail1 holds the numeric value of an EMediaType. It is cast and then turned
                // into a list position.
                int value = int.Parse(detail1);
                int FileFormatVal = this.MediaTypeToInt((EMediaType)value);
                this.FileFormatSelectedItem = FileFormatVal;
            }
            else if (InputControlType == InputType.DateType)
            {
                // DateTime.Parse reads detail1 with the current culture's rules, and the date is
                // stored again as yyyy-MM-dd.
                this.DateText = System.DateTime.Parse(detail1).ToString("yyyy-MM-dd");
            }
            else if (InputControlType == InputType.DateRange)
            {
                // detail1 packs a count and a term. The last decimal digit is the position in
                // DateTermComboSource, and the rest is the count. For "32", tempRest is 2, the
                // third term entry, and period is 3, shown as "3".
                int value = int.Parse(detail1);
                int tempRest = value % 10;
                int period = value / 10;
                DateTermSelectedItem = tempRest;

                DetailText1 = period.ToString();
            }
            else
            {
                // Plain text editors and the None case take both details unchanged.
                this.DetailText1 = detail1;
                this.DetailText2 = detail2;
            }
        }

        /// <summary>
        /// Turns an EMediaType into the integer kept in FileFormatSelectedItem. Each listed type
        /// has its own value from 0 to 16.
        /// </summary>
        int MediaTypeToInt(EMediaType type)
        {
            switch (type)
            {
                case EMediaType.MT_AUDIO_MP3:
                    {
                        return 0;
                    }
                case EMediaType.MT_AUDIO_WMA:
                    {
                        return 1;
                    }
                case EMediaType.MT_AUDIO_WAV:
                    {
                        return 2;
                    }
                case EMediaType.MT_AUDIO_ASF:
                    {
                        return 3;
                    }
                case EMediaType.MT_AUDIO_M4A:
                    {
                        return 4;
                    }
                case EMediaType.MT_AUDIO_FLC:
                    {
                        return 5;
                    }
                case EMediaType.MT_AUDIO_CDA:
                    {
                        return 6;
                    }
                case EMediaType.MT_AUDIO_AMR:
                    {
                        return 7;
                    }
                case EMediaType.MT_AUDIO_QCP:
                    {
                        return 8;
                    }
                case EMediaType.MT_AUDIO_MID:
                    {
                        return 9;
                    }
                case EMediaType.MT_AUDIO_MMF:
                    {
                        return 10;
                    }
                case EMediaType.MT_AUDIO_IMY:
                    {
                        return 11;
                    }
                case EMediaType.MT_AUDIO_MA2:
                    {
                        return 12;
                    }
                case EMediaType.MT_AUDIO_MA3:
                    {
                        return 13;
                    }
                case EMediaType.MT_AUDIO_MA5:
                    {
                        return 14;
                    }
                case EMediaType.MT_AUDIO_YCS:
                    {
                        return 15;
                    }
                case EMediaType.MT_AUDIO_SMP:
                    {
                        return 16;
                    }
            }

            // Any type without a case falls back to 0, the same result as MT_AUDIO_MP3.
            return 0;
        }


        private RelayCommand _FileOpenCommand;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public ICommand FileOpenCommand
        {
            get
            {
                if (this._FileOpenCommand == null)
                {
                    // The can-execute lambda always returns true, so this command never disables
                    // its control.
                    this._FileOpenCommand = new RelayCommand(execute => this.FileOpenCommand_Execute(),
                                                              canexecute => { return true; });
                }
                return _FileOpenCommand;
            }
        }
        /// <summary>
        /// Opens the host's folder dialog, seeded with the current path. All host objects are
        /// reached through parentVM.parentPlugin.PluginHost, so this needs a row built with a
        /// parent.
        /// </summary>
        public void FileOpenCommand_Execute()
        {
            // Seeds the dialog with the default audio folder when the box is empty or still shows
            // the Res.MNU_SelectMessage text instead of a path.
            if (this.DetailText1 == Kies.Locale.Resources.Res.MNU_SelectMessage ||
                string.IsNullOrEmpty(this.DetailText1))
            {
                // The default start folder comes from the host environment's DefaultAudioFolder.
                string audioPath = this.parentVM.parentPlugin.PluginHost.EnvironVar.DefaultAudioFolder;
                this.parentVM.parentPlugin.PluginHost.CommonDialog.OpenFolderDlg.SelectedPath = audioPath;
            }
            else
            {
                this.parentVM.parentPlugin.PluginHost.CommonDialog.OpenFolderDlg.SelectedPath = this.DetailText1;
            }

            // DetailText1 changes only when ShowDialog returns true, so a cancelled dialog keeps
            // the old text.
            if (this.parentVM.parentPlugin.PluginHost.CommonDialog.OpenFolderDlg.ShowDialog())
            {
                this.DetailText1 = this.parentVM.parentPlugin.PluginHost.CommonDialog.OpenFolderDlg.SelectedPath;
            }
        }

        private RelayCommand _DelConditionCommand;
        /// <summary>
        /// Built once, on first read, from the execute and can-execute methods below.
        /// </summary>
        public ICommand DelConditionCommand
        {
            get
            {
                if (this._DelConditionCommand == null)
                {
                    this._DelConditionCommand = new RelayCommand(
                        new Action<object>(this.DelConditionCommand_Execute),
                        new Predicate<object>(this.DelConditionCommand_CanExecute));
                }
                return _DelConditionCommand;
            }
        }

        /// <summary>
        /// Returns false for a lone condition or for any playlist type other than Smart.
        /// </summary>
        public bool DelConditionCommand_CanExecute(object sender)
        {
            // Deleting is offered only while the parent holds more than one condition and its
            // playlist type is Smart, so this command can never remove the last condition.
            if (this.parentVM.ConditionStructs.Count > 1 && this.parentVM.smartPlayStruct.PlaylistType == EPlaylistType.Smart)
            {
                return true;
            }

            return false;
        }

        public void DelConditionCommand_Execute(object sender)
        {
            // Repeats the count check, but not the playlist-type check, before asking the parent
            // to remove this row.
            if (this.parentVM.ConditionStructs.Count > 1)
            {
                // The parent performs the removal; this row changes none of its own state.
                this.parentVM.RemoveTerms(this);
            }
        }
    }
}
