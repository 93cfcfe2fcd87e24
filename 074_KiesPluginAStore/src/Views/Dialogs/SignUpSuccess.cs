/*
 * A confirmation view shown as a popup after sign-up. It keeps the manager and the email and URL
 * taken from the sign-up arguments. Each action button copies that email into the manager, blanks
 * the stored password, raises Closed for this popup, and queues the sign-in layer popup on the UI
 * dispatcher, sometimes with a follow-up card-setup job. Because the open is queued with
 * BeginInvoke, it runs only after the click handler, including ClosePopup, has returned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Views;
using Kies.UI;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Views.Dialogs {
	/// <summary>
	/// SignUpSuccess.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class SignUpSuccess : UserControl, Kies.UI.Dialogs.IPopupFrame {
		#region Attributes

		/// <summary>
		/// Only the two-argument constructor sets this, and Unloaded clears it.
		/// </summary>
		private AStoreManager _manager;
		private string _email;
		/// <summary>
		/// Carried only into the credit-card follow-up job.
		/// </summary>
		private string _pgUrl;
		
		#endregion

		#region Methods

		public SignUpSuccess() {
			InitializeComponent();
		}

        public SignUpSuccess(AStoreManager manager, AStoreSignUpPopupArgs args)
            : this() {
            _manager = manager;
            _email = args.Email;
            _pgUrl = args.Url;
            this.Unloaded += new RoutedEventHandler(SignUpSuccess_Unloaded);
        }
		
		#region Events

		private void SignUpSuccess_Unloaded(object sender, RoutedEventArgs e) {
			// Detaching here lets the handler run once; a new delegate for the same method and
			// instance compares equal, so the removal works.
			this.Unloaded -= new RoutedEventHandler(SignUpSuccess_Unloaded);
			_manager = null;
        }

        private void BtnMyCoupon_Click(object sender, RoutedEventArgs e) {
        }

        private void OnSignIn_Click(object sender, RoutedEventArgs e) {
            if (_manager != null) {
                _manager.UserEmail = _email;
                _manager.UserPassword = string.Empty;
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                    _manager.OpenLayerPopup(LayerPopupName.SignIn);
                }), System.Windows.Threading.DispatcherPriority.Normal, null);
            }
            ClosePopup();
        }



        private void OnCreditCardSettings_Click(object sender, RoutedEventArgs e) {
            if (_manager != null) {
                _manager.UserEmail = _email;
                _manager.UserPassword = string.Empty;
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                    // Sign-in is opened with a card-setting job that carries the URL from the
                    // sign-up arguments.
                    _manager.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.CardSetting, _pgUrl));
                }), null);
            }
            ClosePopup();
        }
		
		private void OnPerPaidCardSettings_Click(object sender, RoutedEventArgs e) {
            _manager.UserEmail = _email;
            _manager.UserPassword = string.Empty;
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() => 
            {
                // The prepaid-card setup job carries no URL.
                this._manager.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PrePaidCardSetting)); 
            }), null);
            ClosePopup();
        }
		#endregion

        #endregion
		
		#region IPopupFrame implement

        public event Close Closed;
		/// <summary>
		/// Does nothing; closing goes through the Closed event raised by ClosePopup.
		/// </summary>
		public void Close() {}
		public bool DialogResult { get; set; }
		public event SetTitle TitleChange;

		public void SetTitle(string title) {
			if(TitleChange != null) {
				TitleChange(title);
			}
		}
		#endregion

        private void ClosePopup() {
            if (Closed != null)
                Closed();
        }

	}
}
