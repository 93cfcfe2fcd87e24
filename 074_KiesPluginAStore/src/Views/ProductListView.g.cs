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
    
    
    /// <summary>
    /// ProductListView
    /// </summary>
    public partial class ProductListView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 42 "..\..\..\Views\ProductListView.xaml"
        internal System.Windows.Controls.Grid ui_grdProductListRoot;
        
        #line default
        #line hidden

        
        #line 64 "..\..\..\Views\ProductListView.xaml"
        internal System.Windows.Controls.Grid ui_grdStackArea;
        
        #line default
        #line hidden

        
        #line 72 "..\..\..\Views\ProductListView.xaml"
        internal System.Windows.Controls.Grid ui_grdListArea;
        
        #line default
        #line hidden

        
        #line 80 "..\..\..\Views\ProductListView.xaml"
        internal System.Windows.Controls.Border contentBorder;
        
        #line default
        #line hidden

        
        #line 86 "..\..\..\Views\ProductListView.xaml"
        internal System.Windows.Controls.Border InBorder;
        
        #line default
        #line hidden

        
        #line 172 "..\..\..\Views\ProductListView.xaml"
        internal System.Windows.Controls.ListBox ui_listBox;
        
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
            System.Uri resourceLocater = new System.Uri("/AStorePlugin;component/views/productlistview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\ProductListView.xaml"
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
            this.ui_grdProductListRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.ui_grdStackArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.ui_grdListArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.contentBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 5:
            this.InBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 6:
            this.ui_listBox = ((System.Windows.Controls.ListBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
