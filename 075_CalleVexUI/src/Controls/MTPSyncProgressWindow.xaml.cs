/*
 * Progress panel for an MTP backup or tag sync. SetOperation sets the Korean texts and animation
 * direction and resets the bar. Progress updates the count, file name, bar and whole-number
 * percent label. Close queues the closing of the host frame on the dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CalleVex.UI.Controls {
	public partial class MTPSyncProgressWindow : UserControl {

		public enum Operation { Backup, Sync };

		public SubFrame SubframeInstance = null;

		public SubFrame SubFrameInstance { get; set; }

        public MTPSyncProgressWindow() {
			this.InitializeComponent();
			this.SetOperation(Operation.Backup);
		}

		public void Progress(int current, int total, string countDisplay, string fileName) {
			this.ui_txCount.Text = countDisplay;
			this.ui_txFilename.Text = fileName;
			// For example, current 3 of total 8 sets the bar to 37.5, and the int cast truncates
			// the label to "37%".
			double percentage = ((double)current / (double)total) * 100;
			this.ui_pbXfer.Value = percentage;
			this.ui_txPercent.Text = ((int)percentage).ToString() + "%";
		}

		public void SetOperation(Operation op) {
			if (op == Operation.Backup) {
				this.ui_txOperation.Text = " 저장 중...";
				this.ui_txDesc.Text = "신규 음악/사진 파일 저장 중입니다. 기기를 PC에서 절대 분리하지 마십시오.";
				SetProcessDirection(false);
			}
			else {
				this.ui_txOperation.Text = " 동기화 중...";
				this.ui_txDesc.Text = "음악 파일/사진 태그 동기화 중입니다. 기기를 PC에서 절대 분리하지 마십시오.";
				SetProcessDirection(true);
			}
			this.ui_txFilename.Text = "";
			this.ui_pbXfer.Value = 0;
		}

		public void Close() {

			// Both items are queued at ApplicationIdle and run in order, so the UI thread is held
			// for one second before SubFrameInstance, the property rather than the
			// SubframeInstance field, closes.
			Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Action(() =>
			 {
				 Thread.Sleep(1000);
			 }));

			Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Action(() =>
			 {
				 this.SubFrameInstance.Close();
			 }));
			
		}

		public void SetProcessDirection(bool bLeftToRight) {
			((this.ui_grdProcessAnimation.RenderTransform as ScaleTransform).ScaleX) = bLeftToRight ? 1 : -1;
		}

	}

}
