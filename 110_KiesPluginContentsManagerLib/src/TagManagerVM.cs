/*
 * Runs a tag editor for one or more selected media rows, each a DataRowView whose "Tag" column
 * holds a comma-separated keyword list. On construction the tags already on the selection are
 * loaded through TagManager into MediaTagList. Typing into the combo box sets TagString, which
 * rebuilds TagList from every keyword in the media database as drop-down suggestions. The add,
 * apply and delete commands write each change twice: once through the tag manager or
 * DetachTagFromFile, and once into each row's "Tag" column. Key and selection handlers move focus
 * between the LenTextBox and the combo box, and they share SkipSelectionChangedCommandOnce so an
 * arrow-key move does not add a tag at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Util;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// Bound view model; _datas must stay the same selection for its lifetime, because every
    /// command loops over it and compares tag counts against its length.
    /// </summary>
    public class TagManagerVM : ViewModelBase
    {
        /// <summary>
        /// Generic tag store over the primary database, used for tag records and for reading the
        /// tags on the current selection.
        /// </summary>
        private TagManager<IMediaDB> _tagManager;
        private IMediaDB _dbManager;
        private IMediaDB _otherDbManager;
        private IList _datas;
        /// <summary>
        /// Live selection of the tag list box, captured by the list box load and selection handlers
        /// and read by the context-menu commands.
        /// </summary>
        private IList _selectedTagItems;
        private ICRMManager _crmManager;
        private EContentsType _contentsType;
        private DataRow _mediaData;
        /// <summary>
        /// Backing text of the tag input; KeyUp reads this field directly as well as through
        /// TagString.
        /// </summary>
        private string tagString;
        private string pluginName;
        private ObservableCollection<TagData> _mediaTagList;
        private bool isAddTagMode;
        /// <summary>
        /// Starts at 169, the non-add-mode height; IsAddTagMode switches it between 169 and 69.
        /// </summary>
        private double _Viewheight = 169;
        public string ApplyTagToAllHeader
        {
            // pluginName is the {0} argument; with the five-argument constructor it is null, which
            // string.Format renders as an empty string.
            get { return string.Format(Res.MNU_ApplyTagstoall, pluginName); }
        }
        public string TagString
        {
            get { return this.tagString; }
            set
            {
                this.tagString = value;
                // An empty value clears the cached suggestions and raises no notification, so
                // bindings keep showing the old text until something else raises TagString, as
                // InitUI does.
                if (string.IsNullOrEmpty(this.tagString))
                {
                    if (TagList != null) { TagList.Clear(); }
                    return;
                }
                // TagList is raised first so the bound suggestion list reads the getter again,
                // which rebuilds the list for the new text.
                OnPropertyChanged("TagList");
                OnPropertyChanged("TagString");
            }
        }
        public bool IsTagList
        {
            get
            {
                // False both before any suggestion list has been built and when the last build
                // found no keywords; KeyUp uses this to decide whether the drop-down opens.
                if (this.tagList == null) { return false; }
                return this.tagList.Count > 0;
            }
        }
        private ObservableCollection<string> tagList;
        public ObservableCollection<string> TagList
        {
            get
            {
                // With no text the cached list is returned unchanged, so clearing TagString never
                // runs a database query.
                if (string.IsNullOrEmpty(TagString)) { return this.tagList; }
                // Every read with text present queries the whole tag table again; the keywords are
                // not filtered by TagString. If the query or the conversion fails, the result is
                // null.
                tagList = ToObservableCollection(GetTagList());
                OnPropertyChanged("IsTagList");
                return this.tagList;
            }
        }
        private IEnumerable<TagInfo> GetTagList()
        {
            // The LINQ query below is deferred, so it only runs when ToObservableCollection
            // enumerates it, and errors thrown then are caught by that method's handler, not this
            // one.
            DataTable tags = this._dbManager.GetTagItemsTable(null, true);
            try
            {
                var tagItems = from t in tags.AsEnumerable()
                               where !string.IsNullOrEmpty(t.Field<string>("Keyword").ToString())
                               select new TagInfo()
                               {
                                   Keyword = t.Field<string>("Keyword")
                               };
                return tagItems;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return null;
        }
        public ObservableCollection<TagData> MediaTagList
        {
            get
            {
                // Created lazily so AddTag's count check and DeleteTagToDB's Remove work even if
                // no tag data has been loaded yet.
                if (this._mediaTagList == null) { this._mediaTagList = new ObservableCollection<TagData>(); }
                return this._mediaTagList;
            }
            set
            {
                this._mediaTagList = value;
                OnPropertyChanged("MediaTagList");
            }
        }
        public bool IsAddTagMode
        {
            get { return this.isAddTagMode; }
            set
            {
                // Viewheight is set before the flag and its notification, so anything reacting to
                // IsAddTagMode reads the new height: 69 in add mode, 169 otherwise.
                if (!value)
                {
                    Viewheight = 169;
                }
                else
                {
                    Viewheight = 69;
                }
                this.isAddTagMode = value;
                OnPropertyChanged("IsAddTagMode");
            }
        }
        public double Viewheight
        {
            get { return this._Viewheight; }
            set { this._Viewheight = value; }
        }
        #region Constructor
        /// <summary>
        /// datas must hold at least one item, and index 0 must be a DataRowView; the Row lookup
        /// below throws otherwise.
        /// </summary>
        public TagManagerVM(IMediaDB dbManager, IMediaDB otherDbManager, IList datas, ICRMManager crmManager, EContentsType contentsType)
        {
            this._dbManager = dbManager;
            this._otherDbManager = otherDbManager;
            this._crmManager = crmManager;
            this._contentsType = contentsType;

            this._tagManager = new TagManager<IMediaDB>(dbManager);
            this._datas = datas;
            this._mediaData = (_datas[0] as DataRowView).Row;
            // Fills MediaTagList from the database before the view binds, so existing tags show at
            // once.
            InitSelectedMediaTagInfo();
        }

        /// <summary>
        /// Same as the other constructor, plus the name used in the "apply to all" menu header.
        /// </summary>
        public TagManagerVM(IMediaDB dbManager, IMediaDB otherDbManager, IList datas, ICRMManager crmManager, EContentsType contentsType, string pluginName)
            : this(dbManager, otherDbManager, datas, crmManager, contentsType)
        {
            this.pluginName = pluginName;
        }
        #endregion // Constructor
        #region TagItemContextMenu TagItemsCommand
        /// <summary>
        /// The "apply to all" entry is offered only when more than one row is selected; delete is
        /// always added.
        /// </summary>
        private void SetTagItemContextMenuItems(ContextMenu cm)
        {
            if (this._datas != null && this._datas.Count > 1)
            {
                MenuItem applyToAll = new MenuItem();
                applyToAll.Header = this.ApplyTagToAllHeader;
                applyToAll.Command = this.ApplySelectedTagToAllCommand;
                cm.Items.Add(applyToAll);
            }

            MenuItem deleteItem = new MenuItem();
            deleteItem.Header = Res.MNU_DeleteTag;
            deleteItem.Command = this.DeletedSelectedTagsCommand;
            cm.Items.Add(deleteItem);
        }

        private RelayCommand _OnListBoxLoadedCommand;
        public ICommand OnListBoxLoadedCommand
        {
            get
            {
                if (_OnListBoxLoadedCommand == null)
                {
                    _OnListBoxLoadedCommand = new RelayCommand((param) => this.OnListBoxLoadedCommand_Execute(param),
                        (canexecute) => true);
                }
                return _OnListBoxLoadedCommand;
            }
        }
        /// <summary>
        /// Stores the list box's SelectedItems collection for the context-menu commands; a sender
        /// that is not a ListBox is ignored.
        /// </summary>
        public void OnListBoxLoadedCommand_Execute(object sender)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null)
            {
                this._selectedTagItems = listBox.SelectedItems;
            }
        }

        private RelayCommand _TagItemContextMenuOpeningCommand;
        public ICommand TagItemContextMenuOpeningCommand
        {
            get
            {
                if (_TagItemContextMenuOpeningCommand == null)
                {
                    _TagItemContextMenuOpeningCommand = new RelayCommand((param) => this.TagItemContextMenuOpeningCommand_Execute(param),
                        (canexecute) => TagItemContextMenuOpeningCommand_CanExecute());
                }
                return _TagItemContextMenuOpeningCommand;
            }
        }
        public void TagItemContextMenuOpeningCommand_Execute(object sender)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            // The menu is filled only while it is empty, so reopening it does not append
            // duplicates. The entries present at the first opening therefore stay for later
            // openings.
            if (contextMenu != null && contextMenu.Items != null && contextMenu.Items.Count == 0)
            {
                this.SetTagItemContextMenuItems(contextMenu);
            }
        }
        public bool TagItemContextMenuOpeningCommand_CanExecute()
        {
            return true;
        }
        private RelayCommand _OnListBoxSelectionChangedCommand;
        public ICommand OnListBoxSelectionChangedCommand
        {
            get
            {
                if (_OnListBoxSelectionChangedCommand == null)
                {
                    _OnListBoxSelectionChangedCommand = new RelayCommand((param) => this.OnListBoxSelectionChangedCommand_Execute(param),
                        (canexecute) => true);
                }
                return _OnListBoxSelectionChangedCommand;
            }
        }
        /// <summary>
        /// The parameter is the event args, not the list box; the list box is taken from
        /// args.Source.
        /// </summary>
        public void OnListBoxSelectionChangedCommand_Execute(object sender)
        {
            SelectionChangedEventArgs args = sender as SelectionChangedEventArgs;
            if (args != null)
            {
                ListBox listBox = args.Source as ListBox;
                if (listBox != null)
                {
                    this._selectedTagItems = listBox.SelectedItems;
                }
            }
        }

        private RelayCommand _ApplySelectedTagToAllCommand;
        public ICommand ApplySelectedTagToAllCommand
        {
            get
            {
                if (_ApplySelectedTagToAllCommand == null)
                {
                    _ApplySelectedTagToAllCommand = new RelayCommand((param) => this.ApplySelectedTagToAllCommand_Execute(param),
                        (canexecute) => ApplySelectedTagToAllCommand_CanExecute());
                }
                return _ApplySelectedTagToAllCommand;
            }
        }
        /// <summary>
        /// Each selected item must be a TagData, or the cast in the foreach throws. Each keyword
        /// goes through AddTag, which writes it to every row, and the loop stops at the first
        /// failure. With nothing selected, result stays true, and the refresh and the CRM report
        /// still run.
        /// </summary>
        public void ApplySelectedTagToAllCommand_Execute(object sender)
        {
            bool result = true;
            if (this._selectedTagItems != null && this._selectedTagItems.Count > 0)
            {
                foreach (TagData selectItem in this._selectedTagItems)
                {
                    result = AddTag(selectItem.KeyWord);
                    if (!result) { break; }
                }
            }
            // Reloads the tag list from the database, so per-row counts reflect the new rows.
            InitSelectedMediaTagInfo();
            SendCRM(result);
        }
        public bool ApplySelectedTagToAllCommand_CanExecute()
        {
            return HasSelectedItems();
        }

        private RelayCommand _DeletedSelectedTagsCommand;
        public ICommand DeletedSelectedTagsCommand
        {
            get
            {
                if (_DeletedSelectedTagsCommand == null)
                {
                    _DeletedSelectedTagsCommand = new RelayCommand((param) => this.DeletedSelectedTagsCommand_Execute(param),
                        (canexecute) => DeletedSelectedTagsCommand_CanExecute());
                }
                return _DeletedSelectedTagsCommand;
            }
        }
        /// <summary>
        /// Acts only when exactly one tag is selected; with two or more selected, nothing happens
        /// even though CanExecute returns true.
        /// </summary>
        public void DeletedSelectedTagsCommand_Execute(object sender)
        {
            if (this._selectedTagItems != null && this._selectedTagItems.Count == 1)
            {
                TagData selectItem = this._selectedTagItems[0] as TagData;
                // With a single row, only that row's tag is detached and the tag record is kept.
                // With several rows, the tag is removed from each row and then offered to
                // DeleteTagInfo.
                if (this._datas.Count == 1)
                {
                    DeleteTagToDB(this._datas[0] as DataRowView, selectItem.KeyWord);
                }
                else
                {
                    foreach (DataRowView data in this._datas)
                    {
                        DeleteTagToDB(data, selectItem.KeyWord);
                    }
                    DeleteTagInfo(selectItem.KeyWord);
                }
            }
        }
        public bool DeletedSelectedTagsCommand_CanExecute()
        {
            return HasSelectedItems();
        }
        private bool HasSelectedItems()
        {
            if (this._selectedTagItems != null && this._selectedTagItems.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion // TagItemContextMenu TagItemsCommand

        #region AddTagEdit AddTagItemCommand
        private RelayCommand _AddTagItemCommand;
        public ICommand AddTagItemCommand
        {
            get
            {
                if (_AddTagItemCommand == null)
                {
                    _AddTagItemCommand = new RelayCommand((param) => this.AddTagItemCommand_Execute(param),
                        (canexecute) => AddTagItemCommand_CanExecute());
                }
                return _AddTagItemCommand;
            }
        }
        /// <summary>
        /// Needs the ComboBox as its parameter, because it closes the drop-down once the tag is
        /// added.
        /// </summary>
        public void AddTagItemCommand_Execute(object sender)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                if (string.IsNullOrEmpty(TagString)) { return; }
                string noTag = Res.MNU_NoTags;
                
                // Rejects the placeholder text and the "no tags" label, both with and without
                // spaces. For example, if the label were "No Tags", both "No Tags" and "NoTags"
                // are refused.
                if (TagString.Equals(Res.MSG_Tag) || TagString.Equals(noTag) || TagString.Equals(noTag.Replace(" ", null)))
                {
                    string msg = "사용할 수 없는 태그입니다.";
                    KiesMessageBox.Show(msg, Res.MNU_Notify);
                    return;
                }
                // Order matters: the database is written first, then MediaTagList is reloaded, the
                // result is reported, and last the input and suggestions are cleared.
                bool result = AddTag(TagString);
                InitSelectedMediaTagInfo();
                SendCRM(result);
                InitUI();
                cb.IsDropDownOpen = false;
            }
        }
        public bool AddTagItemCommand_CanExecute()
        {
            // Adding needs at least one target row.
            if (_datas != null && this._datas.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion //AddTagEdit AddTagItemCommand

        #region DelTagItemCommand
        private RelayCommand _DelTagItemCommand;
        public ICommand DelTagItemCommand
        {
            get
            {
                if (_DelTagItemCommand == null)
                {
                    // The command parameter must be a string keyword; it is the command given to
                    // each TagData, so each tag chip can delete itself.
                    _DelTagItemCommand = new RelayCommand((param) => this.DelTagItemCommand_Execute((string)param),
                        (canexecute) => true);
                }
                return _DelTagItemCommand;
            }
        }
        /// <summary>
        /// Same removal rules as the selected-tag delete: one row only detaches, several rows
        /// detach from each and then offer the tag to DeleteTagInfo.
        /// </summary>
        public void DelTagItemCommand_Execute(string param)
        {
            if (this._datas.Count == 1)
            {
                DeleteTagToDB(_datas[0] as DataRowView, param);
            }
            else
            {
                foreach (DataRowView data in this._datas)
                {
                    DeleteTagToDB(data, param);
                }
                DeleteTagInfo(param);
            }
        }
        #endregion //DelTagItemCommand

        #region TagInfoCombobox Events
        private RelayCommand _TagInfoComboBoxKeyUpCommand;
        public ICommand TagInfoComboBoxKeyUpCommand
        {
            get
            {
                if (_TagInfoComboBoxKeyUpCommand == null)
                {
                    _TagInfoComboBoxKeyUpCommand = new RelayCommand((param) => this.TagInfoComboBoxKeyUpCommand_Execute(param),
                        (canexecute) => true);
                }
                return _TagInfoComboBoxKeyUpCommand;
            }
        }

        /// <summary>
        /// Runs on key release in either the LenTextBox or the combo box, and finds the combo box
        /// in both cases. Return adds the typed tag; any other counted key only opens or closes the
        /// drop-down.
        /// </summary>
        public void TagInfoComboBoxKeyUpCommand_Execute(object sender)
        {
            KeyEventArgs args = sender as KeyEventArgs;
            if (args != null)
            {
                try
                {
                    if (args.Key == Key.Escape ||
                        args.Key == Key.System ||
                        args.Key == Key.LeftAlt ||
                        args.Key == Key.LeftCtrl ||
                        args.Key == Key.RightAlt ||
                        args.Key == Key.RightCtrl ||
                        args.Key == Key.Down ||                  // arrow key down, skip
                        args.Key == Key.Up ||                     // arrow key up, skip
                        args.Key == Key.ImeProcessed)             // skip key event ImeProccessed, if not skip, event on the first call
                    {
                        args.Handled = false;
                        return;
                    }
                    LenTextBox textinput = null;
                    ComboBox cb = null;
                    // When the event comes from the text box, the combo box is found as a direct
                    // child of the nearest parent Grid. GetType equality means a subclass of
                    // ComboBox is not matched.
                    if (args.Source is LenTextBox)
                    {
                        textinput = args.Source as LenTextBox;
                        Grid grid = VisualTreeSearch.FindByParentType(textinput, typeof(Grid)) as Grid;
                        if (grid != null && grid.Children != null && grid.Children.Count > 0)
                        {
                            foreach (var item in grid.Children)
                            {
                                if (item.GetType() == typeof(ComboBox))
                                {
                                    cb = (ComboBox)item;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        cb = args.Source as ComboBox;
                    }
                    if (cb != null)
                    {
                        cb.ClipToBounds = false;            // Clip combobox item if outside combobox
                        string enterKeyDownResultString = string.Empty;     // as each event, enter key event called 3 ~ 9 times. for marked the string only once
                        if (args.Key == Key.Return)
                        {
                            enterKeyDownResultString = this.tagString;                           // AddTagEdit
                            // Nothing typed means nothing to add.
                            if (string.IsNullOrEmpty(enterKeyDownResultString) && string.IsNullOrEmpty(this.TagString)) return;
                            // Goes through the same checks as the add command, including the
                            // reserved-name and ten-tag limits.
                            AddTagItemCommand_Execute(cb);
                            // Clears the input; through the setter this also clears the cached
                            // suggestions.
                            this.TagString = string.Empty;
                        }
                        else
                        {
                            // update combobox list, if no string in the textbox, then not update list
                            cb.IsDropDownOpen = this.IsTagList;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are written to the console and swallowed, so a key event never
                    // throws into the UI.
                    System.Console.WriteLine(ex.ToString());
                }
            }
        }

        private RelayCommand _TagInfoComboBoxKeyDownCommand;
        public ICommand TagInfoComboBoxKeyDownCommand
        {
            get
            {
                if (_TagInfoComboBoxKeyDownCommand == null)
                {
                    _TagInfoComboBoxKeyDownCommand = new RelayCommand((param) => this.TagInfoComboBoxKeyDownCommandExecute(param),
                        (canexecute) => true);
                }
                return _TagInfoComboBoxKeyDownCommand;
            }
        }

        /// <summary>
        /// Set by Up and Down key presses and cleared by the next selection change, which it then
        /// ignores, so arrow navigation in the drop-down does not add the highlighted tag.
        /// </summary>
        private bool SkipSelectionChangedCommandOnce;
        /// <summary>
        /// Handles key-down navigation between the text box and the open drop-down: Down moves into
        /// the list, Up from the first item moves back to the text box, and Return copies the
        /// highlighted item into the input.
        /// </summary>
        public void TagInfoComboBoxKeyDownCommandExecute(object sender)
        {
            KeyEventArgs args = sender as KeyEventArgs;
            if (args != null)
            {
                LenTextBox textinput = null;
                ComboBox cb = null;
                if (args.Source is LenTextBox)
                {
                    textinput = args.Source as LenTextBox;
                    Grid grid = VisualTreeSearch.FindByParentType(textinput, typeof(Grid)) as Grid;
                    if (grid != null && grid.Children != null && grid.Children.Count > 0)
                    {
                        foreach (var item in grid.Children)
                        {
                            if (item.GetType() == typeof(ComboBox))
                            {
                                cb = (ComboBox)item;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    cb = args.Source as ComboBox;
                }

                if (args.Key == Key.Down)
                {
                    // The flag is set even when focus does not move, so the next selection change
                    // is always skipped after Down.
                    SkipSelectionChangedCommandOnce = true;

                    // runed by key click (not hover - hover works as IsMouseOver)
                    // 아래 화살표 키를 눌렀지만, 콤보박스가 포커스되지 않은 상황
                    if (cb != null && !cb.IsFocused && cb.IsDropDownOpen &&
                        cb.Items != null && cb.Items.Count > 0)
                    {
                        // 콤보박스 포커스 설정
                        cb.Focus();
                    }
                }
                else if (args.Key == Key.Up)
                {
                    SkipSelectionChangedCommandOnce = true;
                    // when popup, up() under first item go to the textinput
                    if (cb != null && cb.IsFocused && cb.IsDropDownOpen &&
                        cb.Items != null && cb.Items.Count > 0 &&
                        cb.SelectedIndex == 0)
                    {
                        // 위 화살표 키를 눌렀고, 콤보박스 리스트가 열려있는 상황에서,
                        // 위 화살표 키의 처리한 결과가 콤보박스 최상단 항목을 벗어났을시, LenTextBox에 포커스를 설정
                        FindLenTextBoxAndFocus(cb);
                    }
                }
                // AddTagEdit - enter key down
                else if (args.Key == Key.Return && cb != null)
                {
                    // Copies the highlighted suggestion into the input and hands focus back to the
                    // text box; the tag is added only when a later add reads TagString.
                    if (cb.SelectedValue != null)
                    {
                        this.TagString = cb.SelectedValue.ToString();
                    }
                    FindLenTextBoxAndFocus(cb);
                }
            }
        }
        // Find LenTextbox in cb parent View and focus
        // ComboBox Item에서 키 입력 처리
        private void FindLenTextBoxAndFocus(ComboBox cb)
        {
            Grid parent = VisualTreeSearch.FindByParentType(cb, typeof(Grid)) as Grid;
            if (parent != null)
            {
                LenTextBox textbox = null;
                if (parent.Children != null && parent.Children.Count > 0)
                {
                    foreach (var item in parent.Children)
                    {
                        if (item.GetType() == typeof(Border))
                        {
                            Border border = (Border)item;
                            if (border.Child != null && border.Child is LenTextBox)
                            {
                                textbox = (LenTextBox)border.Child;
                                break;
                            }
                        }
                    }
                    if (textbox != null)
                        textbox.Focus();
                }
            }
        }

        private RelayCommand _TagInfoComboBoxSelectionChangedCommand;			// up down arrow key also
        public ICommand TagInfoComboBoxSelectionChangedCommand
        {
            get
            {
                if (_TagInfoComboBoxSelectionChangedCommand == null)
                {
                    _TagInfoComboBoxSelectionChangedCommand = new RelayCommand((param) => this.TagInfoComboBoxSelectionChangedCommand_Execute(param),
                        (canexecute) => true);
                }
                return _TagInfoComboBoxSelectionChangedCommand;
            }
        }
        /// <summary>
        /// A selection change that follows an arrow key is swallowed once; any other change tries
        /// to add a tag.
        /// </summary>
        public void TagInfoComboBoxSelectionChangedCommand_Execute(object sender)
        {
            if (SkipSelectionChangedCommandOnce)
            {
                SkipSelectionChangedCommandOnce = false;
                return;
            }
            SelectionChangedEventArgs args = sender as SelectionChangedEventArgs;
            if (args != null)
            {
                ComboBox cb = args.Source as ComboBox;
                if (cb != null && cb.SelectedValue != null)
                {
                    // The selected value becomes the input only while the combo box has focus.
                    // Otherwise the add below uses whatever TagString already holds, and returns
                    // at once if that is empty.
                    if (cb.IsFocused)
                    {
                        this.TagString = cb.SelectedValue.ToString();
                        System.Console.WriteLine("Tag:{0}", cb.SelectedValue.ToString());
                        args.Handled = true;
                    }
                    // Adding also clears the input and closes the drop-down.
                    AddTagItemCommand_Execute(cb);
                }
            }
        }
        #endregion //TagInfoCombobox Events
        /// <summary>
        /// Clears the input and suggestions after an add. The setter raises nothing for an empty
        /// value, so TagString is raised here explicitly.
        /// </summary>
        private void InitUI()
        {
            this.TagString = string.Empty;
            OnPropertyChanged("TagString");
            if (TagList != null)
            {
                TagList.Clear();
            }
        }
        private void InitSelectedMediaTagInfo()
        {
            // Only DataRowView items are passed; a null result leaves the current MediaTagList in
            // place.
            var values = this._tagManager.GetTagDatasforSelectedItems(this._datas.OfType<DataRowView>());
            if (values != null)
            {
                this.MediaTagList = ParseTagList(values);
            }
        }
        private void SendCRM(bool param)
        {
            // Photo is reported under the photo category; every other content type is reported as
            // video.
            if (this._contentsType == EContentsType.Photo)
            {
                this._crmManager.AddAction(CRM_Category.PC_Photo, PCPhotoAction.CreateTag, param);
            }
            else
            {
                this._crmManager.AddAction(CRM_Category.PC_Video, PCVideoAction.CreateTag, param);
            }
        }
        #region Private Methods


        /// <summary>
        /// Adds a tag, or several comma-separated tags, to every selected row. For "a,b" on two
        /// rows the order is a on row 1, a on row 2, b on row 1, b on row 2. The first failure
        /// stops everything, and writes already made stay in place.
        /// </summary>
        public bool AddTag(string tag)
        {
            bool result = true;
            // MediaTagList holds the distinct tags across the selection, so ten or more blocks any
            // further add and shows the overflow message.
            if (MediaTagList.Count >= 10)
            {
                string msg = Res.MSG_PhotoTagOverflow;
                KiesMessageBox.Show(msg, Res.MNU_Notify);
                return false;
            }
            if (string.IsNullOrEmpty(tag) || MediaTagList.Count == 10) { return false; }

            // Each comma-separated piece is used exactly as split, with no trimming, so "a, b"
            // adds "a" and " b".
            string[] tagArray = tag.Split(',');
            foreach (var item in tagArray)
            {
                foreach (DataRowView data in _datas)
                {
                    if (!AddTagToDB(data, item))
                    {
                        result = false;
                        break;
                    }
                }
                if (!result) { break; }
            }
            return result;
        }
        /// <summary>
        /// An empty piece fails, so "a,,b" stops after "a". When the tag manager reports false, the
        /// row is left alone and the result is still true. When it reports true, the result depends
        /// on whether the row's column accepts the tag.
        /// </summary>
        private bool AddTagToDB(DataRowView mediaData, string tag)
        {
            bool result = true;
            if (string.IsNullOrEmpty(tag)) { return false; }

            if (this._tagManager.AddTag(new TagInfo() { Keyword = tag, FilePath = mediaData["FilePath"].ToString() }))
            {
                result = UpdateMediaTable(mediaData, tag);
            }
            return result;
        }

        private bool DeleteTagToDB(DataRowView mediaData, string tag)
        {
            // Contains is a substring test and only screens rows: a row holding "summer" passes
            // for "sum". RemoveTagString and the detach call then work on exact tags.
            string Tag = mediaData["Tag"].ToString();
            bool result = false;
            if (Tag.Contains(tag))
            {
                string newTag = this.RemoveTagString(Tag, tag);
                // The rebuilt column is written only after the database detach succeeds, so a
                // failed detach leaves the row unchanged.
                result = this._dbManager.DetachTagFromFile(tag, mediaData["FilePath"].ToString());
                if (result)
                {
                    Trace.WriteLine(string.Format("TagItems Delete Success...File:{0},Tag:{1}", mediaData["FileName"].ToString(), tag));
                    this._dbManager.SetDataRowValue(mediaData.Row, "Tag", newTag);
                    // On the first row removed this drops the TagData. On later rows GetTagData
                    // returns null, and Remove does nothing.
                    this.MediaTagList.Remove(GetTagData(tag));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the first row's tags with the comma-separated list given. Old tags missing from
        /// the new list are removed first, then each new piece is added. It returns true whatever
        /// the individual writes report.
        /// </summary>
        public bool UpdateTag(string tag)
        {
            DataRowView mediadata = this._datas[0] as DataRowView;
            string Tag = mediadata["Tag"].ToString();
            string FilePath = mediadata["FilePath"].ToString();
            MergeTagInfo(Tag, tag);
            string[] tagArray = tag.Split(',');
            foreach (var item in tagArray)
            {
                this._tagManager.AddTag(new TagInfo() { Keyword = item, FilePath = FilePath });
                if (UpdateMediaTable(_datas[0] as DataRowView, item))
                {
                    // A TagData is appended only when the row column accepted the piece, that is,
                    // when the row did not already hold it and was under the limit.
                    MediaTagList.Add(new TagData(item, DelTagItemCommand));
                }
            }
            return true;
        }

        /// <summary>
        /// For example, old "a,b,c" and new "b,d" remove "a" and "c". The tag record is offered for
        /// deletion before the first row's tag is detached.
        /// </summary>
        private void MergeTagInfo(string oldTag, string newTag)
        {
            string[] oldTagArray = oldTag.Split(',');
            string[] newTagArray = newTag.Split(',');
            bool exist;
            foreach (var item1 in oldTagArray)
            {
                exist = false;
                foreach (var item2 in newTagArray)
                {
                    if (item1.Equals(item2))
                    {
                        exist = true;
                        break;
                    }
                }
                if (!exist)
                {
                    this.DeleteTagInfo(item1);
                    this.DeleteTagToDB((_datas[0] as DataRowView), item1);
                }
            }
        }

        /// <summary>
        /// Exact comparison against each comma-separated piece, so "b" does not match the piece "
        /// b".
        /// </summary>
        private bool IsExistTag(string dbTag, string tag)
        {
            string[] tgaList = dbTag.Split(',');
            foreach (var item in tgaList)
            {
                if (tag.Equals(item)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Keeps the first occurrence of each keyword, in input order, so ["x","y","x"] becomes
        /// ["x","y"]. A null input, or an exception while enumerating the deferred query, gives
        /// null.
        /// </summary>
        public ObservableCollection<string> ToObservableCollection(IEnumerable<TagInfo> enumerableList)
        {
            try
            {
                if (enumerableList != null)
                {
                    ObservableCollection<string> list = new ObservableCollection<string>();
                    // to remove tag duplicated
                    foreach (TagInfo item in enumerableList)
                    {
                        bool exist = false;
                        foreach (var item2 in list)
                        {
                            if (item2 == item.Keyword)
                            {
                                exist = true;
                            }
                        }
                        if (!exist) { list.Add(item.Keyword); }
                    }
                    Trace.WriteLine("Count:" + list.Count);
                    return list;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Attaches the delete command to each item and puts tags shared by every selected row
        /// ahead of partial ones. With two rows and counts a=1, b=2, c=2, d=1 the result is b, c,
        /// a, d.
        /// </summary>
        private ObservableCollection<TagData> ParseTagList(IEnumerable<TagData> values)
        {
            try
            {
                if (values != null)
                {
                    ObservableCollection<TagData> list = new ObservableCollection<TagData>();
                    foreach (var item in values)
                    {
                        item.DeleteTagItemCommand = this.DelTagItemCommand;
                        // Count is parsed as an integer. A non-numeric value throws, is caught
                        // below, and makes this return null. The MediaTagList getter then supplies
                        // a fresh empty list.
                        if (int.Parse(item.Count) == this._datas.Count && list.Count > 0)
                        {
                            // The very first item is added directly even when its tag is on every
                            // row, because the list is still empty.
                            InsertMediaTagList(ref list, item); 
                        }
                        else
                        {
                            list.Add(item);
                        }
                    }
                    Trace.WriteLine("Count:" + list.Count);
                    return list;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Inserts before the first tag not on every row; if all tags are on every row, the new
        /// item goes at the end.
        /// </summary>
        private void InsertMediaTagList(ref ObservableCollection<TagData> list, TagData item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (int.Parse(list[i].Count) != _datas.Count)
                {
                    list.Insert(i, item);
                    return;
                }
            }
            list.Insert(list.Count, item);
        }

        /// <summary>
        /// Drops every exact match and rejoins the rest with commas, so "a,b,a,c" without "a"
        /// becomes "b,c".
        /// </summary>
        private string RemoveTagString(string original, string remove)
        {
            string result = string.Empty;
            string[] tagArray = original.Split(',');
            for (int i = 0; i < tagArray.Length; i++)
            {
                if (!tagArray[i].Equals(remove))
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = tagArray[i];
                    }
                    else
                    {
                        result += string.Format(",{0}", tagArray[i]);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the first TagData with that exact keyword, or null when none matches.
        /// </summary>
        private TagData GetTagData(string keyword)
        {
            TagData result = null;
            foreach (var item in this.MediaTagList)
            {
                if (item.KeyWord.Equals(keyword))
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Appends the tag to this row's column only when IsInsertable allows it; the row is
        /// written through the database manager so the change is saved.
        /// </summary>
        private bool UpdateMediaTable(DataRowView mediaData, string tag)
        {
            System.Console.WriteLine(string.Format("UpdateMediaTable - FilePath : {0}", mediaData["FilePath"].ToString()));
            if (!IsInsertable(mediaData, tag)) { return false; }
            string result = MakeTagString(mediaData["Tag"].ToString(), tag);
            this._dbManager.SetDataRowValue(mediaData.Row, "Tag", result);
            return true;
        }

        private void DeleteTagInfo(string tag)
        {
            // The tag manager's delete runs only when its IsExistTag check returns false for the
            // keyword.
            if (!this._tagManager.IsExistTag(tag))
            {
                this._tagManager.DeleteTag(tag);
            }
        }

        /// <summary>
        /// For example, "" plus "x" gives "x", and "a,b" plus "x" gives "a,b,x".
        /// </summary>
        private string MakeTagString(string Tag, string addTag)
        {
            if (string.IsNullOrEmpty(Tag))
            {
                Tag = addTag;
            }
            else
            {
                Tag += string.Format(",{0}", addTag);
            }
            return Tag;
        }

        /// <summary>
        /// More than ten comma-separated pieces, or the tag already present, blocks the insert. An
        /// empty column splits into one piece, and a column of exactly ten pieces still passes.
        /// </summary>
        private bool IsInsertable(DataRowView data, string tag)
        {
            string Tag = data["Tag"].ToString();
            if (Tag.Split(',').Length > 10) { return false; }
            if (IsExistTag(Tag, tag)) { return false; }
            return true;
        }
        #endregion // Private Methods
    }

    /// <summary>
    /// One tag chip in MediaTagList. Count is the number of selected rows that carry the tag, held
    /// as a string and parsed by ParseTagList. ParseTagList also replaces DeleteTagItemCommand with
    /// the view model's delete command.
    /// </summary>
    public class TagData : ViewModelBase
    {
        public TagData() { }

        public TagData(string keyword, ICommand command)
        {
            this.KeyWord = keyword;
            this.DeleteTagItemCommand = command;
        }
        public string KeyWord { get; set; }
        public string Count { get; set; }
        public ICommand DeleteTagItemCommand { get; set; }
    }
}
