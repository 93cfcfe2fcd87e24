/*
 * Hosts the settings pages in a tab control and keeps their values in step with the registry. Each
 * page is reached through its static Instance property, so the pages and their _isModified flags
 * are shared state that every handler here reads and resets. Values are read from the registry at
 * construction and again on the first Loaded event. OK and Apply write all pages back and then
 * raise RegistryManager.CallRegistryChanged, while Cancel and closing ask before discarding edits.
 * Subscriptions made in the constructor are removed in MainSubFrame_Closed, which then sets the
 * page instances to null.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Setting
{
    public partial class SettingMainWindow : UserControl
    {
        #region Variables

        //로딩이 됬을때만 레지스트리에서 읽은 데이터를 가져오자.
        bool _isLoaded = false;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Stored values are read here only when the registry reports the setting values as used;
        /// otherwise only the used flag is set. The Loaded handler reads the values again once the
        /// host has supplied its dependency properties.
        /// </summary>
        public SettingMainWindow(SettingWidget frame)
        {
            InitializeComponent();

            Owner = frame;

            //Setting Registry가 사용되었는지 확인하고 Setting 창이 열리지 않았다면, Registry에서 Value값을 가져오고,
            //Setting Registry가 사용되지 않았다면, Setting Widget Opening 후 Registry에 Source값을 Write하고 Used 로 설정
            if (RegistryManager.IsSettingRegistryUsed())
                ReadSettingValueFromReg();
            else
                RegistryManager.SetSettingRegistryUsed(true);

            //WidgetEventAgent에 핸들러 연결
            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            // The event is reached through the type, so this subscription holds a reference to
            // this control until MainSubFrame_Closed removes it with the same stored delegate.
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            // This subscribes the handler of the SettingService instance that exists now.
            // MainSubFrame_Closed must unsubscribe before it sets SettingService.Instance to null;
            // after that, the removal would no longer name this instance's method.
            RegistryManager.RegistryChanged += new RegistryEventHandler(SettingService.Instance.RegistryManager_RegistryChanged);

            this.Loaded += new RoutedEventHandler(SettingMainWindow_Loaded);
        }

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is added to the visual
        /// tree again, so _isLoaded limits this setup to the first time.
        /// </summary>
        private void SettingMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isLoaded)
            {
                // These values are read here rather than in the constructor, where the host may
                // not yet have set these dependency properties.
                SettingWidgetMng.Instance.WidgetManager = (IWidgetManager)this.GetValue(DependencyProperties.WidgetManagerProperty);
                SettingWidgetMng.Instance.WidgetDoc = (WidgetDockVM)this.GetValue(DependencyProperties.MainWidgetDockVMProperty);

                ReadSettingValueFromReg();

                // Every flag is cleared after the read so that freshly loaded values count as
                // unchanged. OK, Cancel and closing then see no edits until the user makes one.
                SettingGeneral.Instance._isModified = false;
                SettingService.Instance._isModified = false;
                SettingWidgetMng.Instance._isModified = false;
                SettingApperance.Instance._isModified = false;
                SettingHelp.Instance._isModified = false;
                SettingUpdate.Instance._isModified = false;
                _isLoaded = true;
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The delegate is kept so that MainSubFrame_Closed can remove exactly the one the
        /// constructor added.
        /// </summary>
        private readonly WidgetEventHandler _widgetEventHandler = null;
        #endregion

        private SettingWidget _ownerFrame;
        public SettingWidget Owner { set { _ownerFrame = value; } }

        #region Events
        /// <summary>
        /// 서브프래임이 닫히기 전에 팝업창 실행.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MainSubFrame_Closed(object sender, System.EventArgs e)
        {
            // Unsubscribing comes first because the SettingService handler is looked up through
            // Instance, which is set to null a few lines below.
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            RegistryManager.RegistryChanged -= SettingService.Instance.RegistryManager_RegistryChanged;

            //Popup되는 Setting Frame들의 값을 모두 지워준다. (실제 Data는 Registry에 저장되어 있음)
            SettingGeneral.Instance = null;
            // Setting the instances to null discards the page objects and any unsaved edits in
            // them, while the written values stay in the registry. SettingStore's getter, for one,
            // builds a fresh page on its next read.
            SettingService.Instance = null;
            SettingWidgetMng.Instance = null;
            SettingApperance.Instance = null;
            SettingHelp.Instance = null;
            SettingUpdate.Instance = null;
            SettingStore.Instance = null;
        }

        /// <summary>
        /// Before the General page is shown, the Service page password is saved with
        /// WritePasswordToData so that it survives the switch.
        /// </summary>
        private void BtnGeneral_Click(object sender, RoutedEventArgs e)
        {
            //Save Setting Values
            SettingService ss = SettingService.Instance;
            ss.WritePasswordToData();

            //Refresh Setting Values
            SettingGeneral GeneralSetting = SettingGeneral.Instance;
        }

        /// <summary>
        /// This uses the same save-before-switch step as BtnGeneral_Click, for the Appearance page.
        /// </summary>
        private void BtnApperance_Click(object sender, RoutedEventArgs e)
        {
            //Save Setting Values
            SettingService ss = SettingService.Instance;
            ss.WritePasswordToData();

            //Refresh Setting Values
            SettingApperance ApperanceSetting = SettingApperance.Instance;
        }

        /// <summary>
        /// Unlike the other page buttons, this one reads the password back, so a value saved while
        /// another page was shown is restored into the Service page.
        /// </summary>
        private void BtnService_Click(object sender, RoutedEventArgs e)
        {
            // 다른곳에서 세팅변경 시 초기화 되는 문제 해결
            SettingService ItoWSetting = SettingService.Instance;
            ItoWSetting.ReadPasswordFromData();
        }

        /// <summary>
        /// This saves the Service password before the SettingStore page is fetched. If the page was
        /// set to null earlier, the Instance getter creates a new one.
        /// </summary>
        private void BtnStore_Click(object sender, RoutedEventArgs e)
        {
            //Save Setting Values
            SettingService ss = SettingService.Instance;
            ss.WritePasswordToData();

            //Refresh Setting Values
            SettingStore WEBStListSetting = SettingStore.Instance;
        }

        /// <summary>
        /// This uses the same save-before-switch step as the other page buttons, for the Update
        /// page.
        /// </summary>
        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            SettingService ss = SettingService.Instance;
            ss.WritePasswordToData();

            SettingUpdate UpdateSetting = SettingUpdate.Instance;
        }

        #endregion

        #region Button Event

        /// <summary>
        /// All six pages are written and the change is announced only when some page reports an
        /// edit, so a window with no changes closes without a registry write.
        /// </summary>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (SettingGeneral.Instance._isModified ||
                SettingApperance.Instance._isModified ||
                SettingService.Instance._isModified ||
                SettingHelp.Instance._isModified ||
                SettingUpdate.Instance._isModified ||
                SettingWidgetMng.Instance._isModified)
            {
                //Save Setting Values
                WriteSettingValueToReg();
                // The change is raised after the write, so listeners that react to it find the new
                // values in the registry.
                RegistryManager.CallRegistryChanged();

                // The flags are cleared before Close so that MainSubFrame_PreviewClose, if it
                // runs, finds nothing modified and does not prompt again.
                SettingGeneral.Instance._isModified = false;
                SettingApperance.Instance._isModified = false;
                SettingService.Instance._isModified = false;
                SettingWidgetMng.Instance._isModified = false;
                SettingHelp.Instance._isModified = false;
                SettingUpdate.Instance._isModified = false;
            }

            //Close SubFrame
            SubFrame MainSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            // The sub frame comes from a dependency property and may be unset; in that case the
            // window stays open.
            if (MainSubFrame != null)
            {
                MainSubFrame.Close();
            }
        }

        /// <summary>
        /// When edits are pending, the user must confirm that they be discarded, and any answer
        /// other than Yes leaves the window open with the edits intact. Neither path writes
        /// anything to the registry.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (SettingGeneral.Instance._isModified ||
                SettingApperance.Instance._isModified ||
                SettingService.Instance._isModified ||
                SettingHelp.Instance._isModified ||
                SettingUpdate.Instance._isModified ||
                SettingWidgetMng.Instance._isModified)
            {
                
                if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.SET_ClearSetting, Res.CMN_Question, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                {
                    // Clearing the flags before closing keeps MainSubFrame_PreviewClose from
                    // asking the same question a second time.
                    SettingGeneral.Instance._isModified = false;
                    SettingApperance.Instance._isModified = false;
                    SettingService.Instance._isModified = false;
                    SettingWidgetMng.Instance._isModified = false;
                    SettingHelp.Instance._isModified = false;
                    SettingUpdate.Instance._isModified = false;

                    SubFrame MainSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
                    if (MainSubFrame != null)
                    {
                        MainSubFrame.Close();
                    }
                }
            }
            else
            {
                SubFrame MainSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
                if (MainSubFrame != null)
                {
                    MainSubFrame.Close();
                }
            }
        }

        /// <summary>
        /// This writes the values the same way OK does but keeps the window open. The flags are
        /// cleared before the write, so a later OK or close treats what was just applied as
        /// unchanged.
        /// </summary>
        private void ui_btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (SettingGeneral.Instance._isModified ||
                SettingApperance.Instance._isModified ||
                SettingService.Instance._isModified ||
                SettingHelp.Instance._isModified ||
                SettingUpdate.Instance._isModified ||
                SettingWidgetMng.Instance._isModified)
            {
                SettingGeneral.Instance._isModified = false;
                SettingApperance.Instance._isModified = false;
                SettingService.Instance._isModified = false;
                SettingWidgetMng.Instance._isModified = false;
                SettingHelp.Instance._isModified = false;
                SettingUpdate.Instance._isModified = false;
                
                WriteSettingValueToReg();
                RegistryManager.CallRegistryChanged();

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.SET_ApplySetting, Res.CMN_Confirm, MessageBoxOption.OK);

                ui_btnApply.IsEnabled = false;
            }
            

        }

        #endregion

        #region Init Setting

        /// <summary>
        /// Setting값을 Registry로 부터 읽어옴.
        /// </summary>
        private void ReadSettingValueFromReg()
        {
            //General Page
            SettingGeneral.Instance.ReadFromRegistry();

            //Upgrade Page
            SettingUpdate.Instance.ReadFromRegistry();

            //Service Page
            SettingService.Instance.ReadFromRegistry();

            //Widget Management Page
            SettingWidgetMng.Instance.ReadFromRegistry();

            //Appearance Page
            SettingApperance.Instance.ReadFromRegistry();

            //Help Page
            SettingHelp.Instance.ReadFromRegistry();
        }

        /// <summary>
        /// Setting값을 Registry에 쓰기
        /// </summary>
        private void WriteSettingValueToReg()
        {
            //General Page
            SettingGeneral.Instance.WriteToRegistry();

            //Upgrade Page
            SettingUpdate.Instance.WriteToRegistry();

            //Service Page
            SettingService.Instance.WriteToRegistry();

            //Widget Management Page
            SettingWidgetMng.Instance.WriteToRegistry();

            //Appearance Page
            SettingApperance.Instance.WriteToRegistry();

            //Help Page
            SettingHelp.Instance.WriteToRegistry();
        }

        #endregion

        /// <summary>
        /// Only the UI of five pages is reset, and the Help page is not included. Nothing reaches
        /// the registry until OK or Apply writes it.
        /// </summary>
        private void ui_btnResetSetting_Click(object sender, RoutedEventArgs e)
        {
            //Clear UI
            SettingGeneral.Instance.ResetUI();
            SettingApperance.Instance.ResetUI();
            SettingService.Instance.ResetUI();
            SettingWidgetMng.Instance.ResetUI();
            SettingUpdate.Instance.ResetUI();
        }

        #region WidgetEvent Setting
        /// <summary>
        /// WidgetEvnetArgs 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            // Other kinds of widget event share this handler, so anything that is not a
            // popup-setting request is ignored.
            PopupSettingEventArgs PopupSettingEvents = args as PopupSettingEventArgs;
            if (PopupSettingEvents == null) return;

            if (PopupSettingEvents.EventName == WidgetEventName.PopupSetting)
            {
                // Selecting the first tab beforehand means that a request whose FirstViewTab
                // matches no branch, or whose header is never found, shows the first tab.
                ui_spnTopPanel.SelectedIndex = 0;
                if (PopupSettingEvents.FirstViewTab == SettingTabList.General)
                {
                    SettingGeneral FVSetting = SettingGeneral.Instance;
                    foreach (TabItem tItem in ui_spnTopPanel.Items)
                    {
                        // Tabs are found by comparing each header with a resource string, so a tab
                        // whose header holds any other text is never matched.
                        if ((string)tItem.Header == Res.SET_GENERAL)
                        {
                            tItem.IsSelected = true;
                            break;
                        }
                    }
                }
                else if (PopupSettingEvents.FirstViewTab == SettingTabList.Appearance)
                {
                    SettingApperance FVSetting = SettingApperance.Instance;
                    foreach (TabItem tItem in ui_spnTopPanel.Items)
                    {
                        if ((string)tItem.Header == Res.SET_APPEARANCE)
                        {
                            tItem.IsSelected = true;
                            break;
                        }
                    }
                }
                else if (PopupSettingEvents.FirstViewTab == SettingTabList.WidgetManger)
                {
                    SettingWidgetMng FVSetting = SettingWidgetMng.Instance;
                    foreach (TabItem tItem in ui_spnTopPanel.Items)
                    {
                        if ((string)tItem.Header == Res.SET_Widget)
                        {
                            tItem.IsSelected = true;
                            break;
                        }
                    }
                }
                else if (PopupSettingEvents.FirstViewTab == SettingTabList.Service)
                {
                    SettingService FVSetting = SettingService.Instance;
                    foreach (TabItem tItem in ui_spnTopPanel.Items)
                    {
                        if ((string)tItem.Header == Res.SET_TOWEB)
                        {
                            tItem.IsSelected = true;
                            break;
                        }
                    }
                }
                else if (PopupSettingEvents.FirstViewTab == SettingTabList.Update)
                {
                    SettingUpdate FVSetting = SettingUpdate.Instance;
                    foreach (TabItem tItem in ui_spnTopPanel.Items)
                    {
                        if ((string)tItem.Header == Res.SET_Update)
                        {
                            tItem.IsSelected = true;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region SubFrame Closing Event Setting

        /// <summary>
        /// This runs before the sub frame closes. When edits are pending, No cancels the close
        /// through ContinueEvent, and Yes clears the flags and lets the close go on. With no edits,
        /// ContinueEvent is left as the caller set it.
        /// </summary>
        public void MainSubFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (SettingGeneral.Instance._isModified ||
                SettingApperance.Instance._isModified ||
                SettingService.Instance._isModified ||
                SettingHelp.Instance._isModified ||
                SettingUpdate.Instance._isModified ||
                SettingWidgetMng.Instance._isModified)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.SET_ClearSetting, Res.CMN_Question, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.No)
                    args.ContinueEvent = false;

                if (result == MessageBoxResult.Yes)
                {
                    SettingGeneral.Instance._isModified = false;
                    SettingApperance.Instance._isModified = false;
                    SettingService.Instance._isModified = false;
                    SettingWidgetMng.Instance._isModified = false;
                    SettingHelp.Instance._isModified = false;
                    SettingUpdate.Instance._isModified = false;

                    args.ContinueEvent = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// SelectionChanged is a routed event, so selection changes from controls inside the tabs
        /// also arrive here. The TabItem check keeps only the tab switches.
        /// </summary>
        private void ui_spnTopPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                TabItem itemTab = e.AddedItems[0] as TabItem;
                if (itemTab == null) return;

                //Save Setting Values
                SettingService ss = SettingService.Instance;
                // On every tab switch, the Service page password is written to its data and then
                // read back, so the Service page holds the latest stored value whichever tab was
                // left.
                ss.WritePasswordToData();

                //WidgetStore에서 읽기
                ss.ReadPasswordFromData();
            }
        }
    }
}
