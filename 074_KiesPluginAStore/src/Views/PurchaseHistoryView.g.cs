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
    /// PurchaseHistoryView
    /// </summary>
    public partial class PurchaseHistoryView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 52 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.Border contentBorder;
        
        #line default
        #line hidden

        
        #line 58 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.Border InBorder;
        
        #line default
        #line hidden

        
        #line 71 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.GridView ui_grvTableView;
        
        #line default
        #line hidden

        
        #line 77 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndOrderNo;
        
        #line default
        #line hidden

        
        #line 84 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndTitle;
        
        #line default
        #line hidden

        
        #line 91 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndDateOfPurchase;
        
        #line default
        #line hidden

        
        #line 98 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndPrice;
        
        #line default
        #line hidden

        
        #line 104 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn bndUpdate;
        
        #line default
        #line hidden

        
        #line 122 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.Grid ui_grdPurchaseDetail;
        
        #line default
        #line hidden

        
        #line 157 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkNormalCurrancy;
        
        #line default
        #line hidden

        
        #line 166 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkNormalMoney;
        
        #line default
        #line hidden

        
        #line 175 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkNormalCurrancyReverse;
        
        #line default
        #line hidden

        
        #line 183 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkSellingCurrancy;
        
        #line default
        #line hidden

        
        #line 192 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkSellingMoney;
        
        #line default
        #line hidden

        
        #line 201 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkSellingCurrancyReverse;
        
        #line default
        #line hidden

        
        #line 215 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkCouponapplied;
        
        #line default
        #line hidden

        
        #line 224 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkDiscountinfo;
        
        #line default
        #line hidden

        
        #line 233 "..\..\..\Views\PurchaseHistoryView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkPaymentmethod;
        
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
            System.Uri resourceLocater = new System.Uri("/AStorePlugin;component/views/purchasehistoryview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\PurchaseHistoryView.xaml"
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
            this.contentBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 2:
            this.InBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.ui_grvTableView = ((System.Windows.Controls.GridView)(target));
            return;
            case 4:
            this.bndOrderNo = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 5:
            this.bndTitle = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 6:
            this.bndDateOfPurchase = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 7:
            this.bndPrice = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 8:
            this.bndUpdate = ((Kies.Plugin.AStore.Views.Controls.LimitedGridViewColumn)(target));
            return;
            case 9:
            this.ui_grdPurchaseDetail = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.ui_tbkNormalCurrancy = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 11:
            this.ui_tbkNormalMoney = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.ui_tbkNormalCurrancyReverse = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 13:
            this.ui_tbkSellingCurrancy = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.ui_tbkSellingMoney = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 15:
            this.ui_tbkSellingCurrancyReverse = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.ui_tbkCouponapplied = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 17:
            this.ui_tbkDiscountinfo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 18:
            this.ui_tbkPaymentmethod = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
