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
    /// ProfileModifyView
    /// </summary>
    public partial class ProfileModifyView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 322 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_grdProfileModifyRoot;
        
        #line default
        #line hidden

        
        #line 328 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBox ui_tbxInputEmail;
        
        #line default
        #line hidden

        
        #line 387 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkEmail;
        
        #line default
        #line hidden

        
        #line 395 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton ui_btnPasswordChange;
        
        #line default
        #line hidden

        
        #line 430 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_grdPasswordChange;
        
        #line default
        #line hidden

        
        #line 436 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_grdPasswordChangeContent;
        
        #line default
        #line hidden

        
        #line 444 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_grdEmailInput;
        
        #line default
        #line hidden

        
        #line 452 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.AStorePasswordBox ui_tbkCurrentPassword;
        
        #line default
        #line hidden

        
        #line 458 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.AStorePasswordBox ui_tbkNewPassword;
        
        #line default
        #line hidden

        
        #line 465 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.AStorePasswordBox ui_tbkConfirmPassword;
        
        #line default
        #line hidden

        
        #line 472 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.WarningMsgControl ui_ctlPasswordAlertTbk;
        
        #line default
        #line hidden

        
        #line 503 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Button ui_btnChangeOk;
        
        #line default
        #line hidden

        
        #line 514 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Button ui_btnChangePasswdCancel;
        
        #line default
        #line hidden

        
        #line 549 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBox ui_tbxInputFirstName;
        
        #line default
        #line hidden

        
        #line 556 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBox ui_tbxInputLastName;
        
        #line default
        #line hidden

        
        #line 596 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.GenderControl ui_ctlGender;
        
        #line default
        #line hidden

        
        #line 633 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.MultiComboBox ui_cbbDay;
        
        #line default
        #line hidden

        
        #line 640 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.MultiComboBox ui_cbbMonth;
        
        #line default
        #line hidden

        
        #line 647 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.MultiComboBox ui_cbbYear;
        
        #line default
        #line hidden

        
        #line 652 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkNational;
        
        #line default
        #line hidden

        
        #line 688 "..\..\..\Views\ProfileModifyView.xaml"
        internal Kies.Plugin.AStore.Views.Controls.EmailSubscriptionControl ui_ctlEmailSubscription;
        
        #line default
        #line hidden

        
        #line 743 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Button ui_btnModify;
        
        #line default
        #line hidden

        
        #line 753 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Button ui_btnCancel;
        
        #line default
        #line hidden

        
        #line 799 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_spnStatusAvailable;
        
        #line default
        #line hidden

        
        #line 804 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkStatus;
        
        #line default
        #line hidden

        
        #line 855 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_spnStatusDisable;
        
        #line default
        #line hidden

        
        #line 860 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkStatusDisable;
        
        #line default
        #line hidden

        
        #line 865 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.Grid ui_spnCnStatusAvailable;
        
        #line default
        #line hidden

        
        #line 870 "..\..\..\Views\ProfileModifyView.xaml"
        internal System.Windows.Controls.TextBlock ui_tbkCnStatus;
        
        #line default
        #line hidden

        
        #line 875 "..\..\..\Views\ProfileModifyView.xaml"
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
            System.Uri resourceLocater = new System.Uri("/AStorePlugin;component/views/profilemodifyview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\ProfileModifyView.xaml"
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
            
            #line 410 "..\..\..\Views\ProfileModifyView.xaml"
            ((System.Windows.Media.Animation.Storyboard)(target)).Completed += new System.EventHandler(this.PasswordChangeCollapsedStoryboard_Completed);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 407 "..\..\..\Views\ProfileModifyView.xaml"
            ((System.Windows.Media.Animation.Storyboard)(target)).Completed += new System.EventHandler(this.PasswordChangeStoryboard_Completed);
            
            #line default
            #line hidden
            return;
            case 3:
            this.ui_grdProfileModifyRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.ui_tbxInputEmail = ((System.Windows.Controls.TextBox)(target));
            return;
            case 5:
            this.ui_tbkEmail = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.ui_btnPasswordChange = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 400 "..\..\..\Views\ProfileModifyView.xaml"
            this.ui_btnPasswordChange.Checked += new System.Windows.RoutedEventHandler(this.ui_btnPasswordChange_Checked);
            
            #line default
            #line hidden
            return;
            case 7:
            this.ui_grdPasswordChange = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.ui_grdPasswordChangeContent = ((System.Windows.Controls.Grid)(target));
            return;
            case 9:
            this.ui_grdEmailInput = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.ui_tbkCurrentPassword = ((Kies.Plugin.AStore.Views.Controls.AStorePasswordBox)(target));
            return;
            case 11:
            this.ui_tbkNewPassword = ((Kies.Plugin.AStore.Views.Controls.AStorePasswordBox)(target));
            return;
            case 12:
            this.ui_tbkConfirmPassword = ((Kies.Plugin.AStore.Views.Controls.AStorePasswordBox)(target));
            return;
            case 13:
            this.ui_ctlPasswordAlertTbk = ((Kies.Plugin.AStore.Views.Controls.WarningMsgControl)(target));
            return;
            case 14:
            this.ui_btnChangeOk = ((System.Windows.Controls.Button)(target));
            return;
            case 15:
            this.ui_btnChangePasswdCancel = ((System.Windows.Controls.Button)(target));
            return;
            case 16:
            this.ui_tbxInputFirstName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.ui_tbxInputLastName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 18:
            this.ui_ctlGender = ((Kies.Plugin.AStore.Views.Controls.GenderControl)(target));
            return;
            case 19:
            this.ui_cbbDay = ((Kies.Plugin.AStore.Views.Controls.MultiComboBox)(target));
            return;
            case 20:
            this.ui_cbbMonth = ((Kies.Plugin.AStore.Views.Controls.MultiComboBox)(target));
            return;
            case 21:
            this.ui_cbbYear = ((Kies.Plugin.AStore.Views.Controls.MultiComboBox)(target));
            return;
            case 22:
            this.ui_tbkNational = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 23:
            this.ui_ctlEmailSubscription = ((Kies.Plugin.AStore.Views.Controls.EmailSubscriptionControl)(target));
            return;
            case 24:
            this.ui_btnModify = ((System.Windows.Controls.Button)(target));
            return;
            case 25:
            this.ui_btnCancel = ((System.Windows.Controls.Button)(target));
            return;
            case 26:
            this.ui_spnStatusAvailable = ((System.Windows.Controls.Grid)(target));
            return;
            case 27:
            this.ui_tbkStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 28:
            this.ui_spnStatusDisable = ((System.Windows.Controls.Grid)(target));
            return;
            case 29:
            this.ui_tbkStatusDisable = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 30:
            this.ui_spnCnStatusAvailable = ((System.Windows.Controls.Grid)(target));
            return;
            case 31:
            this.ui_tbkCnStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 32:
            this.ui_tbkCnStatusDisable = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
