/*
 * Lets the user edit a contact's postal addresses as a list of rows. Each AddressVM wraps one
 * Addresses record and forwards its fields to it. AddressVMs owns the fixed-length Addresses array
 * and keeps one row per filled slot. Its constructor counts filled records with GetValidCount and
 * wraps that many leading slots; if none are filled, it adds one blank row at the slot
 * GetEmptySlotIndex returns. Picking the Custom type opens CustomTypeEditPopup, and a confirmed
 * name is stored as custom(name) in TypeString. RemoveVM drops a row and shifts later records
 * forward so filled data stays at the front.
 */
using System.Windows.Input;
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.Widget.PhoneBook.Popups;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    /// <summary>
    /// Address 入力項目1つ分のViewModel クラス
    /// </summary>
    public class AddressVM : DetailEntryViewModelBase
    {
        /// <summary>
        /// 住所のデータ
        /// </summary>
        public Addresses _item;
        /// <summary>
        /// Created on the first read of CustomTypeComboBoxItemClickCommand and cached, so every
        /// binding gets the same command instance.
        /// </summary>
        private RelayCommand _customTypeComboBoxItemClickCommand;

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
                // A record with no type takes the first list entry, and the getter writes that
                // value back into the record, so reading Type can change AddrType. For example,
                // TYPE_NULL with a list whose first entry is Home leaves AddrType as Home.
                if (_item.AddrType == NormalData.TYPE.TYPE_NULL && TypeList.Count > 0)
                {
                    _item.AddrType = (NormalData.TYPE)TypeList[0].ItemValue;
                }
                return pbComboItem.FindNormalType(TypeList, _item.AddrType);
            }
            set
            {
                // Only AddrType is written here. The record's separate Type field is set only on
                // the Custom path in the click handler below.
                _item.AddrType = (NormalData.TYPE)value.ItemValue;
                this.OnPropertyChanged("Type");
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
            // The command parameter is expected to be the clicked pbComboItem. Any other value, or
            // null, fails at this cast and dereference.
            if ((selectedItem as pbComboItem).ItemValue == (int)NormalData.TYPE.Custom)
            {
                //入力項目がCustomに設定されたときは設定を促すポップアップを表示する
                string customTypeName = "";
                // An existing custom name is read out of TypeString so the popup opens with it
                // filled in. A blank TypeString opens the popup empty.
                if (!string.IsNullOrEmpty(_item.TypeString))
                {
                    customTypeName = _item.TypeString.GetCustomTypeName();
                }

                // The popup may change customTypeName through ref. Its return value tells whether
                // the user confirmed the edit.
                bool editButtonClicked = CustomTypeEditPopup.PopUp(PhonebookDetailViewModel.PopupView, ref customTypeName);

                // If the popup is dismissed without confirming, the record is left as it was, but
                // the drop-down is still closed below.
                if (editButtonClicked)
                {
                    // Sets the record's Type field to Custom. AddrType, which the Type property
                    // maps to, is updated by the Type assignment that follows.
                    _item.Type = (NormalData.TYPE)(selectedItem as pbComboItem).ItemValue;
                    // Stores the name in the custom(...) form that GetCustomTypeName reads back.
                    // For example, entering Cabin stores custom(Cabin).
                    _item.TypeString = string.Format("custom({0})", customTypeName);

                    // Renames the Custom entry in this row's own cloned list so the combo box
                    // shows the chosen name.
                    foreach (var typeitem in this.TypeList)
                    {
                        if (typeitem.ItemValue == (int)NormalData.TYPE.Custom)
                        {
                            typeitem.ItemName = _item.GetTypeString().GetCustomTypeName();
                        }
                    }
                    //カスタムのまま変更なしならTypeプロパティも変えない
                    Type = (selectedItem as pbComboItem);
                    // Raised so the view reloads the combo box items with the renamed entry.
                    this.OnPropertyChanged("TypeList");
                }
            }
            else
            {
                Type = (selectedItem as pbComboItem);
            }
            // Closes the drop-down on every path, including a cancelled popup and a non-Custom
            // pick.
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
                // The row's main text box edits AddrExt, the building-name field, rather than the
                // street.
                return AddrExt;
            }
            set
            {
                AddrExt = value;
            }
        }

        /// <summary>
        /// 項目の種類（国内/国際）を取得・設定する
        /// </summary>
        public NormalData.TYPE AddrType
        {
            // This is the same record field that the Type property maps to a combo item.
            get { return _item.AddrType; }
            set { _item.AddrType = value; }
        }

        /// <summary>
        ///  アドレスのローカルタイプを取得・設定する
        /// </summary>
        public Addresses.DOMESTIC_TYPE DomesticType
        {
            get { return _item.DomesticType; }
            set { _item.DomesticType = value; }
        }

        /// <summary>
        /// 国名を取得・設定する
        /// </summary>
        public string AddrCountry
        {
            get { return _item.AddrCountry; }
            set { _item.AddrCountry = value; }
        }

        /// <summary>
        /// 州・省・都道府県を取得・設定する
        /// </summary>
        public string AddrRegion
        {
            get { return _item.AddrRegion; }
            set { _item.AddrRegion = value; }
        }

        /// <summary>
        /// 市区町村を取得・設定する
        /// </summary>
        public string AddrLocality
        {
            get { return _item.AddrLocality; }
            set { _item.AddrLocality = value; }
        }

        /// <summary>
        /// 番地を取得・設定する
        /// </summary>
        public string AddrStreet
        {
            get { return _item.AddrStreet; }
            set { _item.AddrStreet = value; }
        }

        /// <summary>
        /// 建物名を取得・設定する
        /// </summary>
        public string AddrExt
        {
            get { return _item.AddrExt; }
            set { _item.AddrExt = value; }
        }

        /// <summary>
        /// 私書箱を取得・設定する
        /// </summary>
        public string AddrPobox
        {
            get { return _item.AddrPobox; }
            set { _item.AddrPobox = value; }
        }

        /// <summary>
        /// 郵便番号を取得・設定する
        /// </summary>
        public string AddrPostalCode
        {
            get { return _item.AddrPostalCode; }
            set { _item.AddrPostalCode = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="item"></param>
        /// <param name="types"></param>
        public AddressVM(Addresses item, pbComboItems types)
        {
            // A null argument gets a fresh Addresses, so the row always has a record to forward
            // to. That new record is not stored in any array.
            if (item == null)
            {
                _item = new Addresses();
            }
            else
            {
                _item = item;
            }

            // "＋/ー"ボタンの表示は初期化を行う
            PlusFlag = SHOW_BTN_ADD;

            // The row works on a clone of the passed list rather than the passed list itself, and
            // renames the Custom entry on that clone.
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
    /// [Address] 入力項目に関する ViewModelのコレクションクラス
    /// </summary>
    public class AddressVMs : DetailEntryViewModelBaseCollection
    {
        /// <summary>
        /// Its length sets how many address rows exist. It is the caller's own array when items is
        /// passed in.
        /// </summary>
        private Addresses[] _address;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="items">スタブからnew、またはnon nullで渡される</param>
        /// <param name="telTypes">番号種別（PhonebookTypes）の初期化種類</param>
        /// <param name="maxCount">最大数</param>
        public AddressVMs(Addresses[] items, pbComboItems telTypes, int maxCount)
        {
            this._maxCount = maxCount;

            if (items == null)
            {
                // A null items argument gives blank slots, and no existing rows are loaded from
                // them.
                _address = new Addresses[_maxCount];
                for (int idx = 0; idx < _address.Length; idx++)
                {
                    _address[idx] = new Addresses();
                }
            }
            else
            {
                // The caller's array is used directly, so field edits and the shifts done by
                // RemoveVM change it in place.
                _address = items;

                // 最初に登録されていたデータを登録する
                for (int idx = 0; idx < GetValidCount(); idx++)
                {
                    AddressVM vm = new AddressVM(_address[idx], telTypes);
                    base.Add(vm);
                }
            }
            #region 新規詳細編集時はコンストラクタで強制的にVMを生成しておく
            // 何もない場合のみ空のものを生成する
            if (this.Count == 0)
            {
                // The blank row is bound to the first empty slot. For a fresh array of blank
                // records, this is index 0.
                int gai = GetEmptySlotIndex();
                AddressVM vm = new AddressVM(_address[gai], telTypes);
                base.Add(vm);
            }
            #endregion
        }

        /// <summary>
        /// 空き領域の配列要素を取得する
        /// </summary>
        /// <remarks>
        /// 空き領域が最初に見つかった配列要素番号を返すが。見つからない場合は -1 を返す。
        /// </remarks>
        /// <returns>
        /// 空き領域が存在する場合は配列の要素番号を、
        /// 空き領域が見つからない場合は、-1 を返す。
        /// </returns>
        public override int GetEmptySlotIndex()
        {
            int i = 0;
            foreach (Addresses item in _address)
            {
                // A slot is empty only when all seven text fields are zero-length. The fields are
                // read without null checks, so each one must be non-null.
                if ((item.AddrCountry.Length == 0) &&
                    (item.AddrExt.Length == 0) &&
                    (item.AddrLocality.Length == 0) &&
                    (item.AddrPobox.Length == 0) &&
                    (item.AddrPostalCode.Length == 0) &&
                    (item.AddrRegion.Length == 0) &&
                    (item.AddrStreet.Length == 0))
                {
                    return i;
                }
                i++;
            }
            //空き領域が見つからない場合
            return -1;
        }

        /// <summary>
        /// 有効な（入力されている）データの数を取得する
        /// </summary>
        /// <returns>有効な有会な（入力されている）データ数</returns>
        public override int GetValidCount()
        {
            int count = 0;
            foreach (Addresses item in _address)
            {
                // A record counts if any one of its seven fields has text. For example, a record
                // holding only a postal code counts as one.
                if ((item.AddrCountry.Length != 0) ||
                    (item.AddrExt.Length != 0) ||
                    (item.AddrLocality.Length != 0) ||
                    (item.AddrPobox.Length != 0) ||
                    (item.AddrPostalCode.Length != 0) ||
                    (item.AddrRegion.Length != 0) ||
                    (item.AddrStreet.Length != 0))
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
            // Row i matches array slot i, because rows are built from the leading slots in order.
            // j carries the removed row's index into the shift below.
            int j = 0;
            // 指定のデータを削除
            for (int i = 0; i < base.Count; i++)
            {
                if (base[i] == item)
                {
                    j = i;
                    base.RemoveAt(i);
                    break;
                }
            }

            // 削除されたデータ以降を、一つずつ 前へ 移動させる
            for (int i = j; i < _address.Length; i++)
            {
                if (i + 1 < _address.Length)
                {
                    // Example: with slots A, B, C and B removed (j = 1), slot 1 becomes C and slot
                    // 2 becomes a blank record, giving A, C, blank.
                    _address[i] = _address[i + 1];
                }
                else
                {
                    // The last slot gets a new blank record, so the array keeps its length and its
                    // field checks find non-null records.
                    _address[i] = new Addresses();
                }
            }
        }
    }
}
