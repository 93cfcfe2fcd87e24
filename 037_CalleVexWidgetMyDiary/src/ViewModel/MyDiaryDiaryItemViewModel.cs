/*
 * Wraps a DiaryItem for binding, exposing its fields as read-only pass-through properties plus a
 * memo visibility flag, which is the only property that raises change notifications.
 */
using System;
using CalleVex.Common.Data;
using System.ComponentModel;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    public class MyDiaryDiaryItemViewModel : INotifyPropertyChanged
    {
        #region Constructor ===================================================
        /// <summary>
        /// The item is not checked for null, and every pass-through getter dereferences it, so
        /// reading any of them throws for a null item.
        /// </summary>
        public MyDiaryDiaryItemViewModel(DiaryItem item)
        {
            this.Item = item;
        }
        #endregion //Constructor ===============================================

        #region Property ======================================================
        /// <summary>
        /// Replacing Item raises no notification, so bound views keep the old values until they are
        /// rebound.
        /// </summary>
        public DiaryItem Item { get; set; }
        private bool isViewMemo = false;
        /// <summary>
        /// View-only state; it is not stored on the DiaryItem.
        /// </summary>
        public bool IsViewMemo
        {
            get { return isViewMemo; }
            set 
            {
                isViewMemo = value;
                OnPropertyChanged("IsViewMemo");
            }
        }
        public MemoryType MemoryType { get { return Item.MemoryType; } }
        public string Title { get { return Item.Title; } }
        public int DateValue { get { return Item.DateValue; } }
        public DateTime Date { get { return Item.Date; } }
        /// <summary>
        /// Formats the date as year, month and day joined by dashes and drops the time of day.
        /// </summary>
        public string DisplayDate { get { return Date.ToString("yyyy-MM-dd"); } }
        public LayOutType Type { get { return Item.Type; } }
        public int LayOutKind { get { return Item.LayOutKind; } }
        public string Content { get { return Item.Content; } }
        public string ContentColor { get { return Item.ContentColor; } }
        public int FontType { get { return Item.FontType; } }
        public string FontName { get { return Item.FontName; } }
        public string ColorBuffer { get { return Item.ColorBuffer; } }
        public int FontSize { get { return Item.FontSize; } }
        /// <summary>
        /// Never less than 250: an item MaxHeight of 180 yields 250, while 400 passes through as
        /// 400.
        /// </summary>
        public int MaxHeight { get { return Item.MaxHeight > 250 ? Item.MaxHeight : 250; } }
        public FontSizeType FontSizeType { get { return Item.FontSizeType; } }
        public MyDiaryImage Image1 { get { return Item.Image1; } }
        public MyDiaryImage Image2 { get { return Item.Image2; } }
        public MyDiaryImage Image3 { get { return Item.Image3; } }
        
        public DecoItems DecoItems { get { return Item.DecoItems; } }
        public StickerItems StickerItems { get { return Item.StickerItems; } }
        #endregion //Property ==================================================
        #region Implements INotifyPropertyChanged =============================
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion //Implements INotifyPropertyChanged =========================
    }
}
