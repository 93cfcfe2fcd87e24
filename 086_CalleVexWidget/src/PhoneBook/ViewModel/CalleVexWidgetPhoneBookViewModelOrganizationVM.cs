/*
 * Edits a contact's organization entries. Each OrganizationVM wraps one Organization record
 * holding name, department, position and type. It also reads and writes office location and
 * manager directly on the parent PhonebookItem, so every row of one contact shows the same two
 * values. OrganizationVMs owns the fixed-length Organization array and wraps its filled leading
 * records in rows, adding a single blank row when none are filled. Its empty and valid checks look
 * only at department, name and position. The type combo box and Custom naming popup work as in the
 * other entry rows, and RemoveVM shifts later records forward.
 */
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using System.Windows.Input;
using CalleVex.Widget.PhoneBook.Popups;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    /// <summary>
    /// [Organization] 入力項目1つ分の ViewModel クラス
    /// </summary>
    public class OrganizationVM : DetailEntryViewModelBase
    {
        /// <summary>
        /// 親コンタクトデーターを取得・設定する
        /// </summary>
        private PhonebookItem _parent;

        /// <summary>
        /// 組織データーのストラックのオブジェクました。
        /// </summary>
        public Organization _item;
        private RelayCommand _customTypeComboBoxItemClickCommand;

        /// <summary>
        /// オフィスの位置を取得・設定する。
        /// </summary>
        public string OfficeLocation
        {
            get
            {
                // Without a parent, both OfficeLocation and Manager read as empty and writes to
                // them are discarded.
                if (_parent != null)
                {
                    return _parent.OfficeLocation;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_parent != null)
                {
                    _parent.OfficeLocation = value;
                }
            }
        }

        /// <summary>
        /// 組織の管理者を取得・設定する
        /// </summary>
        public string Manager
        {
            get
            {
                if (_parent != null)
                {
                    return _parent.Manager;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_parent != null)
                {
                    _parent.Manager = value;
                }
            }
        }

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
                // An untyped record takes the first list entry's value, and the getter writes that
                // value back into the record.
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
        /// Created on first read and cached, so the view binds to one command instance per row.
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

                // customTypeName comes back through ref. The record is changed only if the popup
                // reports a confirmed edit.
                bool editButtonClicked = CustomTypeEditPopup.PopUp(PhonebookDetailViewModel.PopupView, ref customTypeName);

                if (editButtonClicked)
                {
                    _item.Type = (NormalData.TYPE)(selectedItem as pbComboItem).ItemValue;
                    // Stores the name in the custom(...) form, for example custom(Cabin), that
                    // GetCustomTypeName reads back.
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

            // Closes the drop-down on every path, including a cancelled popup.
            IsDropDownOpen = false;
        }

        // コンボボックス開閉状態を取得

        private bool _isDropDownOpen;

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
        /// アイテムのスタブクラスにある値を取得・設定する
        /// </summary>
        public override string Text
        {
            get
            {
                // The row's main text box edits the organization name through Name.
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// 組織の種類を取得・設定する
        /// </summary>
        public NormalData.TYPE OrganizeType
        {
            // This is the same record field that the Type property maps to a combo item.
            get { return _item.Type; }
            set { _item.Type = value; }
        }

        /// <summary>
        /// 会社の役職名を取得・設定する
        /// </summary>
        public string Position
        {
            get { return _item.Position; }
            set { _item.Position = value; }
        }

        /// <summary>
        /// 所属の部署名を取得・設定する
        /// </summary>
        public string Department
        {
            get { return _item.Department; }
            set { _item.Department = value; }
        }

        /// <summary>
        /// 組織名を取得・設定する
        /// </summary>
        public string Name
        {
            get { return _item.Name; }
            set { _item.Name = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parentItem">親コンタクトデーター</param>
        /// <param name="item">組織のストラック</param>
        /// <param name="types">PhonebookTypeの初期化値</param>
        public OrganizationVM(PhonebookItem parentItem, Organization item, pbComboItems types)
        {
            // The parent is kept by reference, so OfficeLocation and Manager edits go straight to
            // the contact item.
            this._parent = parentItem;
            if (item == null)
            {
                _item = new Organization();
            }
            else
            {
                _item = item;
            }

            // "＋/ー"ボタンの表示は初期化を行う
            PlusFlag = SHOW_BTN_ADD;

            // The row works on a clone of the passed list, and renames the Custom entry on that
            // clone.
            TypeList = types.Clone() as pbComboItems;

            // For a record already typed Custom, the Custom entry is renamed at once so the closed
            // combo box shows the stored name.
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
        }
    }

    /// <summary>
    /// [Organization] 項目に関する ViewModel のコレクションクラス
    /// </summary>
    public class OrganizationVMs : DetailEntryViewModelBaseCollection
    {
        /// <summary>
        /// 組織データーのストラックです。
        /// </summary>
        private Organization[] _organizes;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親コンタクトデーター</param>
        /// <param name="items">スタブからnew、またはnon nullで渡される</param>
        /// <param name="telTypes">番号種別（PhonebookTypes）の初期化種類</param>
        /// <param name="maxCount">最大数</param>
        public OrganizationVMs(PhonebookItem parent, Organization[] items, pbComboItems telTypes, int maxCount)
        {
            // Only the null-items branch uses this value to size the array. A passed-in array
            // keeps its own length.
            this._maxCount = maxCount;

            if (items == null)
            {
                // A null items argument gives blank slots, and no rows are loaded from them.
                _organizes = new Organization[_maxCount];
                for (int idx = 0; idx < _organizes.Length; idx++)
                {
                    _organizes[idx] = new Organization();
                }
            }
            else
            {
                // The caller's array is used directly, so field edits and the shifts done by
                // RemoveVM change it in place.
                _organizes = items;

                // 最初に登録されていたデータを登録する
                for (int idx = 0; idx < GetValidCount(); idx++)
                {
                    // Every row gets the same parent, so all rows share OfficeLocation and
                    // Manager.
                    OrganizationVM vm = new OrganizationVM(parent, _organizes[idx], telTypes);
                    base.Add(vm);
                }
            }

            #region 新規詳細編集時はコンストラクタで強制的にVMを生成しておく
            // 何もない場合のみ空のものを生成する
            if (this.Count == 0)
            {
                // For a fresh array of blank records, this is slot 0.
                int gai = GetEmptySlotIndex();
                OrganizationVM vm = new OrganizationVM(parent, _organizes[gai], telTypes);
                base.Add(vm);
            }
            #endregion
        }

        /// <summary>
        /// 空き領域の配列番号を取得
        /// </summary>
        /// <remarks>
        /// 空き領域が最初に見つかった配列要素番号を返すが、見つからない場合は -1 を返す。
        /// </remarks>
        /// <returns>
        /// 空き領域の配列要素番号が存在する場合は配列の要素番号を、
        /// 空き領域が見つからない場合は、-1 を返す。
        /// </returns>
        public override int GetEmptySlotIndex()
        {
            int i = 0;
            foreach (Organization item in _organizes)
            {
                // Type is not checked, so a record with only a type set still counts as empty. All
                // three fields are read without null checks.
                if ((item.Department.Length == 0) &&
                    (item.Name.Length == 0) &&
                    (item.Position.Length == 0))
                {
                    return i;
                }
                i++;
            }
            // Organizeの部分に空く領域がない場合
            return -1;
        }

        /// <summary>
        /// 有効な（入力されている）データ数を取得
        /// </summary>
        /// <returns>有効な（入力されている）データ数</returns>
        public override int GetValidCount()
        {
            int count = 0;
            foreach (Organization item in _organizes)
            {
                // Example: records {Name X}, {Position Lead}, {} give 2, and the constructor then
                // wraps slots 0 and 1.
                if ((item.Department.Length != 0) ||
                    (item.Name.Length != 0) ||
                    (item.Position.Length != 0))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 指定したViewModel を削除する
        /// </summary>
        /// <param name="item"></param>
        public override void RemoveVM(DetailEntryViewModelBase item)
        {
            int j = 0;
            // 指定のデータを削除
            for (int i = 0; i < base.Count; i++)
            {
                // Rows are compared by reference, so only this exact row instance is removed.
                if (base[i] == item)
                {
                    j = i;
                    base.RemoveAt(i);
                    break;
                }
            }

            // 削除されたデータ以降を、一つずつ 前へ 移動させる
            for (int i = j; i < _organizes.Length; i++)
            {
                if (i + 1 < _organizes.Length)
                {
                    // Example: [A, B, C] with row 0 removed becomes [B, C, blank].
                    _organizes[i] = _organizes[i + 1];
                }
                else
                {
                    // The last slot gets a new blank Organization, so the array keeps its length
                    // and the field checks find non-null records.
                    _organizes[i] = new Organization();
                }
            }
        }
    }
}
