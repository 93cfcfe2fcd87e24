using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using RocketDivision.StarBurnX;

namespace CalleVex.Widget.CDBurn
{
    public partial class BurnSetting : UserControl
    {
        public CDBurnMainWindow _MainWindow;
		/// <summary>
		/// Only the combo-box handler updates this field; the OK handler reads the selected index
		/// instead.
		/// </summary>
		private int _CurrentSpeed = 4; // UI에서 선택되어져 있는 현재 Speed값
        /// <summary>
        /// Kept in the same order as the combo-box items, so SelectedIndex indexes this list
        /// directly in ui_btnOK_Click.
        /// </summary>
        private List<DriveSpeed> m_driveSpeed = new List<DriveSpeed>(); // 기존 SpeedList 정보 저장 List

        public BurnSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UI의 문구를 세팅한다.
        /// </summary>
        private void InitUICaption()
        {
            ui_btnOK.Content = Res.CDB_OK;
            ui_btnCancel.Content = Res.CDB_CANCEL;
            ui_chbCDClose.Content = Res.CDB_CDCLOSE_FINISH;

            // bBurning must be set before Loaded runs. Outside burning, the user edits options.
            // While burning, only the finalize choice is shown.
            if (this.bBurning == false)
            {
                ui_chbSaveList.Content = Res.CDB_TEXT_SAVE;
                ui_chbVerify.Content = Res.CDB_GENERAL_VerifyData;
                ui_chbCDClose.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_chbSaveList.Visibility = Visibility.Hidden;
                ui_chbVerify.Visibility = Visibility.Hidden;
                ui_chbCDClose.Visibility = Visibility.Visible;
            }
        }

        public CalleVex.UI.Controls.SubFrame SubFrameInstance { get; set; }

        #region 이벤트핸들러

        private void ui_chbCDClose_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ui_chbCDClose_Unchecked(object sender, RoutedEventArgs e)
        {
        }

		public bool bBurning { get; set; }

        #endregion

        private void CloseWindow()
        {
            // Assumes the control sits inside a SubFrame. If none is found, parent is null and
            // Close throws.
            var parent = Common.Util.VisualTreeSearch.FindByParentType(this, typeof(UI.Controls.SubFrame)) as UI.Controls.SubFrame;
            parent.Close();
        }

		#region 설정 정보 표시 메서드
		/// <summary>
		/// UI에 출력할 BurnSpeedList를 설정한다.
		/// </summary>
		private void SettingSpeedList()
		{
			try
			{
				// 출력속도 Drive정보가 없을때
				if (_MainWindow.m_driveSpeeds.Count == 0)
				{
					ui_cbxBurnSpeed.IsEnabled = false;
					return;
				}

				ui_cbxBurnSpeed.Items.Clear();
				
				// DriveInfo 정보로부터 출력속도 List를 가져옴
				foreach (DriveSpeed speed in _MainWindow.m_driveSpeeds)
				{
					// m_driveSpeed is never cleared, so loading the control again would append
					// duplicates and break the index match with the combo box.
					m_driveSpeed.Add(speed);
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.Append(speed.SpeedRatio);
					sb.Append("x (");
					sb.Append(speed.Speed);
					sb.Append(" KB/sec)");

					ComboBoxItem cbItem = new ComboBoxItem();
					cbItem.Content = sb.ToString();
					cbItem.Tag = speed.Speed;
					ui_cbxBurnSpeed.Items.Add(cbItem);
				}

				if (ui_cbxBurnSpeed.Items.Count > 0)
				{
					SetCurrentSpeed();
				}
				else
				{
					ui_cbxBurnSpeed.IsEnabled = false;
				}
			}
			catch (Exception e)
			{
				_MainWindow.WriteError(e);
			}
		}

		/// <summary>
		/// 초기 BurnSpeed 값을 설정한다.
		/// </summary>
		private void SetCurrentSpeed()
		{
			// 출력속도 Drive 정보 Idx 변수
			int iIndex = 0;

			// 출력속도 정보
			DriveSpeed ds = _MainWindow.GetBurnSpeed();

			if (ds != null)
			{
				// The lookup uses DriveSpeed.Equals against the main window's list. If there is no
				// match, or no speed is set, entry 0 is selected, the speed SetDrive takes for a disc.
				for (int i = 0; i < _MainWindow.m_driveSpeeds.Count; i++)
				{
					DriveSpeed searchSpeed = _MainWindow.m_driveSpeeds[i];
					
					if (ds.Equals(searchSpeed))
					{
						iIndex = i;
						break;
					}
				}
			}

			ui_cbxBurnSpeed.SelectedIndex = iIndex;
		}
		#endregion
		/* FILE: BurnSetting.cs
         * doc: 유저컨트롤 BurnSetting의 Loaded event
         */
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.InitUICaption();
			// Settings must be loaded before the checkboxes are bound, or they would show stale
			// values. Setting IsChecked also fires the Checked handlers, which write the same
			// values back.
			Settings.LoadSetting();

			// 저장 목록 확인 체크박스
			ui_chbSaveList.IsChecked = Settings.SaveList;
			ui_chbVerify.IsChecked = Settings.Verify;

			SubFrameInstance.PreviewClose += new FeedbackEventHandler(SubFrameInstance_PreviewClose);

			SettingSpeedList();

			// Audio CDs get no verification option, and it is forced off. Setting it false fires
			// Unchecked, which also stores Settings.Verify = false.
			if (_MainWindow._burnMode == BurnMode.AUDIOCD)
			{
				ui_chbVerify.IsEnabled = false;
				ui_chbVerify.Visibility = Visibility.Collapsed;
				ui_chbVerify.IsChecked = false;
			}
			else
			{
				if ((_MainWindow._mediumType == MediumType.CD_RW) || (_MainWindow._mediumType == MediumType.DVD_RW))
					ui_chbVerify.IsChecked = Settings.Verify;

				ui_chbVerify.IsEnabled = true;
			}
		}
		/* FILE: BurnSetting.cs
 		 * doc: 유저컨트롤 BurnSetting의 PreviewClose event
        */
		void SubFrameInstance_PreviewClose(object obj, FeedbackEventArgs args)
		{
		}


		#region setting eventhandler
		/* FILE: BurnSetting.cs
         * doc: ui_cbxBurnSpeed의 선택값 변경 시 호출되는 SelectionChangedEvent
         */
		private void ui_cbxBurnSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBoxItem cb = ui_cbxBurnSpeed.SelectedItem as ComboBoxItem;
			// The Tag holds speed.Speed, boxed as whatever type DriveSpeed exposes, and this cast
			// assumes int. Clearing the items or leaving nothing selected makes cb null.
			_CurrentSpeed = (int)cb.Tag;
		}

		/* FILE: BurnSetting.cs
		 * doc: ui_btnOK의 Click
		*/
		private void ui_btnOK_Click(object sender, RoutedEventArgs e)
		{
			// 출력속도 설정
			if (m_driveSpeed.Count > 0)
			{
				// Relies on m_driveSpeed and the combo items sharing one order. SetCurrentSpeed
				// always leaves an entry selected.
				DriveSpeed speed = m_driveSpeed[ui_cbxBurnSpeed.SelectedIndex];
				ComboBoxItem cbItem = ui_cbxBurnSpeed.SelectedItem as ComboBoxItem;
				_MainWindow.SetBurnSpeed(speed, cbItem.Content as string);
			}

			// Settings are saved before the dialog result is set, so the SaveList and Verify
			// changes persist even though only OK reaches this point.
			Settings.SaveSetting();

			// 마무리 데이터입력
			if ((bool)ui_chbCDClose.IsChecked)
				_MainWindow.bFinalized = true;
			else
				_MainWindow.bFinalized = false;

			((MessageBoxFrame)this.SubFrameInstance).ReturnMessageBoxResult = MessageBoxResult.OK;

			CloseWindow();
		}

		/* FILE: BurnSetting.cs
		 * doc: ui_chbSaveList의 Checked
		*/
		private void ui_chbSaveList_Checked(object sender, RoutedEventArgs e)
		{
			Settings.SaveList = true;
		}

		/* FILE: BurnSetting.cs
         * doc: ui_chbSaveList의 Unchecked
         */
		private void ui_chbSaveList_Unchecked(object sender, RoutedEventArgs e)
		{
			Settings.SaveList = false;
		}
		/* FILE: BurnSetting.cs
		 * doc: ui_btnCancel 클릭시
		*/
		private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
		{
			((MessageBoxFrame)this.SubFrameInstance).ReturnMessageBoxResult = MessageBoxResult.Cancel;
			CloseWindow();
		}

		/* FILE: BurnSetting.cs
		 * doc: ui_chbVerify의 Checked
		*/
		private void ui_chbVerify_Checked(object sender, RoutedEventArgs e)
		{
			Settings.Verify = true;
		}

		/* FILE: BurnSetting.cs
		 * doc: ui_chbVerify의 Unchecked
		*/
		private void ui_chbVerify_Unchecked(object sender, RoutedEventArgs e)
		{
			Settings.Verify = false;
		}

		#endregion
	}
}
