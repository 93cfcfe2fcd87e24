/*
 * A subframe that is hidden rather than torn down: Close only hides it and sends a ToWebClosed
 * widget event to the main stage, and Show makes it visible again and selects it. Once loaded, it
 * shows itself if its main UI is a DataTransferWindow. Otherwise it hides itself through Close, so
 * the event is sent at load time as well.
 */
using System;
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
	public class ManagedBigSubFrame : BigSubFrame
	{
		private bool _isVisible;
		private bool _isStartShow;
		
		private System.Windows.Threading.DispatcherTimer _visibleTimer;

		public ManagedBigSubFrame(UIElement mainUI, string title)
			: base(mainUI, title)
		{
			if(mainUI is DataTransferWindow)
			{
				_isStartShow = true;
			}

			this.Loaded += new RoutedEventHandler(OnLoaded);
			this.Closed += new SubFrameCloseEventHandler(OnClosed);
		}

		/// <summary>
		/// Returns false and leaves the frame untouched when CanHide refuses; on success the frame
		/// stays alive and hidden, so Show can bring it back.
		/// </summary>
		public override bool Close()
		{
			if (CanHide() == false)
				return false;

			this.Visibility = Visibility.Hidden;
			_isVisible = false;

            WidgetEventArgs temparg = new WidgetEventArgs();
            temparg.Destination = WidgetEventDestination.MainStage;
            temparg.EventName = WidgetEventName.ToWebClosed;
            WidgetEventAgent.CallEvent(this, temparg);

			return true;
		}

        public void Show()
		{
			this.Visibility = System.Windows.Visibility.Visible;
			_isVisible = true;
			this.Select();            
		}

		private void OnLoaded(object sender, RoutedEventArgs args)
		{
			_isPopuped = true;

			if (_isStartShow == true)
			{
				Show();
			}
            else
            {
                Close();
            }
		}

		private void OnVisibleTimer(object sender, EventArgs args)
		{
			_visibleTimer.Stop();

			if (_isVisible == true)
				this.Visibility = System.Windows.Visibility.Visible;
			else
				this.Visibility = System.Windows.Visibility.Hidden;
		}

		private void OnClosed(object sender, SubFrameCloseEventArgs args)
		{
			_isPopuped = false;
		}
	}
}
