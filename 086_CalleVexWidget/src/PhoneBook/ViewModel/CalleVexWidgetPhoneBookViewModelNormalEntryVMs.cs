/*
 * Defines the row and list view models for single-value entries. NormalEntryVM forwards Text to
 * the wrapped NormalData's Value and the selected combo item to its Type, and picks a default type
 * when the record has none. Choosing the Custom type opens a popup to name it and stores the name
 * as custom(name) in TypeString. NormalEntryVMs wraps the filled leading slots of a NormalData
 * array in rows, or adds one blank row bound to the first empty slot when none are filled. The
 * slot checks and removal logic come from the base collection.
 */
using System.Windows.Input;
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.Widget.PhoneBook.Popups;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    /// <summary>
    /// [Normal] (Tel/Email/Note) 入力項目1つ分の ViewModel クラス
    /// </summary>
    public class NormalEntryVM : DetailEntryViewModelBase
    {
        /// <summary>
        /// 入力項目のデータ
        /// </summary>
        public NormalData _item;
        private RelayCommand _customTypeComboBoxItemClickCommand;
        
        // コンボボックス開閉状態を取得
        private bool _isDropDownOpen;

        /// <summary>
        /// 項目のタイトルを取得・設定する(Tel, Email, etc..)
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 項目の種類を取得・設定する
        /// </summary>
        public override pbComboItem Type
        {
            get
            {
                // With no type list, Type reads as null and the record is left unchanged.
                if (TypeList == null)
                {
                    return null;
                }
                // Reading Type on an untyped record writes the first list entry's value into the
                // record.
                if (_item.Type == NormalData.TYPE.TYPE_NULL && TypeList.Count > 0)
                {
                    _item.Type = (NormalData.TYPE)TypeList[0].ItemValue;
                }
                return pbComboItem.FindNormalType(TypeList, _item.Type);
            }
            set
            {
                _item.Type = (NormalData.TYPE)value.ItemValue;
                this.OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// アイテムのスタブクラスにある値を取得・設定する
        /// </summary>
        public override string Text
        {
            get
            {
                // Text is the record's Value itself, so typing in the text box changes the array
                // slot this row wraps.
                return _item.Value;
            }
            set
            {
                _item.Value = value;
            }
        }

        /// <summary>
        /// Typeのコンボボックスのアイテムをクリックした時のコマンド
        /// </summary>
        public ICommand CustomTypeComboBoxItemClickCommand
        {
            get
            {
                if (this._customTypeComboBoxItemClickCommand == null)
                {
                    this._customTypeComboBoxItemClickCommand = new RelayCommand((param) =>
                    {
                        this.OnCustomTypeComboBoxItemClick(param);
                    });
                }
                return this._customTypeComboBoxItemClickCommand;
            }
        }

        /// <summary>
        /// Typeのコンボボックスのアイテムをクリックした時の処理
        /// </summary>
        /// <param name="selectedItem">選択されたアイテム</param>
        private void OnCustomTypeComboBoxItemClick(object selectedItem)
        {
            // The command parameter is expected to be the clicked pbComboItem. Only the Custom
            // value opens the naming popup.
            if ((selectedItem as pbComboItem).ItemValue == (int)NormalData.TYPE.Custom)
            {
                //入力項目がCustomに設定されたときは設定を促すポップアップを表示する
                string customTypeName = "";
                if (!string.IsNullOrEmpty(_item.TypeString))
                {
                    customTypeName = _item.TypeString.GetCustomTypeName();
                }

                // customTypeName comes back through ref. The record is changed only when the popup
                // reports a confirmed edit.
                bool editButtonClicked = CustomTypeEditPopup.PopUp(PhonebookDetailViewModel.PopupView, ref customTypeName);

                if (editButtonClicked)
                {
                    _item.Type = (NormalData.TYPE)(selectedItem as pbComboItem).ItemValue;
                    // Stores the name in the custom(...) form that GetCustomTypeName reads back,
                    // for example custom(Cabin).
                    _item.TypeString = string.Format("custom({0})", customTypeName);

                    foreach (var typeitem in this.TypeList)
                    {
                        if (typeitem.ItemValue == (int)NormalData.TYPE.Custom)
                        {
                            // Renames the Custom entry of this row's cloned list so the combo box
                            // shows the chosen name.
                            typeitem.ItemName = _item.GetTypeString().GetCustomTypeName();
                        }
                    }
                    //カスタムのまま変更なしならTypeプロパティも変えない
                    Type = (selectedItem as pbComboItem);
                    this.OnPropertyChanged("TypeList");
                }
            }
            else
            {
                Type = (selectedItem as pbComboItem);
            }
            // Closes the drop-down whether the popup was confirmed, cancelled, or not shown.
            IsDropDownOpen = false;
        }

        /// <summary>
        /// コンボボックスの開閉状態を取得・設定する
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                return _isDropDownOpen;
            }
            set
            {
                this._isDropDownOpen = value;
                OnPropertyChanged("IsDropDownOpen");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="item">アイテムのスタブオブジェクト</param>
        /// <param name="types">アイテムの番号種別を一覧形式で設定する</param>
        public NormalEntryVM(NormalData item, pbComboItems types)
        {
            if (item == null)
            {
                _item = new NormalData();
            }
            else
            {
                _item = item;
                if (_item != null && _item.Value.Length == 0)
                {
                    Text = "";
                }
            }

            // "＋/ー"ボタンの表示は初期化を行う
            PlusFlag = SHOW_BTN_ADD;

            // A null types argument leaves TypeList null, which the Type getter then reports as
            // null.
            if (types != null)
            {
                // The row keeps a clone of the passed list, and the Custom renaming below is done
                // on that clone.
                TypeList = types.Clone() as pbComboItems;
                #region typeが 5 → custom の場合のチェック
                if (_item.Type == NormalData.TYPE.Custom)
                {
                    //custom(TypeString)を取得してカスタムタイプがそのタイプ名と一致するか確認
                    foreach (pbComboItem typeItem in TypeList)
                    {
                        if (typeItem.ItemValue == (int)NormalData.TYPE.Custom)
                        {
                            typeItem.ItemName = _item.GetTypeString().GetCustomTypeName();
                        }
                    }
                }
                #endregion
                else
                {
                    // コンボボックスの初期値設定（TypeList のどのコンボボックスのアイテムを初期値として選択するか。）
                    int iInitialValueIndex = -1;
                    // Finds the position of the first entry with the Home value.
                    foreach (pbComboItem typeItem in TypeList)
                    {
                        if (typeItem.ItemValue == (int)NormalData.TYPE.Home)
                        {
                            iInitialValueIndex = TypeList.IndexOf(typeItem);
                            break;
                        }
                    }

                    // コンボボックスの初期値としてTypeListのアイテム（Homeの番号区分）が見つかった場合
                    if (!(iInitialValueIndex == -1) && _item.Type == NormalData.TYPE.TYPE_NULL && _item.Value != string.Empty)
                    {
                        // Example: an untyped record holding a number, with the list [Work, Home],
                        // gets Home.
                        Type = TypeList[iInitialValueIndex];   // コンボボックスの初期値を HOME に設定する
                    }
                    // コンボボックスの初期値としてTypeListのアイテムが見つからなかった場合
                    else if (_item.Type == NormalData.TYPE.TYPE_NULL && TypeList.Count > 0)
                    {
                        // Reached for an untyped record that is blank or whose list has no Home
                        // entry. For example, a blank record with [Work, Home] gets Work.
                        Type = TypeList[0];
                    }
                }
            }
        }
    }

    /// <summary>
    /// [Normal] 項目に関する ViewModel のコレクションクラス
    /// </summary>
    public class NormalEntryVMs : DetailEntryViewModelBaseCollection
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NormalEntryVMs()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="items">スタブからnew、またはnon nullで渡される</param>
        /// <param name="telTypes">番号種別（PhonebookTypes）の初期化種類</param>
        /// <param name="maxCount">最大数</param>
        public NormalEntryVMs(NormalData[] items, pbComboItems telTypes, int maxCount)
        {
            this._maxCount = maxCount;

            if (items == null)
            {
                // The null slots of this array are filled one at a time by GetEmptySlotIndex.
                _items = new NormalData[_maxCount];
            }
            else
            {
                // The caller's array is used directly, so edits and removals made here change it.
                _items = items;

                // 最初に登録されていたデータを登録する
                for (int idx = 0; idx < GetValidCount(); idx++)
                {
                    NormalEntryVM vm = new NormalEntryVM(_items[idx], telTypes);
                    base.Add(vm);
                }
            }
            #region 新規詳細編集時はコンストラクタで強制的にVMを生成しておく
            // 何もない場合のみ空のものを生成する
            if (this.Count == 0)
            {
                // gai is the first slot that is null or has an empty Value. A null slot is
                // replaced with a new NormalData before it is wrapped.
                int gai = GetEmptySlotIndex();
                NormalEntryVM vm = new NormalEntryVM(_items[gai], telTypes);
                base.Add(vm);
            }
            #endregion
        }
    }
}
