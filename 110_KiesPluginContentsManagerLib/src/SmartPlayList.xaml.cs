/*
 * Popup view that edits a list of condition terms shown in ui_lbTerms. It implements the frame
 * contracts for closing with a result and for reporting a height that grows with the number of
 * terms. When the frame moves or loses activation, it hides the current term's balloon tip. On
 * load it hooks the bound ObservableCollection of ConditionStruct so that removals can detach
 * removeItem, and on unload it unhooks it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Framework;
using Kies.UI.Dialogs;


namespace Kies.Plugin.ContentsManagerLib
{
    public partial class SmartPlayList : UserControl, IPopupFrame, IResizableHeightUserControl, IPopupFrameLocationChange, IPopupFrameDeactivated
    {
        /// <summary>
        /// Container detached when a removal is observed. The handler acts only while this refers
        /// to an item.
        /// </summary>
        private ListBoxItem removeItem;
        ObservableCollection<ConditionStruct> source;
        private event Close _Closed;
        private event SetTitle _TitleChange;
        private bool _DialogResult;
        

        public SmartPlayList()
        {
            InitializeComponent();
            this.Loaded += SmartPlayList_Loaded;
            this.Unloaded += SmartPlayList_Unloaded;
        }

        private void SmartPlayList_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches both the unload handler and the collection handler, so the collection no
            // longer holds a reference to this control.
            this.Unloaded -= SmartPlayList_Unloaded;
            if (this.source != null)
            {
                this.source.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.source_CollectionChanged);
              
            }
            removeItem = null;
        }
        private void SmartPlayList_Loaded(object sender, RoutedEventArgs e)
        {
            // Removed at once so the hookup runs on the first load only.
            this.Loaded -= SmartPlayList_Loaded;
            ui_btnConfirm.Focus();
            // An ItemsSource of any other type gives null, and then no removal handling is set up.
            this.source = ui_lbTerms.ItemsSource as ObservableCollection<ConditionStruct>;
            if (this.source != null)
            {
                this.source.CollectionChanged += new NotifyCollectionChangedEventHandler(this.source_CollectionChanged);
            }
        }
        private void source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (removeItem != null)
                {
                    // Releases the removed container's data context and its locally set style.
                    removeItem.DataContext = null;
                    removeItem.ClearValue(ListBox.StyleProperty);
                }
            }
        }

        #region IPopupFrame
        public event Close Closed
        {
            add { _Closed += value; }
            remove { _Closed -= value; }
        }
        public void Close()
        {
            _Closed();
        }

        public event SetTitle TitleChange
        {
            add { _TitleChange += value; }
            remove { _TitleChange -= value; }
        }
        public void SetTitle(string title)
        {
            _TitleChange(title);
        }
        public bool DialogResult
        {
            get
            {
                return this._DialogResult;
            }

            set
            {
                this._DialogResult = value;
            }
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
		    this.DialogResult = true;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
        #endregion

        #region IResizableHeightUserControl
        public double CurrentHeight
        {
            get
            {
                // Base height covers zero or one term. Each extra term adds 28 up to five terms,
                // and after that the height stops growing. For example, three terms give 176 + 84
                // - 28 = 232, and five or more give 288.
                double height = 176;

                if (ui_lbTerms.Items != null && ui_lbTerms.Items.Count > 0)
                {
                    if ((ui_lbTerms.Items.Count == 1))
                    {
                        height = height;
                    }
                    else if (ui_lbTerms.Items.Count <= 5)
                    {
                        height = height + (ui_lbTerms.Items.Count * 28) - 28;
                    }
                      else
                    {
                        height = height + 112;
                    }
                }
                return height;
            }
        }
        #endregion
        #region IPopupFrameLocationChange
        public void LocationChange()
        {
            CloseBallonTip();
        }
        #endregion
        #region IPopupFrameDeactivated

        public void Deactivated()
        {
            CloseBallonTip();
        }
        #endregion
        private void CloseBallonTip()
        {
            // Only the current item of the list's view is checked.
            if (ui_lbTerms.Items.CurrentItem != null)
            {
                ConditionStruct item = ui_lbTerms.Items.CurrentItem as ConditionStruct;
                if (item != null)
                {
                    // The balloon is hidden only when one of the item's input editors is visible.
                    // Other items and states are left alone.
                    if (item.DefaultRangeInputTypeVisibility == Visibility.Visible
                        || item.FileSizeRangeInputTypeVisibility == Visibility.Visible
                        || item.DefaultInputTypeVisibility == Visibility.Visible
                        || item.FileSizeInputTypeVisibility == Visibility.Visible
                        || item.DateRangeInputTypeVisibility == Visibility.Visible)
                    {
                        item.IsShowBalloon = false;
                    }
                }
            }
        }


    }
}
