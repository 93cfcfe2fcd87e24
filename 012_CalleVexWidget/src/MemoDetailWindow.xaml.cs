/*
 * A memo editing panel that works on a copy of the given memo, or on a new blank one, and reports
 * the result to the memo widget through WidgetEventAgent. Loading subscribes to widget events,
 * sets up the text box and fills the controls; unloading unsubscribes and sends a cancel notice.
 * OK copies the text, the chosen colour and a new timestamp into the copy and sends it with
 * StoreMode true; Cancel sends StoreMode false with no item. Every closing path finds the
 * enclosing SubFrame and closes it. A placeholder text and the isEmpty flag mark a memo with no
 * content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.Xml.Serialization;

using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Common.Util;


namespace CalleVex.Widget
{
 	/// <summary>
 	/// MemoDetailWindow.xaml에 대한 상호 작용 논리
 	/// </summary>
    public partial class MemoDetailWindow : UserControl
    {
        /// <summary>
        /// Holds a clone of the caller's memo, so edits never touch the caller's object until OK
        /// hands this copy over.
        /// </summary>
        private MemoItem _memoItem;

        #region SubFrame 멤버
        /// <summary>
        /// SubFrame 호출용
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }
        #endregion
        /// <summary>
        /// 메모 위젯에서 사용할 최대 크기. 
        /// Bytes단위로 지정해서 사용함
        /// </summary>
        public int MemoMaxBytes { get; set; }
        /// <summary>
        /// Applied to tbxMemo together with MemoMaxBytes in the Loaded handler, so changes made
        /// after loading have no effect.
        /// </summary>
        public int CodePage { get; set; }
        /// <summary>
        /// Set only in tbxMemo_LostFocus; true while the box shows the placeholder instead of user
        /// text, so OK can reject it.
        /// </summary>
        private bool isEmpty;
        /// <summary>
        /// Used as the warning message text, while res_enterContentsText below is used as the
        /// placeholder text; both read the same resource.
        /// </summary>
        private string res_enterContents = Res.MEW_Msg_Contents;
        private string res_enterContentsText = Res.MEW_Msg_Contents;
        public MemoDetailWindow(MemoItem memoItem)
        {
            InitializeComponent();
            MemoMaxBytes = 255;
            CodePage = 1200;
            this.Loaded += new RoutedEventHandler(MemoDetailWindow_Loaded);
            this.Unloaded += new RoutedEventHandler(MemoDetailWindow_Unloaded);

            // Shows the time the panel was opened, not the memo's stored date.
            tbkTime.Text = DateTime.Now.ToString();
            if (memoItem == null)
            {
                IsNewItem = true;
                _memoItem = new MemoItem();
            }
            else
            {
                IsNewItem = false;
                _memoItem = (MemoItem)(memoItem.Clone());
            }
        }

        private void MemoDetailWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);

            #region 콘텐츠의 포커스 영역
            tbxMemo.Focus();
            #endregion

            #region 드래그 앤 드롭용으로 추가된 내용
            tbxMemo.AllowDrop = true;
            tbxMemo.LostFocus += new RoutedEventHandler(tbxMemo_LostFocus);
            tbxMemo.GotFocus += new RoutedEventHandler(tbxMemo_GotFocus);
            tbxMemo.PreviewDragOver += new DragEventHandler(tbxMemo_PreviewDragOver);
            tbxMemo.PreviewDrop += new DragEventHandler(tbxMemo_PreviewDrop);
            #endregion
            tbxMemo.CodePage = this.CodePage;
            tbxMemo.MaxBytes = this.MemoMaxBytes;
            // MaxLength is zeroed while MaxBytes is set, so MaxBytes alone limits the input.
            tbxMemo.MaxLength = 0;
            // Runs after CodePage and MaxBytes are applied, so the stored content is loaded under
            // those settings.
            SetDataToControls();
        }

        void tbxMemo_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ToMemoText"))
            {
                e.Effects = DragDropEffects.Copy;
                tbxMemo.Focus();
            }
            // Marked handled for every drag, so only data in the "ToMemoText" format gets the Copy
            // effect.
            e.Handled = true;
        }

        void tbxMemo_PreviewDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ToMemoText"))
            {
                string contents = e.Data.GetData("ToMemoText").ToString();
                if (contents != null)
                {
                    int idx = tbxMemo.SelectionStart;
                    string bff = tbxMemo.Text;
                    // Inserts at the caret rather than replacing the text, e.g. Text "abc" with
                    // SelectionStart 1 and dropped "X" gives "aXbc".
                    tbxMemo.Text = bff.Insert(idx, contents);
                }
            }
        }

        private void MemoDetailWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Delegates with the same target and method compare equal, so this new instance
            // removes the handler added in the Loaded handler.
            WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);

            MemoAddressWidgetEventArgs eventArgs = new MemoAddressWidgetEventArgs();
            eventArgs.EventName = WidgetEventName.EditMemoData;
            eventArgs.Destination = WidgetEventDestination.VMemo;
            eventArgs.StoreMode = false; // 저장 취소                    
            WidgetEventAgent.CallEvent(this, eventArgs);
        }

        /// <summary>
        /// MemoDetailWindow 이벤트 핸들러
        /// </summary>
        private void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
        {
            try
            {
                // Only events addressed to VMemoDefault get past this check.
                if (args.Destination != WidgetEventDestination.VMemoDefault) return;
                {
                    // A direct cast: args of another type throw, and the catch below shows the
                    // stack trace.
                    MemoAddressWidgetEventArgs eventArgs = (MemoAddressWidgetEventArgs)args;
                    if (eventArgs.EventName == WidgetEventName.EditMemoData)
                    {
                        // 메모수정화면 닫기
                        CloseDetailPopup();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.StackTrace);
            }
        }

        /// <summary>
        /// 새로운 항목인지 아닌지 확인하는 유틸성 프로퍼티
        /// </summary>
        public bool IsNewItem { get; set; }
        #region Button Click Event

        /// <summary>
        /// 확인 버튼 클릭 이벤트
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // isEmpty catches the case where the box holds only the placeholder text, which has a
            // non-zero length.
            if (tbxMemo.Text.Length == 0 || isEmpty == true)
            {
                WidgetEventAgent.MessageBoxPopup(this, res_enterContents, Res.MEW_Msg_Message);
            }
            else
            {
                SaveControlsDataToItemData();
                MemoAddressWidgetEventArgs eventArgs = new MemoAddressWidgetEventArgs();
                eventArgs.EventName      = WidgetEventName.EditMemoData;
                eventArgs.Destination    = WidgetEventDestination.VMemo;
                eventArgs.MEMOItem         = _memoItem;	// 원본
                eventArgs.IsNewItem      = IsNewItem;
                eventArgs.StoreMode      = true; // 저장확인
                WidgetEventAgent.CallEvent(this, eventArgs);
                CloseDetailPopup();
            }
        }

        /// <summary>
        /// 취소 버튼 클릭 이벤트
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            MemoAddressWidgetEventArgs eventArgs = new MemoAddressWidgetEventArgs();
            eventArgs.EventName      = WidgetEventName.EditMemoData;
            eventArgs.Destination    = WidgetEventDestination.VMemo;
            eventArgs.StoreMode      = false; // 저장 취소 
            eventArgs.IsNewItem      = IsNewItem;
            WidgetEventAgent.CallEvent(this, eventArgs);
            CloseDetailPopup();
        }
        void tbxMemo_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the placeholder when the user comes back, but isEmpty stays set until the
            // next focus loss.
            if (isEmpty == true) { tbxMemo.Text = ""; }
        }

        void tbxMemo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (tbxMemo.Text == "")
            {
                // Puts the placeholder into the box itself, so tbxMemo.Text is not empty again
                // until the next focus gain clears it.
                tbxMemo.Text = res_enterContentsText;
                isEmpty = true;
            }
            else
            {
                isEmpty = false;
            }
        }

        #endregion

        /// <summary>
        /// MemoDetailWindow 를 닫을 때 표준으로 사용
        /// </summary>
        private void CloseDetailPopup()
        {
            // Requires the panel to sit inside a SubFrame in the visual tree; otherwise subFrame
            // is null and Close throws.
            SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subFrame.Close();
        }

        #region Widget Event 처리

        /// <summary>
        /// [메모내용] 이벤트
        /// </summary>
        private void OnMemoPopupData(object sender, WidgetEventArgs args)
        {
            if (args.Destination != WidgetEventDestination.VMemoPopup) return;
            // MemoClose to this destination is ignored; only MemoButton closes the panel, and it
            // sends a cancel rather than a save.
            if (args.EventName == WidgetEventName.MemoClose) return;
            if (args.EventName == WidgetEventName.MemoButton)
            {
                // [확인/추가] 이벤트
                MemoAddressWidgetEventArgs eventArgs = new MemoAddressWidgetEventArgs();
                eventArgs.EventName = WidgetEventName.MemoButton;
                eventArgs.Destination = WidgetEventDestination.VMemo;
                eventArgs.StoreMode = false; // 저장 취소
                WidgetEventAgent.CallEvent(this, eventArgs);
                CloseDetailPopup();
            }
        }
        #endregion

        #region 콘텐츠 저장/표출


        /// <summary>
        /// ItemData 의 값을 각 컨트롤에 저장
        /// </summary>
        private void SetDataToControls()
        {
            // A new item leaves the box empty and no colour checked, so _selectedColor keeps its
            // "Transparent" starting value.
            if (IsNewItem == false)
            {
                tbxMemo.Text = _memoItem.Content;
                List<ColorPickButton> colorButtonList = new List<ColorPickButton>() { 
                    color1, 
                    color2,
                    color3,
                    color4,
                    color5,
                    color6,
                    color7,
                    color8,
                    color9,
                    color10,
                    color11,
                    color12,
                    color13,
                    color14,
                    color15
                };
                foreach (ColorPickButton cpb in colorButtonList)
                {
                    // Compares brush strings such as "#AARRGGBB" produced by
                    // Background.ToString(), the same form color_Click stores.
                    if (_memoItem.Color == cpb.Background.ToString())
                    {
                        cpb.IsChecked = true;
                        // If no button matches, _selectedColor stays "Transparent", and
                        // SaveControlsDataToItemData then writes that back as the memo's colour.
                        _selectedColor = _memoItem.Color;
                        break;
                    }
                    else
                    {
                        // Every button passed before a match, or all of them when nothing matches,
                        // is left unchecked.
                        cpb.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// 화면의 입력값을 ItemData 에 저장
        /// </summary>
        private void SaveControlsDataToItemData()
        {
            if (IsNewItem == false)
            {
                _memoItem.Content    = tbxMemo.Text;
                // Both branches restamp CreateDate with the save time, so editing an existing memo
                // replaces its original date.
                _memoItem.CreateDate = DateTime.Now.ToString();
                _memoItem.Color = _selectedColor;
            }
            else
            {
                // Only new items have RecordID and the IsChecked, IsSaved and IsUpdate flags
                // reset; existing items keep the values copied from the clone.
                _memoItem.RecordID = 0;
                _memoItem.Content    = tbxMemo.Text;
                _memoItem.CreateDate = DateTime.Now.ToString();
                _memoItem.Color = _selectedColor;
                _memoItem.IsChecked  = false;
                _memoItem.IsSaved    = false;
                _memoItem.IsUpdate   = false;
            }
        }

        #endregion

        /// <summary>
        /// The field initializer runs before the constructor, so SetDataToControls can replace this
        /// value for an existing memo.
        /// </summary>
        private string _selectedColor = "Transparent";

        private void color_Click(object sender, RoutedEventArgs e)
        {
            ColorPickButton tb = sender as ColorPickButton;
            // Non-ColorPickButton senders are ignored; the stored string is what SetDataToControls
            // later matches against each button's Background.
            if (tb != null)
                _selectedColor = tb.Background.ToString();
        }
    }
}
