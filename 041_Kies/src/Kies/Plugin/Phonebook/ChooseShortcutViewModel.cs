/*
 * Lets the user pick a speed-dial slot for one phone number of a contact, paging through the slot
 * list one hundred entries at a time. The constructor takes the full slot list plus the profile's
 * maximum, minimum and comma-separated invalid numbers, and flags the invalid slots. SetTargetInfo
 * must then be called to fix the number being assigned (_targetItem) and its previous slot (OldId)
 * before a slot button is clicked. Clicking a slot rewrites the shared ShortcutItem objects and
 * TelShortCut values in place, records in ModifiedID and ModifiedTelIndex any other contact whose
 * slot was taken, and closes the hosting view with DialogResult true. The paging commands move
 * _shortcutRangeStartIndex, and ShortcutDisplayList rebuilds the visible page from it on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.MVVM;
using Kies.Plugin.Phonebook.Views;
using Kies.UI.Util;
using Phonebook;
using System.Windows.Controls;

namespace Kies.Plugin.Phonebook
{
	public class ChooseShortcutViewModel : ViewModelBase 
	{
        /// <summary>
        /// Profile limits passed to the constructor: MaxCount bounds forward paging, MinCount is
        /// subtracted from each invalid number to get its slot index, and InvalidNumbersString is
        /// parsed by SetInvalidNumberType.
        /// </summary>
        private struct ShortcutProfileContent
        {
            public int MaxCount;
            public int MinCount;
            public string InvalidNumbersString;
            public ShortcutProfileContent(int max, int min, string invalid)
            {
                MaxCount = max;
                MinCount = min;
                InvalidNumbersString = invalid;
            }
        }
		/// <summary>
		/// Page size used by both paging commands, the display list and the range text.
		/// </summary>
		private	const	int ITEM_COUNT_PER_SCREEN = 100;
		private ShortcutItems				_shortcutDataList = null;
        private ShortcutItems				_shortcutDisplayList = null;

        private ShortcutItem				_selectedShortcutItem = null;

        private Int32                       _modifiedID;                   // 전화번호부에 저장된 TelNumbers의 Index값이 아닌 PhonebookItem의 RecordID
        private Int32                       _modifiedTelIndex;             // 전화번호부에 저장된 TelNumbers의 Index 값
        
        private ShortcutProfileContent      _shortcutProfileContent;

        /// <summary>
        /// Parsed invalid numbers, or null when the string is empty or any entry fails to parse.
        /// </summary>
        private List<Int32>					_invalidShortcutNumbers = null;

        /// <summary>
        /// Index in ShortcutDataList of the first slot on the current page; the paging commands
        /// move it in steps of ITEM_COUNT_PER_SCREEN.
        /// </summary>
        private Int32       _shortcutRangeStartIndex = 0;

		/// <summary>
		/// Slot for the number being assigned, set by SetTargetInfo: either an existing slot
		/// already holding that TelNumbers or a new ShortcutItem that is not in the list.
		/// </summary>
		private ShortcutItem				_targetItem = null;
        /// <summary>
        /// Index into ShortcutDataList of the slot the target number held before this dialog, or -1
        /// when no slot matches.
        /// </summary>
        private Int32       _oldId;

        public ShortcutItems ShortcutDisplayList
        {
            // Each read clears the same list instance and refills it with the current page, so a
            // caller holding the returned list sees it change on the next read. For example, 250
            // slots with the start index at 200 give endIndex min(250, 300) = 250 and show slots
            // 200 to 249.
            get
            {
                if (_shortcutDisplayList == null)
                    _shortcutDisplayList = new ShortcutItems();
                else
                    _shortcutDisplayList.Clear();

                int endIndex = Math.Min(ShortcutDataList.Count, _shortcutRangeStartIndex + ITEM_COUNT_PER_SCREEN);
                for (int i = _shortcutRangeStartIndex; i < endIndex; i++)
                {
                    _shortcutDisplayList.Add(ShortcutDataList[i]);
                }

                return _shortcutDisplayList;
            }

            // A list set here is kept only until the next read, which clears it and refills it
            // from ShortcutDataList.
            set
            {
                _shortcutDisplayList = value;
                OnPropertyChanged("ShortcutDisplayList");
            }
        }

        public ShortcutItems ShortcutDataList
        {
			get { return _shortcutDataList; }
            set
            {
                _shortcutDataList = value;
                OnPropertyChanged("ShortcutDataList");
            }
        }

		/// <summary>
		/// Set only by the slot button command, from the clicked button's DataContext.
		/// </summary>
		public ShortcutItem SelectedShortcutItem
        {
            get { return _selectedShortcutItem; }
			private set
            {
                _selectedShortcutItem = value;
                OnPropertyChanged("SelectedShortcutItem");
            }
        }

        public Int32 ModifiedID { get { return _modifiedID; } set { _modifiedID = value; } } // 전화번호부에 저장된 TelNumbers의 Index값이 아닌 PhonebookItem의 RecordID

        public Int32 ModifiedTelIndex { get { return _modifiedTelIndex; } set { _modifiedTelIndex = value; } }   // 전화번호부에 저장된 TelNumbers의 Index 값

        public Int32 OldId
        {
            get
            {
                return _oldId;
            }
            private set
            {
                _oldId = value;
                OnPropertyChanged("OldId");
            }
        }
		
		public String ShortcutRangeText
        {
			// Shows the StrIndex of the first and last slot of the current page; the minus one
			// turns the exclusive end into the last shown index, so 250 slots starting at 200 show
			// the StrIndex values of slots 200 and 249.
			get
            {
				if (ShortcutDataList != null)
				{
					int endIndex = Math.Min(ShortcutDataList.Count, _shortcutRangeStartIndex + ITEM_COUNT_PER_SCREEN) - 1;
					return String.Format("{0} ~ {1}", ShortcutDataList[_shortcutRangeStartIndex].StrIndex, ShortcutDataList[endIndex].StrIndex);
				}
				return String.Empty;
			}
		}

        #region MouseLeftButtonDownCommand

        private RelayCommand _MouseLeftButtonDownCommand;
        public ICommand MouseLeftButtonDownCommand
        {
            get
            {
                if (_MouseLeftButtonDownCommand == null)
                {
                    _MouseLeftButtonDownCommand = new RelayCommand(MouseLeftButtonDownCommand_Execute, canexecute => true);
                }
                return _MouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// DragMove throws InvalidOperationException when the left mouse button is not held down,
        /// so that case is caught and ignored; a sender that is not a Window is ignored too.
        /// </summary>
        public void MouseLeftButtonDownCommand_Execute(Object sender)
        {
            var win = sender as System.Windows.Window;
            if (win != null)
            {
                try
                {
                    win.DragMove();
                }
                catch (System.InvalidOperationException)
                {
                }
            }
        }

        #endregion MouseLeftButtonDownCommand


        #region ButtonToTheRightClickCommand        

        private RelayCommand _buttonToTheRightClickCommand;
        public ICommand ButtonToTheRightClickCommand
        {
            get
            {
                if (_buttonToTheRightClickCommand == null)
                {
                    _buttonToTheRightClickCommand = new RelayCommand(ButtonToTheRightClickCommand_Execute, canexecute => true);
                }
                return _buttonToTheRightClickCommand;
            }
        }

        private void ButtonToTheRightClickCommand_Execute(Object sender)
        {
            // Moves forward only while MaxCount is greater than the current page's end; with
            // MaxCount 250, a start of 100 goes to 200, and a start of 200 stays because 250 is
            // not above 300.
            if (_shortcutProfileContent.MaxCount > _shortcutRangeStartIndex + ITEM_COUNT_PER_SCREEN)
            {
                _shortcutRangeStartIndex += ITEM_COUNT_PER_SCREEN;

                // RefreshDisplayList reads ShortcutDisplayList, which rebuilds the page for the
                // new start index before the property change notices go out.
                RefreshDisplayList();

                OnPropertyChanged("ShortcutRangeText");
                OnPropertyChanged("ShortcutDisplayList");
            }            
        }

        #endregion ButtonToTheRightClickCommand

        #region ButtonToTheLeftClickCommand

        private RelayCommand _buttonToTheLeftClickCommand;
        public ICommand ButtonToTheLeftClickCommand
        {
            get
            {
                if (_buttonToTheLeftClickCommand == null)
                {
                    _buttonToTheLeftClickCommand = new RelayCommand(ButtonToTheLeftClickCommand_Execute, canexecute => true);
                }
                return _buttonToTheLeftClickCommand;
            }
        }

        private void ButtonToTheLeftClickCommand_Execute(Object sender)
        {
            // Steps back one page but never below 0: a start of 200 becomes 100, and a start of
            // 100 or less becomes 0.
            _shortcutRangeStartIndex = _shortcutRangeStartIndex > ITEM_COUNT_PER_SCREEN
                ? _shortcutRangeStartIndex - ITEM_COUNT_PER_SCREEN
                : 0;
			
			RefreshDisplayList();
			
            OnPropertyChanged("ShortcutRangeText");
            OnPropertyChanged("ShortcutDisplayList");
        }

        private void RefreshDisplayList()
        {
            // Reading ShortcutDisplayList here refills the list for the current start index; the
            // default view is then refreshed so bound controls pick up the changed contents.
            System.ComponentModel.ICollectionView collectionView = CollectionViewSource.GetDefaultView(this.ShortcutDisplayList);

            if (collectionView == null)
            {
                Log("collectionView == null이여서 RefreshDisplayList를 정상적으로 진행할 수 없음");
                return;
            }

            collectionView.Refresh();
        }

        #endregion ButtonToTheLeftClickCommand

        #region SetShortButtonClickCommand
        private RelayCommand _setShortButtonClickCommand;
        public ICommand SetShortButtonClickCommand
        {
            get
            {
                if (_setShortButtonClickCommand == null)
                {
                    _setShortButtonClickCommand = new RelayCommand(SetShortButtonClickCommand_Execute, canexecute => true);
                }
                return _setShortButtonClickCommand;
            }
        }

        private void SetShortButtonClickCommand_Execute(Object sender)
        {
            // The clicked button's DataContext is the chosen slot, and the ChooseShortcutView
            // found above the button in the visual tree is closed at the end.
            Button selectedButton = sender as Button;
            ChooseShortcutView chooseShortcutView = null;
            if (selectedButton != null)
            {
                this.SelectedShortcutItem = selectedButton.DataContext as ShortcutItem;
                chooseShortcutView = VisualTreeSearch.FindByParentType(selectedButton, typeof(ChooseShortcutView)) as ChooseShortcutView;
            }
            
            // Both stay -1 unless the chosen slot held a different number, in which case they name
            // that slot's contact record and telephone index.
            ModifiedID = ModifiedTelIndex = -1;

            if (this.SelectedShortcutItem == null || _targetItem == null)
                Log("SelectedShortcutItem == null || _targetItem == null, 단축번호 설정이 제대로 되지 않음");

            else
            {
                // The chosen slot's StrIndex parsed as its speed-dial number; it is written to
                // TelShortCut only in the empty-slot branch below.
                Int32 tempShortcutnumber = int.Parse(this.SelectedShortcutItem.StrIndex);

                // 단축번호 셋업에서 이미 등록이 된 상태에서 다시 셋업하려 하는 경우
                if (this.SelectedShortcutItem.Item != null)
                {
                    // 선택한 단축번호가, 현재 셋업하려고 하는 단축번호인 경우
                    if (this.SelectedShortcutItem.ShortcutNumber == _targetItem.ShortcutNumber)
                    {
                        // 연락처의 단축번호 삭제
                        if (_targetItem.TelNumItem == null)
                            Log("_targetItem.TelNumItem == null, 단축번호 설정이 제대로 되지 않음");
                        else
                            _targetItem.TelNumItem.TelShortCut = -1;

                        // When the clicked slot is the target's own slot, one item needs clearing;
                        // otherwise the target is a separate item and both are emptied.
                        if (SelectedShortcutItem == _targetItem)
                            SelectedShortcutItem.Initialize(null, 0);
                        else
                        {
                            SelectedShortcutItem.Initialize(null, 0);
                            _targetItem.Initialize(null, 0);
                        }
                    }
                    else
                    {
                        // Reports the contact whose slot is being taken, so the caller can update
                        // that record as well.
                        ModifiedID = this.SelectedShortcutItem.Item.RecordID;
                        ModifiedTelIndex = this.SelectedShortcutItem.PhonebookItemIndex;
                        // 기존의 등록이 된 상태에서 단축번호가 A -> B 로 바뀌는 경우
                        ShortcutItem oldShortcutItem = _targetItem;
                        PhonebookItem oldPhonebookItem = null;
                        int oldPhonebookItemIndex = -1;
                        if (OldId >= 0 && OldId < ShortcutDataList.Count)
                        {
                            // The old slot is cloned before it is emptied, so its contact and
                            // telephone index survive the Initialize(null, 0) call below.
                            oldShortcutItem = ShortcutDataList[OldId].Clone() as ShortcutItem;
                            oldPhonebookItem = ShortcutDataList[OldId].Item;
                            oldPhonebookItemIndex = ShortcutDataList[OldId].PhonebookItemIndex;
                            //해지해줘야함.
                            if (oldShortcutItem.TelNumItem != null)
                                oldShortcutItem.TelNumItem.TelShortCut = -1;

                            ShortcutDataList[OldId].Initialize(null, 0);
                        }

                        // A clone without a telephone entry is rebuilt from the captured contact
                        // and index; otherwise its TelShortCut takes the chosen slot's value.
                        if (oldShortcutItem.TelNumItem == null)
                            oldShortcutItem.Initialize(oldPhonebookItem, oldPhonebookItemIndex);
                        else
                            oldShortcutItem.TelNumItem.TelShortCut = SelectedShortcutItem.TelNumItem.TelShortCut;

                        // The chosen slot now points at the contact taken from the old slot or
                        // from the target, replacing the occupant reported through ModifiedID.
                        this.SelectedShortcutItem.Initialize(oldShortcutItem.Item, oldShortcutItem.PhonebookItemIndex);
                    }
                }
                else
                {
                    // Device에 이미 등록된 상태인지 확인
                    int existingPosition = -1;
                    // Finds any slot already holding the target's speed-dial number, so that slot
                    // can be emptied once the target is copied into the chosen one.
                    existingPosition = FindShortcutIndex(_targetItem.ShortcutNumber);

                    // 단축번호 셋업하려는 곳에 복사붙이기
                    this.SelectedShortcutItem.Initialize(_targetItem.Item, _targetItem.PhonebookItemIndex);

					// Done after the copy, since that slot may be _targetItem itself, whose Item
					// and PhonebookItemIndex the copy reads.
					if (existingPosition != -1)
						ShortcutDataList[existingPosition].Initialize(null, 0);
	
					if (this.SelectedShortcutItem.TelNumItem == null)
						Log("SelectedShortcutItem.TelNumItem == null, 단축번호 설정이 제대로 되지 않음");
					else
                        // 복사붙이기 하는 곳에 있는 _telShortcut 변수값 셋팅
                        this.SelectedShortcutItem.TelNumItem.TelShortCut = tempShortcutnumber;

                    // 원래자리는 비워두기
                    if (_targetItem.ShortcutNumber != -1)
                        _targetItem.Initialize(null, 0);
                }
            }
            // Runs even after the logged failures above, so the view closes with DialogResult true
            // whenever it was found.
            if (chooseShortcutView != null)
            {
                chooseShortcutView.DialogResult = true;
                chooseShortcutView.Close();
            }
        }

        #endregion SetShortButtonClickCommand

        #region PageChangedCommand
        /// <summary>
        /// Last page text seen by PageChangedCommand_Execute; compared with the next one to skip
        /// repeated values.
        /// </summary>
        string oldPage = string.Empty;
        private RelayCommand _pageChangedCommand;
        public ICommand PageChangedCommand
        {
            get
            {
                if (_pageChangedCommand == null)
                {
                    _pageChangedCommand = new RelayCommand(PageChangedCommand_Execute, canexecute => true);
                }
                return _pageChangedCommand;
            }
        }       
        #endregion PageChangedCommand

        #region 생성자

        public ChooseShortcutViewModel() : this(null, 0, 0, null) { }           // 디자이너에서 오류가 나는 것을 방지하기 위한 변수

        /// <summary>
        /// Flags each invalid slot in the shared list by index; with MinCount 1 and the string
        /// "1,5", slots 0 and 4 get InvalidNumber set, and numbers outside the list are only
        /// logged.
        /// </summary>
        public ChooseShortcutViewModel(ShortcutItems shortcutItems, int max, int min, string invalid)
        {
            ShortcutDataList = shortcutItems;
            _shortcutProfileContent = new ShortcutProfileContent(max, min, invalid);

            _invalidShortcutNumbers = SetInvalidNumberType(_shortcutProfileContent.InvalidNumbersString);

            if (_invalidShortcutNumbers != null)
            {
                foreach (int shortcutnumber in _invalidShortcutNumbers)
                {
                    int idx = shortcutnumber - _shortcutProfileContent.MinCount;

                    if (idx >= 0 && idx < _shortcutDataList.Count)
                        _shortcutDataList[idx].InvalidNumber = true;
                    else
                        Log("idx >= 0 && idx < _shortcutDataList.Count이 아닌경우,ChooseShortcutViewModel이 정상적으로 동작하지 않을 가능성이 있음.");
                }
            }

            if ((_shortcutRangeStartIndex - _shortcutProfileContent.MinCount) >= 0)
                _shortcutRangeStartIndex = _shortcutRangeStartIndex - _shortcutProfileContent.MinCount;
        }
        #endregion 생성자

        #region 속성
        /// <summary>
        /// Must run before a slot is clicked: it locates telItem within item.TelNum, turns oldID
        /// into OldId, picks or creates _targetItem, and then re-points the slots that hold the
        /// contact's other numbers.
        /// </summary>
        public void SetTargetInfo(PhonebookItem item, TelNumbers telItem, pbComboItems telTypes, Int32 oldID)
        {
            Int32 phonebookTelInfoIndex = 0;

            // Counts the entries before telItem using ==; if telItem is not in the list, the index
            // ends equal to TelNum.Count.
            foreach (TelNumbers telNumItem in item.TelNum)
            {
                if (telNumItem == telItem)
                {
                    break;
                }
                phonebookTelInfoIndex++;
            }

            // oldID is a speed-dial number. It is turned into a slot index when some slot holds
            // that number, and otherwise into -1.
            OldId = FindShortcutIndex(oldID);

            _targetItem = null;

            // Reuses the slot already holding this TelNumbers and updates its contact and index,
            // so clearing or moving the target later acts on the listed slot.
            foreach (ShortcutItem item1 in ShortcutDataList)
            {
                if (item1.TelNumItem != null && item1.TelNumItem == telItem)
                {
                    _targetItem = item1;
                    _targetItem.Item = item;
                    _targetItem.PhonebookItemIndex = phonebookTelInfoIndex;
                    break;
                }
            }

            if (_targetItem == null)
                _targetItem = new ShortcutItem(item, phonebookTelInfoIndex, telTypes); // 단축번호 설정을 하려는 Target이 어떤 것인지 찾는 코드 (child Dialog가 뜰 때, parent Dialog 쪽에 있는 listview의 selected 값이 변동 됨)

            // For each of the contact's numbers with a speed-dial value of 1 or more, the slot
            // holding that value is re-initialized from this contact whenever its ShortcutNumber
            // differs from that of an item built fresh from the number.
            for (int telNumIndex = 0; telNumIndex < _targetItem.Item.TelNum.Count; telNumIndex++)
            {
                ShortcutItem newInvalidNumberItem = new ShortcutItem(_targetItem.Item, telNumIndex, telTypes);

                // -1(없다)가 아니고 1이상이면 shortcut에 등록되어있는 번호인지 검색
                // 현재 연락처의 shortcut값을 가지고 shortcut번호가 등록된곳을 찾는다.
                if (_targetItem.Item.TelNum[telNumIndex].TelShortCut != -1 && _targetItem.Item.TelNum[telNumIndex].TelShortCut >= 1)
                {
                    // 그게 현재 연락처가 아닌 다른 연락처라면.
                    int position = FindShortcutIndex(_targetItem.Item.TelNum[telNumIndex].TelShortCut);
                    if (position >= 0 && ShortcutDataList[position].ShortcutNumber != newInvalidNumberItem.ShortcutNumber)
                    {
                        // 등록되아있는 shortcut번호를 최신화 하여준다.
                        ShortcutDataList[position].Initialize(_targetItem.Item, telNumIndex);
                    }
                }
            }
        }
		
		#region FindShortcutIndex	
		/// <summary>
		/// Linear search returning the index of the first slot whose ShortcutNumber equals
		/// shortcutValue; returns -1 both for an input of -1 and when nothing matches.
		/// </summary>
		private int FindShortcutIndex(int shortcutValue)
        {
            int count = 0;
			if(shortcutValue == -1)
			{
				return -1;
			}  
			foreach (ShortcutItem item in ShortcutDataList)
                                            {
                                                                                if (item.ShortcutNumber == shortcutValue)
                                                {
                                                                                            return count;
                                                }
                                count++;
                                            }
            return -1;
		}		
		#endregion FindShortcutIndex
        
        /// <summary>
        /// Only keeps oldPage current: the first string source is stored and the method returns, an
        /// identical later value returns early, and a different non-empty one replaces it; no other
        /// state changes.
        /// </summary>
        public void PageChangedCommand_Execute(Object sender)
        {
            TextChangedEventArgs ev = sender as TextChangedEventArgs;
            if (ev != null)
            {                
                if (string.IsNullOrEmpty(oldPage))
                {
                    oldPage = ev.OriginalSource as string;
                    return;
                }

                string temp = ev.OriginalSource as string;
                if (!string.IsNullOrEmpty(temp))
                {
                    if (oldPage.Equals(temp))
                    {
                        return;
                    }
                    
                    oldPage = ev.OriginalSource as string;
                }

                
            }
        }

        /// <summary>
        /// Returns null both for an empty string and when any non-empty entry fails int.Parse, so
        /// one bad entry drops every invalid number; "1,,5" gives [1, 5] and "1,x" gives null.
        /// </summary>
        private List<Int32> SetInvalidNumberType(string invalidNumber)
        {
            // 알수없는 사용불가 번호가 없는 경우
            if (string.IsNullOrEmpty(invalidNumber))
                return null;

            Log(invalidNumber);

            List<Int32> returnList = new List<Int32>();

            // String을 분할해서 int로 변환하여 return할수 있도록 한다.
            string[] invalidNumbers = invalidNumber.Split(',');
            if (invalidNumbers == null)
            {
                Log("invalidNumber.Split이 정상적으로 진행되지 않음, InvalidNumber체크가 제대로 되지 않음");
                return null;
            }

            foreach (string iN in invalidNumbers)
            {                
                int foo;

                if (!string.IsNullOrEmpty(iN))
                {
                    try
                    {
                        foo = int.Parse(iN);
                        returnList.Add(foo);
                    }
                    catch
                    {
                        return null;
                    }
                }                
            }

            return returnList;
        }

        #endregion 속성

        #region 함수

        /// <summary>
        /// Sends each message of this view model to PhonebookPlugin.Log, always with 4 as the
        /// second argument.
        /// </summary>
        private void Log(string msg)
        {
            PhonebookPlugin.Log(msg, 4);
        }

        #endregion 함수
    }
}
