/*
 * Provides the shared base for one detail row of the phone-book editor and for the list of such
 * rows. A row exposes its text, a selected type from a type list, a +/− flag, forced focus and
 * delete-button visibility, and raises property-change notifications for the view. The collection
 * pairs an ObservableCollection of rows with a fixed-length NormalData array, where rows map to
 * the leading slots. GetValidCount and GetEmptySlotIndex inspect that array, and RemoveVM drops a
 * row and shifts later slots forward. On every collection change, the delete button is hidden when
 * one row remains and shown on every row otherwise.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CalleVex.Common.Data;
using CalleVex.UI.Common;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    /// <summary>
    /// アイテム詳細（Tel、Email 等）のためのVMの基底クラス
    /// </summary>
    public abstract class DetailEntryViewModelBase : ViewModelBase
    {
        // Plus or Minus flag for display.
        protected const int SHOW_BTN_ADD = 0;         // ＋ボタンを表示
        /// <summary>
        /// These are the values for PlusFlag. The row classes set SHOW_BTN_ADD in their
        /// constructors.
        /// </summary>
        protected const int SHOW_BTN_DEL = 1;         // −ボタンを表示
        protected const int SHOW_NONE = 2;            // どちらも表示しない

        private Visibility _DeleteButtonVisibility;
        private bool _isForceFocus = false;
        private bool _hasCustomTypeSetting;

        #region プロパティ
        /// <summary>
        /// アイテムのタイトル（Tel や Email アドレス 等）を取得・設定する
        /// </summary>
        public virtual string Text { get; set; }

        /// <summary>
        /// アイテムの番号普通名称を取得・設定する
        /// </summary>
        public virtual pbComboItem Type { get; set; }

        /// <summary>
        /// アイテムの番号普通名称の一覧を取得・設定する
        /// </summary>
        public virtual pbComboItems TypeList { get; set; }
        
        /// <summary>
        /// + ボタンの表示状態を取得する
        /// </summary>
        public int PlusFlag { get; set; }

        /// <summary>
        /// フォーカスを優先的に取るようにフォーカス判定するか取得・設定する。
        /// </summary>
        public bool IsForceFocus
        {
            get
            {
                return this._isForceFocus;
            }
            set
            {
                this._isForceFocus = value;
                OnPropertyChanged("IsForceFocus");
            }
        }

        /// <summary>
        /// "custom"のタイプ名をカスタマイズされているか
        /// </summary>
        public bool HasCustomTypeSetting
        {
            get
            {
                // While TypeList holds an entry with the Custom value, the getter stores and
                // returns true. A value of false assigned through the setter is therefore
                // overridden on the next read.
                if (this.TypeList != null)
                {
                    foreach (var item in this.TypeList)
                    {
                        if (item.ItemValue == (int)NormalData.TYPE.Custom)
                        {
                            this._hasCustomTypeSetting = true;
                        }
                    }
                }
                return this._hasCustomTypeSetting;
            }
            set
            {
                this._hasCustomTypeSetting = value;
                OnPropertyChanged("HasCustomTypeSetting");
            }
        }

        /// <summary>
        /// バリデーションの正規表現
        /// </summary>
        public virtual string ValidationRegEx { get; set; }
        #endregion
        
        /// <summary>
        /// [DeleteButtonVisibility] プロパティを取得・設定する
        /// </summary>
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _DeleteButtonVisibility;
            }
            set
            {
                // Notifies only on a real change, so the collection handler can reassign the same
                // value to every row without raising extra events.
                if (_DeleteButtonVisibility != value)
                {
                    _DeleteButtonVisibility = value;
                    this.OnPropertyChanged("DeleteButtonVisibility");
                }
            }
        }
    }

    /// <summary>
    /// 入力項目のVMのコレクションクラスの基底クラス
    /// </summary>
    public class DetailEntryViewModelBaseCollection : ObservableCollection<DetailEntryViewModelBase>
    {
        /// <summary>
        /// 入力項目のデータ配列
        /// </summary>
        public NormalData[] _items;

        /// <summary>
        /// 項目の最大数
        /// </summary>
        protected int _maxCount;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DetailEntryViewModelBaseCollection()
        {
            // Subscribing in the base constructor means the rows that derived constructors add
            // also update delete-button visibility.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
        }

        /// <summary>
        /// コレクション変更時に削除ボタンの表示状態を更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Example: with one row left, its delete button is collapsed. With two or more rows,
            // every row shows it. An empty collection takes the else branch and changes nothing.
            if (this.Count == 1)
            {
                this[0].DeleteButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                foreach (DetailEntryViewModelBase item in this)
                {
                    item.DeleteButtonVisibility = Visibility.Visible;
                }
            }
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
        public virtual int GetEmptySlotIndex()
        {
            // Scans the whole array, not just the first _maxCount slots. A slot counts as empty
            // when it holds no data yet, or when its Value is a non-null, zero-length string.
            int i = 0;
            // The scan covers the whole array, not just the first _maxCount slots.
            foreach (NormalData item in _items)
            {
                if (item == null)
                {
                    // A null slot is filled with a new NormalData before its index is returned, so
                    // calling this method can change the array.
                    _items[i] = new NormalData();
                    return i;
                }
                // A slot whose Value is null is not treated as empty here; the scan moves on to
                // the next slot.
                if (item.Value != null && item.Value.Length == 0)
                {
                    return i;
                }
                i++;
            }

            // 空き領域が見つからない場合
            return -1;
        }

        /// <summary>
        /// 有効な（入力されている）データ数を取得
        /// </summary>
        /// <returns>有効な（入力されている）データ数</returns>
        public virtual int GetValidCount()
        {
            int count = 0;
            // Only the first _maxCount slots are checked, so the array must be at least that long.
            // For example, slots "123", "", and a null slot with _maxCount 3 give 1.
            for (int i = 0; i < _maxCount; i++)
            {
                if (_items[i] != null && _items[i].Value.Length > 0)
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
        public virtual void RemoveVM(DetailEntryViewModelBase item)
        {
            // j is the removed row's index and also its array slot, since rows are built from the
            // leading slots in order.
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
            for (int i = j; i < _items.Length; i++)
            {
                if (i + 1 < _items.Length)
                {
                    // Shifting keeps the data packed at the front, which the derived constructors
                    // rely on when they wrap slots 0 to GetValidCount()-1.
                    _items[i] = _items[i + 1];
                }
                else
                {
                    // The freed last slot gets a new NormalData instead of null.
                    _items[i] = new NormalData();
                }
            }
        }
    }
}
