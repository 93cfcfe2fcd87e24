/*
 * Hosts the download dialog's content as an IPopupFrame. The hosting frame subscribes to Closed
 * and TitleChange, and Close() and SetTitle() raise those events, so a view model can close the
 * popup or change its caption without holding the window. The constructor loads the XAML markup
 * once, guarded by _contentLoaded. DialogResult is a plain flag that DownloadingPopupVM sets just
 * before it calls Close.
 */
namespace Kies.UI.Dialogs
{
	using System;

	public class DownloadingPopup : System.Windows.Controls.UserControl, IPopupFrame, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Backing delegate for Closed; it is null until a handler subscribes, which is why Close
		/// checks it before invoking.
		/// </summary>
		private Close _Closed;
		private SetTitle _TitleChange;
		
		
		#line 21 "..\..\..\..\..\..\DomainIndependent\SharedLibrary\UserInterface\Dialogs\DownloadingPopup.xaml"
		internal System.Windows.Controls.Button btnCancel;
		
		#line default
		#line hidden
		
		private bool _contentLoaded;

		private bool _DialogResult = false;

		public DownloadingPopup()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The custom accessors lock on this instance while combining or removing handlers, so
		/// subscribing and unsubscribing from different threads cannot lose a handler.
		/// </summary>
		public event Close Closed
		{
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    add 
		    {
				_Closed += value;

		    }
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    remove
		    {
				_Closed -= value;
		    }
		}

		/// <summary>
		/// Raises Closed to every subscriber; with none attached it does nothing.
		/// </summary>
		public void Close()
		{
			if (_Closed != null) _Closed();
		}

		public event SetTitle TitleChange
		{
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    add 
		    {
				_TitleChange += value;

		    }
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    remove
		    {
				_TitleChange -= value;
		    }
		}

		public void SetTitle(string title)
		{
			_TitleChange(title);
		}

		public bool DialogResult
		{
			get { return _DialogResult; }
			set { _DialogResult = value; }
		}

		/// <summary>
		/// Loads this control's markup from the assembly resource. The _contentLoaded flag makes
		/// later calls return at once, so the markup is loaded only once per instance.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		public void InitializeComponent()
		{
			if (_contentLoaded) 
			{
				return;
			}
			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/Kies.UI;component/dialogs/downloadingpopup.xaml", System.UriKind.Relative);
			
			#line 1 "..\..\..\..\..\..\DomainIndependent\SharedLibrary\UserInterface\Dialogs\DownloadingPopup.xaml"
			System.Windows.Application.LoadComponent(this, resourceLocater);
			
			#line default
			#line hidden
		}
		
		[System.Diagnostics.DebuggerNonUserCode()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			// Connection id 1 is the cancel button declared in the markup; the delivered object is
			// stored in btnCancel.
			switch (connectionId)
			{
			case 1:
			this.btnCancel = ((System.Windows.Controls.Button)(target));
			return;
			}
			this._contentLoaded = true;
		}
	}
}
