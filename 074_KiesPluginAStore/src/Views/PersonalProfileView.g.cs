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
    /// PersonalProfileView
    /// </summary>
    public partial class PersonalProfileView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 39 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkEmail;
        
        #line default
        #line hidden

        
        #line 44 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkFirstName;
        
        #line default
        #line hidden

        
        #line 49 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkLastName;
        
        #line default
        #line hidden

        
        #line 55 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkTitle;
        
        #line default
        #line hidden

        
        #line 60 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkBirthDay;
        
        #line default
        #line hidden

        
        #line 65 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkBirthMonth;
        
        #line default
        #line hidden

        
        #line 70 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkBirthYear;
        
        #line default
        #line hidden

        
        #line 75 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkNationally;
        
        #line default
        #line hidden

        
        #line 80 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbksubScriptionYes;
        
        #line default
        #line hidden

        
        #line 85 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbksubScriptionNo;
        
        #line default
        #line hidden

        
        #line 92 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.Button ui_btnModify;
        
        #line default
        #line hidden

        
        #line 126 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.Grid ui_spnStatusAvailable;
        
        #line default
        #line hidden

        
        #line 131 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkStatus;
        
        #line default
        #line hidden

        
        #line 182 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.Grid ui_spnStatusDisable;
        
        #line default
        #line hidden

        
        #line 187 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkStatusDisable;
        
        #line default
        #line hidden

        
        #line 192 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.Grid ui_spnCnStatusAvailable;
        
        #line default
        #line hidden

        
        #line 197 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkCnStatus;
        
        #line default
        #line hidden

        
        #line 202 "..\..\..\Views\PersonalProfileView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkCnStatusDisable;
        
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
            System.Uri resourceLocater = new System.Uri("/AStorePlugin;component/views/personalprofileview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\PersonalProfileView.xaml"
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
            this.ui_tbkEmail = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.ui_tbkFirstName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.ui_tbkLastName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.ui_tbkTitle = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.ui_tbkBirthDay = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.ui_tbkBirthMonth = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.ui_tbkBirthYear = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.ui_tbkNationally = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.ui_tbksubScriptionYes = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.ui_tbksubScriptionNo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 11:
            this.ui_btnModify = ((System.Windows.Controls.Button)(target));
            return;
            case 12:
            this.ui_spnStatusAvailable = ((System.Windows.Controls.Grid)(target));
            return;
            case 13:
            this.ui_tbkStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.ui_spnStatusDisable = ((System.Windows.Controls.Grid)(target));
            return;
            case 15:
            this.ui_tbkStatusDisable = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.ui_spnCnStatusAvailable = ((System.Windows.Controls.Grid)(target));
            return;
            case 17:
            this.ui_tbkCnStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 18:
            this.ui_tbkCnStatusDisable = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
