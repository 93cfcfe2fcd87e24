/*
 * Backs a smart playlist editing dialog: the rows in ConditionStructs hold the user's conditions,
 * and the other properties hold the limit settings, combo sources and the enabled or visible state
 * of the controls. The editing constructor reads a SmartPlaylistProperty and rewrites each stored
 * value into the form the dialog shows: bitrate in thousands, size in whole megabytes, duration as
 * clock text. ConfirmCommand_Execute reverses those conversions and rebuilds the playlist's
 * condition list from the rows. It then writes the limit fields and empties the rows, while
 * CancelCommand only empties the rows. The pairs of index and enum converters keep combo box
 * positions and stored enum values in step, so each pair must change together with the combo
 * sources it serves.
 */
using System;
using System.Collections.ObjectModel;
using Kies.Interface.Multimedia;
using Kies.MVVM;
using System.Windows;
using System.Windows.Input;
using Kies.Locale.Resources;
using Kies.Interface.Framework;
using System.Collections.Generic;

namespace Kies.Plugin.ContentsManagerLib
{
    public class SmartPlayListVM : ViewModelBase
    {
        /// <summary>
        /// Set by both constructors from their argument. Nothing else in this class reads it.
        /// </summary>
        public IPlugin parentPlugin;

        #region Contructor

        /// <summary>
        /// Position in this array is the combo index that IntToConvertLimitProperty and
        /// LimitPropertyToInt use: 0 NumOfItems, 1 Hour, 2 Minute, 3 MegaBytes, 4 GigaBytes.
        /// Reordering the array without changing both converters would store a different limit unit
        /// than the one the user picked.
        /// </summary>
        string[] _LimitProperty = new string[] { Res.MNU_NumOfItems, Res.MNU_Time, Res.MNU_DetailWindowMinute, "MB", "GB" };
        /// <summary>
        /// Positions line up with IntToConvertLimitType and LimitTypeToInt: 0 Random, 1
        /// OrderByArtist, 2 OrderByAlbum, 3 OrderBySong, 4 OrderByPlayCounts.
        /// </summary>
        string[] _LimitOrder = new string[] { Res.MNU_RandomSort, Res.MNU_SortByArtist, Res.MNU_SortByAlbum, Res.MNU_SortBySongs, Res.MNU_SortByPlayCounts };

        /// <summary>
        /// Starts a new playlist. The property object starts with an empty name and no content
        /// type, and every other field keeps the default set in this class, such as a limit detail
        /// of "25".
        /// </summary>
        public SmartPlayListVM(IPlugin plugin)
        {
            parentPlugin = plugin;
            LimitPropertyComboSource = new ObservableCollection<string>(_LimitProperty);
            LimitOrderComboSource = new ObservableCollection<string>(_LimitOrder);
            smartPlayStruct = new SmartPlaylistProperty("", EContentsType.None, true);
            // The list must exist here because ConfirmCommand_Execute clears it and adds to it
            // without creating it.
            smartPlayStruct.SmartPlaylistConditionList = new ObservableCollection<SmartPlaylistInfo>();
            ConditionStructs = new ObservableCollection<ConditionStruct>();

            // One blank row, so the dialog opens with a condition ready to fill in.
            ConditionStructs.Add(new ConditionStruct(this, true));
        }

        /// <summary>
        /// Edits an existing playlist. smartPlayStruct becomes the caller's own object, so whatever
        /// Confirm writes is seen through the caller's reference.
        /// </summary>
        public SmartPlayListVM(IPlugin plugin, SmartPlaylistProperty playStruct)
        {
            parentPlugin = plugin;
            LimitPropertyComboSource = new ObservableCollection<string>(_LimitProperty);
            LimitOrderComboSource = new ObservableCollection<string>(_LimitOrder);
            ConditionStructs = new ObservableCollection<ConditionStruct>();
            smartPlayStruct = playStruct;
            // This flag stays true unless a podcast playlist contains a DateAdded entry. Once
            // false, it stays false for every row added after that one.
            bool notValueType = true;
            // SmartPlaylistInfo is a class (assigning to a member of a foreach variable would not
            // compile for a struct), so the conversions below overwrite the values inside
            // playStruct's own entries. Only ConfirmCommand_Execute turns them back into stored
            // units, because it clears and rebuilds the list.
            foreach (SmartPlaylistInfo E in playStruct.SmartPlaylistConditionList)
            {
                if (E.ConditionType == SmartPlayCondition.Bitrate)
                {
                    // The stored bitrate is divided by 1000 with integer division, so 128000
                    // becomes "128" and 128500 also becomes "128". int.Parse throws if the stored
                    // text is not an integer.
                    int tmpIntValue1 = int.Parse(E.ConditionValue1);
                    tmpIntValue1 /= 1000;
                    E.ConditionValue1 = tmpIntValue1.ToString();
                    // The second value is only present for a Range comparison, so it is
                    // converted only then.
                    if (E.ConditionItem == ConditionCompare.Range)
                    {
                        int tmpIntValue2 = int.Parse(E.ConditionValue2);
                        tmpIntValue2 /= 1000;
                        E.ConditionValue2 = tmpIntValue2.ToString();
                    }
                }
                if (E.ConditionType == SmartPlayCondition.Size)
                {
                    // Bytes are turned into megabytes and formatted with no decimals. A stored
                    // 3565158 (about 3.4 MB) is shown as "3", so Confirm writes back 3145728
                    // rather than the original byte count.
                    double tmpIntValue1 = double.Parse(E.ConditionValue1);
                    tmpIntValue1 /= 1024;
                    tmpIntValue1 /= 1024;
                    E.ConditionValue1 = tmpIntValue1.ToString("0");
                    if (E.ConditionItem == ConditionCompare.Range)
                    {
                        double tmpIntValue2 = double.Parse(E.ConditionValue2);
                        tmpIntValue2 /= 1024;
                        tmpIntValue2 /= 1024;
                        E.ConditionValue2 = tmpIntValue2.ToString("0");
                    }
                }
                if (E.ConditionType == SmartPlayCondition.Duration)
                {
                    // A stored count of seconds becomes clock text. 3725 gives minutes 62 and
                    // seconds 5, then hours 1 and minutes 2, shown as "1:02:05". 125 gives "2:05",
                    // and 45 gives "0:45". Minutes are zero-padded only in the form that has
                    // hours.
                    int tmpIntValue1 = int.Parse(E.ConditionValue1);
                    int tmpIntValue2 = 0;
                    int tmpIntValue3 = 0;
                    if (tmpIntValue1 >= 60)
                    {
                        tmpIntValue2 = tmpIntValue1 / 60;
                        tmpIntValue1 %= 60;
                    }
                    if (tmpIntValue2 >= 60)
                    {
                        tmpIntValue3 = tmpIntValue2 / 60;
                        tmpIntValue2 %= 60;
                    }
                    // The hour part appears only when at least one full hour exists, which is the
                    // three-part form that ConfirmCommand_Execute parses back.
                    if (tmpIntValue3 >= 1)
                    {
                        E.ConditionValue1 = string.Format("{0}:{1:00}:{2:00}", tmpIntValue3, tmpIntValue2, tmpIntValue1);
                    }
                    else
                    {
                        E.ConditionValue1 = string.Format("{0}:{1:00}", tmpIntValue2, tmpIntValue1);
                    }
                    if (E.ConditionItem == ConditionCompare.Range)
                    {
                        // The counters are reset so that nothing from the first value leaks into
                        // the upper bound.
                        tmpIntValue3 = 0;
                        tmpIntValue2 = 0;
                        tmpIntValue1 = int.Parse(E.ConditionValue2);
                        if (tmpIntValue1 >= 60)
                        {
                            tmpIntValue2 = tmpIntValue1 / 60;
                            tmpIntValue1 %= 60;
                        }
                        if (tmpIntValue2 >= 60)
                        {
                            tmpIntValue3 = tmpIntValue2 / 60;
                            tmpIntValue2 %= 60;
                        }
                        if (tmpIntValue3 >= 1)
                        {
                            E.ConditionValue2 = string.Format("{0}:{1:00}:{2:00}", tmpIntValue3, tmpIntValue2, tmpIntValue1);
                        }
                        else
                        {
                            E.ConditionValue2 = string.Format("{0}:{1:00}", tmpIntValue2, tmpIntValue1);
                        }
                    }
                }

                // In podcast playlists a DateAdded entry keeps the condition area visible; see the
                // block at the end of this constructor.
                if (playStruct.PlaylistType == EPlaylistType.Podcast && E.ConditionType == SmartPlayCondition.DateAdded)
                {
                    notValueType = false;
                }

                // Each stored entry becomes one row at the matching combo positions. A condition
                // type without a combo position, or a comparison that does not fit its type,
                // arrives here as -1.
                ConditionStructs.Add(new ConditionStruct(this, SmartPlayConditionToInt(E.ConditionType),
                    CompareConditionToInt(E.ConditionItem, CheckIntegerType(E.ConditionType)), E.ConditionValue1, E.ConditionValue2, notValueType));
            }
            // The check boxes, the and/or choice and the limit settings are restored after the
            // rows are built, so the limit fields take their values from playStruct rather than
            // their defaults.
            ConditionCheck = playStruct.IsCheckCondition;
            LimitCheck = playStruct.IsCheckLimit;
            // A true IsCheckAndOrCondition is index 0, and false is index 1.
            // ConfirmCommand_Execute turns these back the same way.
            AndOrConditionSelectedIndex = playStruct.IsCheckAndOrCondition ? 0 : 1;
            // A LimitProperty or LimitType without a combo position gives -1 here.
            LimitPropertySelectedIndex = LimitPropertyToInt(playStruct.propertyLimit);
            LimitOrderSelectedIndex = LimitTypeToInt(playStruct.orderLimit);
            LimitDetailText = playStruct.strDetailLimit;

            // Podcast playlists lock the controls that would add rows, change the and/or choice or
            // toggle conditions. The rows loaded above stay in ConditionStructs.
            if (playStruct.PlaylistType == EPlaylistType.Podcast)
            {
                IsEnabledConditonCheck = false;
                IsEnabledAndOrComboBox = false;
                IsEnabledAddTermsButton = false;
                // The condition area is hidden only when no DateAdded entry was seen. Collapsing
                // it also flips NotChangeNotifyVisible to Visible through the ConditionVisibility
                // setter.
                if (notValueType)
                {
                    ConditionVisibility = Visibility.Collapsed;
                }
                // The limit area is hidden for every podcast playlist, with or without a DateAdded
                // entry.
                LimitConditionControlVisibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Member Variable

        /// <summary>
        /// The playlist being edited. ConfirmCommand_Execute writes results into it, and nothing in
        /// this class replaces it after construction.
        /// </summary>
        public SmartPlaylistProperty smartPlayStruct { get; set; }
        private ObservableCollection<ConditionStruct> _ConditionStructs;
        /// <summary>
        /// The condition rows shown in the dialog. The setter raises no change notification, so
        /// bound views keep the old collection if it is replaced.
        /// </summary>
        public ObservableCollection<ConditionStruct> ConditionStructs
        {
            get { return _ConditionStructs; }
            set
            {
                _ConditionStructs = value;
            }
        }

        private ObservableCollection<string> _TemsSource;
        public ObservableCollection<string> TemsSource
        {
            get { return _TemsSource; }
            set
            {
                _TemsSource = value;
            }
        }

        private ObservableCollection<string> _CompareComboSource;
        public ObservableCollection<string> CompareComboSource
        {
            get { return _CompareComboSource; }
            set
            {
                _CompareComboSource = value;
                OnPropertyChanged("CompareComboSource");
            }
        }

        private ObservableCollection<string> _LimitOrderComboSource;
        public ObservableCollection<string> LimitOrderComboSource
        {
            get { return _LimitOrderComboSource; }
            set
            {
                _LimitOrderComboSource = value;
                OnPropertyChanged("LimitOrderComboSource");
            }
        }

        private ObservableCollection<string> _LimitPropertyComboSource;
        public ObservableCollection<string> LimitPropertyComboSource
        {
            get { return _LimitPropertyComboSource; }
            set
            {
                _LimitPropertyComboSource = value;
                OnPropertyChanged("LimitPropertyComboSource");
            }
        }

        private int _LimitOrderSelectedIndex;
        /// <summary>
        /// Like the other index setters below, it raises a notification only when the value really
        /// changes, which stops repeated assignments from re-triggering bindings.
        /// </summary>
        public int LimitOrderSelectedIndex
        {
            get { return _LimitOrderSelectedIndex; }
            set
            {
                if (_LimitOrderSelectedIndex != value)
                {
                    _LimitOrderSelectedIndex = value;
                    OnPropertyChanged("LimitOrderSelectedIndex");
                }
            }
        }

        private int _LimitPropertySelectedIndex;
        public int LimitPropertySelectedIndex
        {
            get { return _LimitPropertySelectedIndex; }
            set
            {
                if (_LimitPropertySelectedIndex != value)
                {
                    _LimitPropertySelectedIndex = value;
                    OnPropertyChanged("LimitPropertySelectedIndex");
                }
            }
        }

        private int _AndOrConditionSelectedIndex;
        /// <summary>
        /// Only 0 is saved as IsCheckAndOrCondition true, and any other index is saved as false.
        /// </summary>
        public int AndOrConditionSelectedIndex
        {
            get { return _AndOrConditionSelectedIndex; }
            set
            {
                if (_AndOrConditionSelectedIndex != value)
                {
                    _AndOrConditionSelectedIndex = value;
                    OnPropertyChanged("AndOrConditionSelectedIndex");
                }
            }
        }

        private bool _LimitCheck;
        /// <summary>
        /// ConfirmCommand_CanExecute needs this or ConditionCheck to be true. When both are false,
        /// ConfirmCommand_Execute drops the rows and saves nothing.
        /// </summary>
        public bool LimitCheck
        {
            get { return _LimitCheck; }
            set
            {
                if (_LimitCheck != value)
                {
                    _LimitCheck = value;
                    OnPropertyChanged("LimitCheck");
                }
            }
        }

        /// <summary>
        /// Starts true so a new playlist has conditions switched on. The editing constructor
        /// overwrites it with the stored flag.
        /// </summary>
        private bool _ConditionCheck = true;
        public bool ConditionCheck
        {
            get { return _ConditionCheck; }
            set
            {
                if (_ConditionCheck != value)
                {
                    _ConditionCheck = value;
                    // The notification sent here carries the name "LimitCheck".
                    OnPropertyChanged("LimitCheck");
                }
            }
        }

        /// <summary>
        /// Limit amount for a new playlist. The editing constructor replaces it with
        /// strDetailLimit, and Confirm saves it as text without parsing.
        /// </summary>
        private string _LimitDetailText = "25";

        public string LimitDetailText
        {
            get { return _LimitDetailText; }
            set
            {
                if (_LimitDetailText != value)
                {
                    _LimitDetailText = value;
                    OnPropertyChanged("LimitDetailText");
                }
            }
        }

        /// <summary>
        /// The editing constructor turns this off for podcast playlists. AddTermsCommand itself
        /// stays executable.
        /// </summary>
        private bool _IsEnabledAddTermsButton = true;
        public bool IsEnabledAddTermsButton
        {
            get { return _IsEnabledAddTermsButton; }
            set
            {
                if (_IsEnabledAddTermsButton != value)
                {
                    _IsEnabledAddTermsButton = value;
                    OnPropertyChanged("IsEnabledAddTermsButton");
                }
            }
        }

        private bool _IsEnabledAndOrComboBox = true;
        public bool IsEnabledAndOrComboBox
        {
            get { return _IsEnabledAndOrComboBox; }
            set
            {
                if (_IsEnabledAndOrComboBox != value)
                {
                    _IsEnabledAndOrComboBox = value;
                    OnPropertyChanged("IsEnabledAndOrComboBox");
                }
            }
        }

        private bool _IsEnabledConditonCheck = true;
        public bool IsEnabledConditonCheck
        {
            get { return _IsEnabledConditonCheck; }
            set
            {
                if (_IsEnabledConditonCheck != value)
                {
                    _IsEnabledConditonCheck = value;
                    OnPropertyChanged("IsEnabledConditonCheck");
                }
            }
        }

        private Visibility _ConditionVisibility = Visibility.Visible;
        /// <summary>
        /// storage Visibility and control ConditionControlVisibility, NotChangeNotifyVisible
        /// this method can visibility NotChangeNotifyVisible automatically
        /// so if you want to control Notify change visibility please usse NotChangeNotifyVisible
        /// otherwise please control ConditionVisibility
        /// </summary>
        public Visibility ConditionVisibility
        {
            get { return _ConditionVisibility; }
            set
            {
                if (_ConditionVisibility != value)
                {
                    _ConditionVisibility = value;
                    OnPropertyChanged("ConditionVisibility");
                    // Only Visible and Collapsed switch the notice. A Hidden value leaves
                    // NotChangeNotifyVisible alone but is still copied to
                    // ConditionControlVisibility below.
                    if (_ConditionVisibility == Visibility.Visible)
                    {
                        NotChangeNotifyVisible = Visibility.Collapsed;
                    }
                    else if (_ConditionVisibility == Visibility.Collapsed)
                    {
                        NotChangeNotifyVisible = Visibility.Visible;
                    }

                    // The condition controls always take the same visibility as the condition
                    // area.
                    ConditionControlVisibility = _ConditionVisibility;
                }
            }
        }

        private Visibility _LimitConditionControlVisibility = Visibility.Visible;
        public Visibility LimitConditionControlVisibility
        {
            get { return _LimitConditionControlVisibility; }
            set
            {
                if (_LimitConditionControlVisibility != value)
                {
                    _LimitConditionControlVisibility = value;
                    OnPropertyChanged("LimitConditionControlVisibility");
                }
            }
        }

        private Visibility _NotChangeNotifyVisible = Visibility.Collapsed;
        /// <summary>
        /// ConfirmCommand_Execute reads this to decide whether the stored condition list may be
        /// rebuilt. When it is Visible, the rows are not written back.
        /// </summary>
        public Visibility NotChangeNotifyVisible
        {
            get { return _NotChangeNotifyVisible; }
            set
            {
                if (_NotChangeNotifyVisible != value)
                {
                    _NotChangeNotifyVisible = value;
                    OnPropertyChanged("NotChangeNotifyVisible");
                    // The two setters call each other. The inequality guards end the exchange:
                    // collapsing ConditionVisibility sets this to Visible, which sets
                    // ConditionVisibility to Collapsed again, and that call does nothing.
                    if (_NotChangeNotifyVisible == Visibility.Visible)
                    {
                        ConditionVisibility = Visibility.Collapsed;
                    }
                    else if (_NotChangeNotifyVisible == Visibility.Collapsed)
                    {
                        ConditionVisibility = Visibility.Visible;
                    }
                }
            }
        }

        private Visibility _ConditionControlVisibility = Visibility.Visible;
        /// <summary>
        /// It is set through the ConditionVisibility setter, and therefore also when
        /// NotChangeNotifyVisible changes.
        /// </summary>
        public Visibility ConditionControlVisibility
        {
            get { return _ConditionControlVisibility; }
            set
            {
                if (_ConditionControlVisibility != value)
                {
                    _ConditionControlVisibility = value;
                    OnPropertyChanged("ConditionControlVisibility");
                }
            }
        }
        private Visibility _SmartTextVisbility = Visibility.Visible;
        /// <summary>
        /// Unlike most setters here, it notifies even when the value is unchanged.
        /// </summary>
        public Visibility SmartTextVisbility
        {
            get { return _SmartTextVisbility; }
            set
            {
                _SmartTextVisbility = value;
                OnPropertyChanged("SmartTextVisbility");
            }
        }

        private RelayCommand _AddTermsCommand;
        public ICommand AddTermsCommand
        {
            get
            {
                // Created on first read and then reused. It can always execute.
                if (_AddTermsCommand == null)
                    _AddTermsCommand = new RelayCommand((execute) => AddTermsCommand_Execute(), (canexecute) => true);
                return _AddTermsCommand;
            }
        }

        /// <summary>
        /// Appends a blank row with no upper limit on the row count.
        /// </summary>
        public void AddTermsCommand_Execute()
        {
            ConditionStructs.Add(new ConditionStruct(this, true));
        }

        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                    _ConfirmCommand = new RelayCommand(ConfirmCommand_Execute, ConfirmCommand_CanExecute);
                return _ConfirmCommand;
            }
        }

        /// <summary>
        /// Confirm is enabled when at least one row is complete enough to save and at least one of
        /// the two check boxes is on. With no rows, ok stays false and the result is false.
        /// </summary>
        public bool ConfirmCommand_CanExecute(object sender)
        {
            bool ok = false;
            foreach (ConditionStruct t in ConditionStructs)
            {

                // A temporary entry is built only to reuse the index-to-enum mappings. It is never
                // stored.
                SmartPlaylistInfo E = new SmartPlaylistInfo();
                E.ConditionType = IntToConvertSmartPlayCondition(t.SmartPlayConditionSelectedIndex);
                E.ConditionItem = IntToConvertConditionCompare(t.CompareComboBoxSelectedIndex, CheckIntegerType(E.ConditionType));

                // Date rows that filter by "include" or "not include" need the number typed in
                // DetailText1. Any other date comparison counts as complete without checking text.
                if (E.ConditionType == SmartPlayCondition.DateAdded || E.ConditionType == SmartPlayCondition.ModifideDate || E.ConditionType == SmartPlayCondition.LastPlayed)
                {
                    if (E.ConditionItem == ConditionCompare.Include || E.ConditionItem == ConditionCompare.NotInclude)
                    {
                        if (t.DetailText1 != "")
                        {
                            ok = true;
                            break;
                        }
                        continue;
                    }
                    ok = true;
                    break;
                }

                // For these types, Range needs both bounds filled in, and every other comparison
                // needs the first value.
                if (E.ConditionType == SmartPlayCondition.DiscNo || E.ConditionType == SmartPlayCondition.Duration || E.ConditionType == SmartPlayCondition.PlayCount
                    || E.ConditionType == SmartPlayCondition.Size || E.ConditionType == SmartPlayCondition.TrackNo || E.ConditionType == SmartPlayCondition.Year)
                {
                    // Example: a Size row set to Range with only the lower bound typed is skipped,
                    // and the loop moves on to the next row.
                    if (E.ConditionItem == ConditionCompare.Range)
                    {
                        if (t.DetailText1 != "" && t.DetailText2 != "")
                        {
                            ok = true;
                            break;
                        }
                        continue;
                    }
                    if (t.DetailText1 != "")
                    {
                        ok = true;
                        break;
                    }
                    continue;
                }

                // Text conditions count only when some text was typed.
                if (E.ConditionType == SmartPlayCondition.Album || E.ConditionType == SmartPlayCondition.AlbumArtist || E.ConditionType == SmartPlayCondition.Artist
                    || E.ConditionType == SmartPlayCondition.Composer || E.ConditionType == SmartPlayCondition.FilePath || E.ConditionType == SmartPlayCondition.Title)
                {
                    if (t.DetailText1 != "")
                    {
                        ok = true;
                        break;
                    }
                    continue;
                }
                // These four types count as complete without checking text. There is no break, but
                // ok is never reset to false later, so the result matches a break. Rows whose
                // index maps to SmartPlayCondition.None match no branch and leave ok unchanged.
                if (E.ConditionType == SmartPlayCondition.Bitrate || E.ConditionType == SmartPlayCondition.Genre
                    || E.ConditionType == SmartPlayCondition.MediaType || E.ConditionType == SmartPlayCondition.UserRating)
                {
                    ok = true;
                }
            }
            // A complete row is not enough on its own: with both check boxes off, Confirm stays
            // disabled.
            if (LimitCheck || ConditionCheck)
            {
                if (ok == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns the rows back into stored units, replaces the condition list, saves the limit
        /// settings and then clears the rows. The rows' DetailText values are overwritten in place
        /// during the conversion.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            // With both check boxes off, the rows are dropped and smartPlayStruct is left exactly
            // as it was.
            if (LimitCheck == false && ConditionCheck == false)
            {
                if (ConditionStructs != null)
                {
                    ConditionStructs.Clear();
                }
                return;
            }
            // When conditions are not editable (podcast without a DateAdded entry), the stored
            // condition list is kept as it is.
            if (NotChangeNotifyVisible != Visibility.Visible)
            {
                if (smartPlayStruct == null)
                {
                    return;
                }

                // The list is rebuilt from scratch, so the saved entries follow the row order and
                // any removed row disappears from the playlist.
                smartPlayStruct.SmartPlaylistConditionList.Clear();

                foreach (ConditionStruct t in ConditionStructs)
                {
                    SmartPlaylistInfo E = new SmartPlaylistInfo();
                    E.ConditionType = IntToConvertSmartPlayCondition(t.SmartPlayConditionSelectedIndex);
                    E.ConditionItem = IntToConvertConditionCompare(t.CompareComboBoxSelectedIndex, CheckIntegerType(E.ConditionType));

                    // Genre is chosen from a selection, and that selection replaces any typed
                    // text.
                    if (E.ConditionType == SmartPlayCondition.Genre)
                    {

                        t.DetailText1 = t.GenreSelectedItem.ToString();

                    }

                    // The rating comes from the rating controls. The second rating is read only
                    // for Range.
                    if (E.ConditionType == SmartPlayCondition.UserRating)
                    {
                        t.DetailText1 = t.Rating1.ToString();

                        if (E.ConditionItem == ConditionCompare.Range)
                        {
                            t.DetailText2 = t.Rating2.ToString();
                        }
                    }
                    if (E.ConditionType == SmartPlayCondition.AlbumRating)
                    {
                        t.DetailText1 = t.AlbumRating1.ToString();

                        if (E.ConditionItem == ConditionCompare.Range)
                        {
                            t.DetailText2 = t.AlbumRating2.ToString();
                        }
                    }
                    // The reverse of the constructor: a selected "128" is stored as "128000". The
                    // second bound is converted only for Range.
                    if (E.ConditionType == SmartPlayCondition.Bitrate)
                    {
                        t.DetailText1 = t.BitrateSelectedItem1.ToString();
                        int tmp = int.Parse(t.DetailText1);
                        tmp *= 1000;
                        t.DetailText1 = tmp.ToString();

                        if (E.ConditionItem == ConditionCompare.Range)
                        {
                            t.DetailText2 = t.BitrateSelectedItem2.ToString();
                            tmp = int.Parse(t.DetailText2);
                            tmp *= 1000;
                            t.DetailText2 = tmp.ToString();
                        }
                    }
                    // At most five characters are kept before megabytes are turned into bytes, so
                    // "123456" is read as 12345. long holds the product: 99999 MB is about 1.05e11
                    // bytes, which is beyond int.
                    if (E.ConditionType == SmartPlayCondition.Size)
                    {
                        if (t.DetailText1.Length > 5)
                        {
                            t.DetailText1 = t.DetailText1.Substring(0, 5);
                        }

                        // Example: "700" becomes 700 × 1024 × 1024 = 734003200.
                        long tmp = long.Parse(t.DetailText1);

                        tmp *= 1024;
                        tmp *= 1024;
                        t.DetailText1 = tmp.ToString();

                        if (E.ConditionItem == ConditionCompare.Range)
                        {
                            if (t.DetailText2.Length > 5)
                            {
                                t.DetailText2 = t.DetailText2.Substring(0, 5);
                            }

                            long tmp2 = long.Parse(t.DetailText2);

                            tmp2 *= 1024;
                            tmp2 *= 1024;

                            t.DetailText2 = tmp2.ToString();
                        }
                    }
                    if (E.ConditionType == SmartPlayCondition.Duration)
                    {
                        // The number of colon-separated parts decides the form. Each part is cut
                        // to a fixed number of digits before parsing.
                        string[] tmp = t.DetailText1.Split(':');
                        // h:mm:ss with up to three hour digits. "1:02:05" gives minutes 2 + 60 =
                        // 62, then seconds 5 + 62 × 60 = 3725, which matches what the constructor
                        // turned into that text.
                        if (tmp.Length == 3)
                        {
                            if (tmp[0].Length > 3)
                            {
                                tmp[0] = tmp[0].Substring(0, 3);
                            }
                            if (tmp[1].Length > 2)
                            {
                                tmp[1] = tmp[1].Substring(0, 2);
                            }
                            if (tmp[2].Length > 2)
                            {
                                tmp[2] = tmp[2].Substring(0, 2);
                            }
                            int tmp11 = int.Parse(tmp[0]);
                            int tmp21 = int.Parse(tmp[1]);
                            int tmp31 = int.Parse(tmp[2]);
                            tmp21 += tmp11 * 60;
                            tmp31 += tmp21 * 60;

                            t.DetailText1 = tmp31.ToString();
                        }
                        else if (tmp.Length == 2)
                        {
                            if (tmp[0].Length > 2)
                            {
                                tmp[0] = tmp[0].Substring(0, 2);
                            }
                            if (tmp[1].Length > 2)
                            {
                                tmp[1] = tmp[1].Substring(0, 2);
                            }
                            int tmp11 = int.Parse(tmp[0]);
                            int tmp21 = int.Parse(tmp[1]);

                            tmp21 += tmp11 * 60;

                            t.DetailText1 = tmp21.ToString();
                        }
                        else if (tmp.Length == 1)
                        {
                            if (tmp[0].Length > 5)
                            {
                                tmp[0] = tmp[0].Substring(0, 5);
                            }

                            int tmp11 = int.Parse(tmp[0]);

                            tmp11 *= 1000;

                            t.DetailText1 = tmp11.ToString();
                        }

                        // The upper bound goes through the same split and cut-off rules as the
                        // lower bound.
                        if (E.ConditionItem == ConditionCompare.Range)
                        {
                            tmp = t.DetailText2.Split(':');
                            if (tmp.Length == 3)
                            {
                                if (tmp[0].Length > 3)
                                {
                                    tmp[0] = tmp[0].Substring(0, 3);
                                }
                                if (tmp[1].Length > 2)
                                {
                                    tmp[1] = tmp[1].Substring(0, 2);
                                }
                                if (tmp[2].Length > 2)
                                {
                                    tmp[2] = tmp[2].Substring(0, 2);
                                }
                                int tmp11 = int.Parse(tmp[0]);
                                int tmp21 = int.Parse(tmp[1]);
                                int tmp31 = int.Parse(tmp[2]);
                                tmp21 += tmp11 * 60;
                                tmp31 += tmp21 * 60;

                                t.DetailText2 = tmp31.ToString();
                            }
                            if (tmp.Length == 2)
                            {
                                if (tmp[0].Length > 2)
                                {
                                    tmp[0] = tmp[0].Substring(0, 2);
                                }
                                if (tmp[1].Length > 2)
                                {
                                    tmp[1] = tmp[1].Substring(0, 2);
                                }
                                int tmp11 = int.Parse(tmp[0]);
                                int tmp21 = int.Parse(tmp[1]);

                                tmp21 += tmp11 * 60;

                                t.DetailText2 = tmp21.ToString();
                            }
                            // Here a value with no colon is cut to five digits and saved with no
                            // multiplication.
                            if (tmp.Length == 1)
                            {
                                if (tmp[0].Length > 5)
                                {
                                    tmp[0] = tmp[0].Substring(0, 5);
                                }
                                int tmp11 = int.Parse(tmp[0]);

                                t.DetailText2 = tmp11.ToString();
                            }
                        }
                    }
                    // The combo position goes through intToMediaType, and the numeric value of the
                    // resulting EMediaType is saved as text.
                    if (E.ConditionType == SmartPlayCondition.MediaType)
                    {
                        int tmp = (int)intToMediaType(t.FileFormatSelectedItem);
                        t.DetailText1 = tmp.ToString();
                    }
                    // Covers every date condition: DateAdded, ModifideDate, LastPlayed and
                    // LastSkipped.
                    if (CheckIntegerType(E.ConditionType) == CompareType.DateType)
                    {
                        if (E.ConditionItem == ConditionCompare.Include || E.ConditionItem == ConditionCompare.NotInclude)
                        {
                            // For include or not include, the typed number and the term selection
                            // are packed into one integer, with the term in the last digit. "3"
                            // with DateTermSelectedItem 2 is saved as "32".
                            int tmp = 0;
                            try
                            {
                                tmp = int.Parse(t.DetailText1);
                            }
                            catch (OverflowException)
                            {
                                return;
                            }

                            tmp *= 10;
                            tmp += t.DateTermSelectedItem;

                            t.DetailText1 = tmp.ToString();
                        }
                        else
                        {
                            // The other date comparisons save DateText and ignore DetailText1.
                            t.DetailText1 = t.DateText;
                        }
                    }

                    // The input prompt text counts as empty, so a row that still shows the prompt
                    // is treated as unfilled by the checks below.
                    if (t.DetailText1 == Res.MNU_InputMessage)
                    {
                        t.DetailText1 = "";
                    }
                    if (t.DetailText2 == Res.MNU_InputMessage)
                    {
                        t.DetailText2 = "";
                    }

                    // A Range row is kept if either bound is filled. Other rows need the first
                    // value.
                    if (E.ConditionItem == ConditionCompare.Range)
                    {
                        if (t.DetailText1 == "" && t.DetailText2 == "")
                        {
                            continue;
                        }
                        E.ConditionDetail = true;
                        E.ConditionValue1 = t.DetailText1;
                        E.ConditionValue2 = t.DetailText2;
                    }
                    else
                    {
                        if (t.DetailText1 == "")
                        {
                            continue;
                        }
                        E.ConditionDetail = false;
                        E.ConditionValue1 = t.DetailText1;
                    }
                    // Only rows that passed the checks above reach the list. Empty rows are
                    // dropped without any message.
                    smartPlayStruct.SmartPlaylistConditionList.Add(E);
                }

            }
            // The limit and check box settings are written even when the condition list was left
            // untouched because the notice was showing.
            smartPlayStruct.IsCheckLimit = LimitCheck;
            smartPlayStruct.IsCheckCondition = ConditionCheck;
            // Index 0 is saved as true and any other index as false, the reverse of the editing
            // constructor.
            smartPlayStruct.IsCheckAndOrCondition = (AndOrConditionSelectedIndex == 0 ? true : false);
            smartPlayStruct.orderLimit = IntToConvertLimitType(LimitOrderSelectedIndex);
            smartPlayStruct.propertyLimit = IntToConvertLimitProperty(LimitPropertySelectedIndex);
            smartPlayStruct.strDetailLimit = LimitDetailText;

            // Leaves the dialog with no rows, the same as CancelCommand.
            if (ConditionStructs != null)
            {
                ConditionStructs.Clear();
            }
        }

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand((execute) => CancelCommand_Execute(), (canexecute) => true);
                return _CancelCommand;
            }
        }

        /// <summary>
        /// Only the rows are cleared. With the editing constructor, the entries of the passed
        /// playlist keep the display values that the constructor wrote into them.
        /// </summary>
        public void CancelCommand_Execute()
        {
            ConditionStructs.Clear();
        }
        #endregion
        #region converting class member variable
        /// <summary>
        /// Maps a comparison combo index to a ConditionCompare. The meaning depends on the type.
        /// FilePathType offers Include/NotInclude at 0 and 1. StringType offers them at 2 and 3. IntegerType has Range
        /// at 4. DateType has Include/NotInclude at 4 and 5. Any other pairing gives None.
        /// </summary>
        private ConditionCompare IntToConvertConditionCompare(int index, CompareType type)
        {
            // Example: index 2 gives Include for StringType but Bigger for IntegerType or
            // DateType, and index 4 gives None for StringType.
            switch (index)
            {
                case 0:
                    if (type == CompareType.FilePathType)
                    {
                        return ConditionCompare.Include;
                    }
                    return ConditionCompare.Equal;
                case 1:
                    if (type == CompareType.FilePathType)
                    {
                        return ConditionCompare.NotInclude;
                    }
                    return ConditionCompare.NotEqual;
                case 2:
                    if (type == CompareType.StringType)
                    {
                        return ConditionCompare.Include;
                    }
                    return ConditionCompare.Bigger;
                case 3:
                    if (type == CompareType.StringType)
                    {
                        return ConditionCompare.NotInclude;
                    }
                    return ConditionCompare.Smaller;
                case 4:
                    if (type == CompareType.IntegerType)
                    {
                        return ConditionCompare.Range;
                    }
                    if (type == CompareType.DateType)
                    {
                        return ConditionCompare.Include;
                    }
                    break;
                case 5:
                    if (type == CompareType.DateType)
                    {
                        return ConditionCompare.NotInclude;
                    }
                    break;
            }
            return ConditionCompare.None;
        }

        /// <summary>
        /// The inverse of IntToConvertConditionCompare for the same type. Include with DateType
        /// gives 4, and 4 with DateType converts back to Include. Range gives 4 for any type.
        /// </summary>
        private int CompareConditionToInt(ConditionCompare compare, CompareType type)
        {
            switch (compare)
            {
                case ConditionCompare.Equal:
                    return 0;
                case ConditionCompare.NotEqual:
                    return 1;
                case ConditionCompare.Bigger:
                    return 2;
                case ConditionCompare.Smaller:
                    return 3;
                case ConditionCompare.Include:
                    if (type == CompareType.StringType)
                    {
                        return 2;
                    }
                    if (type == CompareType.DateType)
                    {
                        return 4;
                    }
                    if (type == CompareType.FilePathType)
                    {
                        return 0;
                    }
                    // Include or NotInclude with IntegerType or None falls through to -1.
                    break;
                case ConditionCompare.NotInclude:
                    if (type == CompareType.StringType)
                    {
                        return 3;
                    }
                    if (type == CompareType.DateType)
                    {
                        return 5;
                    }
                    if (type == CompareType.FilePathType)
                    {
                        return 1;
                    }
                    break;

                case ConditionCompare.Range:
                    return 4;

            }
            return -1;
        }

        /// <summary>
        /// Classifies a condition by how its comparisons are offered, which decides the layout of
        /// the comparison combo. Types not listed give None, so their comparisons map to None or
        /// -1.
        /// </summary>
        private CompareType CheckIntegerType(SmartPlayCondition condition)
        {
            // FilePath gets its own kind because its combo lists Include and NotInclude first.
            switch (condition)
            {
                case SmartPlayCondition.FilePath:
                    return CompareType.FilePathType;
                case SmartPlayCondition.ModifideDate:
                case SmartPlayCondition.LastSkipped:
                case SmartPlayCondition.LastPlayed:
                case SmartPlayCondition.DateAdded:
                    return CompareType.DateType;
                case SmartPlayCondition.Artist:
                case SmartPlayCondition.Album:
                case SmartPlayCondition.AlbumArtist:
                case SmartPlayCondition.Composer:
                case SmartPlayCondition.Genre:
                case SmartPlayCondition.MediaType:
                case SmartPlayCondition.Title:
                    return CompareType.StringType;
                case SmartPlayCondition.DiscNo:
                case SmartPlayCondition.Year:
                case SmartPlayCondition.Bitrate:
                case SmartPlayCondition.UserRating:
                case SmartPlayCondition.AlbumRating:
                case SmartPlayCondition.PlayCount:
                case SmartPlayCondition.Duration:
                case SmartPlayCondition.Size:
                case SmartPlayCondition.TrackNo:
                    return CompareType.IntegerType;
                default:
                    return CompareType.None;
            }
        }

        /// <summary>
        /// The position in the condition combo maps to the condition type. SmartPlayConditionToInt
        /// must stay its exact inverse. AlbumRating and LastSkipped have no position here.
        /// </summary>
        public SmartPlayCondition IntToConvertSmartPlayCondition(int index)
        {
            switch (index)
            {
                case 0:
                    return SmartPlayCondition.Album;
                case 1:
                    return SmartPlayCondition.Artist;
                case 2:
                    return SmartPlayCondition.AlbumArtist;
                case 3:
                    return SmartPlayCondition.UserRating;
                case 4:
                    return SmartPlayCondition.Composer;
                case 5:
                    return SmartPlayCondition.Title;
                case 6:
                    return SmartPlayCondition.DiscNo;
                case 7:
                    return SmartPlayCondition.Year;
                case 8:
                    return SmartPlayCondition.Bitrate;
                case 9:
                    return SmartPlayCondition.ModifideDate;
                case 10:
                    return SmartPlayCondition.Genre;
                case 11:
                    return SmartPlayCondition.Duration;
                case 12:
                    return SmartPlayCondition.PlayCount;
                case 13:
                    return SmartPlayCondition.LastPlayed;
                case 14:
                    return SmartPlayCondition.DateAdded;
                case 15:
                    return SmartPlayCondition.TrackNo;
                case 16:
                    return SmartPlayCondition.Size;
                case 17:
                    return SmartPlayCondition.MediaType;
            }
            // Any index outside 0 to 17, such as -1, gives None. CheckIntegerType then returns
            // CompareType.None, and ConfirmCommand_CanExecute ignores such a row.
            return SmartPlayCondition.None;
        }

        /// <summary>
        /// Types without a combo position, such as AlbumRating, LastSkipped and None, give -1.
        /// </summary>
        public int SmartPlayConditionToInt(SmartPlayCondition condition)
        {
            switch (condition)
            {
                case SmartPlayCondition.Album:
                    return 0;
                case SmartPlayCondition.Artist:
                    return 1;
                case SmartPlayCondition.AlbumArtist:
                    return 2;
                case SmartPlayCondition.UserRating:
                    return 3;
                case SmartPlayCondition.Composer:
                    return 4;
                case SmartPlayCondition.Title:
                    return 5;
                case SmartPlayCondition.DiscNo:
                    return 6;
                case SmartPlayCondition.Year:
                    return 7;
                case SmartPlayCondition.Bitrate:
                    return 8;
                case SmartPlayCondition.ModifideDate:
                    return 9;
                case SmartPlayCondition.Genre:
                    return 10;
                case SmartPlayCondition.Duration:
                    return 11;
                case SmartPlayCondition.PlayCount:
                    return 12;
                case SmartPlayCondition.LastPlayed:
                    return 13;
                case SmartPlayCondition.DateAdded:
                    return 14;
                case SmartPlayCondition.TrackNo:
                    return 15;
                case SmartPlayCondition.Size:
                    return 16;
                case SmartPlayCondition.MediaType:
                    return 17;
            }
            return -1;
        }

        /// <summary>
        /// Must match the order of _LimitProperty. An index outside 0 to 4 is saved as
        /// LimitProperty.None.
        /// </summary>
        private LimitProperty IntToConvertLimitProperty(int index)
        {
            switch (index)
            {
                case 0:
                    return LimitProperty.NumOfItems;
                case 1:
                    return LimitProperty.Hour;
                case 2:
                    return LimitProperty.Minute;
                case 3:
                    return LimitProperty.MegaBytes;
                case 4:
                    return LimitProperty.GigaBytes;
            }
            return LimitProperty.None;
        }
        /// <summary>
        /// The inverse of IntToConvertLimitProperty. None and unlisted values give -1.
        /// </summary>
        private int LimitPropertyToInt(LimitProperty property)
        {
            switch (property)
            {
                case LimitProperty.NumOfItems:
                    return 0;
                case LimitProperty.Hour:
                    return 1;
                case LimitProperty.Minute:
                    return 2;
                case LimitProperty.MegaBytes:
                    return 3;
                case LimitProperty.GigaBytes:
                    return 4;
            }
            return -1;
        }

        /// <summary>
        /// Must match the order of _LimitOrder. An index outside 0 to 4 gives LimitType.None.
        /// </summary>
        private LimitType IntToConvertLimitType(int index)
        {
            switch (index)
            {
                case 0:
                    return LimitType.Random;
                case 1:
                    return LimitType.OrderByArtist;
                case 2:
                    return LimitType.OrderByAlbum;
                case 3:
                    return LimitType.OrderBySong;
                case 4:
                    return LimitType.OrderByPlayCounts;
            }
            return LimitType.None;
        }
        /// <summary>
        /// The inverse of IntToConvertLimitType. None and unlisted values give -1.
        /// </summary>
        private int LimitTypeToInt(LimitType type)
        {
            switch (type)
            {
                case LimitType.Random:
                    return 0;
                case LimitType.OrderByArtist:
                    return 1;
                case LimitType.OrderByAlbum:
                    return 2;
                case LimitType.OrderBySong:
                    return 3;
                case LimitType.OrderByPlayCounts:
                    return 4;
            }
            return -1;
        }

        /// <summary>
        /// The position in the file format combo maps to the media type. It is the inverse of
        /// ConditionStruct.MediaTypeToInt. Any other index gives MT_UNKNOWN.
        /// </summary>
        private EMediaType intToMediaType(int index)
        {
            switch (index)
            {
                case 0:
                    return EMediaType.MT_AUDIO_MP3;
                case 1:
                    return EMediaType.MT_AUDIO_WMA;
                case 2:
                    return EMediaType.MT_AUDIO_WAV;
                case 3:
                    return EMediaType.MT_AUDIO_ASF;
                case 4:
                    return EMediaType.MT_AUDIO_M4A;
                case 5:
                    return EMediaType.MT_AUDIO_FLC;
                case 6:
                    return EMediaType.MT_AUDIO_CDA;
                case 7:
                    return EMediaType.MT_AUDIO_AMR;
                case 8:
                    return EMediaType.MT_AUDIO_QCP;
                case 9:
                    return EMediaType.MT_AUDIO_MID;
                case 10:
                    return EMediaType.MT_AUDIO_MMF;
                case 11:
                    return EMediaType.MT_AUDIO_IMY;
                case 12:
                    return EMediaType.MT_AUDIO_MA2;
                case 13:
                    return EMediaType.MT_AUDIO_MA3;
                case 14:
                    return EMediaType.MT_AUDIO_MA5;
                case 15:
                    return EMediaType.MT_AUDIO_YCS;
                case 16:
                    return EMediaType.MT_AUDIO_SMP;
            }
            return EMediaType.MT_UNKNOWN;
        }

        #endregion

        #region Private Method
        /// <summary>
        /// Removes one row. The loop compares references and stops at the first match, so i equals
        /// Count only when the item is not in the collection.
        /// </summary>
        public void RemoveTerms(ConditionStruct item)
        {
            int i = 0;
            foreach (ConditionStruct temp in ConditionStructs)
            {
                if (item == temp)
                {
                    break;
                }
                i++;
            }
            // When the item was not found, nothing is removed or disposed.
            if (i < ConditionStructs.Count)
            {
                ConditionStructs.Remove(item);
                // The row is disposed only after it has left the collection, so bound views no
                // longer show a disposed row.
                item.Dispose();
                // This clears only the local parameter. A caller holding the row still has its
                // reference.
                item = null;
                // Asks for a generation 0 collection in optimized mode, which lets the runtime
                // skip it if it judges a collection not worthwhile.
                GC.Collect(0, GCCollectionMode.Optimized);
            }
        }

        #endregion
    }
}
