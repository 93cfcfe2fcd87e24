/*
 * Lets the user switch a device connection into another mode. The list of modes comes from the
 * connection's "Mode Type" model property, split on '/', and fills the combo box. Apply sends the
 * chosen mode to the connection through ASyncActivator and then closes the SubFrame that hosts the
 * control. If the list cannot be read, the control shows a message and closes itself once it has
 * loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for DeviceConnSettingWindow.xaml
    /// </summary>
    public partial class DeviceConnSettingWindow : UserControl
    {
        #region Fields

        private readonly IDevice _device;
        private readonly IDeviceConnection _deviceConnection;

        #endregion

        #region Properties

        public SubFrame SubFrameInstance { get; set; }

        public IDeviceConnection DeviceConnection
        {
            get
            {
                return _deviceConnection;
            }
        }

        #endregion

        #region CTR

        public DeviceConnSettingWindow(IDeviceConnection deviceConnection)
        {
            _deviceConnection = deviceConnection;
            // The connection must not be null, since its Parent is read here before anything else.
            _device = _deviceConnection.Parent;
            
            // The fields are set first because Initialized, and with it InitMode, is raised while
            // InitializeComponent runs.
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            InitMode();
        }

        #endregion

        #region Method

        private void InitMode()
        {
            try
            {
                string tempMode = _deviceConnection.GetModelDBProperty("Mode Type");

                // For example, "MODEM/UMS_MMDA" gives two items, "MODEM" and "PC STUDIO". An empty
                // value takes the else branch instead.
                if (tempMode.Length > 0)
                {
                    string[] modeValue = tempMode.Split('/');

                    foreach (string strMode in modeValue)
                    {
                        string display = strMode;
                        //Mode가 UMS_MMDA - PC Studio로 변경
                        if (display == "UMS_MMDA")
                        {
                            display = "PC STUDIO";
                        }
                        this.ui_comboModes.Items.Add(new ComboBoxItem() { Content = display });
                    }
                }
                else
                {
                    MessageBox.Show("Mode Type 값을 정의 할 수 없습니다.");
                    CloseWhenHosted();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Mode Type 값을 정의 할 수 없습니다.");
                CloseWhenHosted();
            }
        }

        /// <summary>
        /// Closing is put off until Loaded, because DoClose looks for the SubFrame up the visual
        /// tree and the control is not in it yet during initialization. The handler removes itself,
        /// so the close runs at most once.
        /// </summary>
        private void CloseWhenHosted()
        {
            RoutedEventHandler handler = null;
            handler = (s, e) =>
            {
                Loaded -= handler;
                DoClose();
            };
            Loaded += handler;
        }

        #endregion

        #region Event Handler

        private void ui_btnApply_Click(object sender, RoutedEventArgs e)
        {
            var selItem = ui_comboModes.SelectedItem as ComboBoxItem;
            if (selItem == null)
            {
                return;
            }
            // Upper-casing lets content such as "Modem" match the cases. "PC STUDIO" is turned
            // back into the UMS_MMDA mode. Any other mode sends nothing, but the control still
            // closes.
            string changeModeType = selItem.Content.ToString().ToUpper();

            // Only support Modem, UMS-MSD
            switch(changeModeType)
            {
            case "MODEM":
                ASyncActivator.MethodCall(() => _deviceConnection.ModeChange2(ModechangeMode.MODEM));
                break;
            case "PC STUDIO":
                ASyncActivator.MethodCall(() => _deviceConnection.ModeChange2(ModechangeMode.UMS_MMDA));
                break;
            }

            DoClose();
        }

        private void DoClose()
        {
            // This assumes the control sits inside a SubFrame; if none is found, the cast result
            // is null.
            var parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            parent.Close();
        }

        private void ui_comboModes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo      = sender as ComboBox;
            ComboBoxItem item   = combo.SelectedItem as ComboBoxItem;

            string selected = "   You selected " + item.Content.ToString() + ".";
        }
        #endregion
    }
}
