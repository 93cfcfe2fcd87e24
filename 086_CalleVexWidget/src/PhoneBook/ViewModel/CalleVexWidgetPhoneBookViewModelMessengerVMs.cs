/*
 * Specializes the normal entry row and list for messenger fields. MessengerVM behaves like
 * NormalEntryVM except that its validation pattern always reads as the empty string. MessengerVMs
 * builds its rows the same way NormalEntryVMs does, but creates MessengerVM instances.
 */
using CalleVex.Common.Data;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    /// <summary>
    /// [Messenger] 入力項目1つ分の ViewModel クラス
    /// </summary>
    public class MessengerVM : NormalEntryVM
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="item">アイテムのスタブオブジェクト</param>
        /// <param name="types">アイテムの番号種別を一覧形式で設定する</param>
        public MessengerVM(NormalData item, pbComboItems types)
            : base(item, types)
        {
        }

        /// <summary>
        /// バリデーションの正規表現を設定する
        /// </summary>
        public override string ValidationRegEx
        {
            get
            {
                // The getter resets the base value to empty on every read, so callers never see a
                // pattern assigned through the setter.
                base.ValidationRegEx = "";
                return base.ValidationRegEx;
            }
            set
            {
                base.ValidationRegEx = value;
            }
        }
    }

    /// <summary>
    /// [Messenger] 項目に関する ViewModel のコレクションクラス
    /// </summary>
    public class MessengerVMs : NormalEntryVMs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="items">スタブからnew、またはnon nullで渡される</param>
        /// <param name="telTypes">番号種別（PhonebookTypes）の初期化種類</param>
        /// <param name="maxCount">最大数</param>
        public MessengerVMs(NormalData[] items, pbComboItems telTypes, int maxCount)
        {
            this._maxCount = maxCount;
            if (items == null)
            {
                // The new array starts with null slots. GetEmptySlotIndex below replaces the first
                // null with a NormalData before the blank row wraps it.
                _items = new NormalData[_maxCount];
            }
            else
            {
                _items = items;

                // 最初に登録されていたデータを登録する
                for (int idx = 0; idx < GetValidCount(); idx++)
                {
                    // Rows wrap slots 0 to GetValidCount()-1, which relies on filled entries
                    // sitting at the front of the array.
                    MessengerVM vm = new MessengerVM(_items[idx], telTypes);
                    base.Add(vm);
                }
            }

            #region 新規詳細編集時はコンストラクタで強制的にVMを生成しておく
            // 何もない場合のみ空のものを生成する
            if (this.Count == 0)
            {
                int gai = GetEmptySlotIndex();
                MessengerVM vm = new MessengerVM(_items[gai], telTypes);
                base.Add(vm);
            }
            #endregion
        }
    }
}
