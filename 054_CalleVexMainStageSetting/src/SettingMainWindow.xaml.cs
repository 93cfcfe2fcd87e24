/*
 * Hosts the settings tabs inside a SubFrame and coordinates the shared page instances of the
 * General, Update, Service, WidgetMng, Apperance and Help pages. It reads their values from the
 * registry on construction (only after the first run) and again on the first Loaded. OK, Apply,
 * Cancel and frame closing all check the pages' _isModified flags to decide whether to write, ask
 * the user or close. On close it unsubscribes its events and sets every shared instance to null,
 * so the next window gets new pages. A PopupSettingWindow event chooses which tab is shown first.
 */
using System;
using System.Configuration;
using System.Security.RightsManagement;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Resources;
using System.Windows.Automation;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using System.Windows.Media.Media3D;
using CalleVex.Media;
using CalleVex.Update.Util;
using CalleVex.Common.Resources;
using System.Windows.Threading;

namespace CalleVex.MainStage.Setting
{
	/// <summary>
	/// Interaction logic for SettingMainWindow.xaml
	/// </summary>
	public partial class SettingMainWindow : UserControl
	{
		#region Private member variable

		private readonly WidgetEventHandler _widgetEventHandler;

		/// <summary>
		/// Frame size to apply on the first Loaded: the control's XAML size plus the frame border
		/// gaps. An unset Width or Height in XAML is NaN in WPF, and the sum would then be NaN too.
		/// </summary>
		private double startUpWidth;
		private double startUpHeight;
		private bool _isLoaded;

		#endregion

		#region Constructor

		public SettingMainWindow()
		{
			InitializeComponent();

			// On the very first run the flag is only recorded and nothing is read, so the pages
			// keep their built-in defaults.
			if (RegistryManager.IsSettingRegistryUsed() == false)
				RegistryManager.SetSettingRegistryUsed(true);
			else
				ReadSettingValueFromReg();

			_widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
			WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

			// The handler belongs to the SettingService instance that exists now.
			// MainSubFrame_Closed removes it with an equal delegate, which matches only while
			// SettingService.Instance is still that same object.
			RegistryManager.RegistryChanged += new RegistryEventHandler(SettingService.Instance.RegistryManager_RegistryChanged);

			Loaded += new RoutedEventHandler(SettingMainWindow_Loaded);

			startUpWidth = this.Width + BigSubFrame.WidthGap;
			startUpHeight = this.Height + BigSubFrame.HeightGap;
		}



		#endregion

		#region Event Handler

		/// <summary>
		/// On loaded.
		/// </summary>
		/// <param name="sender"></param> <see cref="System.Object"/>
		/// <param name="e"></param> <see cref="System.Windows.RoutedEventArgs"/>

		private void SettingMainWindow_Loaded( object sender, RoutedEventArgs e )
		{
			// Loaded can fire again when the control is re-entered into the tree; the flag limits
			// the frame setup and its event subscriptions to one run.
			if (_isLoaded == false)
			{
				SettingWidgetMng.Instance.WidgetManager = (IWidgetManager)GetValue(DependencyProperties.WidgetManagerProperty);
				SettingWidgetMng.Instance.WidgetDoc = (WidgetDockVM)GetValue(DependencyProperties.MainWidgetDockVMProperty);
			
				// Reads again now that the widget manager and dock are set. The flag clearing
				// right after starts every page as unmodified, whatever the reads set.
				ReadSettingValueFromReg();
				SettingGeneral.Instance._isModified = false;
				SettingService.Instance._isModified = false;
				SettingWidgetMng.Instance._isModified = false;
				SettingApperance.Instance._isModified = false;
				SettingHelp.Instance._isModified = false;
				SettingUpdate.Instance._isModified = false;

				SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
				if (frame != null)
				{
					frame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.Setting;component/Images/setting_title_icon_dim.png"));
					frame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.Setting;component/Images/setting_title_icon_small.png"));
					frame.IsResizable = false; 
					frame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Minimize, false); 
					frame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Maximize, false); 
					frame.SetVisibleSkew(Visibility.Collapsed);
					// Fixed minimum size. Resizing and minimize/maximize are disabled just above,
					// so the frame keeps the start-up size set below.
					frame.MinWidth = 601;
				    frame.MinHeight = 454;
					
					frame.Width = startUpWidth;
					frame.Height = startUpHeight;

					frame.PreviewClose += new FeedbackEventHandler(MainSubFrame_PreviewClose);
					frame.Closed += new SubFrameCloseEventHandler(MainSubFrame_Closed);
				}

				_isLoaded = true;
			}
		}


		public void SelectTabIndex( int idx )
		{
			ui_spnTopPanel.SelectedIndex = idx;
		}

		public void MainSubFrame_Closed( object sender, EventArgs e )
		{
			// Unsubscribes first, while SettingService.Instance still refers to the subscribed
			// object, and only then clears the shared instances.
			WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
			
			RegistryManager.RegistryChanged -= new RegistryEventHandler(SettingService.Instance.RegistryManager_RegistryChanged);

			SettingGeneral.Instance = null;
			SettingService.Instance = null;
			SettingWidgetMng.Instance = null;
			SettingApperance.Instance = null;
			SettingHelp.Instance = null;
			SettingUpdate.Instance = null;
			// SettingStore is cleared here too, although it takes no part in the modified checks,
			// reads or writes.
			SettingStore.Instance = null;
		}

		/// <summary>
		/// These tab button handlers only read the Instance properties and discard the results.
		/// </summary>
		private void BtnGeneral_Click( object sender, RoutedEventArgs e )
		{
			SettingService ts = SettingService.Instance;
			SettingGeneral tabSetting = SettingGeneral.Instance;
		}

		private void BtnApperance_Click( object sender, RoutedEventArgs e )
		{
			SettingService ts = SettingService.Instance;
			SettingApperance tabSetting = SettingApperance.Instance;
		}

		public void BtnService_Click( object sender, RoutedEventArgs e )
		{
			SettingService ts = SettingService.Instance;
		}

		private void BtnStore_Click( object sender, RoutedEventArgs e )
		{
			SettingService ts = SettingService.Instance;
			SettingStore tabSetting = SettingStore.Instance;
		}

		private void BtnUpdate_Click( object sender, RoutedEventArgs e )
		{
			SettingService ts = SettingService.Instance;
			SettingUpdate tabSetting = SettingUpdate.Instance;
		}



		#region SettingTabEvents

		/// <summary>
		/// Writes only when at least one page reports a change. The flags are cleared before Close,
		/// so MainSubFrame_PreviewClose finds nothing modified and asks nothing.
		/// </summary>
		private void ui_btnOK_Click( object sender, RoutedEventArgs e )
		{
			// Modified 되었으면 Registry에 Write한다.
			if (SettingGeneral.Instance._isModified ||
				SettingApperance.Instance._isModified ||
				SettingService.Instance._isModified ||
				SettingHelp.Instance._isModified ||
				SettingUpdate.Instance._isModified ||
				SettingWidgetMng.Instance._isModified)
			{
				WriteSettingValueToReg();
				RegistryManager.CallRegistryChanged();

				SettingGeneral.Instance._isModified = false;
				SettingApperance.Instance._isModified = false;
				SettingService.Instance._isModified = false;
				SettingWidgetMng.Instance._isModified = false;
				SettingHelp.Instance._isModified = false;
				SettingUpdate.Instance._isModified = false;
			}

			SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
			if (frame != null)
			{
				frame.Close();
			}

			return;
		}

		/// <summary>
		/// With changes pending, the user is asked. Yes drops the changes without writing and
		/// closes. No leaves the window open with its flags unchanged. With no changes it closes at
		/// once.
		/// </summary>
		private void ui_btnCancel_Click( object sender, RoutedEventArgs e )
		{
			if (SettingGeneral.Instance._isModified ||
				SettingApperance.Instance._isModified ||
				SettingService.Instance._isModified ||
				SettingHelp.Instance._isModified ||
				SettingUpdate.Instance._isModified ||
				SettingWidgetMng.Instance._isModified)
			{
				MessageBoxResult uResult = WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.QUESTION,
					Res.SET_ClearSetting,
					Res.CMN_Question,
					MessageBoxOption.YESNO);
				if (uResult == MessageBoxResult.Yes)
				{
					SettingGeneral.Instance._isModified = false;
					SettingApperance.Instance._isModified = false;
					SettingService.Instance._isModified = false;
					SettingWidgetMng.Instance._isModified = false;
					SettingHelp.Instance._isModified = false;
					SettingUpdate.Instance._isModified = false;

					SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
					if (frame != null)
					{
						frame.Close();
					}

					return;
				}
			}
			else
			{
				SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
				if (frame != null)
				{
					frame.Close();
				}

				return;
			}
		}

		/// <summary>
		/// Unlike OK, this clears the flags before writing and keeps the window open. The Apply
		/// button stays disabled until a page sets IsModified to true again, for example the
		/// SettingHelp setter.
		/// </summary>
		private void ui_btnApply_Click( object sender, RoutedEventArgs e )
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
				WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.INFORMATION,
					Res.SET_ApplySetting,
					Res.CMN_Confirm,
					MessageBoxOption.OK);

				this.ui_btnApply.IsEnabled = false;
			}
		}

		#endregion // SettingTabEvents

		#endregion

		#region Private Method

		/// <summary>
		/// SettingStore has no part in the registry reads or writes, and the two methods visit the
		/// pages in the same order.
		/// </summary>
		private void ReadSettingValueFromReg()
		{
			SettingGeneral.Instance.ReadFromRegistry();
			SettingUpdate.Instance.ReadFromRegistry();
			SettingService.Instance.ReadFromRegistry();
			SettingWidgetMng.Instance.ReadFromRegistry();
			SettingApperance.Instance.ReadFromRegistry();
			SettingHelp.Instance.ReadFromRegistry();
		}

		private void WriteSettingValueToReg()
		{
			SettingGeneral.Instance.WriteToRegistry();
			SettingUpdate.Instance.WriteToRegistry();
			SettingService.Instance.WriteToRegistry();
			SettingWidgetMng.Instance.WriteToRegistry();
			SettingApperance.Instance.WriteToRegistry();
			SettingHelp.Instance.WriteToRegistry();
		}

		/// <summary>
		/// Resets only the General, Apperance, Service, WidgetMng and Update pages. The Help page's
		/// check boxes are left as they are.
		/// </summary>
		private void ui_btnResetSetting_Click( object sender, RoutedEventArgs e )
		{
			SettingGeneral.Instance.ResetUI();
			SettingApperance.Instance.ResetUI();
			SettingService.Instance.ResetUI();
			SettingWidgetMng.Instance.ResetUI();
			SettingUpdate.Instance.ResetUI();
		}

		/// <summary>
		/// Event Agent로 들어온 Event를 처리한다.
		/// </summary>

		public void OnWidgetEventCalled( object sender, WidgetEventArgs args )
		{
			// Ignores any event that is not a PopupSettingEventArgs or whose name is not
			// PopupSettingWindow.
			PopupSettingEventArgs eventArgs = args as PopupSettingEventArgs;
			if (eventArgs == null)
				return;

			if (args.EventName != WidgetEventName.PopupSettingWindow)
				return;

			// Tab에 따른 Default View Start
			this.ui_spnTopPanel.SelectedIndex = 0;
			// First tab 0 is selected, then the tab whose Header text equals the resource string
			// for the requested page. If no header matches, or the requested tab has no branch
			// here, tab 0 stays selected.
			if (eventArgs.FirstViewTab == SettingTabList.General)
			{
				SettingGeneral sg = SettingGeneral.Instance;

				foreach (TabItem ti in ui_spnTopPanel.Items)
				{
					if ((string)ti.Header == Res.SET_GENERAL)
					{
						ti.IsSelected = true;
						break;
					}
				}
			}
			else if (eventArgs.FirstViewTab == SettingTabList.Apperance)
			{
				SettingApperance sa = SettingApperance.Instance;

				foreach (TabItem ti in ui_spnTopPanel.Items)
				{
					if ((string)ti.Header == Res.SET_APPEARANCE)
					{
						ti.IsSelected = true;
						break;
					}
				}
			}
			else if (eventArgs.FirstViewTab == SettingTabList.Widget)
			{
				SettingWidgetMng wm = SettingWidgetMng.Instance;

				foreach (TabItem ti in ui_spnTopPanel.Items)
				{
					if ((string)ti.Header == Res.SET_Widget)
					{
						ti.IsSelected = true;
						break;
					}
				}
			}
			else if (eventArgs.FirstViewTab == SettingTabList.Service)
			{
				SettingService ms = SettingService.Instance;

				foreach (TabItem ti in ui_spnTopPanel.Items)
				{
					if ((string)ti.Header == Res.SET_TOWEB)
					{
						ti.IsSelected = true;
						break;
					}
				}
			}
			else if (eventArgs.FirstViewTab == SettingTabList.Update)
			{
				SettingUpdate su = SettingUpdate.Instance;
				foreach (TabItem ti in ui_spnTopPanel.Items)
				{
					if ((string)ti.Header == Res.SET_Update)
					{
						ti.IsSelected = true;
						break;
					}
				}
			}
			// Tab에 따른 Default View End
		}

		/// <summary>
		/// Runs only a prompt when something is modified. No sets ContinueEvent to false. Yes
		/// discards the changes and lets the close go on. With nothing modified, args is left
		/// untouched.
		/// </summary>
		public void MainSubFrame_PreviewClose( object obj, FeedbackEventArgs args )
		{
			if (SettingGeneral.Instance._isModified ||
				SettingApperance.Instance._isModified ||
				SettingService.Instance._isModified ||
				SettingHelp.Instance._isModified ||
				SettingUpdate.Instance._isModified ||
				SettingWidgetMng.Instance._isModified)
			{
				MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.QUESTION,
					Res.SET_ClearSetting,
					Res.CMN_Question,
					MessageBoxOption.YESNO);

				if (result == MessageBoxResult.No)
				{
					args.ContinueEvent = false;
				}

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
		/// Only reacts to a newly selected TabItem, and then just reads SettingService.Instance.
		/// </summary>
		private void ui_spnTopPanel_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			if (e.AddedItems != null)
			{
				if (e.AddedItems.Count > 0)
				{
					TabItem tabitem = e.AddedItems[0] as TabItem;
					if (tabitem == null)
						return;
				
					SettingService ts = SettingService.Instance;
				
				}
			}
		}
	}
}
