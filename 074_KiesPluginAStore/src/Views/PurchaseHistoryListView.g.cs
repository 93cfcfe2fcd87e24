#pragma warning disable 1591

namespace Kies.Plugin.AStore.Views {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.TextFormatting;
    using Kies.Plugin.AStore.Views.Controls;
    
    
    /// <summary>
    /// PurchaseHistoryListView
    /// </summary>
    public partial class PurchaseHistoryListView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 69 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.Grid ui_grdPurchaseHistoryListRoot;
        
        #line default
        #line hidden

        
        #line 75 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.Grid ui_grdPageTitleArea;
        
        #line default
        #line hidden

        
        #line 81 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.StackPanel ui_spnPutItems;
        
        #line default
        #line hidden

        
        #line 98 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkPageItemsCount;
        
        #line default
        #line hidden

        
        #line 104 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkPageItemsString;
        
        #line default
        #line hidden

        
        #line 123 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.Grid ui_grdListView;
        
        #line default
        #line hidden

        
        #line 128 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.Border contentBorder;
        
        #line default
        #line hidden

        
        #line 134 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.Border InBorder;
        
        #line default
        #line hidden

        
        #line 139 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedHeaderListView ui_lsvTableView;
        
        #line default
        #line hidden

        
        #line 140 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal System.Windows.Controls.GridView ui_grvTableView;
        
        #line default
        #line hidden

        
        #line 146 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndPhTitle;
        
        #line default
        #line hidden

        
        #line 153 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndPhPurchase;
        
        #line default
        #line hidden

        
        #line 160 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndPhPrice;
        
        #line default
        #line hidden

        
        #line 166 "..\..\..\Views\PurchaseHistoryListView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndPhUpdate;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/AStorePlugin;component/views/purchasehistorylistview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\PurchaseHistoryListView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ui_grdPurchaseHistoryListRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.ui_grdPageTitleArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.ui_spnPutItems = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.ui_tbkPageItemsCount = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.ui_tbkPageItemsString = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.ui_grdListView = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.contentBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 8:
            this.InBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 9:
            this.ui_lsvTableView = ((Kies.Plugin.AStore.Views.Controls.LimitedHeaderListView)(target));
            return;
            case 10:
            this.ui_grvTableView = ((System.Windows.Controls.GridView)(target));
            return;
            case 11:
            this.bndPhTitle = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 12:
            this.bndPhPurchase = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 13:
            this.bndPhPrice = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 14:
            this.bndPhUpdate = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
